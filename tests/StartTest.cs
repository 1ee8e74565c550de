/*
 * Runs the program's entry point with a temporary folder while capturing console output. It checks
 * that a license refusal is reported and that the January export file is still written there.
 * Parallel runs are disabled for the assembly, so swapping Console.Out cannot reach other tests.
 */
using EnovaDoKspXml.Przyklad;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EnovaDoKspXml.Testy
{
    public class StartTest
    {
        [Fact]
        public void Akcja_staje_na_licencji_a_za_nia_eksport_zapisuje_plik_w_folderze()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            var wyjscie = new StringWriter();
            TextWriter konsola = Console.Out;
            // The finally block restores the console even if Main throws.
            Console.SetOut(wyjscie);
            try
            {
                Program.Main(new[] { folder });
            }
            finally
            {
                Console.SetOut(konsola);
            }
            Assert.Contains("Licencja odmówiła", wyjscie.ToString());
            Assert.True(File.Exists(Path.Combine(folder, "eksport_sprz_2024-01-01..2024-01-31.xml")));
        }
    }
}
