using Soneta.Types;

namespace EnovaDoKspXml
{
    public class Zaplata
    {
        public Date data;
        /// <summary>
        /// The id is never null after construction, so callers can set id.guid directly.
        /// </summary>
        public Id id = new Id();
        public decimal wartosc;
        public string dok_wplata_numer;
        public string nrdok;
    }
}
