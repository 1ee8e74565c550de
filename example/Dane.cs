using Soneta.Business;
using Soneta.Core;
using Soneta.Handel;
using Soneta.Types;
using System.Linq;

namespace EnovaDoKspXml.Przyklad
{
    /// <summary>
    /// Puts rows into the stand-in host's tables as the host's users would enter them, all in January 2024.
    /// </summary>
    public static class Dane
    {
        /// <summary>
        /// Every date the helpers set (5th, 10th, 12th, 20th) falls inside this range, so a January
        /// export picks up all the rows.
        /// </summary>
        public static readonly FromTo Styczen = new FromTo(new Date(2024, 1, 1), new Date(2024, 1, 31));

        public static Soneta.CRM.Kontrahent Podmiot(RodzajPodmiotu rodzaj, string euVat = null)
        {
            // Every party gets the same NIP, so only the name, the kind and the EU VAT number tell
            // parties apart.
            return new Soneta.CRM.Kontrahent { Nazwa = "Kontrahent " + rodzaj, NIP = "5260250274", EuVAT = euVat, RodzajPodmiotu = rodzaj };
        }

        public static ElemEwidencjiVATAkcyzy Element(string stawka, decimal netto, decimal vat, RodzajSprzedazyVAT rodzaj = RodzajSprzedazyVAT.Towary)
        {
            return new ElemEwidencjiVATAkcyzy { DefinicjaStawki = stawka, Netto = new Currency(netto), VAT = new Currency(vat), RodzajSprzedazy = rodzaj };
        }

        /// <summary>
        /// A sales register entry with one VAT header holding the elements; its value is their gross sum.
        /// </summary>
        public static DokEwidencji Wpis(Session sesja, string symbol, IPodmiot podmiot, params ElemEwidencjiVATAkcyzy[] elementy)
        {
            // The sequence counts entries of every symbol in the session. For example, after two
            // entries of any kind, the next WDT entry is numbered WDT/3/2024.
            DokEwidencja tabela = CoreModule.GetInstance(sesja).DokEwidencja;
            // The settlement date (20th) differs from the operation (5th), document (10th) and
            // receipt (12th) dates, so a test can tell which one Data_VAT picked.
            var naglowek = new NagEwidencjiVATAkcyzy { DataRozliczenia = new Date(2024, 1, 20) };
            naglowek.Elementy.AddRange(elementy);
            var wpis = new DokEwidencji
            {
                Definicja = new DefinicjaDokumentu { Symbol = symbol },
                NumerDokumentu = symbol + "/" + (tabela.Cast<object>().Count() + 1) + "/2024",
                Opis = "Sprzedaż",
                DataDokumentu = new Date(2024, 1, 10),
                DataOperacji = new Date(2024, 1, 5),
                DataWplywu = new Date(2024, 1, 12),
                Wartosc = new Currency(elementy.Sum(e => e.Netto.Value + e.VAT.Value)),
                Podmiot = podmiot
            };
            wpis.NagEwidencjiVATAkcyzy.Add(naglowek);
            tabela.Add(wpis);
            return wpis;
        }

        /// <summary>
        /// A trade document of the given definition, with one item per rate and value pair.
        /// </summary>
        public static DokumentHandlowy Handlowy(Session sesja, string symbol, params (string stawka, decimal wartosc)[] pozycje)
        {
            var dok = new DokumentHandlowy
            {
                Definicja = new DefDokHandlowego { Symbol = symbol },
                NumerPelnyZapisany = symbol + "/1/2024",
                Data = new Date(2024, 1, 10),
                DataOperacji = new Date(2024, 1, 5),
                Kontrahent = Podmiot(RodzajPodmiotu.Krajowy),
                Kwota = new Currency(pozycje.Sum(p => p.wartosc))
            };
            foreach (var (stawka, wartosc) in pozycje)
            {
                dok.Pozycje.Add(new PozycjaDokHandlowego { DefinicjaStawki = stawka, WartoscCy = new Currency(wartosc), Towar = new Towar { DefinicjaStawki = stawka } });
            }
            HandelModule.GetInstance(sesja).DokHandlowe.Add(dok);
            return dok;
        }
    }
}
