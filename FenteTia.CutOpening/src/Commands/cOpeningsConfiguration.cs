/*
 * Shows the MEP openings configuration form and maps its nullable bool result to a Revit Result:
 * true gives Succeeded, while false or null gives Cancelled. Execute and Start(UIApplication)
 * reach this through Core, like the other commands.
 */
using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.CommonControls;
using FenteTia.Common.Command;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.LoggingUtility;
using FenteTia.DataAnalytics.GoogleAnalytics;
using FenteTia.Wpf.Controls.Converters;
using FenteTia.Common;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.Commands
{
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class cOpeningsConfiguration : ICommandCopyFiles, ICommandStart
    {
        public UIApplication UiApp { get; set; }

        public Result Execute(ExternalCommandData commandData, ref string message, global::Autodesk.Revit.DB.ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;
            var core = new Core();
            core.Start(this);
            return core.Result;
        }

        public Result Start()
        {
            var result = Result.Cancelled;
            var ch = new CommonControlsHack();
            // The form receives the localised title, the application and the help URL; its
            // nullable result reflects how the user closed it.
            var showResult = Structural.MepOpenings.MepOpeningsConfig.TMainWindow2SCutOpeningShower.ShowForm(CutOpeningMui.GetString("cOpeningsConfiguration"), UiApp, cEHelp.GetHelpURL());
            // Example: a null result from closing without choosing, or false, leaves Cancelled.
            if (showResult.HasValue && showResult.Value)
            {
                result = Result.Succeeded;
            }

            return result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
