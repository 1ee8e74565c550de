/*
 * Holds helpers shared by the tests. Eksportuj builds the export service from the settings in the
 * test output folder, lets a test change parameters, runs the January export into a fresh
 * temporary folder, and returns the root of the single file written there. Rekordy, W and Kwoty
 * then read records, nested values and amount lists from that root, all in the lta namespace.
 */
using EnovaDoKspXml.Przyklad;
using Soneta.Business;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace EnovaDoKspXml.Testy
{
    /// <summary>
    /// Runs the export as the worker's Yes does, with the shipped settings, and reads the written file.
    /// </summary>
    static class Pomoc
    {
        static readonly XNamespace lta = "http://www.teltabex.com.pl/";

        internal static XElement Eksportuj(Session sesja, out GarlalinDokExportServices serwis, Action<Parametry_importu> ustaw = null,
            GarlalinDokExportServices.RodzajEwidencji rodzaj = GarlalinDokExportServices.RodzajEwidencji.sprz)
        {
            serwis = new GarlalinDokExportServices(new Context(sesja), AppContext.BaseDirectory, sesja);
            ustaw?.Invoke(serwis.paramery);
            string folder = Directory.CreateTempSubdirectory().FullName;
            serwis.DokExport(rodzaj, folder, Dane.Styczen);
            // Single fails the test unless exactly one file was written; SetBaseUri keeps the path
            // so tests can check the file name through BaseUri.
            return XDocument.Load(Directory.GetFiles(folder).Single(), LoadOptions.SetBaseUri).Root;
        }

        internal static XElement Eksportuj(Session sesja, Action<Parametry_importu> ustaw = null) => Eksportuj(sesja, out _, ustaw);

        internal static XElement[] Rekordy(this XElement korzen, string rodzaj)
        {
            return korzen.Elements(lta + "dokument").Where(d => d.W("rodzaj") == rodzaj).ToArray();
        }

        internal static string W(this XElement e, string sciezka)
        {
            foreach (string nazwa in sciezka.Split('/'))
            {
                // The null-conditional step makes a missing element anywhere on the path return
                // null instead of throwing, which lets tests assert that an element is absent.
                e = e?.Element(lta + nazwa);
            }
            return e?.Value;
        }

        /// <summary>
        /// A netto, vat or brutto list as "ptu=wartosc;..."
        /// </summary>
        internal static string Kwoty(this XElement dok, string lista)
        {
            // An empty list yields an empty string, as for a purchase with no rates; a missing
            // list element throws.
            return string.Join(";", dok.Element(lta + lista).Descendants(lta + "Kwota").Select(k => k.W("ptu") + "=" + k.W("wartosc")));
        }
    }
}
