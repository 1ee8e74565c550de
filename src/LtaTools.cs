using System;
using System.IO;

namespace EnovaDoKspXml
{
    static class LtaTools
    {
        internal const string Producent = "Teltabex";
        internal const string Nazwa = "EnovaDoKspXml";
        // No licence key is kept here.
        internal const string enovaPublicKey = null;
        internal const bool Produkcja = true;
        internal const string TraceName = "EnovaDoKspXml";

        /// <summary>
        /// Writes and deletes a file in the folder to see whether writing there works.
        /// </summary>
        internal static bool HasWriteAccessToFolder(string path)
        {
            try
            {
                string plik = Path.Combine(path, Path.GetRandomFileName());
                File.WriteAllText(plik, string.Empty);
                File.Delete(plik);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
