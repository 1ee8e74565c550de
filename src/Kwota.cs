using System.Collections.Generic;

namespace EnovaDoKspXml
{
    /// <summary>
    /// An amount at one rate.
    /// </summary>
    public class Kwota
    {
        public string ptu;
        public decimal wartosc;

        public Kwota()
        {
        }

        public Kwota(string _ptu, decimal _wartosc)
        {
            ptu = _ptu;
            wartosc = _wartosc;
        }

        /// <summary>
        /// The result keeps a's rate and never compares it with b's, so add only amounts at the
        /// same rate: (23, 100) + (23, 30) gives (23, 130).
        /// </summary>
        public static Kwota operator +(Kwota a, Kwota b)
        {
            return new Kwota(a.ptu, a.wartosc + b.wartosc);
        }
    }

    public class Netto
    {
        public List<Kwota> kwoty = new List<Kwota>();
    }

    public class Vat
    {
        public List<Kwota> kwoty = new List<Kwota>();
    }

    interface IDokumentNetto
    {
        Netto netto { get; set; }
        Vat vat { get; set; }
    }
}
