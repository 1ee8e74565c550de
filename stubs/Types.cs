// Stand-in for the ERP host's API (Soneta.Types): the host is not on these machines.
// It holds only the members that the add-in calls.
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Soneta.Types
{
    /// <summary>
    /// A day; written to XML as yyyy-MM-dd.
    /// </summary>
    public struct Date : IComparable, IXmlSerializable
    {
        DateTime dzien;

        public Date(int rok, int miesiac, int dzien)
        {
            this.dzien = new DateTime(rok, miesiac, dzien);
        }

        public int CompareTo(object obj) => dzien.CompareTo(((Date)obj).dzien);
        public static bool operator <(Date a, Date b) => a.dzien < b.dzien;
        public static bool operator >(Date a, Date b) => a.dzien > b.dzien;
        public override string ToString() => ToString("yyyy-MM-dd");
        public string ToString(string format) => dzien.ToString(format, CultureInfo.InvariantCulture);

        XmlSchema IXmlSerializable.GetSchema() => null;
        void IXmlSerializable.ReadXml(XmlReader reader) => dzien = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        void IXmlSerializable.WriteXml(XmlWriter writer) => writer.WriteString(ToString());
    }

    public struct FromTo
    {
        public FromTo(Date from, Date to)
        {
            From = from;
            To = to;
        }

        public Date From { get; }
        public Date To { get; }

        public override string ToString() => From + ".." + To;
    }

    public struct Currency
    {
        public Currency(decimal value, string symbol = "PLN")
        {
            Value = value;
            Symbol = symbol;
        }

        public decimal Value { get; }
        public string Symbol { get; }

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture) + " " + Symbol;
    }
}
