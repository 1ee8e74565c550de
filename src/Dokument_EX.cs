/*
 * Builds the EX export record from a VAT register document. The base constructor fills the header
 * first, then net and VAT amounts are split by rate according to the kind of counterparty. Buyers
 * get both goods and services listed. The two recipient kinds get services only. Any other kind
 * leaves both lists empty and both totals at zero.
 */
using Soneta.Core;
using System.Xml.Serialization;
using static EnovaDoKspXml.GarlalinDokExportServices;
namespace EnovaDoKspXml
{
    public class Dokument_EX : Dokumenty, IDokumentNetto
    {
        [XmlElement(ElementName = "netto")]
        public Netto netto { get; set; }

        [XmlElement(ElementName = "vat")]
        public Vat vat { get; set; }

        [XmlElement(ElementName = "klient")]
        public Kontrahent kontrahent { get; set; }

        [XmlElement(ElementName = "towary")]
        public decimal towary { get; set; }

        [XmlElement(ElementName = "uslugi")]
        public decimal uslugi { get; set; }

        public Dokument_EX()
        {
            rodzaj = "EX";
        }

        public Dokument_EX(DokEwidencji dokew, Parametry_importu parametry)
            : base(dokew)
        {
            rodzaj = "EX";
            netto = new Netto();
            vat = new Vat();
            kontrahent = new Kontrahent(dokew.Podmiot, parametry);

            if (dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.Nabywca)
            {
                // The totals are copied only after this call, because the call is what accumulates
                // wartosc_towary and wartosc_uslugi.
                StawkiDokuemntuEwidencji(dokew, parametry, true, true, RodzajEwidencji.sprz);
                towary = wartosc_towary;
                uslugi = wartosc_uslugi;
            }
            else if (dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.NadawcaOdbiorca 
                    || dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.Odbiorca)
            {
                // Goods are kept out of the rate lists here and towary stays 0, although their net
                // still adds into wartosc_towary.
                StawkiDokuemntuEwidencji(dokew, parametry, false, true, RodzajEwidencji.sprz);
                uslugi = wartosc_uslugi;
            }


        }
    }

}
