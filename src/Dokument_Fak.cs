/*
 * Builds the FAK sales invoice record from either a VAT register document or a trade document.
 * Both paths create the counterparty, set fizyczny to T for StatusPodmiotu.FizycznaNiePolska and
 * fill the per-rate net and VAT lists. The register path takes amounts from the register's VAT
 * elements, with goods and services both shown. The trade path recomputes them from item values
 * through StawkiDokumentuHandlowego.
 */
using Soneta.Business;
using Soneta.CRM;
using Soneta.Core;
using Soneta.Handel;
using System.Xml.Serialization;
using static EnovaDoKspXml.GarlalinDokExportServices;

namespace EnovaDoKspXml
{
    public class Dokument_Fak : Dokumenty, IDokumentNetto
    {
        public string numer;


        [XmlElement(ElementName = "fizyczny")]
        public string fizyczny { get; set; }

        [XmlElement(ElementName = "netto")]
        public Netto netto { get; set; }

        [XmlElement(ElementName = "vat")]
        public Vat vat { get; set; }

       
        [XmlElement(ElementName = "klient")]
        public Kontrahent kontrahent { get; set; }


        public Dokument_Fak()
        {
            rodzaj = "FAK";
        }

        //na podstawie dokumentu ewidencyjnego
        public Dokument_Fak(DokEwidencji dokew, Parametry_importu parametry)
            : base(dokew)
        {
            rodzaj = "FAK";
            netto = new Netto();
            vat = new Vat();
            kontrahent = new Kontrahent(dokew.Podmiot, parametry);
            if (dokew.Podmiot.StatusPodmiotu.Equals(StatusPodmiotu.FizycznaNiePolska))
            {
                // For any other status fizyczny stays null, and XmlSerializer leaves a null string
                // out of the output.
                fizyczny = "T";
            }
            StawkiDokuemntuEwidencji(dokew, parametry, true, true, RodzajEwidencji.sprz);
        }

        //na podstawie dokumentu handlowego
        public Dokument_Fak(DokumentHandlowy dok, Parametry_importu parametry)
            : base(dok)
        {
            rodzaj = "FAK";
            netto = new Netto();
            // ObliczPodsumowanie replaces both lists, so on this path the rates come only from the
            // document's items.
            vat = new Vat();
            
            kontrahent = new Kontrahent(dok.Kontrahent, parametry);
            if (dok.Kontrahent.StatusPodmiotu.Equals(StatusPodmiotu.FizycznaNiePolska))
            {
                fizyczny = "T";
            }
            StawkiDokumentuHandlowego(dok, parametry);
        }
    }
}
