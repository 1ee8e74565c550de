/*
 * Serves as the shared base of the export records. Its constructors fill the header, id and Fisk
 * from a trade document, a VAT register document or a bare guid. Its helpers fill the per-rate net
 * and VAT lists of derived types that implement IDokumentNetto: StawkiDokuemntuEwidencji reads VAT
 * register items, and StawkiDokumentuHandlowego groups trade items and derives VAT. Derived
 * constructors rely on the base constructor having created nag, since the helpers write dates into
 * it.
 */
using Soneta.Business;
using Soneta.Core;
using Soneta.CRM;
using Soneta.EwidencjaVat;
using Soneta.Handel;
using Soneta.Kasa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using static EnovaDoKspXml.GarlalinDokExportServices;

namespace EnovaDoKspXml
{
    public abstract class Dokumenty
    {
       
        /// <summary>
        /// These fields carry no attribute, so XmlSerializer writes them under their field names
        /// and leaves them out when null.
        /// </summary>
        public Id id;
        public GarlalinNaglowek nag;
        [XmlElement(ElementName = "rodzaj")]
        public string rodzaj;

        [XmlElement(ElementName = "fisk")]
        public string Fisk;

        /// <summary>
        /// These hold the working net totals of goods and of services. StawkiDokuemntuEwidencji
        /// fills them, derived constructors read them, and they are not serialized.
        /// </summary>
        [XmlIgnore]
        public decimal wartosc_towary = 0;
        [XmlIgnore]
        public decimal wartosc_uslugi = 0;


        public Dokumenty()
        {            
        }

        //do paragonów
        public Dokumenty(Guid _guid)
        {
            id = new Id(_guid);            
        }

        public Dokumenty(DokumentHandlowy dok)
        {
            // Trade documents get the fixed description Paragon, an empty correction number and no
            // register document in the header.
            nag = new GarlalinNaglowek(dok.Data, dok.DataOperacji, dok.NumerPelnyZapisany, "Paragon", String.Empty, null);
            wartosc_uslugi = 0; wartosc_towary = 0;
            if (!String.IsNullOrEmpty(dok.SymbolKasy)) { Fisk = "T"; }
            View p = dok.Platnosci.CreateView();
            if (p.Count > 0)
            {
                // The header due date is always taken from the first payment.
                nag.Termin = ((Platnosc)p[0]).Termin;
            }
            id = new Id(dok.Guid);
        }

        public Dokumenty(DokEwidencji dokew)
        {
            // Any failure while building is rethrown with the document number as its message and
            // the original exception as inner, so the failing document can be identified.
            if (dokew == null) { throw new Exception("dokew null"); }
            try
            {
                nag = new GarlalinNaglowek(dokew.DataDokumentu, dokew.DataOperacji, dokew.NumerDokumentu, dokew.Opis, numer_korygowanego(dokew), dokew);
                View p = dokew.Platnosci.CreateView();
                wartosc_uslugi = 0; wartosc_towary = 0;
                // Only Art42Ex procedures are checked, and one with symbol FP is enough to set
                // Fisk to T.
                foreach (RelProceduraVAT prc in dokew.ProceduryVAT.Where(pr => pr.Procedura.Typ == TypProceduryVAT.Art42Ex))
                {
                    if (prc.Procedura.Symbol.Equals("FP")) { Fisk = "T"; }
                }
                if (p.Count > 0)
                {
                    nag.Termin = ((Platnosc)p[0]).Termin;
                }
                // A DokumentHandlowy source, matched by exact type name, supplies the id. Any
                // other or missing source falls back to the register document's own guid.
                if (dokew.Dokument != null && dokew.Dokument.GetType().Name == "DokumentHandlowy")
                {
                    id = new Id(((DokumentHandlowy)dokew.Dokument).Guid);
                }
                else { id = new Id(dokew.Guid); }
            }
            catch (Exception ex)
            {
                throw new Exception(dokew.NumerDokumentu.ToString(), ex);
            }
        }

        /// <summary>
        /// For a correction, returns the number typed on the document, or the parent's number when
        /// NrDokumentuK is empty. For any other relation it returns null.
        /// </summary>
        public string numer_korygowanego(DokEwidencji dokew)
        {
            if (dokew.NadrzednyTypRelacji.Equals(TypRelacjiDokumentuEwidencji.Korygujacy))
            {
                if (String.IsNullOrEmpty(dokew.NrDokumentuK))
                {
                    return dokew.Nadrzedny.NumerDokumentu;
                }
                else { return dokew.NrDokumentuK; }
            }
            else { return null; }
        }

