/*
 * Checks how the export handles non-fiscal receipts, settlement payments and the purchase
 * register. Each test fills the session with documents through the Dane builders and the local
 * Rozliczenie and Faktura helpers. It then runs the export through Pomoc and reads the written
 * records back by their rodzaj. Sale-side tests check FAK and KPKW records in the default sprz
 * file, and purchase tests pass RodzajEwidencji.zak and check ZAKF and ZAKR records. The last test
 * builds the service directly to check how it reacts to the settings file.
 */
using Soneta.Business;
using Soneta.Core;
using Soneta.CRM;
using Soneta.Handel;
using Soneta.Kasa;
using Soneta.Types;
using System;
using System.IO;
using System.Linq;
using Xunit;
using static EnovaDoKspXml.Przyklad.Dane;

namespace EnovaDoKspXml.Testy
{
    public class ParagonyZaplatyZakupyTesty
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test starts from its
        /// own session and sees only the documents it creates.
        /// </summary>
        readonly Session sesja = new Session("Tester");

        [Fact]
        public void Paragon_niefiskalny_idzie_jako_FAK_osoby_fizycznej()
        {
            // Gross amounts 123 and 246 at 23% add up to 369, which splits into 300 net and 69
            // VAT; the exempt 40 passes through unchanged, which gives the expected lists below.
            var paragon = Handlowy(sesja, "PAR", ("23%", 123m), ("23%", 246m), ("zw", 40m));
            paragon.LiczonaOd = SposobLiczeniaVAT.Brutto;

            var fak = Assert.Single(Pomoc.Eksportuj(sesja).Rekordy("FAK"));

            Assert.Equal("T", fak.W("fizyczny"));
            Assert.Equal("Paragon", fak.W("nag/opis"));
            Assert.Equal(paragon.Guid.ToString(), fak.W("id/guid"));
            Assert.Equal("23=300;zw=40", fak.Kwoty("netto"));
            Assert.Equal("23=69", fak.Kwoty("vat"));
        }

        /// <summary>
        /// For a 100 receipt at 23%, reading it as net gives 100 and 23, and reading it as gross
        /// gives 100/1.23 = 81.30 net and 18.70 VAT; WgKontrahenta takes whichever the contractor's
        /// VATLiczonyOd names.
        /// </summary>
        [Theory]
        [InlineData(SposobLiczeniaVAT.Netto, VatKontahentaLiczonyOd.Brutto, "23=100", "23=23")]
        [InlineData(SposobLiczeniaVAT.WgKontrahenta, VatKontahentaLiczonyOd.Brutto, "23=81.30", "23=18.70")]
        [InlineData(SposobLiczeniaVAT.WgKontrahenta, VatKontahentaLiczonyOd.Netto, "23=100", "23=23")]
        public void Paragon_liczony_od_netta_lub_brutta(SposobLiczeniaVAT liczonaOd, VatKontahentaLiczonyOd kontrahenta, string netto, string vat)
        {
            var paragon = Handlowy(sesja, "PAR", ("23%", 100m));
            paragon.LiczonaOd = liczonaOd;
            paragon.Kontrahent.VATLiczonyOd = kontrahenta;

            var fak = Assert.Single(Pomoc.Eksportuj(sesja).Rekordy("FAK"));

            Assert.Equal(netto, fak.Kwoty("netto"));
            Assert.Equal(vat, fak.Kwoty("vat"));
        }

        [Fact]
        public void Paragony_pomijane_bufor_ewidencja_data_fiskalne_inny_symbol_i_wylaczony_import()
        {
            // Each of these five documents breaks one condition: buffered, already linked to a VAT
            // register entry, dated February, a fiscal definition, or a symbol other than PAR;
            // none may produce a record.
            Handlowy(sesja, "PAR", ("23%", 1m)).Bufor = true;
            Handlowy(sesja, "PAR", ("23%", 2m)).Ewidencja = new DokEwidencji();
            Handlowy(sesja, "PAR", ("23%", 3m)).Data = new Date(2024, 2, 1);
            Handlowy(sesja, "PAR", ("23%", 4m)).Definicja.Fiskalizowany = true;
            Handlowy(sesja, "FV", ("23%", 5m));

            // Skip(1) passes over the leading info element, so only exported records are checked.
            Assert.Empty(Pomoc.Eksportuj(sesja).Elements().Skip(1));

            // This receipt meets every condition, so only the switched-off import setting keeps it
            // out.
            Handlowy(sesja, "PAR", ("23%", 6m));
            Assert.Empty(Pomoc.Eksportuj(sesja, p => p.sprzedaz.import_paragonow_nie_fiskalnych = false).Elements().Skip(1));
        }

