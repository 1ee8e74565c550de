/*
 * Builds the WDT record from a VAT register document. Rates come from the sales register with
 * goods shown and services kept out of the net and VAT lists. wtt is derived from the counterparty
 * kind.
 */
using Soneta.Core;
using System.Xml.Serialization;
using static EnovaDoKspXml.GarlalinDokExportServices;
namespace EnovaDoKspXml
{
    public class Dokument_WDT : Dokumenty, IDokumentNetto
    {
        [XmlElement(ElementName = "netto")]
        public Netto netto { get; set; }

        [XmlElement(ElementName = "vat")]
        public Vat vat { get; set; }

        [XmlElement(ElementName = "klient")]
        public Kontrahent kontrahent { get; set; }

        [XmlElement(ElementName = "wtt")]
        public bool wtt { get; set; }

        public Dokument_WDT()
        {
            rodzaj = "WDT";       
        }

        public Dokument_WDT(DokEwidencji dokew, Parametry_importu parametry)
            : base(dokew)
        {
            rodzaj = "WDT";           
            netto = new Netto();
            vat = new Vat();
            kontrahent = new Kontrahent(dokew.Podmiot, parametry);
            // Service net amounts still add to wartosc_uslugi here; they only get no rate entry.
            StawkiDokuemntuEwidencji(dokew, parametry, true, false, RodzajEwidencji.sprz);
            // Only NadawcaOdbiorca sets wtt to true; every other kind gives false.
            if (dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.NadawcaOdbiorca)
            {
                wtt = true; //trójstronna transakcja towarowa
            }
            else
            {
                wtt = false;
            }
            
        }
    }
}