        protected void ustal_date_vat_ewidencji(string rodzaj_daty, DokEwidencji dokew, NagEwidencjiVAT pozvat)
        {            
            // Cash-method VAT overrides the setting and uses the document date.
            // StawkiDokuemntuEwidencji sets Kasowy just before calling this for the same item.
            if (nag.Kasowy.Equals('T'))
            {
                nag.Data_vat = dokew.DataDokumentu;
                return;
            }
            switch (rodzaj_daty)
            {
                case "DataOperacji":
                    nag.Data_vat = dokew.DataOperacji;                  
                    break;
                case "DataDokumentu":
                    nag.Data_vat = dokew.DataDokumentu;
                    break;
                case "DataWplywu":
                    nag.Data_vat = dokew.DataWplywu;
                    break;
                // Any other setting, such as DataRozliczenia, takes the settlement date of the VAT
                // header item, which the cast requires to be a NagEwidencjiVATAkcyzy.
                default:
                    nag.Data_vat = ((NagEwidencjiVATAkcyzy)pozvat).DataRozliczenia;                  
          
                    break;
            }

        }

        /// <summary>
        /// Unlike the three-argument version, this has no cash-method check and no settlement date;
        /// any unlisted setting gives the operation date.
        /// </summary>
        protected void ustal_date_vat_ewidencji(string rodzaj_daty, DokEwidencji dokew)
        {
            switch (rodzaj_daty)
            {
                case "DataOperacji":
                    nag.Data_vat = dokew.DataOperacji;
                    break;
                case "DataDokumentu":
                    nag.Data_vat = dokew.DataDokumentu;
                    break;
                case "DataWplywu":
                    nag.Data_vat = dokew.DataWplywu;
                    break;
                
                              
                default:                   
                    if (dokew.GetType().FullName == "Soneta.EwidencjaVat.FWUENabyciaNależnyEwidencja")
                    {
                        nag.Data_vat = dokew.DataOperacji;
                    }
                    else
                    {
                        nag.Data_vat = dokew.DataOperacji;
                    }
                  
                    break;
            }           
        }

