/*
 * Shared start-up pipeline that every licensed Cut Opening command passes through. A command hands
 * itself to Start, which runs StartWithProtection under the licence launcher. In Pro mode the
 * licence is validated first. StartProtected then hooks UI-thread exceptions, sets culture and
 * language, initialises the app domain and analytics, and copies configuration files for commands
 * that need them. After that it makes sure a text logger exists, runs the command's own Start and
 * stores its Result. It finishes by reporting the outcome to analytics and starting the survey.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenteTia.Common.Command;
using Ac.Mui;
using Ac.Mui.Utils;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Revit.Extentions.Common;
using REX = FenteTia.Revit.Extentions.Common.REX;

using FenteTia.LoggingUtility.Implementations;
using FenteTia.LoggingUtility;
using FenteTia.DataAnalytics.GoogleAnalytics;
using FenteTia.CutOpening.Structural;
using FenteTia.Survey.BusinessLogic;
using System.IO;
using FenteTia.Repository.Common;
using System.Threading;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Properties;
using FenteTia.CutOpening.Mui;
using FenteTia.Licensing;

namespace FenteTia.CutOpening
{
    internal class Core
    {
        /// <summary>
        /// Read by the calling command after Start returns; it is not assigned when StartProtected
        /// returns early on global errors.
        /// </summary>
        public Result Result;
        private ICommandStart _command { get; set; }

        public void Start(ICommandStart command)
        {
            // Stored before launching because StartProtected reads the command's UiApp and calls
            // back its Start.
            _command = command;
            Licenses.LaunchProtectedTool(StartWithProtection);
        }
        public void Start()
        {
            Licenses.LaunchProtectedTool(StartWithProtection);
        }

        public void StartWithProtection()
        {
            // Pro runs StartProtected only if the Cut Opening Pro licence check passes; the
            // non-Pro build runs it directly.
            if (GlobalParametersOpenings.IsPro)
            {
                LicencingValidation.StartIfValid(StartProtected, Licenses.CheckForCutOpeningProLicense);
            }
            else
            {
                this.StartProtected();
            }
        }

        public void StartProtected()
        {
            // Subscribed before anything else, so exceptions on the UI thread during the command
            // go to HandleUnhandledException.
            Application.ThreadException += OnGuiUnhandedException;
            if (GlobalErrorHandler.HaveGlobalErrors())
            {
                return;
            }
            // Order matters: restore the original culture, choose the language (falling back to
            // English), then force the English decimal number format so numeric text follows one
            // convention whatever the user's locale.
            Culture.ResetCurrentCultureToOriginal();
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            Culture.SetEnglishDecimalNumberFormat();
            ConfigAppDomain.InitAppDomain(Localization.Language, Resources.ApplicationData_ProductG20, Resources.ApplicationData_SubProductG20, Commands.cEHelp.GetHelpURL(), CurrentPackage.Component.DisplayName);
            ConfigAppDomain.SetComponentName(CurrentPackage.Component.Definition.Name);
            ConfigAppDomain.SetComponentLibaryPath(LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation));
            ConfigAppDomain.SetValue("FenteTia.Revit.Extentions.UseCurrentSharedFile", "true");
            InitializeGA(_command.UiApp);
            // Only commands marked ICommandCopyFiles validate the active location, cancelling if
            // it fails, and copy configuration files into place before running.
            if (_command is ICommandCopyFiles)
            {
                if (!ConfigManagerCutOpening.ValidateActiveLocation())
                {
                    Result = Result.Cancelled;
                    return;
                }
                // The library folder depends on the active document's display unit system, so
                // metric and imperial projects can use different libraries.
                string libraryLocation = LibraryUtilities.GetLibraryLocation(_command.UiApp.ActiveUIDocument.Document.DisplayUnitSystem, LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation), false);
                string sharedParametersPath = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), GlobalParametersOpenings.FileT4RCutOpeningSharedParameters);
                OnAppStart(libraryLocation, sharedParametersPath);
                REX.RevitExtensionsDynamicUpdate.TurnOffRevitExtensionsDynamicUpdate(_command.UiApp.ActiveUIDocument.Document);
            }
            // A log file is created only when no logger is set yet, so later commands reuse the
            // first logger.
            if (Logger.IsEmpty())
            {
                Logger.SetLogger(InitTextLogger());
            }
            Result = _command.Start();
            // The analytics event is named by the localized text keyed by the command's class
            // name, for example cSmartDimensions, and carries the Result as text.
            Ga4Helper.SendCommandEventToGa(CutOpeningMui.GetString(_command.GetType().Name), Result.ToString(), "None");
            SurveyHelper.InitializeSurvey();
            Ga4Helper.SendEvents();
        }




        private ILogger InitTextLogger()
        {
            
            // If the log file already exists, the next available file name is used instead of
            // overwriting it.
            return (new LoggerTxtAsync()).SetPath(ApplicationData.GetFileName("CutOpeningLog.txt", ApplicationData.FileExistsAction.CreateNextAvailableFile));
        }

        private void OnAppStart(string libaryLocation, string sharedFileLocation)
        {
            if (GlobalParametersOpenings.IsPro)
            {
                CopyConfigurationFiles(libaryLocation, sharedFileLocation);
            }
        }

        private void CopyConfigurationFiles(string libraryPath, string sharedFileLocation)
        {
            try
            {
                // Reads every ConfigurationVM file under the library's Configs folder and its
                // subfolders, together with each file's info.
                List<DeserializedObjectFromFile<ConfigurationVM>> serializedConfigurations = (new SerializedTypeProvider(Path.Combine(libraryPath, "Configs"))).GetObjectsAndFileInfoFromPath<ConfigurationVM>(recursive: true);
                if (!CollectionUtils.IsNullOrEmptyIList(serializedConfigurations))
                {
                    string outputFolder = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();
                    if (!Directory.Exists(outputFolder))
                    {
                        Directory.CreateDirectory(outputFolder);
                    }
                    foreach (DeserializedObjectFromFile<ConfigurationVM> serConf in serializedConfigurations)
                    {
                        // Each file has its own try, so one unreadable or failing configuration
                        // does not stop the rest from being copied.
                        try
                        {
                            String confName = Path.GetFileName(serConf.FileInformation.Name);
                            string filePath = Path.Combine(outputFolder, Path.GetFileName(confName));
                            // Two target names are checked: the source file name, and
                            // ConfigurationName plus .xml. A source named A.xml whose
                            // configuration is called B is looked for as both A.xml and B.xml in
                            // the output folder.
                            string filePath2 = Path.Combine(outputFolder, serConf.Item.ConfigurationName + ".xml");
                            if (InputOutputUtilities.FileDoesNotExist(filePath, filePath2))
                            {
                                // DefaultConfiguration.xml is never copied; its shared-parameters
                                // path is set to this installation's file and the object is
                                // persisted, and any error there just moves to the next file.
                                if (confName == "DefaultConfiguration.xml")
                                {
                                    try
                                    {
                                        if (serConf.Item.MainSettings != null)
                                        {
                                            serConf.Item.MainSettings.SharedParametersPath = sharedFileLocation;
                                            serConf.Item.Persist();
                                        }
                                        continue;
                                    }
                                    catch { continue; }
                                }
                                // Reached only when the existence check passed, so overwrite
                                // applies only to that case.
                                File.Copy(serConf.FileInformation.FullName, filePath, overwrite: true);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch { }
            
        }

        public static void OnGuiUnhandedException(object sender, ThreadExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
        }

        private static void HandleUnhandledException(object o)
        {
            Exception ex = o as Exception;
            // Only UnauthorizedAccessException produces a warning box, titled with the component
            // name; other exceptions reaching this handler are ignored.
            if (ex is UnauthorizedAccessException)
            {
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Initialize Google Analytics.
        /// </summary>
        /// <param name="uiApp">Revit application.</param>
        public static void InitializeGA(UIApplication uiApp)
        {
            // Any exception is swallowed, so analytics setup failures never stop the command from
            // starting.
            try
            {
                string generalGAUser = uiApp.Application.LoginUserId;
                string gAMeasurementIdValue = "G-XXXXXXXXXX";
                string gA4MeasurementSecret = "<GA4_API_SECRET>";
                string revitVersion = uiApp.Application.VersionNumber;
                string product = CurrentPackage.InstalledPackage.Name;
                // Only the package's minor version number is reported.
                string version = CurrentPackage.Package.VersionMinor.ToString();
                Ga4Helper.InitializeGA4Tracking(generalGAUser, gAMeasurementIdValue, gA4MeasurementSecret, revitVersion, product, version);
            }
            catch { }
        }
    }
}