        /// <summary>
        /// Creates a payment settlement dated 2024-01-15 in the given currency, PLN unless stated,
        /// with payment number "KP/" plus the amount. It registers the settlement in the session's
        /// cash module so the export can find it.
        /// </summary>
        RozliczenieSP Rozliczenie(DokumentHandlowy dok, decimal kwota, string symbol = "PLN")
        {
            var rozliczenie = new RozliczenieSP
            {
                Data = new Date(2024, 1, 15), KwotaZaplaty = new Currency(kwota, symbol), Dokument = dok,
                Zaplata = new Platnosc { NumerDokumentu = "KP/" + kwota }
            };
            KasaModule.GetInstance(sesja).RozliczeniaSP.Add(rozliczenie);
            return rozliczenie;
        }

        /// <summary>
        /// Builds an FV with 123 gross at 23% and links it both ways to a domestic VAT register
        /// entry of 100 net and 23 VAT under the given symbol; the payment tests rely on that link.
        /// </summary>
        DokumentHandlowy Faktura(string symbolEwidencji)
        {
            var faktura = Handlowy(sesja, "FV", ("23%", 123m));
            faktura.Ewidencja = Wpis(sesja, symbolEwidencji, Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m));
            faktura.Ewidencja.Dokument = faktura;
            return faktura;
        }

        [Fact]
        public void Zaplata_w_PLN_w_zakresie_idzie_jako_KPKW()
        {
            var faktura = Faktura("SPRZ");
            // The payment of 100 is less than the 123 invoice, and the record is still expected to
            // carry 100 as wplata/wartosc and the register entry's number as nrdok.
            Rozliczenie(faktura, 100m);

            var kpkw = Assert.Single(Pomoc.Eksportuj(sesja).Rekordy("KPKW"));

            Assert.Equal(faktura.Guid.ToString(), kpkw.W("wplata/id/guid"));
            Assert.Equal("2024-01-15", kpkw.W("wplata/data"));
            Assert.Equal("100", kpkw.W("wplata/wartosc"));
            Assert.Equal("KP/100", kpkw.W("wplata/dok_wplata_numer"));
            Assert.Equal(faktura.Ewidencja.NumerDokumentu, kpkw.W("wplata/nrdok"));
            Assert.Null(kpkw.W("nag"));
        }

        [Fact]
        public void Zaplaty_pomijane_waluta_data_ewidencja_spoza_list_i_bez_ewidencji()
        {
            // Each settlement breaks one rule: an EUR payment, a February date, register symbol
            // INNA rather than SPRZ, an invoice with no register entry, or an invoice whose own
            // amount is in EUR.
            var faktura = Faktura("SPRZ");
            Rozliczenie(faktura, 1m, "EUR");
            Rozliczenie(faktura, 2m).Data = new Date(2024, 2, 1);
            Rozliczenie(Faktura("INNA"), 3m);
            Rozliczenie(Handlowy(sesja, "FV", ("23%", 4m)), 4m);
            var walutowa = Faktura("SPRZ");
            walutowa.Kwota = new Currency(123m, "EUR");
            Rozliczenie(walutowa, 5m);

            Assert.Empty(Pomoc.Eksportuj(sesja).Rekordy("KPKW"));
        }

        [Fact]
        public void Ewidencja_zakupow_daje_plik_zak_z_ZAKF_i_ZAKR()
        {
            // Only entries typed EwidencjaZakupow go to the zak file. The linked invoice and
            // bezDokumentu become ZAKF, the RR entry becomes ZAKR, and the SPRZ entry keeps its
            // default type and is left out.
            var faktura = Faktura("ZAK");
            faktura.Ewidencja.Typ = TypDokumentu.EwidencjaZakupow;
            var bezDokumentu = Wpis(sesja, "ZAK", Podmiot(RodzajPodmiotu.Krajowy), Element("8%", 50m, 4m));
            bezDokumentu.Typ = TypDokumentu.EwidencjaZakupow;
            var rolnik = Wpis(sesja, "RR", Podmiot(RodzajPodmiotu.Krajowy), Element("7%", 200m, 14m));
            rolnik.Typ = TypDokumentu.EwidencjaZakupow;
            Wpis(sesja, "SPRZ", Podmiot(RodzajPodmiotu.Krajowy), Element("23%", 100m, 23m));

            var korzen = Pomoc.Eksportuj(sesja, out _, null, GarlalinDokExportServices.RodzajEwidencji.zak);

            Assert.EndsWith("eksport_zak_2024-01-01..2024-01-31.xml", korzen.BaseUri);
            Assert.Equal(new[] { "ZAKF", "ZAKF", "ZAKR" }, korzen.Elements().Skip(1).Select(d => d.W("rodzaj")));
            var zakf = korzen.Rekordy("ZAKF");
            Assert.Equal(new[] { "23=100", "8=50" }, zakf.Select(d => d.Kwoty("netto")));
            // The invoice with a commercial document is expected in column Z, and the entry
            // without one in column K.
            Assert.Equal(new[] { "Z", "K" }, zakf.Select(d => d.W("kolumna")));
            Assert.Equal("2024-01-12", zakf[0].W("nag/Data_vat"));
            var zakr = Assert.Single(korzen.Rekordy("ZAKR"));
            // zakup is the RR entry's net plus VAT: 200 + 14 = 214.
            Assert.Equal("214", zakr.W("zakup"));
            Assert.Equal("K", zakr.W("kolumna"));
        }

        [Fact]
        public void Zakup_z_definicji_OO_bez_stawek_daje_jedna_kwote_OO()
        {
            // Both definitions get a document with no rate and a register entry holding only a
            // value of 500 and no elements. ZKOO is expected to give one OO=500 amount and FZ an
            // empty list.
            foreach (string definicja in new[] { "ZKOO", "FZ" })
            {
                var dok = Handlowy(sesja, definicja, ("-", 500m));
                dok.Ewidencja = Wpis(sesja, "ZAK", Podmiot(RodzajPodmiotu.Krajowy));
                dok.Ewidencja.Typ = TypDokumentu.EwidencjaZakupow;
                dok.Ewidencja.Wartosc = new Currency(500m);
                dok.Ewidencja.Dokument = dok;
            }
            // An entry with a real 23% element keeps its rate list even when its definition symbol
            // is changed to ZKOO.
            var zeStawka = Faktura("ZAK");
            zeStawka.Ewidencja.Typ = TypDokumentu.EwidencjaZakupow;
            zeStawka.Definicja.Symbol = "ZKOO";

            var zakf = Pomoc.Eksportuj(sesja, out _, null, GarlalinDokExportServices.RodzajEwidencji.zak).Rekordy("ZAKF");

            Assert.Equal(new[] { "OO=500", "", "23=100" }, zakf.Select(d => d.Kwoty("netto")));
            Assert.Equal("2024-01-05", zakf[0].W("nag/Data_vat"));
        }

        [Fact]
        public void Bez_pliku_ustawien_lub_z_nieczytelnym_serwis_nie_powstaje_a_z_plikiem_tylko_do_odczytu_powstaje()
        {
            // The trailing separator matches AppContext.BaseDirectory, which Pomoc passes in the
            // same argument.
            string folder = Directory.CreateTempSubdirectory().FullName + Path.DirectorySeparatorChar;
            var cx = new Context(sesja);

            var brak = Assert.ThrowsAny<Exception>(() => new GarlalinDokExportServices(cx, folder, sesja));
            Assert.StartsWith("Brak pliku parametrów", brak.Message);

            // A file that exists but holds a different root element must also stop construction.
            File.WriteAllText(folder + "Ustawienia_eksportu.xml", "<inne/>");
            Assert.ThrowsAny<InvalidOperationException>(() => new GarlalinDokExportServices(cx, folder, sesja));

            // Copying the shipped settings and marking them read-only shows that the service only
            // needs to read the file.
            File.Copy(AppContext.BaseDirectory + "Ustawienia_eksportu.xml", folder + "Ustawienia_eksportu.xml", true);
            File.SetAttributes(folder + "Ustawienia_eksportu.xml", FileAttributes.ReadOnly);
            Assert.NotNull(new GarlalinDokExportServices(cx, folder, sesja).paramery);
        }
    }
}
