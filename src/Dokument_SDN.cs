/*
 * Builds the SDN record with per-rate net and VAT lists, either from a trade document's item
 * values or from a VAT register document with goods and services both shown.
 */
using Soneta.Core;
using System.Xml.Serialization;
using Soneta.Handel;
using Soneta.CRM;

namespace EnovaDoKspXml
{
    public class Dokument_SDN : Dokumenty, IDokumentNetto
    {
        [XmlElement(ElementName = "netto")]
        public Netto netto { get; set; }

        [XmlElement(ElementName = "vat")]
        public Vat vat { get; set; }

        public Dokument_SDN()
        {

        }
        
        public Dokument_SDN(DokumentHandlowy dok, Parametry_importu parametry)
            : base(dok)
        {            
            rodzaj = "SDN";
            // ObliczPodsumowanie overwrites this date from the sales VAT date parameter.
            nag.Data_vat = dok.DataOperacji;
            StawkiDokumentuHandlowego(dok, parametry);
        }
        public Dokument_SDN(DokEwidencji dokew, Parametry_importu parametry)
            : base(dokew)
        {
            rodzaj = "SDN";
            // This date is kept only when the register document has no VAT header items, because
            // each item resets it.
            nag.Data_vat = dokew.DataOperacji;
            netto = new Netto();
            vat = new Vat();           
            StawkiDokuemntuEwidencji(dokew, parametry, true, true, GarlalinDokExportServices.RodzajEwidencji.sprz);
        }
    }
}
