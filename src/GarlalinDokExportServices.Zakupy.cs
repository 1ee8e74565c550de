using Soneta.Core;

namespace EnovaDoKspXml
{
    partial class GarlalinDokExportServices
    {
        /// <summary>
        /// Returns how many export entries were added: a ZAKF or a ZAKR as the register symbol stands on
        /// the ZAKF or the ZAKR list.
        /// </summary>
        int Przetwarzanie_dokumentu_ewidecnji_zakupow(DokEwidencji dokew, ref Eksport exp)
        {
            if (paramery.zakup.symbole_ewidencji_ZAKF.Contains(dokew.Definicja.Symbol))
            {
                exp.dokumenty_ZAKF.Add(new Dokument_ZAKF(dokew, paramery));
                return 1;
            }
            if (paramery.zakup.symbole_ewidencji_ZAKR.Contains(dokew.Definicja.Symbol))
            {
                exp.dokumenty_ZAKR.Add(new Dokument_ZAKR(dokew, paramery));
                return 1;
            }
            return 0;
        }
    }
}
