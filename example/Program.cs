using Soneta.Business;
using Soneta.Business.Licence;
using Soneta.Core;
using Soneta.Handel;
using Soneta.Kasa;
using Soneta.Types;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace EnovaDoKspXml.Przyklad
{
    /// <summary>
    /// Does the host's part and no more: fills a stand-in session, finds the registered worker and calls its
    /// action as the toolbar would. The licence refuses; behind it, runs what the confirmation's Yes runs.
    /// Usage: [folder for the file]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // This sends the worker's Trace output to the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            var sesja = new Session("Administrator");
            CoreModule.GetInstance(sesja).Config.Firma.Pieczątka.Nazwa = "Przykładowa Firma Sp. z o.o.";
            Wypelnij(sesja);
            var cx = new Context(sesja);

            // GetCustomAttribute throws if the assembly registers more than one worker, and gives
            // null if it registers none.
            WorkerAttribute rejestracja = Assembly.Load("EnovaDoKspXml").GetCustomAttribute<WorkerAttribute>();
            object worker = Activator.CreateInstance(rejestracja.WorkerType);
            // The range is January, so every row from Wypelnij falls inside it.
            var parametry = new EksportEwSprzDoKSPWorkerParams(cx) { ZakresDat = Dane.Styczen };
            // Without an argument, Path keeps the default from the parameters class.
            if (args.Length > 0)
            {
                parametry.Path = args[0];
            }
            // This sets the parameters as the host would. Single throws unless exactly one
            // property carries the Context attribute.
            rejestracja.WorkerType.GetProperties().Single(p => p.IsDefined(typeof(ContextAttribute))).SetValue(worker, parametry);
            MethodInfo akcja = rejestracja.WorkerType.GetMethods().Single(m => m.IsDefined(typeof(ActionAttribute)));
            Console.WriteLine("Akcja: " + akcja.GetCustomAttribute<ActionAttribute>().Name);
            try
            {
                // Invoke wraps whatever the action throws in TargetInvocationException. Only
                // licence refusals are caught; anything else ends the program.
                akcja.Invoke(worker, null);
            }
            catch (TargetInvocationException ex) when (ex.InnerException is LicenceException)
            {
                Console.WriteLine("Licencja odmówiła: " + ex.InnerException.Message);
            }

            Console.WriteLine("Za licencją: eksport ewidencji sprzedaży do folderu " + parametry.Path);
            // The export writes into this folder. CreateDirectory does nothing if the folder
            // already exists.
            Directory.CreateDirectory(parametry.Path);
            // The settings file is read from the program's own folder; the constructor throws if
            // it is missing there.
            var serwis = new GarlalinDokExportServices(cx, AppContext.BaseDirectory, sesja);
            serwis.DokExport(GarlalinDokExportServices.RodzajEwidencji.sprz, parametry.Path, parametry.ZakresDat);
            Console.WriteLine("Status: " + serwis.StatusZadania);
        }

        static void Wypelnij(Session sesja)
        {
            // The invoice value is 1230 = 1000 net + 230 VAT at 23%.
            var faktura = Dane.Handlowy(sesja, "FV", ("23%", 1230m));
            faktura.Ewidencja = Dane.Wpis(sesja, "SPRZ", Dane.Podmiot(RodzajPodmiotu.Krajowy),
                Dane.Element("23%", 1000m, 230m), Dane.Element("8%", 100m, 8m, RodzajSprzedazyVAT.Uslugi));
            faktura.Ewidencja.Dokument = faktura;
            faktura.Ewidencja.Platnosci.Add(new Platnosc { Termin = new Date(2024, 1, 24) });
            KasaModule.GetInstance(sesja).RozliczeniaSP.Add(new RozliczenieSP
            {
                Data = new Date(2024, 1, 15), KwotaZaplaty = new Currency(1338m), Dokument = faktura,
                Zaplata = new Platnosc { NumerDokumentu = "KP/1/2024" }
            });

            var marza = Dane.Handlowy(sesja, "FVM", ("23%", 1230m));
            marza.Features["Dopisek"] = "Procedura marży – towary używane";
            marza.Features["Zakup"] = new Currency(800m);
            // 350 net with 80.5 VAT is 23% of the net.
            marza.Ewidencja = Dane.Wpis(sesja, "SPRZ", Dane.Podmiot(RodzajPodmiotu.Krajowy), Dane.Element("23%", 350m, 80.5m));
            marza.Ewidencja.Dokument = marza;

            Dane.Wpis(sesja, "WDT", Dane.Podmiot(RodzajPodmiotu.UeTrojstronny, "DE811128135"),
                Dane.Element("0%", 5000m, 0m), Dane.Element("np", 1000m, 0m, RodzajSprzedazyVAT.Uslugi));
            Dane.Wpis(sesja, "EXP", Dane.Podmiot(RodzajPodmiotu.Eksport),
                Dane.Element("0%", 3000m, 0m), Dane.Element("np", 500m, 0m, RodzajSprzedazyVAT.Uslugi));
            // This is the only entry whose value is not in PLN; the EUR value replaces the PLN sum
            // set by Wpis.
            Dane.Wpis(sesja, "SPRZ", Dane.Podmiot(RodzajPodmiotu.Krajowy), Dane.Element("23%", 200m, 46m)).Wartosc = new Currency(246m, "EUR");

            // The receipt has no register entry and is computed from gross amounts.
            var paragon = Dane.Handlowy(sesja, "PAR", ("23%", 123m), ("8%", 54m));
            paragon.LiczonaOd = SposobLiczeniaVAT.Brutto;
        }
    }
}
