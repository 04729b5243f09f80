/*
 * Opens the form for inserting and modifying structural openings. If a form with that name is
 * already open, it is brought to the front and the command returns Cancelled. Otherwise Start
 * registers the modeless task executor and resolves the library location for the document's unit
 * system. The form is shown only when its data initialises, and the form's own result is returned.
 */
using Ac.AppApi.Controllers.Interfaces;
using FenteTia.Common.Command;
using FenteTia.CommonControls;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Forms.StructuralOpenings;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.LoggingUtility;
using FenteTia.DataAnalytics.GoogleAnalytics;

namespace FenteTia.CutOpening.Commands
{
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class cStructuralOpenings : ICommandCopyFiles, ICommandStart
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
            // The existing form is brought forward and no second instance is created.
            if (FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron(GlobalParametersOpenings.FormNameInsertModifyStructuralOpenings))
            {
                return Result.Cancelled;
            }

            // The show manager's enqueue method is registered as the modeless task executor before
            // the form exists, using the manager's domain name.
            TaskExecutor.SetModellesTaskExecutor(StructuralOpeningsShowManger.EnqueueTask, StructuralOpeningsShowManger.ModelessDomainName);
            // The installed component library path is adjusted for the active document's display
            // unit system.
            var libraryLocation =
                LibraryUtilities.GetLibraryLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem,
                    LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation));
            var showManager = new StructuralOpeningsShowManger(UiApp);
            // A failed initialisation skips the form and returns Cancelled.
            if (showManager.InitFormData(libraryLocation))
            {
                return showManager.ShowInsertModifyStructuralOpeningsForm();
            }

            return Result.Cancelled;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
