// Stand-in for the ERP host's API (Soneta.Handel, Soneta.CRM and Soneta.Kasa): the host is not on these
// machines. It holds only the members that the add-in calls; the rows live in the session's tables.
using System;
using System.Collections.Generic;
using Soneta.Business;
using Soneta.Core;
using Soneta.Types;

namespace Soneta.Handel
{
    public enum SposobLiczeniaVAT { WgKontrahenta, Netto, Brutto }

    public class HandelModule
    {
        public static HandelModule GetInstance(ISessionable sesja) => sesja.Session.GetModule<HandelModule>();

        public Table DokHandlowe { get; } = new Table();
    }

    public class DefDokHandlowego : DefinicjaDokumentu
    {
        public bool Fiskalizowany { get; set; }
        public DefDokHandlowego BazowaDefinicja { get; set; }
    }

    public class DokumentHandlowy : IDokument
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Features Features { get; } = new Features();
        public DefDokHandlowego Definicja { get; set; }
        DefinicjaDokumentu IDokument.Definicja => Definicja;
        public DokEwidencji Ewidencja { get; set; }
        public Currency Kwota { get; set; }
        public Date Data { get; set; }
        public Date DataOperacji { get; set; }
        public string NumerPelnyZapisany { get; set; }
        public string SymbolKasy { get; set; }
        public bool Bufor { get; set; }
        public CRM.Kontrahent Kontrahent { get; set; }
        public SposobLiczeniaVAT LiczonaOd { get; set; }
        public Table Platnosci { get; } = new Table();
        public List<PozycjaDokHandlowego> Pozycje { get; } = new List<PozycjaDokHandlowego>();
        public List<object> Podrzędne { get; } = new List<object>();
    }

    public class PozycjaDokHandlowego
    {
        public string DefinicjaStawki { get; set; }
        public Currency WartoscCy { get; set; }
        public Towar Towar { get; set; }
    }

    public class Towar
    {
        public string DefinicjaStawki { get; set; }
    }
}

namespace Soneta.CRM
{
    public enum VatKontahentaLiczonyOd { Netto, Brutto }

    public class Kontrahent : IPodmiot
    {
        public string Nazwa { get; set; }
        public string NIP { get; set; }
        public string EuVAT { get; set; }
        public RodzajPodmiotu RodzajPodmiotu { get; set; }
        public StatusPodmiotu StatusPodmiotu { get; set; }
        public VatKontahentaLiczonyOd VATLiczonyOd { get; set; }
    }
}

namespace Soneta.Kasa
{
    public class KasaModule
    {
        public static KasaModule GetInstance(ISessionable sesja) => sesja.Session.GetModule<KasaModule>();

        public Table RozliczeniaSP { get; } = new Table();
    }

    /// <summary>
    /// A settlement of a document's payment by a payment.
    /// </summary>
    public class RozliczenieSP
    {
        public Date Data { get; set; }
        public Currency KwotaZaplaty { get; set; }
        public IDokument Dokument { get; set; }
        public Platnosc Zaplata { get; set; }
    }

    public class Platnosc
    {
        public Date Termin { get; set; }
        public string NumerDokumentu { get; set; }
    }
}
