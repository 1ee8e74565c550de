using Soneta.Core;
using Soneta.Types;
using System.Xml.Serialization;

namespace EnovaDoKspXml
{
    /// <summary>
    /// Header of an exported record. Kasowy stays 'N' until cash accounting sets 'T', and it is written
    /// as that letter.
    /// </summary>
    public class GarlalinNaglowek
    {
        public Date data;
        public Date data_operacji;
        public string numer;
        public string opis;
        public string numer_korygowanego;
        public Date Termin;
        public Date Data_vat;
        public string Rmc;

        [XmlIgnore]
        public char Kasowy = 'N';

        [XmlElement(ElementName = "Kasowy")]
        public string KasowyZnak { get => Kasowy.ToString(); set => Kasowy = value[0]; }

        public GarlalinNaglowek()
        {
        }

        //dokew jest null dla paragonów
        public GarlalinNaglowek(Date _data, Date _data_operacji, string _numer, string _opis, string _numer_korygowanego, DokEwidencji dokew)
        {
            data = _data;
            data_operacji = _data_operacji;
            numer = _numer;
            opis = _opis;
            numer_korygowanego = _numer_korygowanego;
        }
    }
}
