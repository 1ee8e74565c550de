/*
 * Builds the ZAKR record, which has no per-rate lists. zakup holds the register document's whole
 * value, and kolumna is Z when the source document's exact runtime type is DokumentHandlowy and K
 * otherwise.
 */
using Soneta.Business;
using Soneta.Core;
using Soneta.EwidencjaVat;
using Soneta.Handel;
using System.Xml.Serialization;
using static EnovaDoKspXml.GarlalinDokExportServices;

namespace EnovaDoKspXml
{
    public class Dokument_ZAKR : Dokumenty
    {
        [XmlElement(ElementName = "kolumna")]
        public string kolumna { get; set; }

        [XmlElement(ElementName = "klient")]
        public Kontrahent kontrahent { get; set; }

        /// <summary>
        /// This is a public field without attributes, so XmlSerializer writes it as an element
        /// named zakup.
        /// </summary>
        public decimal zakup = 0;

        public Dokument_ZAKR()
        {
            rodzaj = "ZAKR";
          
        }

        public Dokument_ZAKR(DokEwidencji dokew, Parametry_importu parametry)
            : base(dokew)
        {
            rodzaj = "ZAKR";
            kontrahent = new Kontrahent(dokew.Podmiot, parametry);
            zakup = dokew.Wartosc.Value;
            if (dokew.Dokument != null && dokew.Dokument.GetType().Name == "DokumentHandlowy")
            {
                kolumna = "Z";
            }
            else
            {
                kolumna = "K";
            }
        }
    }
}
