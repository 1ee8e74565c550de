namespace EnovaDoKspXml
{
    public class Info
    {
        public string firma;
        public string okres_od;
        public string okres_do;
        public string osoba;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild the class.
        /// </summary>
        public Info()
        {
        }

        /// <summary>
        /// The period bounds are passed as strings, so the caller fixes their format.
        /// </summary>
        public Info(string _firma, string _okres_od, string _okres_do, string _osoba)
        {
            firma = _firma;
            okres_od = _okres_od;
            okres_do = _okres_do;
            osoba = _osoba;
        }
    }
}
