// Stand-in for the ERP host's API (Soneta.Core and Soneta.EwidencjaVat): the host is not on these machines.
// It holds only the members that the add-in calls; the register entries live in the session's tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Types;

namespace Soneta.Core
{
    public enum TypDokumentu { EwidencjaSprzedazy, EwidencjaZakupow }
    public enum StanEwidencji { Wprowadzona, Bufor }
    public enum StatusPodmiotu { PodmiotGospodarczy, FizycznaNiePolska }
    public enum TypRelacjiDokumentuEwidencji { Brak, Korygujacy }
    public enum TypProceduryVAT { Brak, Art42Ex }
    public enum ZasadaRozliczaniaVAT { Memorialowa, Kasowa }
    public enum RodzajSprzedazyVAT { Towary, Uslugi }

    /// <summary>
    /// A buyer abroad is the export kind, an EU receiver the EU kind, and NadawcaOdbiorca the triangular one.
    /// </summary>
    public enum RodzajPodmiotu
    {
        Krajowy, UE, UeTrojstronny, Eksport,
        Nabywca = Eksport, Odbiorca = UE, NadawcaOdbiorca = UeTrojstronny
    }

    /// <summary>
    /// The counterparty of a document.
    /// </summary>
    public interface IPodmiot
    {
        string Nazwa { get; }
        string NIP { get; }
        string EuVAT { get; }
        RodzajPodmiotu RodzajPodmiotu { get; }
        StatusPodmiotu StatusPodmiotu { get; }
    }

    /// <summary>
    /// A source document: what a register entry records, and the owner of payments.
    /// </summary>
    public interface IDokument
    {
        Features Features { get; }
        DefinicjaDokumentu Definicja { get; }
        DokEwidencji Ewidencja { get; }
        Currency Kwota { get; }
    }

    public class DefinicjaDokumentu
    {
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
    }

    public class CoreModule
    {
        public static CoreModule GetInstance(ISessionable sesja) => sesja.Session.GetModule<CoreModule>();

        public DokEwidencja DokEwidencja { get; } = new DokEwidencja();
        public CoreConfig Config { get; } = new CoreConfig();
    }

    public class CoreConfig { public FirmaConfig Firma { get; } = new FirmaConfig(); }
    public class FirmaConfig { public Pieczatka Pieczątka { get; } = new Pieczatka(); }
    public class Pieczatka { public string Nazwa { get; set; } }

    public class DokEwidencja : Table
    {
        public Key<TypDokumentu> WgTyp => new Key<TypDokumentu>(typ => new SubTable(this.Cast<DokEwidencji>().Where(d => d.Typ == typ)));
    }

    public class DokEwidencji
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public TypDokumentu Typ { get; set; }
        public DefinicjaDokumentu Definicja { get; set; }
        public StanEwidencji Stan { get; set; }
        public bool Bufor => Stan == StanEwidencji.Bufor;
        public IDokument Dokument { get; set; }
        public IPodmiot Podmiot { get; set; }
        public string NumerDokumentu { get; set; }
        public string Opis { get; set; }
        public string NrDokumentuK { get; set; }
        public Date DataDokumentu { get; set; }
        public Date DataOperacji { get; set; }
        public Date DataWplywu { get; set; }
        public Currency Wartosc { get; set; }
        public TypRelacjiDokumentuEwidencji NadrzednyTypRelacji { get; set; }
        public DokEwidencji Nadrzedny { get; set; }
        public Table Platnosci { get; } = new Table();
        public Table NagEwidencjiVATAkcyzy { get; } = new Table();
        public List<RelProceduraVAT> ProceduryVAT { get; } = new List<RelProceduraVAT>();
    }

    public class NagEwidencjiVAT
    {
        public List<ElemEwidencjiVAT> Elementy { get; } = new List<ElemEwidencjiVAT>();
    }

    public class NagEwidencjiVATAkcyzy : NagEwidencjiVAT
    {
        public Date DataRozliczenia { get; set; }
        public DefinicjaPowstaniaObowiazku DefinicjaPowstaniaObowiazku { get; set; } = new DefinicjaPowstaniaObowiazku();
    }

    public class DefinicjaPowstaniaObowiazku { public PowstanieObowiazku PowstanieObowiazku { get; set; } = new PowstanieObowiazku(); }
    public class PowstanieObowiazku { public ZasadaRozliczaniaVAT Zasada { get; set; } }

    public class ElemEwidencjiVAT
    {
        /// <summary>
        /// The rate as the host shows it, e.g. "23%", "zw", "np" or "-".
        /// </summary>
        public string DefinicjaStawki { get; set; }
    }

    public class ElemEwidencjiVATAkcyzy : ElemEwidencjiVAT
    {
        public Currency Netto { get; set; }
        public Currency VAT { get; set; }
        public RodzajSprzedazyVAT RodzajSprzedazy { get; set; }
    }

    public class RelProceduraVAT { public ProceduraVAT Procedura { get; set; } }

    public class ProceduraVAT
    {
        public TypProceduryVAT Typ { get; set; }
        public string Symbol { get; set; }
    }
}

namespace Soneta.EwidencjaVat
{
    /// <summary>
    /// The entry type that ustal_date_vat_ewidencji names by its full name.
    /// </summary>
    public class FWUENabyciaNależnyEwidencja : Core.DokEwidencji
    {
    }
}
