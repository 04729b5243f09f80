/*
 * Loads the element pairs found in the active Revit model into a FormStructuralOpenings grid and
 * shows it either as a modal dialog or as a modeless window driven by Revit's Idling event.
 * InitFormData must run first: it builds the form, attaches an analyzer with loaded insertion
 * settings, extracts pairs, wires tree view, commands and table, and preselects rows matching
 * selected windows or doors. ShowInsertModifyStructuralOpeningsForm then either blocks on
 * ShowDialog or subscribes to Idling, where the form is shown once and queued actions run one per
 * idle tick from a static queue. When the form is disposed, the handler runs one last task, drops
 * the form and unsubscribes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Global;
using FenteTia.Wpf.Controls.Converters;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Persistance;
using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.CutOpening.Structural.Forms.MenuControllers;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Forms;
using FenteTia.Revit.Extentions.BIDGUI.Interfaces;
using System.Linq;
using System.Data;

namespace FenteTia.CutOpening.Structural.Forms.StructuralOpenings
{
    public class StructuralOpeningsShowManger
    {
        // Reference on main form.
        public FormStructuralOpenings formInserModify;
        private UIApplication revitApp;

        /// <summary>
        /// Set only on the modeless path; the Idling handler shows the form only while this is true
        /// and the form is not yet visible.
        /// </summary>
        protected bool CanShowForm;
        /// <summary>
        /// The same string is handed to the grid control, the analyzer and the dynamic section box
        /// in InitFormData.
        /// </summary>
        public static string ModelessDomainName = "DD6A1804-35D0-461C-9C08-367B1757CD69";
        /// <summary>
        /// Overwritten by both constructors, so this default only matters before construction
        /// finishes.
        /// </summary>
        public FormDialogType FormDialogType = FormDialogType.Modeless;
        protected CoBimCoreManager _docHolder;
        public BidDataCommandsController PredefinedCommandsController;
        private ConfigurationVM _config;

        /// <summary>
        /// Static, so every instance and any caller of EnqueueTask share one queue; ProceedTasks
        /// drains it one action per call.
        /// </summary>
        private static Queue<Action> _tasks = new Queue<Action>();

        public static Queue<Action> Tasks
        {
            get { return _tasks; }
            set { _tasks = value; }
        }

        /// <summary>
        /// Add task to be processed when Form and Revit is idle.
        /// </summary>
        public static void EnqueueTask(Action task)
        {
            // Queue<T> is not thread-safe, so enqueueing takes the same lock that ProceedTasks
            // holds while dequeuing.
            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }
        }

        /// <summary>
        /// Copied into BidDataHolder during InitFormData, so it must be set before that call to
        /// take effect.
        /// </summary>
        public HashSet<long> PredefinedCategories { get; set; }

        public StructuralOpeningsShowManger(UIApplication uiApp, ConfigurationVM config)
        {
            _docHolder = new CoBimCoreManager(uiApp, true);
            _config = config;
            // A null config or one with UseModelessDialogs false gives Normal, a modal dialog;
            // only a config asking for modeless dialogs gives Modeless.
            FormDialogType = config != null && config.MainSettings.UseModelessDialogs ? FormDialogType.Modeless : FormDialogType.Normal;
        }

        public StructuralOpeningsShowManger(UIApplication uiApp)
        {
            _docHolder = new CoBimCoreManager(uiApp, true);
            // Without a config the form is always modeless and _config stays null, which
            // InitFormData passes on to bidData.CONFIG.
            FormDialogType = FormDialogType.Modeless;
        }

        /// <summary>
        /// Returns true when pairs were extracted and the form is fully wired; otherwise shows a
        /// not-found message and returns false, hiding the progress display on both paths.
        /// </summary>
        public bool InitFormData(string libraryLocation)
        {
            ProgressUtilities.Show(CutOpeningMui.GetString("messageInitialisingFormTitle"), true);
            ProgressUtilities.SetStatus(CutOpeningMui.GetString("messageProcessingFormTitle"));

            formInserModify = new FormStructuralOpenings();
            PredefinedCommandsController = new BidDataMenuCommands_StructuralOpenings(formInserModify);
            formInserModify.bidData.ModelessDomainName = ModelessDomainName;
            formInserModify.bidData.CONFIG = _config;
            formInserModify.bidData.COData = new ModelDataAnalyzerOld(_docHolder);
            // Settings and domain name are attached to the analyzer before ExtractStructuralPairs
            // runs.
            formInserModify.bidData.COData.StructuralOpeningsInsertionConfig = StructuralOpeningsSettings.ConstructRepository().Load();
            formInserModify.bidData.COData.ModelessDomainName = ModelessDomainName;
            
            // Extract element pairs that are cut in the Model.
            if (formInserModify.bidData.COData.ExtractStructuralPairs())
            {
                if (!formInserModify.bidData.COData.InsertedPairs.IsNullOrEmpty())
                {
                    // Element changes are worked out only when extraction produced at least one
                    // inserted pair.
                    formInserModify.bidData.COData.DefineStructuralOpeningsElementChanges(formInserModify.bidData.COData.InsertedPairs);
                }

                // The tree menu is created and given its handlers before the tree controller is
                // chosen from saved settings.
                formInserModify.bidData.TreeViewMenu = new TreeViewContexMenu(formInserModify.bidData);
                formInserModify.bidData.TreeViewMenu.AddReverseTreeMenuItemForTreeView();
                formInserModify.bidData.TreeViewMenu.AssignHandlersForStructuralOpeningsTreeView();
                AssignInitialTreeViewControllerBySettings();

                formInserModify.Name = GlobalParametersOpenings.FormNameInsertModifyStructuralOpenings;
                formInserModify.bidData.ButtonSelectCategories.Visible = false;
                formInserModify.Text = CutOpeningMui.GetString("cStructuralOpenings");
                AssignMainDataForBidDataControl(libraryLocation);
                formInserModify.bidData.BidDataHolder.AddAdditionalDataForTable = TableBuilderExtensions.AddStructuralOpeningsData;

                // The command manager is initialised with the controller before the content
                // controllers load their parameter and grouping files.
                formInserModify.bidData.InitializeCommandsManager(PredefinedCommandsController);
                formInserModify.bidData.InitializeContentControllers(false, false, false, GlobalParametersOpenings.FileSpStructuralOpenings, GlobalParametersOpenings.FileGroupingStructuralOpenings, "");

                if (!formInserModify.bidData.COData.InsertedPairs.IsNullOrEmpty())
                {
                    // Table rows come from the inserted pairs; an empty pair list skips this
                    // block, leaving the table unbuilt.
                    formInserModify.bidData.BidDataHolder.AllElements = ElementPairUtils.ConvertElementPairsToElementInfoCSList(formInserModify.bidData.COData.InsertedPairs, _docHolder.DocH.CurrentProjectDocument);

                    // Only elements of the Windows and Doors categories in the current Revit
                    // selection are considered for preselection.
                    var selectedOpenings = SelectionUtils.GetElementsFromSelection(_docHolder.DocH.ActiveUiDocument, new List<long> { (long)BuiltInCategory.OST_Windows, (long)BuiltInCategory.OST_Doors });
                    if (!selectedOpenings.IsNullOrEmpty())
                    {
                        // A row matches when its AdditionalData is an ElementPair whose GUID
                        // equals a selected element's UniqueId ignoring case, e.g. GUID "AB-1"
                        // matches UniqueId "ab-1"; rows without a pair are skipped.
                        var selectedOpeningsSet = formInserModify.bidData.BidDataHolder.AllElements.Where(x => x.AdditionalData != null && x.AdditionalData is ElementPair && selectedOpenings.Any(selected => (x.AdditionalData as ElementPair).GUID.ToLower() == selected.UniqueId.ToLower()))
                                            .Select((x) => { return x; });
                        if (selectedOpeningsSet != null && selectedOpeningsSet.Count() > 0)
                        {
                            formInserModify.bidData.BidDataHolder.SelectedElements = selectedOpeningsSet.ToList();
                            // The Revit selection is cleared only when at least one row matched;
                            // otherwise it is left as it was.
                            SelectionUtils.ClearSelection(_docHolder.DocH.ActiveUiDocument);
                        }
                    }

                    // SelectedElements is set before building, so the table and tree are built
                    // with the preselected rows.
                    formInserModify.bidData.BidDataHolder.BuildTable();
                    formInserModify.bidData.UpdateTree();
                }

                // Runs whether or not any pairs were inserted, as long as extraction succeeded.
                formInserModify.InitializeColorLegendControl();
                formInserModify.bidData.InitializeDynamicSectionBox(ModelessDomainName);
                formInserModify.bidData.CreateShowOpeningHostCheckBox();

                ProgressUtilities.Hide();
                return true;
            }
            else
            {
                ProgressUtilities.Hide();
                MessageBoxService.Show(CutOpeningMui.GetString("messageStructuralOpeningsNotFound"));
                ProgressUtilities.Hide();
                return false;
            }
        }

        private void AssignInitialTreeViewControllerBySettings()
        {
            // A Reversed setting groups the tree by host element; otherwise it groups by cutting
            // element.
            var lastTreeViewControllerSettings = InsertStructuralLastTreeViewController.GetLastSettings();

            if (lastTreeViewControllerSettings.Reversed)
            {
                formInserModify.bidData.ITreeViewController = new TreeViewControllerOpeningsByHostElement(formInserModify.bidData);
            }
            else
            {
                formInserModify.bidData.ITreeViewController = new TreeViewControllerOpeningsByCuttingElement(formInserModify.bidData);
            }
        }

        protected void AssignMainDataForBidDataControl(string libraryLocation)
        {
            formInserModify.bidData.LibraryLocation = libraryLocation;
            formInserModify.bidData.AllowMultiCategory = true;
            formInserModify.bidData.DocumentHolder = _docHolder.DocH;
            // The pair GUID column stays in the table data but is hidden from the user.
            formInserModify.bidData.BidDataHolder.HiddenColumns = new List<string>{ GlobalParametersOpenings.ColumnNamePairGuid, "COPseudoUID" };
            formInserModify.bidData.BidDataHolder.DocumentHolder = formInserModify.bidData.DocumentHolder;
            formInserModify.bidData.BidDataHolder.PredefinedCategories = PredefinedCategories;
            // Deletion requests from the grid pass through FilterOutElementsForDelete, which keeps
            // only Generic Model elements.
            formInserModify.bidData.BidDataHolder.FilterElementsForDelete = FilterOutElementsForDelete;
            formInserModify.bidData.BidDataHolder.FormDefaultGrouping = GlobalParametersOpenings.DefaultInitialGrouping();
            formInserModify.bidData.BidDataHolder.FormDefaultParameters = GlobalParametersOpenings.DefaultInitialStructuralOpeningsParameters();
        }

        /// <summary>
        /// Returns Succeeded only when the modal dialog closes with OK; the modeless path returns
        /// Cancelled even though the form opens later on Idling, and any exception is swallowed
        /// with Cancelled returned.
        /// </summary>
        public Result ShowInsertModifyStructuralOpeningsForm()
        {
            Result result = Result.Cancelled;
            try
            {
                formInserModify.Icon = MainWindowIconProvider.GetIcon();
                formInserModify.FormDialogType = FormDialogType;

                // The grid's OK button is routed to the form's proceed handler for both dialog
                // types.
                formInserModify.bidData.OKClick += formInserModify.buttonProceed_Click;
    
                if (FormDialogType == FormDialogType.Normal)
                {
                    DialogResult dialogResult = formInserModify.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        result = Result.Succeeded;
                    }
                }
                else if (FormDialogType == FormDialogType.Modeless && !FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron("FormReader"))
                {
                    // Reached only when CheckIfFormIsAlreadyOpenAndBringToFron returns false for
                    // "FormReader"; otherwise nothing is subscribed and the form is never shown.
                    formInserModify.bidData.ButtonCancel.Text = CutOpeningMui.GetString("buttonClose");
                    // The form is not shown here; the Idling handler shows it on the next idle
                    // tick.
                    _docHolder.DocH.UiApp.Idling += revitApp_Idling;
                    CanShowForm = true;
                }
            }
            catch
            {
                // ignored
            }
            return result;
        }

        protected void revitApp_Idling(object sender, IdlingEventArgs e)
        {
            // Once the user closes the form, one last queued task runs, the reference is dropped
            // and the handler unsubscribes so it stops firing.
            if (formInserModify.IsDisposed)
            {
                UIApplication application = (UIApplication)sender;
                ProceedTasks();
                formInserModify = null;
                application.Idling -= revitApp_Idling;
            }
            else
            {
                if (formInserModify != null)
                {
                    if (!formInserModify.Visible && CanShowForm)
                    {
                        // The form is shown only while it is not yet visible, with a FormWrapper
                        // passed as owner.
                        formInserModify.Show(new FormWrapper());
                    }

                    // One queued task runs per idle tick while the form is open.
                    ProceedTasks();
                }
            }
        }

        /// <summary>
        /// Dequeues at most one task and runs it inside the lock, so EnqueueTask from another
        /// thread waits until the task finishes; a throwing task is already dequeued and its
        /// exception is swallowed.
        /// </summary>
        private void ProceedTasks()
        {
            try
            {
                lock (_tasks)
                {
                    if (_tasks.Count > 0)
                    {
                        var task = _tasks.Dequeue();
                        task();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns a new set with only the Generic Model elements, e.g. a set holding a wall and a
        /// generic model yields just the generic model; null input gives an empty set, and an
        /// exception returns whatever was inserted so far.
        /// </summary>
        public ElementSet FilterOutElementsForDelete(ElementSet elementsForDelete)
        {
            ElementSet result = new ElementSet();
            try
            {
                if (elementsForDelete != null)
                {
                    foreach (Element selectedElement in elementsForDelete)
                    {
                        // Elements without a category are skipped; the category id is compared as
                        // a long against OST_GenericModel.
                        if (selectedElement != null && selectedElement.Category != null && selectedElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
                        {
                            result.Insert(selectedElement);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            return result;
        }

    }
}
