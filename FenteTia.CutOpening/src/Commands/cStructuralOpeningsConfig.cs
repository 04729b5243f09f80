/*
 * Revit command that shows the structural openings settings dialog. Execute hands the
 * UIApplication to Start(UIApplication), which stores it in UiApp, passes this command to Core and
 * returns Core's Result. The parameterless Start builds the view model from a document container
 * over UiApp plus the settings repository, then shows the view modally. UiApp must therefore be
 * set before Start() runs.
 */
using System.Windows;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using FenteTia.ElementExtentions;
using FenteTia.Repository.Repositories.Interfaces;

using Ac.AppApi.Controllers.Interfaces;

using FenteTia.Common.Command;

using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;
using FenteTia.CutOpening.Structural.Forms.StructuralOpening.ViewModels;
using FenteTia.CutOpening.Structural.Forms.StructuralOpening.Views;

using FenteTia.CutOpening.Mui;




namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cStructuralOpeningsConfig : ICommandCopyFiles, ICommandStart, IExternalCommand, ISmartRevitAppWithResult, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }

        #region IExternalCommand implementation

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// The application is stored before this command is handed to Core, because the dialog's
        /// view model is built from UiApp.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;

            Core core = new Core();
            core.Start(this);
            return core.Result;
        }

        public Result Start()
        {
            var vm = ConstructStructuralOpeningSettingsMainModel();

            var v = new StructuralOpeningsSettingsMainView(vm);

            // The dialog title is the localized string keyed by this class's name,
            // cStructuralOpeningsConfig.
            v.Title = CutOpeningMui.GetString(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name);
            v.ShowDialog();
            // Cancelled is returned once the modal dialog closes, whatever was done in it.
            return Result.Cancelled;
        }

        #endregion

        #region TOOLS SETTINGS Models Constructors
        private StructuralOpeningsSettingsMainViewModel ConstructStructuralOpeningSettingsMainModel()
        {
            var docContainer = new DocumentContainer(UiApp);
            IRepository<StructuralOpeningsSettings> rep = StructuralOpeningsSettings.ConstructRepository();

            var vm = new StructuralOpeningsSettingsMainViewModel(
                docH: docContainer
                , settingsRep: rep
                );

            return vm;
        }

        #endregion

        #region Revit IExternalCommand Availabilty

        /// <summary>
        /// Availability does not depend on the application state or the selected categories, so the
        /// command is always enabled.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }

        #endregion
    }
}
