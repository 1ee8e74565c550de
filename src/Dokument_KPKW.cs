/*
 * Builds the KPKW payment record for one settlement of a register document. The date, amount and
 * payment document number come from the settlement, and the register number comes from the
 * document.
 */
using Soneta.Core;
using Soneta.Handel;
using Soneta.Kasa;
using System.Xml.Serialization;

namespace EnovaDoKspXml
{
    public class Dokument_KPKW : Dokumenty
    {
        [XmlElement(ElementName = "wplata")]
        public Zaplata wplata { get; set; }
        public Dokument_KPKW()
        {
            rodzaj = "KPKW";
        }

        public Dokument_KPKW(DokEwidencji dok, RozliczenieSP rozl) : base(dok)
        {
            rodzaj = "KPKW";
            // The header and id set by the base constructor are cleared, so XmlSerializer omits
            // them. The payment guid follows the base constructor's source-document rule for id.
            nag = null;
            id = null;
            wplata = new Zaplata();
            wplata.data = rozl.Data;
            if (dok.Dokument != null && dok.Dokument.GetType().Name == "DokumentHandlowy")
            {
                wplata.id.guid = ((DokumentHandlowy)dok.Dokument).Guid;
            }
            else
            {
                wplata.id.guid = dok.Guid;
            }
            wplata.wartosc = rozl.KwotaZaplaty.Value;
            wplata.dok_wplata_numer = rozl.Zaplata.NumerDokumentu;
            wplata.nrdok = dok.NumerDokumentu;
        }
    }
}
