/*
 * Registers a toolbar action on sales register entries that exports them to an XML file. The
 * action checks the add-in licence, then checks that the target folder exists and can be written
 * to, and returns an error box if either check fails. It then chooses the settings folder from the
 * process bitness and returns a confirmation box. Only the Yes handler builds
 * GarlalinDokExportServices and runs the sales export, so nothing is read or written until the
 * user confirms. The handler maps the resulting status to the text that is shown.
 */
using Soneta.Business;
using Soneta.Business.Licence;
using Soneta.Business.UI;
using Soneta.Core;
using Soneta.Types;
using System;
using System.IO;

[assembly: Worker(typeof(EnovaDoKspXml.EksportEwSprzDoKSPWorker), typeof(DokEwidencja))]

namespace EnovaDoKspXml
{
    public class EksportEwSprzDoKSPWorker
    {

        /// <summary>
        /// The platform fills this from the current context; it supplies Path, ZakresDat, Session
        /// and Context to the action.
        /// </summary>
        [Context]
        public EksportEwSprzDoKSPWorkerParams @params { get; set; }

        [Action("/&eDoPI/&Eksport Ewidencji sprzedaży do KSP", Mode = ActionMode.SingleSession | ActionMode.ConfirmSave | ActionMode.Progress, Target = ActionTarget.Toolbar)]
        public Soneta.Business.UI.MessageBoxInformation ToDo()
        {
            // The licence check runs before any folder check or export work.
            @params.Session.Login.CheckAddinLicence(LtaTools.Producent, LtaTools.Nazwa, LtaTools.enovaPublicKey, LtaTools.Produkcja, true);
            // Path never returns empty because its getter falls back to the Documents folder, so
            // this checks either the chosen folder or that fallback.
            if (Directory.Exists(@params.Path) == false)
            {
                return new MessageBoxInformation("Błąd")
                {
                    Text = string.Format("Folder {0} nie istnieje. Wskaż poprawny folder", @params.Path),
                    Type = MessageBoxInformationType.Error
                };
            }
            if (LtaTools.HasWriteAccessToFolder(@params.Path) == false)
            {
                return new MessageBoxInformation("Błąd")
                {
                    Text = string.Format("Brak uprawnień do zapisu w folderze {0}. Wskaż poprawny folder", @params.Path),
                    Type = MessageBoxInformationType.Error
                };
            }
            string path = string.Empty;
            // A 32-bit process on a 64-bit system reads settings from the x86 Program Files tree.
            // Both paths end with a separator because getSettings appends the file name directly.
            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false)
            {
                path = @"C:\Program Files (x86)\Common Files\Soneta\Assemblies\Teltabex\EnovaDoKspXml\";
            }
            else
            {
                path = @"C:\Program Files\Common Files\Soneta\Assemblies\Teltabex\EnovaDoKspXml\";
            }
            MessageBoxInformation Question = new MessageBoxInformation("Potwierdzasz wykonanie operacji ?")
            {
                Text = "Eksport dokumentów sprzedaży do KSP",
                YesHandler = () =>
                {
                    // The constructor loads the settings file at once and throws if it is missing
                    // or unreadable, so such a failure surfaces inside the Yes handler.
                    GarlalinDokExportServices GARLALINManager = new GarlalinDokExportServices(@params.Context, path, @params.Session);
                    GARLALINManager.DokExport(GarlalinDokExportServices.RodzajEwidencji.sprz, @params.Path, @params.ZakresDat);
                    // Only ok gets its own text; any other status gives the generic text, and the
                    // details are written to the trace log.
                    switch(GARLALINManager.StatusZadania)
                    {
                        case GarlalinDokExportServices.Status.ok:
                            return "Eksport zakończony sukcesesm. Szczegóły w logu";
                        case GarlalinDokExportServices.Status.blad:
                            return "Eksport zakończony. Szczegóły w logu";
                        case GarlalinDokExportServices.Status.ostrzezenie:
                            return "Eksport zakończony. Szczegóły w logu";
                        default:
                            return "Eksport zakończony. Szczegóły w logu";
                    }    
                },
                NoHandler = () =>
                {
                    return "Operacja przerwana";
                }
            };
            return Question;
        }
    }
}
