/*
 * Builds the XML export of sales or purchase register entries, using settings read from
 * Ustawienia_eksportu.xml when the object is constructed. DokExport selects entries by document
 * type, date range, configured definition symbols and PLN currency. It records skipped
 * foreign-currency and buffered entries in uwagi. read then sends each entry to a classifier that
 * adds typed documents to an Eksport object. Non-fiscal receipts and payments are added when the
 * settings enable them. The object is serialized, its list wrapper tags are stripped from the
 * text, and StatusZadania is set for the caller to read.
 */
using Soneta.Business;
using Soneta.Core;
using Soneta.Handel;
using Soneta.Kasa;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace EnovaDoKspXml
{ 
    partial class GarlalinDokExportServices
    {
        Session session;
        Context cx;
        string path_blank;
        /// <summary>
        /// Set at the end of DokExport: ostrzezenie when any remark text was gathered, otherwise
        /// ok.
        /// </summary>
        internal Status StatusZadania;
        /// <summary>
        /// Reset at the start of each DokExport and increased by the counts the classifiers return
        /// for documents they process without throwing.
        /// </summary>
        int il_zaimportowanych_dok_ewidecnja_sprz;
        int il_zaimportowanych_dok_ewidecnja_zak;
        internal int Il_zaimportowanych_dok_ewidecnja_sprz { get => il_zaimportowanych_dok_ewidecnja_sprz;  }
        internal int Il_zaimportowanych_dok_ewidecnja_zak { get => il_zaimportowanych_dok_ewidecnja_zak; }
        /// <summary>
        /// Collects remarks from the currency and buffer counts and from exceptions caught per
        /// document; any non-empty text makes the run end as ostrzezenie.
        /// </summary>
        internal Uwagi uwagi = new Uwagi();
        /// <summary>
        /// Loaded by getSettings in the constructor; every export step reads its flags and symbol
        /// lists.
        /// </summary>
        public Parametry_importu paramery;
        /// <summary>
        /// When true, read moves a buffered entry to Wprowadzona before exporting it; otherwise
        /// buffered entries are skipped.
        /// </summary>
        bool wprowadzic;
        /// <summary>
        /// For kosz, DokExport opens purchase views and then throws at the symbol filter, so no
        /// file is written.
        /// </summary>
        internal enum RodzajEwidencji { sprz = 0, kosz = 1, zak = 2};
        internal enum Status { ok = 0, blad = 1, ostrzezenie = 2 }
        /// <summary>
        /// p_blan must end with a separator because the settings file name is concatenated onto it.
        /// Construction throws if the settings cannot be loaded.
        /// </summary>
        internal GarlalinDokExportServices(Context context, string p_blan, Session ses)
        {
            session = ses;
            cx = context;
            path_blank = p_blan;
            getSettings();
            Trace.Write("SHOWOUTPUT", LtaTools.TraceName);
        }     
        /// <summary>
        /// Runs one export of the given kind for the inclusive date range and writes the result to
        /// eksport_{kind}_{range}.xml in path.
        /// </summary>
        internal void DokExport(RodzajEwidencji rodzaj, string path,FromTo Zakres)
        {
            CoreModule coreModule = CoreModule.GetInstance(cx);
            // ew is the set that gets exported; ew_b gets the same filters plus a Bufor filter and
            // is used only to count buffered entries for the remark.
            View ew, ew_b;
            // Any kind other than sprz, including kosz, opens purchase register views here.
            if (rodzaj == RodzajEwidencji.sprz)
            {
                ew = coreModule.DokEwidencja.WgTyp[TypDokumentu.EwidencjaSprzedazy].CreateView();
                ew_b = coreModule.DokEwidencja.WgTyp[TypDokumentu.EwidencjaSprzedazy].CreateView();
            }
            else
            {
                ew = coreModule.DokEwidencja.WgTyp[TypDokumentu.EwidencjaZakupow].CreateView();
                ew_b = coreModule.DokEwidencja.WgTyp[TypDokumentu.EwidencjaZakupow].CreateView();
            }
            ew.Context = cx;
            il_zaimportowanych_dok_ewidecnja_sprz = 0;
            il_zaimportowanych_dok_ewidecnja_zak = 0;
            Eksport eksport = new Eksport(coreModule.Config.Firma.Pieczątka.Nazwa,Zakres.From.ToString(),Zakres.To.ToString(),session.Login.Operator.Name);
            ew.Condition &= new FieldCondition.GreaterEqual("DataDokumentu", Zakres.From);
            ew.Condition &= new FieldCondition.LessEqual("DataDokumentu", Zakres.To);

            ew_b.Condition &= new FieldCondition.GreaterEqual("DataDokumentu", Zakres.From);
            ew_b.Condition &= new FieldCondition.LessEqual("DataDokumentu", Zakres.To);
            // Entries are limited to the definition symbols configured for the kind; kosz throws
            // here, after the counters were reset and before any output.
            if (rodzaj == RodzajEwidencji.sprz)
            {
                ew.Condition &= new FieldCondition.In("Definicja.Symbol", paramery.sprzedaz.symbole_ewidencja_sprzedazy.ToArray());
                ew_b.Condition &= new FieldCondition.In("Definicja.Symbol", paramery.sprzedaz.symbole_ewidencja_sprzedazy.ToArray());
            }
            else if (rodzaj == RodzajEwidencji.zak)
            {
                ew.Condition &= new FieldCondition.In("Definicja.Symbol", paramery.zakup.symbole_ewidencji_zakupow.ToArray());
                ew_b.Condition &= new FieldCondition.In("Definicja.Symbol", paramery.zakup.symbole_ewidencji_zakupow.ToArray());
            }
            else
            {
                throw new Exception("Rodzaj inny niż sprzedaż lub zakup");
            }
            // The count is taken before the currency filter, so the difference is the number of
            // foreign-currency entries; for example, 120 entries of which 115 are in PLN add a
            // remark that 5 were skipped.
            int total_rows = ew.Count;
            ew.Condition &= new FieldCondition.In("Wartosc.Symbol", new object[] { "PLN" });
            ew_b.Condition &= new FieldCondition.In("Wartosc.Symbol", new object[] { "PLN" });
            if (ew.Count < total_rows)
            {
                uwagi.Wynik += "Pominięto " + (total_rows - ew.Count).ToString()+ " dokumentów walutowych. \n \n";
            }
            // Only ew_b is limited to buffered entries; ew still contains them, and read skips
            // them one by one unless wprowadzic is set.
            ew_b.Condition &= new FieldCondition.FieldBool("Bufor");
            if(ew_b.Count > 0)
            {
                uwagi.Wynik += string.Format("\nEksport pomija dokumnety w buforze. Pominięto {0} dokumentów w buforze.",ew_b.Count);
            }
            // read catches each document's exception and stores its message, so one failing entry
            // does not stop the rest.
            foreach (DokEwidencji dokew in ew)
            {
                read(cx.Session, dokew, rodzaj, ref eksport);
            }
            // Non-fiscal receipts are added only to sales exports, one query per configured
            // symbol.
            if(rodzaj == RodzajEwidencji.sprz && paramery.sprzedaz.import_paragonow_nie_fiskalnych)
            { 
                foreach (string s in paramery.sprzedaz.symbole_paragonow_niefiskalnych_handel)
                {
                    Odczyt_paragonow_niefiskalnych(ref eksport,s, Zakres);
                }
            }
            
            // Payments are added for both sales and purchases when enabled, through read_zap.
            if (paramery.import_zaplat)
            {
                read_zap(session, ref eksport, rodzaj, Zakres);
            }
            // The file name is built by concatenation, so a trailing separator is ensured first.
            if (!path.Last().Equals(Path.DirectorySeparatorChar))
            {
                path += Path.DirectorySeparatorChar;
            }
            //zapis xml
            string filepath = path + "eksport_" + rodzaj.ToString() + "_" + Zakres.ToString() + ".xml";
            // FileMode.Create replaces any existing file, so a second run with the same kind and
            // range overwrites the earlier export.
            using (var myFile = new FileStream(filepath, FileMode.Create))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("lta", "http://www.teltabex.com.pl/");
                // The default namespace, mapped to the lta prefix, makes every element carry the
                // lta: prefix; the tag strings removed below depend on that exact form.
                XmlSerializer Serializer = new XmlSerializer(typeof(Eksport), "http://www.teltabex.com.pl/");
                Serializer.Serialize(myFile,eksport,ns);
            }
            // Opening, closing and self-closing wrapper tags of each list are removed from the
            // text so the dokument elements sit directly under the root. The KPKW patterns match
            // only where a space comes before the tag, as in indented output.
            string txt_exp = File.ReadAllText(filepath);
            txt_exp = txt_exp.Replace("<lta:dokumenty_Fak>", ""); //Dokumenty krajowe w kraju wystawione
            txt_exp = txt_exp.Replace("<lta:dokumenty_Fak />", "");
            txt_exp = txt_exp.Replace("</lta:dokumenty_Fak>", ""); //Dokumenty krajowe w kraju wystawione
            txt_exp = txt_exp.Replace("<lta:dokumenty_Fam>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_Fam />", "");
            txt_exp = txt_exp.Replace("</lta:dokumenty_Fam>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_Wdt>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_Wdt />", "");
            txt_exp = txt_exp.Replace("</lta:dokumenty_Wdt>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_EX>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_EX />", "");
            txt_exp = txt_exp.Replace("</lta:dokumenty_EX>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_Sdn>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_Sdn />", "");
            txt_exp = txt_exp.Replace("</lta:dokumenty_Sdn>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_ZAKF>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_ZAKF />", "");
            txt_exp = txt_exp.Replace("</lta:dokumenty_ZAKF>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_ZAKR>", "");
            txt_exp = txt_exp.Replace("<lta:dokumenty_ZAKR />", "");
            txt_exp = txt_exp.Replace("</lta:dokumenty_ZAKR>", "");
            txt_exp = txt_exp.Replace(" </lta:dokuemnty_KPKW>", "");
            txt_exp = txt_exp.Replace(" <lta:dokuemnty_KPKW>", "");
            txt_exp = txt_exp.Replace(" <lta:dokuemnty_KPKW />", "");
            File.WriteAllText(filepath, txt_exp);
            // Any remark text, even a single skipped-currency note, turns the status into
            // ostrzezenie; the file has been written in both cases.
            if (uwagi.Wynik != null && uwagi.Wynik.Length > 0)
            {
                StatusZadania = Status.ostrzezenie;
                Trace.WriteLine(uwagi.Wynik, LtaTools.TraceName);
                Trace.WriteLine(string.Format("Dane zapisane w pliku{0}", filepath), LtaTools.TraceName);
            }
            else
            {
                Trace.WriteLine(string.Format("Dane zapisane w pliku{0}", filepath), LtaTools.TraceName);
                StatusZadania = Status.ok;
            }
            
        }
        /// <summary>
        /// Adds trade documents with the given symbol and a non-fiscal definition, dated within the
        /// inclusive range and matching a null condition on Ewidencja, to the export through
        /// read_handlowy_paragon.
        /// </summary>
        void Odczyt_paragonow_niefiskalnych(ref Eksport xml,string symbol, FromTo Zakres)
        {
            HandelModule handelModuleParagony = HandelModule.GetInstance(session);
            View paragony_niefiskalne = handelModuleParagony.DokHandlowe.CreateView();
            paragony_niefiskalne.Condition &= new FieldCondition.Equal("Definicja.Symbol", symbol);
            paragony_niefiskalne.Condition &= new FieldCondition.Equal("Definicja.Fiskalizowany", false);
            paragony_niefiskalne.Condition &= new FieldCondition.GreaterEqual("Data", Zakres.From);
            paragony_niefiskalne.Condition &= new FieldCondition.LessEqual("Data", Zakres.To);
            paragony_niefiskalne.Condition &= new FieldCondition.Null("Ewidencja", true);
            foreach(DokumentHandlowy prg_niefisk in paragony_niefiskalne)
            {
                read_handlowy_paragon(prg_niefisk,ref xml);
            }
        }

        /// <summary>
        /// Skips buffered documents. A fiscal definition gives an SDN record, and anything else
        /// gives a Fak record marked fizyczny = "T". Called from Odczyt_paragonow_niefiskalnych,
        /// whose query requires a non-fiscal definition, so that path always takes the Fak branch.
        /// </summary>
        void read_handlowy_paragon(DokumentHandlowy dok,ref Eksport exp)
        {

            if (!dok.Bufor)
            {
                if (dok.Definicja.Fiskalizowany)
                {
                    Dokument_SDN dok_sdn = new Dokument_SDN(dok, paramery);
                    exp.dokumenty_Sdn.Add(dok_sdn);
                }
                else
                {
                    Dokument_Fak dok_fak = new Dokument_Fak(dok, paramery);
                    dok_fak.fizyczny = "T";
                    exp.dokumenty_Fak.Add(dok_fak);
                }
            }
        }
        /// <summary>
        /// Adds a KPKW record for each settlement whose document's register entry has a configured
        /// symbol, whose document and payment amounts are both in PLN, and whose date is within the
        /// inclusive range. The view carries these conditions, and the loop checks them again in
        /// code, so every row added meets them whatever OriginalSubTable yields.
        /// </summary>
        void read_zap(Session session, ref Eksport exp, RodzajEwidencji rodzaj, FromTo Zakres)
        {
            View Zap_exp = KasaModule.GetInstance(session).RozliczeniaSP.CreateView();
            Zap_exp.Context = cx;
            if (rodzaj == RodzajEwidencji.sprz)
            {
                Zap_exp.Condition &= new FieldCondition.In("Dokument.Ewidencja.Definicja.Symbol", paramery.sprzedaz.symbole_ewidencja_sprzedazy.ToArray());
            }
            else if (rodzaj == RodzajEwidencji.zak)
            {
                Zap_exp.Condition &= new FieldCondition.In("Dokument.Ewidencja.Definicja.Symbol", paramery.zakup.symbole_ewidencji_zakupow.ToArray());
            }
            else
            {
                return;
            }
            Zap_exp.Condition &= new FieldCondition.Equal("Dokument.Kwota.Symbol", "PLN");
            Zap_exp.Condition &= new FieldCondition.Equal("KwotaZaplaty.Symbol", "PLN");
            Zap_exp.Condition &= new FieldCondition.LessEqual("Data", Zakres.To);
            Zap_exp.Condition &= new FieldCondition.GreaterEqual("Data", Zakres.From);
            // The Eksport constructors leave this list null, so it is created here before the
            // first Add.
            if (exp.dokuemnty_KPKW == null)
                exp.dokuemnty_KPKW = new List<Dokumenty>();
            foreach (RozliczenieSP row in Zap_exp.OriginalSubTable)
            {
                // A settlement whose document has no register entry is skipped without a remark.
                DokEwidencji d_ew = row.Dokument.Ewidencja;
                if (d_ew != null)
                {
                    if (rodzaj == RodzajEwidencji.sprz || rodzaj == RodzajEwidencji.zak)
                    {
                        if (rodzaj == RodzajEwidencji.sprz && !paramery.sprzedaz.symbole_ewidencja_sprzedazy.Contains(row.Dokument.Ewidencja.Definicja.Symbol))
                        {
                            continue;
                        }
                        if (rodzaj == RodzajEwidencji.zak && !paramery.zakup.symbole_ewidencji_zakupow.Contains(row.Dokument.Ewidencja.Definicja.Symbol))
                        {
                            continue;
                        }
                        // A non-PLN document amount skips the row; a non-PLN payment amount falls
                        // through and adds nothing, which has the same effect.
                        if (row.Dokument.Kwota.Symbol.Equals("PLN"))
                        {
                            if (row.KwotaZaplaty.Symbol.Equals("PLN"))
                            {
                                if (row.Data > Zakres.To || row.Data < Zakres.From)
                                {
                                    continue;
                                }
                                // Each record is built from the register entry and the settlement
                                // row, so a document paid in several settlements gives several
                                // records.
                                Dokument_KPKW dok_kpkw = new Dokument_KPKW(d_ew, row);
                                exp.dokuemnty_KPKW.Add(dok_kpkw);
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends one register entry to the classifier that matches the kind. The entry is exported
        /// only if it is not in the buffer, or was moved out of it first when wprowadzic is set.
        /// </summary>
        void read(Session session, DokEwidencji dokew, RodzajEwidencji rodzaj,  ref Eksport exp)
        {
            // The state change is committed in its own transaction opened by session.Logout(true);
            // the property is then set again on the same entry after the transaction is disposed.
            if (dokew.Bufor && wprowadzic)
            {
                using (var t = session.Logout(true))
                {
                    dokew.Stan = StanEwidencji.Wprowadzona;
                    t.Commit();
                }
                dokew.Stan = Soneta.Core.StanEwidencji.Wprowadzona;
            }
            // Buffered entries are dropped here without a remark; they were already counted in
            // DokExport's buffer note.
            if (!dokew.Bufor)
            {
                // A classifier exception adds its message to the remarks and leaves the counter
                // unchanged, so the document is missing from the file, but the run continues.
                if (rodzaj == RodzajEwidencji.sprz)
                {
                    try
                    {
                        il_zaimportowanych_dok_ewidecnja_sprz +=  Przetwarzanie_dokumentu_ewidecnji_sprzedazy(dokew, ref exp);
                    }
                    catch (Exception ex)
                    {
                        uwagi.Wynik += "\n" + ex.Message;
                    }
                }
                if (rodzaj.Equals(RodzajEwidencji.zak))
                {
                    try
                    {
                        il_zaimportowanych_dok_ewidecnja_zak +=  Przetwarzanie_dokumentu_ewidecnji_zakupow(dokew, ref exp);
                    }
                    catch (Exception ex)
                    {
                        uwagi.Wynik += "\n" + ex.Message;
                    }
                }
            }
        }
        /// <summary>
        /// Classifies one sales register entry and adds its record or records to the matching list,
        /// returning how many were added (0, 1 or 2). Checks run in a fixed order: margin scheme,
        /// domestic, WDT, service export, goods export. The first branch that returns decides the
        /// result, and a thrown exception becomes a remark through read.
        /// </summary>
        int Przetwarzanie_dokumentu_ewidecnji_sprzedazy(DokEwidencji dokew, ref Eksport exp)
        {
            int il_dok_eksp = 0;
            if (dokew.Dokument != null)
            {
                // The margin scheme is detected by the Dopisek or Dodatek feature text, lowercased
                // and compared to a fixed phrase. If import_vat_marza is off, the entry goes on to
                // the later checks instead of being dropped.
                if ((dokew.Dokument.Features.Definitions.Contains("Dopisek") &&
                dokew.Dokument.Features["Dopisek"].ToString().ToLower().Equals("procedura marży – towary używane")) ||
                (dokew.Dokument.Features.Definitions.Contains("Dodatek") &&
                dokew.Dokument.Features["Dodatek"].ToString().ToLower().Equals("procedura marży – towary używane")))
                {
                    if (paramery.sprzedaz.import_vat_marza)
                    {
                        Dokument_Fam dok = new Dokument_Fam(dokew, paramery);
                        exp.dokumenty_Fam.Add(dok);
                        return 1;
                    }                   
                }
            }
            // Domestic invoices need a Krajowy subject, the flag enabled and a symbol in the
            // domestic list; otherwise checking continues.
            if (dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.Krajowy)
            {
                if (paramery.sprzedaz.import_faktur_sprzedazy_krajowej)
                {
                    if (paramery.sprzedaz.symbole_ewidencji_sprzedazy_krajowej.Contains(dokew.Definicja.Symbol))
                    {
                        Dokument_Fak dok = new Dokument_Fak(dokew, paramery);
                        exp.dokumenty_Fak.Add(dok);
                        return 1;
                    }
                }
            }

            if (paramery.sprzedaz.import_WDT)
            {
                if (paramery.sprzedaz.symbole_ewidencji_WDT.Contains(dokew.Definicja.Symbol))
                {
                    // Only EU or triangular EU subjects qualify. Another subject with an EuVAT
                    // longer than two characters that does not start with PL throws, while any
                    // other subject falls through to the service-export check.
                    if (dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.UE || dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.UeTrojstronny)
                    {
                        Dokument_WDT dok = new Dokument_WDT(dokew, paramery);
                        // A WDT subject needs a non-empty EU number in the built record, otherwise
                        // the entry is rejected by the exception below.
                        if (!string.IsNullOrEmpty(dok.kontrahent.ue))
                        {
                            // The service part becomes a separate EX record, and the goods part is
                            // added as WDT. For example, an entry with both values non-zero whose
                            // symbol is in the service-export list adds both records and returns
                            // 2.
                            if (dok.wartosc_uslugi != 0)
                            {
                                if (paramery.sprzedaz.import_eksportu_uslug)
                                {
                                    if (paramery.sprzedaz.symbole_ewidencja_eksport_uslug.Contains(dokew.Definicja.Symbol))
                                    {
                                        Dokument_EX dok_eksp = new Dokument_EX(dokew, paramery);
                                        exp.dokumenty_EX.Add(dok_eksp);
                                        il_dok_eksp++;
                                    }
                                }
                            }
                            if (dok.wartosc_towary != 0)
                            {
                                exp.dokumenty_Wdt.Add(dok);
                                il_dok_eksp++;
                            }
                            // This returns even when both values are zero, giving 0, so a
                            // WDT-symbol entry never reaches the export checks below.
                            return il_dok_eksp;
                        }
                        else
                        {
                            throw new Exception(dokew.NumerDokumentu + " kontrahent unijny/ unijny trójstronny bez unijnego nip - dokument pominięty");
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(dokew.Podmiot.EuVAT) && dokew.Podmiot.EuVAT.Length > 2 && !dokew.Podmiot.EuVAT.Substring(0, 2).Equals("PL"))
                        {
                            throw new Exception(dokew.NumerDokumentu + " kontrahent ma unijny nip, ale nie jest zaznaczony jako kontarhent unijny ani trójstronny - dokument pominięty");
                        }
                    }
                }
            }

            // This branch repeats the WDT subject and EU-number rules but adds only an EX record
            // for a non-zero service value. Inside it, the import_eksportu_uslug check is always
            // true.
            if (paramery.sprzedaz.import_eksportu_uslug)
            {
                if (paramery.sprzedaz.symbole_ewidencji_eksport.Contains(dokew.Definicja.Symbol))
                {
                    if (dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.UE || dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.UeTrojstronny)
                    {
                        Dokument_EX dok = new Dokument_EX(dokew, paramery);
                        if (!string.IsNullOrEmpty(dok.kontrahent.ue))
                        {
                            if (dok.wartosc_uslugi != 0)
                            {
                                if (paramery.sprzedaz.import_eksportu_uslug)
                                {
                                    if (paramery.sprzedaz.symbole_ewidencja_eksport_uslug.Contains(dokew.Definicja.Symbol))
                                    {
                                        exp.dokumenty_EX.Add(dok);
                                        il_dok_eksp++;
                                    }
                                }
                            }
                            return il_dok_eksp;
                        }
                        else
                        {
                            throw new Exception(dokew.NumerDokumentu + " kontrahent unijny/ unijny trójstronny bez unijnego nip - dokument pominięty");
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(dokew.Podmiot.EuVAT) && dokew.Podmiot.EuVAT.Length > 2 && !dokew.Podmiot.EuVAT.Substring(0, 2).Equals("PL"))
                        {
                            throw new Exception(dokew.NumerDokumentu + " kontrahent ma unijny nip, ale nie jest zaznaczony jako kontarhent unijny ani trójstronny - dokument pominięty");
                        }
                    }
                }
            }
            // Goods export needs the Eksport subject kind and a symbol in the export list; it adds
            // one EX record.
            if (paramery.sprzedaz.import_dok_eksportowe)
            {
                if (paramery.sprzedaz.symbole_ewidencji_eksport.Contains(dokew.Definicja.Symbol))
                {
                    if (dokew.Podmiot.RodzajPodmiotu == RodzajPodmiotu.Eksport)
                    {
                        Dokument_EX dok = new Dokument_EX(dokew, paramery);
                        exp.dokumenty_EX.Add(dok);
                        return 1;
                    }
                }
            }

            // An entry that matches no branch is left out of the file with no remark and counts as
            // 0.
            return 0;
        }
        /// <summary>
        /// Loads paramery from Ustawienia_eksportu.xml in path_blank, then calls sumowanie on both
        /// sections. It returns true or throws, and never returns false; a missing file throws from
        /// the last statement.
        /// </summary>
        bool getSettings()
        {
            if (File.Exists(path_blank+"Ustawienia_eksportu.xml"))
            {
                paramery = null;
                try
                {
                    using (var myFileStream = new FileStream(path_blank + "Ustawienia_eksportu.xml", FileMode.Open, FileAccess.Read))
                    {
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add("lta", "http://www.teltabex.com.pl/");
                        XmlSerializer Serializer = new XmlSerializer(typeof(Parametry_importu), "http://www.teltabex.com.pl/");
                        // Prohibiting DTDs makes a settings file that contains one fail with an
                        // exception, and a null resolver stops any external resource from being
                        // fetched while reading.
                        XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                        using (XmlReader reader = XmlReader.Create(myFileStream, readerSettings))
                        {
                            paramery = (Parametry_importu)Serializer.Deserialize(reader);
                        }
                    }
                }
                catch (IOException ex)
                {
                    // FileNotFoundException derives from IOException, so it is picked out here by
                    // its type name to give the missing-file message; other I/O errors are thrown
                    // again.
                    if (ex.GetType().Name == "FileNotFoundException")
                    {
                        throw new Exception("Brak pliku parametrów \n" + path_blank + "Ustawienia_eksportu.xml" + "\nDalsza praca nie jest możliwa");
                    }
                    else
                    {
                        throw ex;
                    } 
                }catch (UnauthorizedAccessException ex)
                {
                    throw new Exception("Brak praw dostępu do pliku \n" + path_blank + "Ustawienia_eksportu.xml\n Dalsza praca nie jest możliwa " + ex.Message);
                }catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine(ex.GetType().FullName);
                    throw ex;
                }
                paramery.sprzedaz.sumowanie();
                paramery.zakup.sumowanie();
                return true;
            }
            throw new Exception("Brak pliku parametrów" + path_blank + "Ustawienia_eksportu.xml" + "\nDalsza praca nie jest możliwa");
        }
    }
}
