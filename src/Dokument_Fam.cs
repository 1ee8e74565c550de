/*
 * Builds the FAM record, which carries gross amounts per rate and an optional purchase value
 * instead of net and VAT lists. The items are grouped by rate and the purchase value is read from
 * a document feature only when the register document's source is a trade document. Otherwise
 * brutto stays null and zakup stays 0.
 */
using Soneta.Business;
using Soneta.Core;
using Soneta.Handel;
using System.Collections.Generic;
using System.Xml.Serialization;
using Soneta.Types;

namespace EnovaDoKspXml
{
    public class Dokument_Fam : Dokumenty
    {
        public string numer;


        [XmlElement(ElementName = "fizyczny")]
        public string fizyczny { get; set; }

        [XmlElement(ElementName = "brutto")]
        public Netto brutto { get; set; }

        [XmlElement(ElementName = "klient")]
        public Kontrahent kontrahent { get; set; }

        [XmlElement(ElementName = "zakup")]
        public decimal zakup { get; set; }

        public Dokument_Fam()
        {
            rodzaj = "FAM";
        }

        public Dokument_Fam(DokEwidencji dokew, Parametry_importu parametry)
            : base(dokew)
        {
            rodzaj = "FAM";           
            kontrahent = new Kontrahent(dokew.Podmiot,parametry);
            if (dokew.Podmiot.StatusPodmiotu.Equals(StatusPodmiotu.FizycznaNiePolska))
            {
                fizyczny = "T";
            }
            if (dokew.Dokument != null && dokew.Dokument.GetType().Name == "DokumentHandlowy")
            {
                var dok = (DokumentHandlowy)dokew.Dokument;
                List<Kwota> kwota = new List<Kwota>();
                foreach (PozycjaDokHandlowego pos in dok.Pozycje)
                {
                    // The rate key is the rate definition text with percent signs removed; unlike
                    // jaka_stawka, this keeps a '-' as it is. Items with the same key add into one
                    // entry, e.g. 50 and 30 at one rate give a single entry of 80.
                    string ptu = pos.Towar.DefinicjaStawki.ToString().Replace("%", "");
                    Kwota k = kwota.Find(p => (p.ptu.Equals(ptu)));
                    if (k == null)
                    {
                        k = new Kwota();
                        k.ptu = ptu;
                        kwota.Add(k);
                    }
                    k.wartosc = k.wartosc + pos.WartoscCy.Value;
                }
                // With no items brutto stays null and Data_vat is left as the base constructor set
                // it.
                if (kwota.Count > 0)
                {
                    brutto = new Netto();
                }
                foreach(Kwota k in kwota)
                {
                    brutto.kwoty.Add(k);
                    // Data_vat is set once per rate entry, each time to the same value: the
                    // document date before the fixed cut-off date and the operation date from it
                    // on.
                    if(dokew.DataDokumentu < new Date(2014,1,1))
                    {
                        nag.Data_vat = dokew.DataDokumentu;
                    }
                    else
                    {
                        nag.Data_vat = dokew.DataOperacji;
                    }
                }
                // The lower-case feature name is tried first and the capitalised one only if the
                // first is absent or empty. A value whose type is not Currency leaves zakup at 0.
                if (dok.Features.Definitions.Contains("zakup") && !string.IsNullOrEmpty(dok.Features["zakup"].ToString()))
                {
                    if(dok.Features["zakup"].GetType().Name.Equals("Currency"))
                    {
                        zakup = ((Currency)dok.Features["zakup"]).Value;
                    }
                }
                else if(dok.Features.Definitions.Contains("Zakup") && !string.IsNullOrEmpty(dok.Features["Zakup"].ToString()))
                {
                    if (dok.Features["Zakup"].GetType().Name.Equals("Currency"))
                    {
                        zakup = ((Currency)dok.Features["Zakup"]).Value;
                    }
                }
            }
        }
    }
}
