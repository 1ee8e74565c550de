/*
 * Checks how VAT register sale entries become records of the sprz export file. Tests build entries
 * with the Dane builders and run the export through Pomoc with the shipped settings, sometimes
 * changed through a parameter action. They compare the record kinds, amount lists, header fields,
 * and the service's remarks and status. The record kind depends on the contractor kind, the
 * register symbol and, for margin invoices, a feature of the linked commercial document.
 */
using Soneta.Business;
using Soneta.Core;
using Soneta.Types;
using System.Linq;
using Xunit;
using static EnovaDoKspXml.Przyklad.Dane;

namespace EnovaDoKspXml.Testy
{
    public class SprzedazTesty
    {
        /// <summary>
        /// Gives each test a fresh session, since xUnit creates a new instance for each one.
        /// </summary>
        readonly Session sesja = new Session("Tester");
        /// <summary>
        /// Holds one goods element of 5000 at 0% and one services element of 1000 marked np.
        /// Several entries below reuse the same two elements, so each shows how goods and services
        /// split between records.
        /// </summary>
        static readonly ElemEwidencjiVATAkcyzy[] towarIUsluga = { Element("0%", 5000m, 0m), Element("np", 1000m, 0m, RodzajSprzedazyVAT.Uslugi) };

        [Fact]
        public void Eksport_zapisuje_kazdy_rekord_jako_bezposrednie_dziecko_korzenia()
        {
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m));
            Wpis(sesja, "WDT", Podmiot(RodzajPodmiotu.UE, "DE811128135"), Element("0%", 100m, 0m));

            var korzen = Pomoc.Eksportuj(sesja);

