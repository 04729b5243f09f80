/*
 * Opens the openings management window as a single modeless instance. A static field holds the
 * open window, so running the command again while the window is open does nothing. The Closed
 * handler clears the field so that the next run creates a new window. Start returns Cancelled
 * whether or not it opened a window.
 */
using Ac.AppApi.Controllers.Interfaces;
using FenteTia.Common.Command;
using FenteTia.Common.UI;
using FenteTia.DataAnalytics.GoogleAnalytics;
using FenteTia.LoggingUtility;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.CutOpening.UI.Views;
using FenteTia.ElementExtentions;
using System;
using System.Windows;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.ViewModels;

namespace FenteTia.CutOpening.Commands
{
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class cOpenings : ICommandCopyFiles, ICommandStart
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

        /// <summary>
        /// Static, so it is shared by every instance of the command; it is non-null exactly while a
        /// window opened here is still open.
        /// </summary>
        private static ManageOpeningsMainView _mainView;
        public Result Start()
        {
            var result = Result.Cancelled;
            if (_mainView == null)
            {
                var doch = new DocumentContainer(UiApp, false);
                // The progress dialog is shown top-most and passed to the view model provider,
                // which takes over the progress display during initialisation.
                var progressMgr = new ProgressDialogService().ShowAsTopMost(true);
                progressMgr.Show("", CutOpeningMui.GetString("messageInitialisingFormTitle"));
                var viewModelProvider =
                    new ManageOpeningsViewModelProvider(doch, LibraryLocationCutOpening.GetLibraryLocation(UiApp.ActiveUIDocument.Document), progressMgr);
                _mainView = new ManageOpeningsMainView(viewModelProvider);
                _mainView.Title = CutOpeningMui.GetString("cOpenings");
                // Gives the window an owner so that it stays tied to the Revit main window.
                RevitOwnerWindowHandler.SetOwner(_mainView);
                WindowHelpCommand.SetWindowHelpCommand(_mainView, EHelpWeb.GetHelpURL());
                new ModlessWindowDocumentChangingHelper(_mainView, UiApp);
                Ga4TrackerHelper.AttachGATrakcingToWindow(_mainView, false);
                _mainView.Closed += MainView_Closed;
                // Show does not block, so Start returns while the window stays open.
                _mainView.Show();
            }
            return result;
        }

        /// <summary>
        /// Clearing the static reference lets the next command run build a new window.
        /// </summary>
        private void MainView_Closed(object sender, EventArgs e)
        {
            _mainView = null;
        }


        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
