/*
 * Runs one add-in command in Revit, chosen by the action string, inside a common setup of culture,
 * licensing, files and transactions. Start passes StartWithProtection to the license launcher,
 * which may check a pro license and then calls StartProtected. StartProtected prepares language
 * and app-domain values, copies configuration and family-name files, resolves a ConfigurationVM
 * for the actions that need one, opens a TransactionGroup and a Transaction with a failure
 * preprocessor, and dispatches to one command method. The public fields carry the inputs and the
 * outcome: uiApp and action are read, Result is written, and currentTransaction may be supplied or
 * created. On a Succeeded result the group is assimilated into one undo entry, otherwise it is
 * rolled back.
 */
using Ac.Mui;
using Ac.Mui.Utils;
using Ac.Products;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CommonControls;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.CutOpening.Structural.DampersUtils;
using FenteTia.CutOpening.Structural.FailureHandling;
using FenteTia.CutOpening.Structural.Forms.DamperUI;
using FenteTia.CutOpening.Structural.Forms.MenuControllers;
using FenteTia.CutOpening.Structural.Forms.StructuralOpening.ViewModels;
using FenteTia.CutOpening.Structural.Forms.StructuralOpening.Views;
using FenteTia.CutOpening.Structural.Forms.StructuralOpenings;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.MepOpenings.UI.WPF;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.CutOpening.Structural.Persistance.MepOpeningFamilies;
using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;
using FenteTia.CutOpening.Structural.Services.Providers;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Licensing;
using FenteTia.MepUtils;
using FenteTia.Repository.Common;
using FenteTia.Repository.Repositories.Interfaces;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.Common.REX;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Revit.FramingDimensioning.Plugin.Providers;
using FenteTia.Revit.FramingExtensions4D;
using FenteTia.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Utilities.Extensions;
using FenteTia.Wpf.Controls;
using FenteTia.Wpf.Controls.Converters;
using FenteTia.Wpf.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using IWin32Window = System.Windows.Forms.IWin32Window;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace FenteTia.CutOpening.Structural
{
    /// <summary>
    /// Holds one command run: the caller fills uiApp, action and optionally currentTransaction,
    /// calls Start, then reads Result.
    /// </summary>
    class Core
    {
        #region Properties
        /// <summary>
        /// Outcome of the command; StartProtected sets it to Failed first and each dispatched
        /// command overwrites it, and it decides commit versus rollback at the end.
        /// </summary>
        public Result Result;
        /// <summary>
        /// Revit application whose active document every command works on; it must be set before
        /// Start because StartProtected reads its ActiveUIDocument.
        /// </summary>
        public UIApplication uiApp;
        public string message;
        public ElementSet elements;
        /// <summary>
        /// Command key compared against the switch cases and the exclusion lists in StartProtected;
        /// an unknown value runs no command and leaves Result as Failed.
        /// </summary>
        public string action;
        public string actionParam;
        /// <summary>
        /// Shared transaction; when the caller leaves it null StartProtected creates one, and when
        /// it is already started it is reused instead of being started again.
        /// </summary>
        public Transaction currentTransaction;
        /// <summary>
        /// Group around every transaction of the run, so the whole command can become one undo
        /// entry or be undone as a whole.
        /// </summary>
        private TransactionGroup _transactionGroup;
        #endregion

		/// <summary>
		/// Main Method
		/// </summary>
		public void Start()
		{
            // The command body is passed as a delegate; whether and when it runs is up to the
            // license launcher.
            Licenses.LaunchProtectedTool(StartWithProtection);
        }

        public void StartWithProtection()
		{
			// Only in pro mode is the pro license checked before the command body runs.
			if (GlobalParametersOpenings.IsPro)
			{
				Licenses.CheckForCutOpeningProLicense();

			}
			// Reached in both modes once the optional check returns.
			StartProtected();
        }

        public void StartProtected()
        {
            // The culture is reset before the language is read and then given an English decimal
            // format, so number formatting during the command follows English conventions whatever
            // the user's locale is.
            Culture.ResetCurrentCultureToOriginal();
            // "en" is passed as the default language for the lookup.
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            Culture.SetEnglishDecimalNumberFormat();
            // The app domain gets the language, product resource strings, help URL and display
            // name before any UI or localized string is used below.
            ConfigAppDomain.InitAppDomain(Localization.Language, Properties.Resources.ApplicationData_ProductG20, Properties.Resources.ApplicationData_SubProductG20, EHelpWeb.GetHelpURL(),
               CurrentPackage.Component.DisplayName);
            ConfigAppDomain.SetComponentName(CurrentPackage.Component.Definition.Name);
            ConfigAppDomain.SetComponentLibaryPath(
                FenteTia.Revit.Extentions.Utilities.LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation));

            // Sets the app-domain flag named UseCurrentSharedFile to "true" for code that reads it
            // later in this run.
            ConfigAppDomain.SetValue("FenteTia.Revit.Extentions.UseCurrentSharedFile", "true");
            // Unhandled exceptions on WinForms UI threads go to OnGuiUnhandedException, which
            // reacts only to UnauthorizedAccessException.
            Application.ThreadException += new ThreadExceptionEventHandler(OnGuiUnhandedException);
            // The library folder depends on the document's display unit system, so metric and
            // imperial documents resolve to different libraries.
            string libraryLocation = FenteTia.Revit.Extentions.Utilities.LibraryUtilities.GetLibraryLocation(uiApp.ActiveUIDocument.Document.DisplayUnitSystem,
                LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation));
            // Target path for the shared parameter file inside the application data tool folder;
            // the copy block below makes sure it exists.
            string sharedFileLocation = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), GlobalParametersOpenings.FileT4RCutOpeningSharedParameters);
            // Configuration and family-name files are copied before the configuration is resolved
            // below.
            OnAppStart(libraryLocation, sharedFileLocation);
            // Defaults to Failed so that every early exit and every action that does not set
            // Result leads to a rollback.
            Result = Result.Failed;

            ConfigurationVM config = null;
            // These four actions run without a configuration, so config stays null for them;
            // cStructuralOpenings therefore checks config for null.
            if (action != "cOpeningsConfiguration" && action != "cFireDumpersMappingConfig"
                && action != "commandInsertUpdateFireDampers" && action != "commandInsertStructuralOpenings")
            {
                if (GlobalParametersOpenings.IsPro)
                {
                    // In pro mode a saved current configuration is required; null or the
                    // placeholder name "-- Select Configuration --" means none was chosen.
                    config = ConfigurationVM.GetCurrentConfig();
                    if (config == null || config.ConfigurationName == "-- Select Configuration --")
                    {
                        DialogService.MessageBoxService.Show(CutOpeningMui.GetString("messagePleaseRunConfiguration"), CurrentPackage.Component.DisplayName,
                            MessageDialogResult.None, MessageDialogIcon.Error);
                        // Cancelled and returned before any transaction or group is opened, so
                        // nothing needs to be undone.
                        Result = Result.Cancelled;
						return;
                    }
                }
                else
                {
                    // Without pro a default configuration with modeless dialogs is built, so
                    // cStructuralOpenings always takes its modeless branch in this mode.
                    config = new ConfigurationVM();
                    config.MainSettings = new MainSettingsVM();
                    config.MainSettings.UseModelessDialogs = true;
                }
            }

            // Leaves with Result still Failed and no transaction opened when global errors were
            // already recorded.
            if (GlobalErrorHandler.HaveGlobalErrors()) return;
            Localization.DebugMode = false;

            // The group wraps the shared transaction and any transactions the commands start, so
            // Assimilate or RollBack at the end treats them as one.
            _transactionGroup = new TransactionGroup(uiApp.ActiveUIDocument.Document);
            _transactionGroup.Start(CurrentPackage.Component.DisplayName);

            // A transaction is created only when the caller did not supply one; a supplied
            // transaction keeps its own failure handling options.
            if (currentTransaction == null)
            {
                currentTransaction = new Transaction(uiApp.ActiveUIDocument.Document);

                FailureHandlingOptions failureHandlingOptions = currentTransaction.GetFailureHandlingOptions();
                // Failures raised while this transaction commits go to the
                // FailureHandlingPreprocessor.
                failureHandlingOptions.SetFailuresPreprocessor(new FailureHandlingPreprocessor(uiApp));
                // Failure messages are cleared when this transaction is rolled back.
                failureHandlingOptions.SetClearAfterRollback(true);

                currentTransaction.SetFailureHandlingOptions(failureHandlingOptions);
            }

            // Only an uninitialized transaction is started, which lets a transaction the caller
            // already started be used as is.
            if (currentTransaction.GetStatus() == TransactionStatus.Uninitialized)
            {
                currentTransaction.Start(CurrentPackage.Component.DisplayName);
            }

            // Called after the transaction has started, so the change happens inside the command's
            // group.
            RevitExtensionsDynamicUpdate.TurnOffRevitExtensionsDynamicUpdate(uiApp.ActiveUIDocument.Document);

            #region Copy from lib in to appdata
            // Three cases: library file present and app-data file missing, copy it; both missing,
            // create an empty file; app-data file present, leave it untouched. Any IO failure here
            // is ignored and the command continues.
            try
            {
                string libConfig = Path.Combine(libraryLocation, GlobalParametersOpenings.FileT4RCutOpeningSharedParameters);
                if (File.Exists(libConfig) && !File.Exists(sharedFileLocation))
                {
                    File.Copy(libConfig, sharedFileLocation, true);
                }
                else if (!File.Exists(libConfig) && !File.Exists(sharedFileLocation))
                {
                    // File.Create returns an open stream; disposing it at once releases the handle
                    // so later readers can open the empty file.
                    File.Create(sharedFileLocation).Dispose();
                }
            }
            catch { }
            #endregion

            try
            {
                // Several branches commit the shared transaction before calling a command that
                // opens its own transaction or modeless form, since a Revit document allows only
                // one open transaction at a time.
                switch (action)
                {

                    case "cSmartDimensions":
                        // Errors from the menu are ignored, and Result is not set here, so it
                        // stays Failed and the group is rolled back after the menu call returns.
                        try
                        {
                            SmartDimensionsAsyncMainViewVM.ShowSmartDimensionsMovableMenu(DimensionsCofigurationPath,
                                                                            uiApp);
                        }
                        catch (Exception ex)
                        {

                        }
                        break;
                    case "cOpeningsConfiguration":
                        Result = ConfigurationWPF();
                        break;
                    case "cStructuralOpeningsConfig":
                        // Returns Cancelled in every case, so the group is always rolled back for
                        // this action.
                        Result = StructuralConfigurationWPF();
                        break;
                    case "cDeleteAllOpenings":
                        // Deletes inside the shared transaction, which is committed below when the
                        // result is Succeeded.
                        Result = DeleteAllOpenings();
                        break;
                    case "CommandJoinUnjoinOpenings":
                        try
                        {
                            // Frees the document for the transaction JoinUnjoinOpenings starts
                            // itself; a commit failure is ignored.
                            currentTransaction.Commit();
                        }
                        catch { }
                        Result = JoinUnjoinOpenings(config);
                        break;
                    case "cStructuralOpenings":
                        // Only the modeless path installs the task executor and commits the shared
                        // transaction before the form is shown.
                        if (config != null && config.MainSettings.UseModelessDialogs)
                        {
                            // Routes queued tasks to the structural openings manager under its
                            // modeless domain name.
                            TaskExecutor.SetModellesTaskExecutor(StructuralOpeningsShowManger.EnqueueTask, StructuralOpeningsShowManger.ModelessDomainName);
                            try
                            {
                                currentTransaction.Commit();
                            }
                            catch { }
                        }
                        Result = InsertUpdateStructuralOpenings(config);
                        break;
                    case "cFireDumpersMappingConfig":
                        try
                        {
                            // Committed before the mapping dialog, which then runs without the
                            // shared transaction open.
                            currentTransaction.Commit();
                        }
                        catch { }
                        Result = ConfigureDampersByMappingTypes(uiApp);
                        break;
                    case "commandInsertUpdateFireDampers":
                        // Damper insertion always uses the modeless executor, so the transaction
                        // is committed unconditionally for this action.
                        TaskExecutor.SetModellesTaskExecutor(InsertModifyDampersShowManger.EnqueueTask, InsertModifyDampersShowManger.ModelessDomainName);
                        try
                        {
                            currentTransaction.Commit();
                        }
                        catch { }
                        // Transactions committed by this command still belong to the group, so a
                        // non-Succeeded result undoes them at the end.
                        Result = InsertUpdateFireDampersWithReport();
                        break;


                }

                // Hidden whatever branch ran, including the ones that never showed it.
                ProgressBar.Progress.Hide();

                try
                {
                    // Succeeded commits the shared transaction if it is still started; any other
                    // result rolls it back. Branches that already committed it have a Committed
                    // status and are skipped here.
                    if (Result == Result.Succeeded)
                    {
                        if (currentTransaction != null && currentTransaction.GetStatus() == TransactionStatus.Started)
                        {
                            currentTransaction.Commit();
                        }
                    }
                    else if (currentTransaction != null && currentTransaction.GetStatus() == TransactionStatus.Started)
                    {
                        currentTransaction.RollBack();
                    }
                }
                catch { }

                // The group decision mirrors the transaction decision: Succeeded merges
                // everything, any other result undoes everything, including transactions the
                // command committed itself.
                if (Result == Result.Succeeded)
                {

                    try
                    {
                        // The undo entry takes the localized caption looked up with the action
                        // key, except for the three keys listed.
                        if (action != "AddOpenings" && action != "ReadElements" && action != "ShowOpenings")
                            _transactionGroup.SetName(CutOpeningMui.GetString(action));
                        // Assimilate merges all committed transactions of the group into a single
                        // undo entry.
                        _transactionGroup.Assimilate();
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        // Undoes every transaction committed inside the group, such as the one
                        // JoinUnjoinOpenings commits before returning Cancelled.
                        _transactionGroup.RollBack();
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Proceed is included because a transaction can be left in that status while its
                // failures are processed; both states can still be rolled back.
                if (currentTransaction.GetStatus() == TransactionStatus.Started || currentTransaction.GetStatus() == TransactionStatus.Proceed)
                {
                    try
                    {
                        currentTransaction.RollBack();
                    }
                    catch { }
                }
                try
                {
                    // The group is rolled back after the transaction, since a group cannot end
                    // while one of its transactions is still open.
                    _transactionGroup.RollBack();
                }
                catch { }
            }
        }
        #region Commands

        private static string DimensionsCofigurationPath()
        {
            // Combines the configurations folder with the smart dimensions folder name; the result
            // equals GetPathWithoutMetricImperialPrefix.
            return Path.Combine(ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
        }

        /// <summary>
        /// This method gets path where smart dimensions files were saved in ProgramData.
        /// It includes file without any metric/imperial prefix.
        /// </summary>
        /// <returns>path in ProgramData.</returns>
        public static string GetPathWithoutMetricImperialPrefix()
        {
            // The path carries no metric or imperial part, so both unit systems share this folder.
            return Path.Combine(ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
        }

        public static string GetSmartDimnsionsInSmartAssembliesAppSettingsPath()
        {
            // Settings subfolder below the same smart dimensions folder.
            return Path.Combine(ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME, "Settings");
        }

        /// <summary>
        /// Command DeleteAll
        /// </summary>
        /// <returns></returns>		
        public Result DeleteAllOpenings()
        {
            try
            {
                // Built with false as its second argument, unlike the one in JoinUnjoinOpenings,
                // which uses the single-argument constructor.
                CoBimCoreManager bimCoreManager = new CoBimCoreManager(uiApp, false);
                // MEP pairs and structural pairs are stored separately in the document and are
                // read from two collections.
                List<ElementPair> pairs = ElementPairCollection.ExtractExistingPairsFromDocument(bimCoreManager.DocH);
                List<ElementPair> pairsStructurals = StructuralElementPairCollection.ExtractExistingStructuralPairsFromDocument(bimCoreManager.DocH);


                // Proceeds if either list has entries; with none, an information message is shown
                // and the method falls through to Failed.
                if (!CollectionUtils.IsNullOrEmpty(pairs) || !CollectionUtils.IsNullOrEmpty(pairsStructurals))
                {
                    if (MessageBox.Show(CutOpeningMui.GetString("messageAreYouSureYouWantToDeleteAllOpenings"),
                            CutOpeningMui.GetString("cDeleteAllOpenings"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Resolves each pair's elements from the document so oElement is filled
                        // before the deletion list is built.
                        bimCoreManager.BimParser.CollectElementsForElementPairs(pairs, false);
                        bimCoreManager.DocH.CollectElementsForStructuralOpeningElementPairs(pairsStructurals);


                        List<Element> elementsToDelete = new List<Element>();
                        // Only pairs whose opening element was resolved contribute; null lists are
                        // skipped. With 3 MEP pairs of which one has no element and 2 structural
                        // pairs, 4 elements are deleted.
                        List<Element> openingElements = pairs?.FindAll(x => x.oElement != null).Select(x => x.oElement).ToList();
                        if (!CollectionUtils.IsNullOrEmptyIList(openingElements))
                        {
                            elementsToDelete.AddRange(openingElements);
                        }

                        List<Element> structuralOpeningElements = pairsStructurals?.FindAll(x => x.oElement != null).Select(x => x.oElement).ToList();
                        if (!CollectionUtils.IsNullOrEmptyIList(structuralOpeningElements))
                        {
                            elementsToDelete.AddRange(structuralOpeningElements);
                        }

                        // Elements are deleted first and the stored pair data of both collections
                        // is cleared afterwards, so no stored pair refers to a deleted opening.
                        DocumentUtils.DeleteElements(elementsToDelete, uiApp.ActiveUIDocument.Document);
                        ElementPairCollection.DeleteElementPairsData(uiApp.ActiveUIDocument.Document);
                        StructuralElementPairCollection.DeleteElementPairsData(uiApp.ActiveUIDocument.Document);
                        return Result.Succeeded;
                    }
                }
                else
                {
					// Falls through to Failed after the message, so the shared transaction and
					// group are rolled back with nothing changed.
					MessageBoxUtilities.ShowMessage1(CutOpeningMui.GetString("messageNoInsertedOpenings"),
                                        MessageBoxIcon.Information, true, false);
                }
            }
            catch { }

            // Reached when the user answers No, when no openings exist, or when any step throws.
            return Result.Failed;
        }

        /// <summary>
        /// Requires a saved damper mapping, lets the user pick an interference file with a report,
        /// then hands the data to the insert or modify form.
        /// </summary>
        private Result InsertUpdateFireDampersWithReport()
        {
            // If the form is already open it is brought to front and this run is cancelled, so two
            // copies never open at once.
            if (FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron(GlobalParametersOpenings.FormNameInsertModifyDampers))
                return Result.Cancelled;

            // The mapping written by ConfigureDampersByMappingTypes is read back from the
            // document.
            MappingInfo mappingInfoForDocument = MappingPersistance.ReadDampertMappingInfoForDocument(uiApp.ActiveUIDocument.Document);

            // A mapping exists but has no element entries is handled like no mapping at all.
            if (mappingInfoForDocument != null && !CollectionUtils.IsNullOrEmptyIList(mappingInfoForDocument.MappingElementsInfo))
            {
                BrowseInterferenceFileWithReportDampers wpfBrowseFile = new BrowseInterferenceFileWithReportDampers();
                // ConfigureDampersByMappingTypes is static and takes a UIApplication, so it can be
                // passed as the dialog's edit callback.
                wpfBrowseFile.EditConfigFunction = ConfigureDampersByMappingTypes;
                wpfBrowseFile.HelpUrl = EHelpWeb.GetHelpURL();
                wpfBrowseFile.InitModelDataAnalyzer(uiApp, mappingInfoForDocument, InsertModifyDampersShowManger.ModelessDomainName);

                // Only true from the browse dialog continues; false or null return Succeeded
                // below.
                if (wpfBrowseFile.ShowDialog() == true)
                {
                    // The third argument true differs from the call in StartProtected, so this
                    // library path can differ from the one used there.
                    string libraryLocation = LibraryUtilities.GetLibraryLocation(uiApp.ActiveUIDocument.Document.DisplayUnitSystem,
                        LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation), true);

                    InsertModifyDampersShowManger insertModifyDampersShowManger = new InsertModifyDampersShowManger(uiApp);
                    // The form is shown only when the model data, mapping and report path from the
                    // dialog initialize it.
                    if (insertModifyDampersShowManger.InitFormData(libraryLocation, wpfBrowseFile.ModelData, wpfBrowseFile.MappingConfiguration, wpfBrowseFile.HtmlFilePath))
                    {
                        wpfBrowseFile = null;
                        return insertModifyDampersShowManger.ShowInsertModifyOpeningsForm();
                    }
                }

                // A cancelled dialog or failed initialization still returns Succeeded, so the
                // group is assimilated.
                return Result.Succeeded;
            }

            // Shown when no mapping or no mapped elements exist; the user is pointed to configure
            // the mapping first.
            DialogService.MessageBoxService.Show(CutOpeningMui.GetString("messageMappingElementsNotFound"),
                CutOpeningMui.GetString("commandInsertDuctAccesories"), MessageDialogResult.None, MessageDialogIcon.Error);

            return Result.Cancelled;
        }

        private Result InsertUpdateFireDampers()
        {
            if (FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron(GlobalParametersOpenings.FormNameInsertModifyDampers))
                return Result.Cancelled;

            string libraryLocation = LibraryUtilities.GetLibraryLocation(uiApp.ActiveUIDocument.Document.DisplayUnitSystem,
                LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation), true);

            InsertModifyDampersShowManger insertModifyDampersShowManger = new InsertModifyDampersShowManger(uiApp);

            if (insertModifyDampersShowManger.InitFormData(libraryLocation))
                return insertModifyDampersShowManger.ShowInsertModifyOpeningsForm();


            return Result.Succeeded;
        }

        private Result InsertUpdateStructuralOpenings(ConfigurationVM config)
        {
            // An already open form is brought to front and this run is cancelled.
            if (FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron(GlobalParametersOpenings.FormNameInsertModifyStructuralOpenings)) return Result.Cancelled;
            string libraryLocation = LibraryUtilities.GetLibraryLocation(uiApp.ActiveUIDocument.Document.DisplayUnitSystem,
                LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation), true);

            StructuralOpeningsShowManger structuralOpeningsShowManger = new StructuralOpeningsShowManger(uiApp, config);

            // The form is shown only when its data initializes from the library location;
            // otherwise the run is cancelled.
            if (structuralOpeningsShowManger.InitFormData(libraryLocation))
                return structuralOpeningsShowManger.ShowInsertModifyStructuralOpeningsForm();


            return Result.Cancelled;
        }

        private Result JoinUnjoinOpenings(ConfigurationVM config)
        {
            // Built with default options, unlike DeleteAllOpenings which passes false.
            CoBimCoreManager bimCoreManager = new CoBimCoreManager(uiApp);

            List<ElementPair> pairs = ElementPairCollection.ExtractExistingPairsFromDocument(bimCoreManager.DocH);
            if (!CollectionUtils.IsNullOrEmpty(pairs))
            {
                // The provider narrows the stored pairs to the ones the user selects.
                List<ElementPair> selectedPairs = new OpeningsFromSelectionProvider(pairs, bimCoreManager).Provide();

                // An empty selection returns Cancelled without starting a transaction.
                if (!CollectionUtils.IsNullOrEmptyIList(selectedPairs))
                {
                    // Starts the command's own transaction; StartProtected committed the shared
                    // one before calling here.
                    bimCoreManager.DocH.StartTransaction(CutOpeningMui.GetString("globalCaptionJoinUnjoinOpenings"),
                              new FailureHandlingPreprocessor(bimCoreManager.DocH.UiApp));
                    CutDocumentManager.LoadOpeningFamilies(bimCoreManager.DocH.Doc);
                    // Opening families are loaded first so the inserter can place openings with
                    // them.
                    IValueProvider<ElementPair, OpeningCreationResult> openingInsertsCreator = new OpeningInserterFactory().Construct(bimCoreManager);

                    // The chain receives both the selected pairs and all pairs, and returns only
                    // pairs created by joining or unjoining.
                    List<ElementPair> newPairs = new OpeningJoinUnjoinChainFactory(new RecalculatedPairProvider(bimCoreManager,
                        new PairInfoFillerProvider(bimCoreManager)), openingInsertsCreator).Construct(bimCoreManager).ProcessOpenings(selectedPairs, pairs);

                    // New pairs are appended to the full list and the whole list is saved, so
                    // existing pairs stay stored next to the new ones.
                    if (!CollectionUtils.IsNullOrEmptyIList(newPairs))
                    {
                        pairs.AddRange(newPairs);
                        ElementPairCollection.SavePairs(bimCoreManager.DocH.CurrentProjectDocument, pairs);
                        bimCoreManager.DocH.CommitTransaction();
                        return Result.Succeeded;
                    }

                    // Reached when processing produced no new pairs; the method then returns
                    // Cancelled, so the group rollback undoes this transaction.
                    bimCoreManager.DocH.CommitTransaction(true);
                }

            }
            else
            {
                // No stored openings means there is nothing to join or unjoin.
                MessageBox.Show(CutOpeningMui.GetString("messageNoInsertedOpenings"),
                                            CurrentPackage.Component.DisplayName,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Builds a grid of host element types with one extra column per damper shape, fills it
        /// from the saved mapping and shows it modally. OK returns Succeeded; every other path
        /// hides the progress, may show an error and returns Cancelled.
        /// </summary>
        internal static Result ConfigureDampersByMappingTypes(UIApplication uiApplication)
        {
            try
            {
                // The progress window stays up while types are collected and the grid is built,
                // and is hidden before any dialog or message box.
                ProgressUtilities.Show(CutOpeningMui.GetString("messageProcessingFormTitle"));

                // Host types come from all documents reached from the active one, not only the
                // active document.
                List<Element> allHostElementTypes = ElementTypeCollector.GetValidHostingElementTypesFromAllDocuments(uiApplication.ActiveUIDocument.Document);

                if (!CollectionUtils.IsNullOrEmptyIList(allHostElementTypes))
                {
                    // Each of the three empty checks below ends with a message box and Cancelled.
                    List<Element> allFittingElementsForActivation = DamperUtils.GetDamperElementTypes(uiApplication.ActiveUIDocument.Document);

                    if (!CollectionUtils.IsNullOrEmptyIList(allFittingElementsForActivation))
                    {
                        // Damper types are grouped by connector profile shape; each group becomes
                        // one mapping column.
                        Dictionary<ConnectorProfileType, List<Element>> groupedFittingsDictionary = DamperUtils.GroupDampersByShape(allFittingElementsForActivation);

                        if (!CollectionUtils.IsEmpty(groupedFittingsDictionary))
                        {
                            using (FormDampersConfiguration form = new FormDampersConfiguration())
                            {
                                form.Icon = MainWindowIconProvider.GetIcon();
                                form.bidData.OKClick += form.bidData_OkClick;
                                form.Name = GlobalParametersOpenings.FormNameDampersConfiguration;

                                List<MappingColumnData> additionalColumnsData = new List<MappingColumnData>();


                                // One DataColumn per shape, named by the enum value: dampers that
                                // are only round and rectangular give two columns named Round and
                                // Rectangular, each holding MappingElementInfo values built from
                                // that shape's types.
                                foreach (KeyValuePair<ConnectorProfileType, List<Element>> kvp in groupedFittingsDictionary)
                                {
                                    // The enum name is the column name, so
                                    // AdditionalVisibleColumns below has to use the same names.
                                    DataColumn mappingColumn = new DataColumn(Enum.GetName(typeof(ConnectorProfileType), kvp.Key), typeof(MappingElementInfo));
                                    MappingColumnData mappingColumnData = new MappingColumnData(mappingColumn, MappingElementInfo.CreateMappingElementsInfo(kvp.Key, kvp.Value));
                                    additionalColumnsData.Add(mappingColumnData);
                                }

                                form.bidData.MappingColumnsData = additionalColumnsData;

                                form.bidData.ButtonSelectCategories.Visible = false;

                                form.Text = CutOpeningMui.GetString("cFireDumpersMappingConfig");

                                form.bidData.LibraryLocation = LibraryUtilities.GetLibraryLocation(uiApplication.ActiveUIDocument.Document.DisplayUnitSystem,
                                    LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation), true);

                                form.bidData.AllowMultiCategory = true;
                                form.bidData.DocumentHolder = new DocumentContainer(uiApplication, false, true);
                                // The pseudo UID column stays in the table but is hidden from the
                                // user.
                                form.bidData.BidDataHolder.HiddenColumns = new List<string>
																			   {
																				   "COPseudoUID",
																			   };


                                if (!CollectionUtils.IsNullOrEmptyIList(additionalColumnsData))
                                {
                                    // Makes the shape columns visible in addition to the default
                                    // parameter columns.
                                    form.bidData.BidDataHolder.AdditionalVisibleColumns =
                                        additionalColumnsData.Select(x => x.AdditionalColumn.ColumnName).ToList();
                                }


                                form.bidData.BidDataHolder.DocumentHolder = form.bidData.DocumentHolder;
                                List<Category> revitCategories = allHostElementTypes.ExtractAvailableCategoriesFromElements();

                                // The grid is limited to the categories of the collected host
                                // types, keyed by their category id values.
                                form.bidData.BidDataHolder.PredefinedCategories =
                                    new HashSet<long>(revitCategories.Select(x => x.Id.IntOrLong()).ToList());

                                form.bidData.BidDataHolder.FormDefaultGrouping = GlobalParametersOpenings.DefaultInitialDampersConfigurationGrouping();
                                form.bidData.BidDataHolder.FormDefaultParameters = GlobalParametersOpenings.DefaultInitialDampersConfigurationParameters();


                                form.bidData.InitializeCommandsManager(new BidDataMenuCommands_DampersConfiguration(form.bidData));
                                form.bidData.InitializeContentControllers(false, false, false, GlobalParametersOpenings.FileSpParameterDampersConfiguration,
                                    GlobalParametersOpenings.FileGroupingDampersConfiguration);

                                form.bidData.BidDataHolder.AllElements = ElementInfoCS.ConvertElementsToElementInfoCSList
                                    (uiApplication.ActiveUIDocument.Document, allHostElementTypes, true);

                                // The table is built from the host type rows before the saved
                                // mapping is applied onto it.
                                form.bidData.BidDataHolder.BuildTable(true);

                                // Earlier selections are read from the document so the form opens
                                // with the current mapping filled in.
                                MappingInfo mappingInfoForDocument = MappingPersistance.ReadDampertMappingInfoForDocument(uiApplication.ActiveUIDocument.Document);

                                // Adds the damper configuration columns and fills them from the
                                // saved mapping.
                                form.bidData.AddDampersConfigurationColumnsAndFillInitialData(mappingInfoForDocument);

                                form.bidData.UpdateTree();
                                form.Icon = MainWindowIconProvider.GetIcon();

                                // Hidden before ShowDialog, because the modal form would otherwise
                                // open under the progress window.
                                ProgressUtilities.Hide();

                                // Only OK counts as success; closing any other way falls through
                                // to Cancelled.
                                if (form.ShowDialog() == DialogResult.OK)
                                {
                                    return Result.Succeeded;
                                }

                            }
                        }
                        else
                        {
                            ProgressUtilities.Hide();
                            MessageBox.Show(CutOpeningMui.GetString("messageNoDuctAccesoriesWereFound"), CutOpeningMui.GetString("cFireDumpersMappingConfig"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        ProgressUtilities.Hide();
                        MessageBox.Show(CutOpeningMui.GetString("messageNoDuctAccesoriesWereFound"), CutOpeningMui.GetString("cFireDumpersMappingConfig"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    ProgressUtilities.Hide();
                    MessageBox.Show(CutOpeningMui.GetString("messageNoSupportedHostElements"), CutOpeningMui.GetString("cFireDumpersMappingConfig"), MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported with its message and leads to Cancelled.
                ProgressUtilities.Hide();
                MessageBox.Show(ex.Message, CutOpeningMui.GetString("cFireDumpersMappingConfig"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Hiding again here also covers the path where the form closed without OK.
            ProgressUtilities.Hide();
            return Result.Cancelled;
        }

        private Result ConfigurationWPF()
        {
            // Both objects are created only for the effect of their constructors; the instances
            // are not kept.
            new FenteTia.CommonControls.CommonControlsHack();

            new WpfStylesPreload();

            // The nullable result is true only when the configuration window is accepted.
            bool? result = TMainWindow2SCutOpeningShower.ShowForm(CutOpeningMui.GetString("cOpeningsConfiguration"), uiApp, EHelpWeb.GetHelpURL());
            // Null and false both map to Cancelled.
            if (result != null && result.Value)
            {
                return Result.Succeeded;
            }

            return Result.Cancelled;
        }

        private Result StructuralConfigurationWPF()
        {
            // Shown modally with a view model built from the current document and the settings
            // repository.
            new StructuralOpeningsSettingsMainView(ConstructStructuralOpeningSettingsMainModel())
            {
                Title = CutOpeningMui.GetString("cStructuralOpeningsConfig"),
            }.ShowDialog();

            // Always Cancelled, so StartProtected rolls back the group whatever happened in the
            // dialog.
            return Result.Cancelled;
        }

        private StructuralOpeningsSettingsMainViewModel ConstructStructuralOpeningSettingsMainModel()
        {
            // The container wraps the current application; the view model gets it together with
            // the settings repository.
            DocumentContainer docContainer = new DocumentContainer(uiApp, false, true);
            IRepository<StructuralOpeningsSettings> repo = StructuralOpeningsSettings.ConstructRepository();
            return new StructuralOpeningsSettingsMainViewModel(docContainer, repo);
        }

        #endregion

        /// <summary>
        /// On App Start
        /// </summary>
        /// <param name="libaryLocation"></param>
        /// <param name="sharedFileLocation"></param>
        private void OnAppStart(string libaryLocation, string sharedFileLocation)
        {
            // Only pro mode copies library configurations; family names are set up in both modes.
            if (GlobalParametersOpenings.IsPro)
            {
                CopyConfigurationFiles(libaryLocation, sharedFileLocation);
            }

            // Runs after the configuration copy when both apply.
            CopyFamilyNamesConfig(libaryLocation);
        }

        private void CopyFamilyNamesConfig(string libraryPath)
        {
            try
            {
                // The configurations folder is created if missing before the family names config
                // is opened there.
                string programData = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();
                if (!Directory.Exists(programData))
                {
                    Directory.CreateDirectory(programData);
                }
                // Opened for the document's display unit system; any failure is ignored.
                SelectedOpeningFamilyNames.OpenConfig(programData, uiApp.ActiveUIDocument.Document.DisplayUnitSystem);
            }
            catch { }
        }

        private void CopyConfigurationFiles(string libraryPath, string sharedFileLocation)
        {
            try
            {
                // Reads every ConfigurationVM file from the library's Configs folder together with
                // its file information.
                List<DeserializedObjectFromFile<ConfigurationVM>> items = new SerializedTypeProvider(Path.Combine(libraryPath, "Configs"))
                    .GetObjectsAndFileInfoFromPath<ConfigurationVM>(true);
                if (!CollectionUtils.IsNullOrEmptyIList(items))
                {
                    string programData = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();

                    if (!Directory.Exists(programData))
                    {
                        Directory.CreateDirectory(programData);
                    }

                    // Each file is handled in its own try block, so one failing file does not stop
                    // the others.
                    foreach (DeserializedObjectFromFile<ConfigurationVM> item in items)
                    {
                        try
                        {
                            string itemName = Path.GetFileName(item.FileInformation.Name);

                            string locationInProgramData = Path.Combine(programData, Path.GetFileName(itemName));

                            // Files already in the configurations folder are never overwritten,
                            // which keeps the user's edits.
                            if (!File.Exists(locationInProgramData))
                            {
                                // The default configuration is not copied as a file: its loaded
                                // object gets the shared parameter path and persists itself.
                                if (itemName == "DefaultConfiguration.xml")
                                {
                                    try
                                    {
                                        if (item.Item.MainSettings != null)
                                        {
                                            // Points the default configuration at the shared
                                            // parameter file prepared in StartProtected.
                                            item.Item.MainSettings.SharedParametersPath = sharedFileLocation;
                                            item.Item.Persist();
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // Other configurations are copied unchanged under the same
                                    // file name.
                                    File.Copy(item.FileInformation.FullName, locationInProgramData, true);
                                }
                            }
                        }
                        catch { }
                    }
                }

            }
            catch { }
        }

        public static void OnGuiUnhandedException(object sender, ThreadExceptionEventArgs e)
        {
            // Forwards the thread exception to the shared handler.
            HandleUnhandledException(e.Exception);
        }

        private static void HandleUnhandledException(object o)
        {
            // A non-Exception argument yields null, which fails the type test below, so nothing is
            // shown.
            Exception exception = o as Exception;
            // Only access-denied errors get a message; every other exception is dropped without
            // one.
            if (exception is UnauthorizedAccessException)
            {
                MessageBox.Show(exception.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1);
            }
        }
    }
}
