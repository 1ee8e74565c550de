using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace EnovaDoKspXml
{
    /// <summary>
    /// Settings read from Ustawienia_eksportu.xml. Data_VAT names the date taken as the VAT date:
    /// DataOperacji, DataDokumentu, DataWplywu, or anything else for the VAT header's settlement date.
    /// </summary>
    public class Parametry_importu
    {
        /// <summary>
        /// Both sections start non-null, so reading a file that lacks one still gives empty
        /// settings instead of null.
        /// </summary>
        public Parametry_sprzedazy sprzedaz = new Parametry_sprzedazy();
        public Parametry_zakupu zakup = new Parametry_zakupu();
        public bool import_zaplat;
    }

    public class Parametry_sprzedazy
    {
        public string Data_VAT;
        public bool import_faktur_sprzedazy_krajowej;
        public List<string> symbole_ewidencji_sprzedazy_krajowej = new List<string>();
        public bool import_vat_marza;
        public bool import_WDT;
        public List<string> symbole_ewidencji_WDT = new List<string>();
        public bool import_eksportu_uslug;
        public List<string> symbole_ewidencja_eksport_uslug = new List<string>();
        public bool import_dok_eksportowe;
        public List<string> symbole_ewidencji_eksport = new List<string>();
        public bool import_paragonow_nie_fiskalnych;
        public List<string> symbole_paragonow_niefiskalnych_handel = new List<string>();

        /// <summary>
        /// This stays null until sumowanie runs; it is rebuilt from the lists, never read from the
        /// file.
        /// </summary>
        [XmlIgnore]
        public List<string> symbole_ewidencja_sprzedazy;

        public void sumowanie()
        {
            // Union drops duplicates, so a symbol listed under two kinds appears once, at its
            // first place. Receipt symbols are not part of this list.
            symbole_ewidencja_sprzedazy = symbole_ewidencji_sprzedazy_krajowej.Union(symbole_ewidencji_WDT)
                .Union(symbole_ewidencja_eksport_uslug).Union(symbole_ewidencji_eksport).ToList();
        }
    }

    public class Parametry_zakupu
    {
        public string Data_VAT;
        public List<string> symbole_def_handlo_zakupow_oo = new List<string>();
        public List<string> symbole_ewidencji_ZAKF = new List<string>();
        public List<string> symbole_ewidencji_ZAKR = new List<string>();

        [XmlIgnore]
        public List<string> symbole_ewidencji_zakupow;

        public void sumowanie()
        {
            // Union drops duplicates, so a symbol in both ZAKF and ZAKR lists appears once.
            symbole_ewidencji_zakupow = symbole_ewidencji_ZAKF.Union(symbole_ewidencji_ZAKR).ToList();
        }
    }
}