        /// <summary>
        /// Walks each VAT header item of the register document and each of its elements. Every
        /// element's net is added to the goods or services total. Unless the two flags hide its
        /// kind, the element's net and VAT are merged into the entries for its rate; kinds other
        /// than goods and services are always listed. Nothing happens, including the totals, unless
        /// this object implements IDokumentNetto.
        /// </summary>
        internal void StawkiDokuemntuEwidencji(
                         DokEwidencji dokew, 
                         Parametry_importu parametry,
                         bool wykazac_towary, 
                         bool wykazac_uslugi,
                         RodzajEwidencji rodzaj)
        {
            IDokumentNetto dok = this as IDokumentNetto;
            if (dok != null)
            {
                foreach (NagEwidencjiVATAkcyzy pozvat in dokew.NagEwidencjiVATAkcyzy.CreateView())
                {
                    // Once any item uses the cash method, Kasowy stays T for the rest of the walk.
                    // It must be set before the date choice below, which reads it.
                    if (pozvat.DefinicjaPowstaniaObowiazku.PowstanieObowiazku.Zasada.Equals(ZasadaRozliczaniaVAT.Kasowa))
                    {
                        nag.Kasowy = 'T';
                    }
                    if (rodzaj.Equals(RodzajEwidencji.sprz))
                    {
                        ustal_date_vat_ewidencji(parametry.sprzedaz.Data_VAT, dokew, pozvat);
                    }
                    else if (rodzaj.Equals(RodzajEwidencji.zak))
                    {
                        ustal_date_vat_ewidencji(parametry.zakup.Data_VAT, dokew, pozvat);
                    }
                    
                    // Rmc is the VAT date as a four-digit year followed by a two-digit month; it
                    // is recomputed for each item, so the last item wins.
                    nag.Rmc = nag.Data_vat.ToString("yyyyMM");
                    foreach (ElemEwidencjiVATAkcyzy elem in pozvat.Elementy)
                    {
                        string stawka;
                        Kwota wart_netto = new Kwota();
                        Kwota wart_vat = new Kwota();
                        wart_netto.wartosc = elem.Netto.Value;
                        // Totals grow before the filter, so hidden kinds still count. For example,
                        // WDT passes wykazac_uslugi false, and services reach wartosc_uslugi but
                        // get no rate entry.
                        if (elem.RodzajSprzedazy == RodzajSprzedazyVAT.Towary) { wartosc_towary += wart_netto.wartosc; }
                        if (elem.RodzajSprzedazy == RodzajSprzedazyVAT.Uslugi) { wartosc_uslugi += wart_netto.wartosc; }
                        if ((elem.RodzajSprzedazy != RodzajSprzedazyVAT.Towary || wykazac_towary) &&
                           (elem.RodzajSprzedazy != RodzajSprzedazyVAT.Uslugi || wykazac_uslugi))
                        {
                            wart_vat.wartosc = elem.VAT.Value;
                            stawka = jaka_stawka(elem.DefinicjaStawki.ToString());
                            wart_netto.ptu = stawka;
                            wart_vat.ptu = stawka;
                            // Here net and VAT entries are added and replaced in pairs, so the
                            // netto lookup alone decides. A merged pair is removed and its sum
                            // appended, e.g. 100 then 50 at rate 23 leave one netto entry of 150.
                            Kwota k_netto = dok.netto.kwoty.Find(kw => kw.ptu == stawka);
                            Kwota k_vat = dok.vat.kwoty.Find(kw => kw.ptu == stawka);
                            if (k_netto == null)
                            {
                                dok.netto.kwoty.Add(wart_netto);
                                dok.vat.kwoty.Add(wart_vat);
                            }
                            else
                            {
                                dok.netto.kwoty.Remove(k_netto);
                                dok.netto.kwoty.Add(k_netto + wart_netto);
                                dok.vat.kwoty.Remove(k_vat);
                                dok.vat.kwoty.Add(wart_vat + k_vat);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds both lists from the trade document's items. The VAT date is the document date
        /// for DataDokumentu and the operation date otherwise, items are summed per rate, and VAT
        /// is then derived per numeric rate.
        /// </summary>
        private void ObliczPodsumowanie(bool od_netta, DokumentHandlowy dok, Parametry_importu parametry)
        {
            IDokumentNetto jestem = this as IDokumentNetto;
            if (jestem != null)
            {
                jestem.netto = new Netto();
                jestem.vat = new Vat();
                Kwota netto;
                switch (parametry.sprzedaz.Data_VAT)
                {
                    case "DataOperacji":
                        nag.Data_vat = dok.DataOperacji;
                        break;
                    case "DataDokumentu":
                        nag.Data_vat = dok.Data;
                        break;
                    default:
                        nag.Data_vat = dok.DataOperacji;
                        break;
                }
                nag.Rmc = nag.Data_vat.ToString("yyyyMM");
                foreach (PozycjaDokHandlowego p in dok.Pozycje)
                {
                    string ptu = jaka_stawka(p.DefinicjaStawki.ToString());
                    netto = jestem.netto.kwoty.Find(k => (k.ptu.Equals(ptu)));
                    if (netto == null)
                    {
                        netto = new Kwota();
                        netto.ptu = ptu;
                        jestem.netto.kwoty.Add(netto);
                    }
                    netto.wartosc = netto.wartosc + p.WartoscCy.Value;
                }
            }
            // As above, only a document with netto and vat lists has rates to split.
            if (jestem != null)
            foreach (Kwota netto in jestem.netto.kwoty)
            {
                // The markers zw, np and oo in any letter case, and '-', get no VAT entry and keep
                // their amount unchanged.
                if ((!netto.ptu.ToLower().Equals("zw")) &&
                        (!netto.ptu.ToLower().Equals("np")) &&
                        (!netto.ptu.ToLower().Equals("oo")) &&
                        (!netto.ptu.Equals("-")))
                {
                    decimal stawka = -1;
                    // TryParse sets stawka to 0 when the text is not a number, so such a rate gets
                    // a VAT entry of 0 instead of being skipped.
                    decimal.TryParse(netto.ptu, out stawka);
                    if (stawka >= 0)
                    {
                        if (od_netta)
                        {
                            // From net: 100 at rate 23 gives VAT 23.00, rounded to two places.
                            jestem.vat.kwoty.Add(new Kwota(netto.ptu, Math.Round(netto.wartosc * stawka / 100, 2)));
                        }
                        else
                        {
                            // From gross: 123 at rate 23 gives net round(123 / 1.23, 2) = 100.00
                            // and VAT 23.00, and the entry's amount is replaced by that net.
                            decimal n = Math.Round(netto.wartosc / (1 + (stawka / 100)), 2);
                            jestem.vat.kwoty.Add(new Kwota(netto.ptu, netto.wartosc - n));
                            netto.wartosc = n;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// The document's own VAT basis wins. Only when it is neither net nor gross does the
        /// contractor's setting decide, with net as the last fallback.
        /// </summary>
        public void StawkiDokumentuHandlowego(DokumentHandlowy dok, Parametry_importu parametry)
        {
            if (dok.LiczonaOd == SposobLiczeniaVAT.Netto)
            {
                ObliczPodsumowanie(true, dok, parametry);
            }
            else if (dok.LiczonaOd == SposobLiczeniaVAT.Brutto)
            {
                ObliczPodsumowanie(false, dok, parametry);
            }
            else if (dok.Kontrahent.VATLiczonyOd == VatKontahentaLiczonyOd.Brutto)
            {
                ObliczPodsumowanie(false, dok, parametry);
            }
            else
            {
                ObliczPodsumowanie(true, dok, parametry);
            }
        }
        /// <summary>
        /// Strips percent signs and turns '-' into OO, e.g. the text 23% gives 23.
        /// </summary>
        public string jaka_stawka(string p)
        {
            return p.Replace("%", "").Replace("-", "OO");
        }

    }
}
