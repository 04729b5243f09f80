/*
 * Opens the dialog that configures where configuration files are kept, as a Revit command with a
 * manual transaction. Execute stores the application and hands control to Core, which runs its
 * licence and environment setup and then calls back the parameterless Start to open the dialog.
 */
using FenteTia.CommonControls;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

using FenteTia.Common.Command;

namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cConfigsFilesLocation : Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult, ICommandStart, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Start(commandData.Application);
        }
        public Result Start(UIApplication UiApp)
        {
            // UiApp must be set before Core runs, because Core reads it through the command
            // interface for analytics setup.
            this.UiApp = UiApp;
            Core core = new Core();
            core.Start(this);
            return core.Result;
        }
        public Result Start()
        {
            Result result = Result.Cancelled;
            CommonControlsHack cch = new CommonControlsHack();
            // Success is reported only when the configure-paths call returns true; any other
            // outcome keeps the Cancelled result.
            if (ConfigManagerCutOpening.InvokeConfigurePaths() == true)
            {
                result = Result.Succeeded;
            }
            return result;
        }
        public bool IsCommandAvailable(
                UIApplication applicationData,
                Autodesk.Revit.DB.CategorySet selectedCategories
                )
        {
            // The command is enabled in every context, whatever the document or selection.
            return true;
        }
    }
}
