/*
 * Opens the Smart Dimensions window in Revit. Execute stores the application and passes itself to
 * Core, which runs licence and environment setup before calling back the parameterless Start. That
 * method builds the main view model without backups and gives it a way to find the backup folder.
 * It then shows the view and returns the view's result.
 */
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System;
using System.IO;
using System.Windows;
using FenteTia.CutOpening.Structural;

using FenteTia.Common.Command;

using FenteTia.Revit.FramingDimensioning.Plugin.Starts;
using FenteTia.Revit.FramingDimensioning.Plugin.Providers;
using FenteTia.Revit.FramingExtensions4D;

namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cSmartDimensions : Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult, ICommandStart, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Start(commandData.Application);
        }
        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;
            Core core = new Core();
            core.Start(this);
            return core.Result;
        }
        public Result Start()
        {
            Result result = Result.Cancelled;
            // Any exception thrown while building or showing the views is caught and dropped, so
            // the command returns Cancelled instead of failing.
            try
            {
                // The backup folder is passed as a method group, so the view model gets the path
                // by calling it instead of receiving a fixed string.
                var vm = new SmartDimensionsAsyncMainViewVM(startWithBackups: false, GetSmartDimensionBackupFolder, UiApp);
                var views = new OpenAsyncCollapsableSubView(UiApp, null);
                result = views.Start(UiApp, vm, false);
            }
            catch (Exception ex)
            {
            }
            return result;
        }
        private static string GetSmartDimensionBackupFolder()
        {
            // The backup folder is the Cut Opening configurations folder joined with the Smart
            // Dimensions configs folder name, so it moves when that configurations folder is
            // reconfigured.
            return Path.Combine(ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
        }

        public bool IsCommandAvailable(
                UIApplication applicationData,
                Autodesk.Revit.DB.CategorySet selectedCategories
                )
        {
            return true;
        }
    }
}
