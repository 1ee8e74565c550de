/*
 * Builds the ZAKF purchase invoice record from a VAT register document, using the purchase VAT
 * date setting for the rate walk. When that walk yields no rate entries and the source document's
 * definition symbol is in the configured list, the whole document value goes under the OO rate.
 * The VAT date is then taken from the document itself or from a linked internal document. kolumna
 * records whether the source is a trade document.
 */
using Soneta.Business;
using Soneta.Core;
using Soneta.Handel;
using System.Xml.Serialization;
using static EnovaDoKspXml.GarlalinDokExportServices;

namespace EnovaDoKspXml
{
    public class Dokument_ZAKF : Dokumenty, IDokumentNetto
    {
        [XmlElement(ElementName = "kolumna")]
        public string kolumna { get; set; }

        [XmlElement(ElementName = "netto")]
        public Netto netto { get; set; }

        [XmlElement(ElementName = "vat")]
        public Vat vat { get; set; }

        [XmlElement(ElementName = "klient")]
        public Kontrahent kontrahent { get; set; }

        public Dokument_ZAKF()
        {
            rodzaj = "ZAKF";
        }

        public Dokument_ZAKF(DokEwidencji dokew, Parametry_importu parametry)
            : base(dokew)
        {
            rodzaj = "ZAKF";
            netto = new Netto();
            vat = new Vat();
            kontrahent = new Kontrahent(dokew.Podmiot, parametry);
            StawkiDokuemntuEwidencji(dokew, parametry, true, true, RodzajEwidencji.zak);
            if (netto.kwoty.Count == 0 && dokew.Dokument != null && parametry.zakup.symbole_def_handlo_zakupow_oo.Contains(dokew.Dokument.Definicja.Symbol))
            {
                netto.kwoty.Add(new Kwota("OO", dokew.Wartosc.Value));
                // With the DataRozliczenia setting, the date comes from the first subordinate
                // trade document whose definition or base definition has the name tested below;
                // the cast requires the source to be a DokumentHandlowy. That document's register
                // record goes through the two-argument overload, whose default branch gives the
                // record's operation date.
                if(parametry.sprzedaz.Data_VAT == "DataRozliczenia")
                {
                    foreach (object dokMag in ((DokumentHandlowy)dokew.Dokument).Podrzędne)
                    {
                        if (dokMag.GetType().Name == "DokumentHandlowy")
                        {
                            var dh = (DokumentHandlowy)dokMag;
                            if (dh.Definicja.Nazwa == "Dokument wewn. VAT należny" ||
                                (dh.Definicja.BazowaDefinicja != null && dh.Definicja.BazowaDefinicja.Nazwa == "Dokument wewn. VAT należny"))
                            {
                                netto.kwoty.Add(new Kwota("OO", dokew.Wartosc.Value));
                                ustal_date_vat_ewidencji(parametry.sprzedaz.Data_VAT, dh.Ewidencja);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    ustal_date_vat_ewidencji(parametry.sprzedaz.Data_VAT, dokew);
                }
            }
            // The exact runtime type name is compared, so Z is chosen only for a DokumentHandlowy
            // source; any other or missing source gives K.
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