            // The info element comes first, and each entry becomes a dokument element directly
            // under the root rather than nested in a wrapper.
            Assert.Equal(new[] { "info", "dokument", "dokument" }, korzen.Elements().Select(e => e.Name.LocalName));
            Assert.Equal(new[] { "FAK", "WDT" }, korzen.Elements().Skip(1).Select(d => d.W("rodzaj")));
        }

        [Fact]
        public void Wpisy_trafiaja_do_rekordow_wg_kontrahenta_i_symbolu()
        {
            var krajowy = Podmiot(RodzajPodmiotu.Krajowy);
            // A domestic contractor with this status is expected to produce a FAK marked fizyczny
            // T.
            krajowy.StatusPodmiotu = StatusPodmiotu.FizycznaNiePolska;
            Wpis(sesja, "SPRZ", krajowy, Element("23%", 100m, 23m));
            // The FAM brutto comes from this commercial document, not from the register entry's
            // 100 net element: 1000 + 230 = 1230 at 23% and 108 at 8%, with zakup taken from the
            // zakup feature as 900.
            var marza = Handlowy(sesja, "FVM", ("23%", 1000m), ("23%", 230m), ("8%", 108m));
            marza.Features["Dodatek"] = "Procedura marży – towary używane";
            marza.Features["zakup"] = new Currency(900m);
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m)).Dokument = marza;
            // The EU contractor's goods stay in WDT as 0=5000 while its services go to EX; the
            // triangular contractor gives the second WDT, with wtt true.
            Wpis(sesja, "WDT", Podmiot(RodzajPodmiotu.UE, "DE811128135"), towarIUsluga);
            Wpis(sesja, "WDT", Podmiot(RodzajPodmiotu.UeTrojstronny, "AT123456789"), Element("0%", 700m, 0m));
            Wpis(sesja, "EXP", Podmiot(RodzajPodmiotu.UE, "FR12345678901"), towarIUsluga);
            // An EXP entry with an EU contractor yields only its services, while an export
            // contractor yields goods and services in one EX record, which is why towary is 5000
            // only there.
            Wpis(sesja, "EXP", Podmiot(RodzajPodmiotu.Eksport), towarIUsluga);

            var korzen = Pomoc.Eksportuj(sesja);

            var fak = Assert.Single(korzen.Rekordy("FAK"));
            Assert.Equal("T", fak.W("fizyczny"));
            var fam = Assert.Single(korzen.Rekordy("FAM"));
            Assert.Equal("23=1230;8=108", fam.Kwoty("brutto"));
            Assert.Equal("900", fam.W("zakup"));
            var wdt = korzen.Rekordy("WDT");
            Assert.Equal(new[] { "0=5000", "0=700" }, wdt.Select(d => d.Kwoty("netto")));
            Assert.Equal(new[] { "false", "true" }, wdt.Select(d => d.W("wtt")));
            Assert.Equal("DE811128135", wdt[0].W("klient/ue"));
            // The WDT entry's services, the EU services and the goods export, in that order.
            var ex = korzen.Rekordy("EX");
            Assert.Equal(new[] { "np=1000", "np=1000", "0=5000;np=1000" }, ex.Select(d => d.Kwoty("netto")));
            Assert.Equal(new[] { "0", "0", "5000" }, ex.Select(d => d.W("towary")));
            Assert.Equal(new[] { "1000", "1000", "1000" }, ex.Select(d => d.W("uslugi")));
        }

        [Fact]
        public void Marza_bez_importu_marzy_idzie_jako_faktura_krajowa()
        {
            var marza = Handlowy(sesja, "FVM", ("23%", 123m));
            // Here the margin text is in Dopisek and in lower case; with import_vat_marza switched
            // off, the document is expected to go out as a plain FAK carrying its own guid.
            marza.Features["Dopisek"] = "procedura marży – towary używane";
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m)).Dokument = marza;

            var korzen = Pomoc.Eksportuj(sesja, p => p.sprzedaz.import_vat_marza = false);

            Assert.Equal(marza.Guid.ToString(), Assert.Single(korzen.Rekordy("FAK")).W("id/guid"));
        }

        [Fact]
        public void Netto_i_vat_sumuja_sie_wg_stawki_przez_wszystkie_naglowki()
        {
            // Rates are summed across all headers: 23% gives 100 + 200 = 300 net and 23 + 46 = 69
            // VAT even though the second header is marked as services; 8% stays at 50 and 4 and is
            // listed before 23.
            var wpis = Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m), Element("8%", 50m, 4m));
            var drugi = new NagEwidencjiVATAkcyzy();
            drugi.Elementy.Add(Element("23%", 200m, 46m, RodzajSprzedazyVAT.Uslugi));
            wpis.NagEwidencjiVATAkcyzy.Add(drugi);

            var fak = Assert.Single(Pomoc.Eksportuj(sesja).Rekordy("FAK"));

            Assert.Equal("8=50;23=300", fak.Kwoty("netto"));
            Assert.Equal("8=4;23=69", fak.Kwoty("vat"));
        }

        [Theory]
        [InlineData("DataOperacji", "2024-01-05")]
        [InlineData("DataDokumentu", "2024-01-10")]
        [InlineData("DataWplywu", "2024-01-12")]
        [InlineData("DataRozliczenia", "2024-01-20")]
        public void Data_vat_wg_ustawienia(string ustawienie, string data_vat)
        {
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m));

            // Only the VAT date follows the setting; the Rmc month and the N cash flag stay the
            // same for every value.
            var fak = Assert.Single(Pomoc.Eksportuj(sesja, p => p.sprzedaz.Data_VAT = ustawienie).Rekordy("FAK"));

            Assert.Equal(data_vat, fak.W("nag/Data_vat"));
            Assert.Equal("202401", fak.W("nag/Rmc"));
            Assert.Equal("N", fak.W("nag/Kasowy"));
        }

        [Fact]
        public void Naglowek_kasowy_termin_korekta_i_fiskalny()
        {
            var wpis = Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m));
            ((NagEwidencjiVATAkcyzy)wpis.NagEwidencjiVATAkcyzy.Cast<object>().Single()).DefinicjaPowstaniaObowiazku.PowstanieObowiazku.Zasada = ZasadaRozliczaniaVAT.Kasowa;
            // Of the two payment terms, 2024-02-09 is added first and is also the later one; the
            // record is expected to show it as Termin.
            wpis.Platnosci.Add(new Soneta.Kasa.Platnosc { Termin = new Date(2024, 2, 9) });
            wpis.Platnosci.Add(new Soneta.Kasa.Platnosc { Termin = new Date(2024, 1, 17) });
            // An Art42Ex procedure with symbol FP is expected to set fisk to T on this record
            // only.
            wpis.ProceduryVAT.Add(new RelProceduraVAT { Procedura = new ProceduraVAT { Typ = TypProceduryVAT.Art42Ex, Symbol = "FP" } });
            var korekta = Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", -100m, -23m));
            korekta.NadrzednyTypRelacji = TypRelacjiDokumentuEwidencji.Korygujacy;
            // A correction linked to its parent takes the parent's number as numer_korygowanego;
            // the one below has no parent and takes its typed NrDokumentuK instead.
            korekta.Nadrzedny = wpis;
            var wpisana = Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", -10m, -2.3m));
            wpisana.NadrzednyTypRelacji = TypRelacjiDokumentuEwidencji.Korygujacy;
            wpisana.NrDokumentuK = "FV/7/2023";

            var fak = Pomoc.Eksportuj(sesja).Rekordy("FAK");

            Assert.Equal("T", fak[0].W("nag/Kasowy"));
            Assert.Equal("2024-01-10", fak[0].W("nag/Data_vat"));
            Assert.Equal("2024-02-09", fak[0].W("nag/Termin"));
            Assert.Equal("T", fak[0].W("fisk"));
            Assert.Null(fak[0].W("nag/numer_korygowanego"));
            Assert.Equal(new[] { wpis.NumerDokumentu, "FV/7/2023" }, fak.Skip(1).Select(d => d.W("nag/numer_korygowanego")));
            Assert.Null(fak[1].W("fisk"));
        }

        [Fact]
        public void Pominiete_wpisy_trafiaja_do_uwag_a_status_to_ostrzezenie()
        {
            // Currency, buffer and date skips are only counted in the remarks, while the two
            // contractor faults are listed by document number.
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m)).Wartosc = new Currency(123m, "EUR");
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m)).Stan = StanEwidencji.Bufor;
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m)).DataDokumentu = new Date(2024, 2, 1);
            // An EU contractor with no EU NIP, and a domestic contractor holding an EU NIP, are
            // each rejected with a remark naming the entry.
            var bezNipUe = Wpis(sesja, "WDT", Podmiot(RodzajPodmiotu.UE), Element("0%", 100m, 0m));
            var nieUnijny = Wpis(sesja, "EXP", Podmiot(RodzajPodmiotu.Krajowy, "DE811128135"), Element("np", 100m, 0m));

            var korzen = Pomoc.Eksportuj(sesja, out var serwis);

            Assert.Empty(korzen.Elements().Skip(1));
            Assert.Contains("Pominięto 1 dokumentów walutowych", serwis.uwagi.Wynik);
            Assert.Contains("Pominięto 1 dokumentów w buforze", serwis.uwagi.Wynik);
            Assert.Contains(bezNipUe.NumerDokumentu + " kontrahent unijny/ unijny trójstronny bez unijnego nip", serwis.uwagi.Wynik);
            Assert.Contains(nieUnijny.NumerDokumentu + " kontrahent ma unijny nip, ale nie jest zaznaczony", serwis.uwagi.Wynik);
            // Any remark turns the task status into ostrzezenie; the next test shows that a null
            // Wynik gives ok.
            Assert.Equal(GarlalinDokExportServices.Status.ostrzezenie, serwis.StatusZadania);
        }

        [Fact]
        public void Bez_uwag_status_ok()
        {
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m));

            Pomoc.Eksportuj(sesja, out var serwis);

            Assert.Null(serwis.uwagi.Wynik);
            Assert.Equal(GarlalinDokExportServices.Status.ok, serwis.StatusZadania);
        }
    }
}
