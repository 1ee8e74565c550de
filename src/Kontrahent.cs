using Soneta.Core;

namespace EnovaDoKspXml
{
    public class Kontrahent
    {
        public string nazwa;
        public string nip;
        public string ue;

        public Kontrahent()
        {
        }

        /// <summary>
        /// The three fields are copied as they are; a null EuVAT stays null.
        /// </summary>
        public Kontrahent(IPodmiot podmiot, Parametry_importu parametry)
        {
            nazwa = podmiot.Nazwa;
            nip = podmiot.NIP;
            ue = podmiot.EuVAT;
        }
    }
}
