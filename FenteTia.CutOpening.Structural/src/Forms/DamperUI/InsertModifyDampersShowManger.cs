/*
 * Builds and shows the fire damper insert/modify form. InitFormData reads the damper mapping for
 * the current document, analyzes the model for existing dampers and fills the form's bid data
 * control. It loads both inserted and read element pairs, preselects rows that match dampers
 * selected in Revit, and picks the tree grouping saved in the persisted reverse setting.
 * ShowInsertModifyOpeningsForm then opens the form either modally or modeless. In the modeless
 * case the form is shown from Revit's Idling event, which also runs queued actions from the shared
 * static queue one per event until the form is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenteTia.CollectionExtensions;
using FenteTia.Wpf.Controls.Converters;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Forms.MenuControllers;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Persistance;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.Interfaces;
using FormWrapper = FenteTia.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls.FormWrapper;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.ElementUtils;
using FenteTia.Global;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.Structural.Forms.DamperUI
{
    public class InsertModifyDampersShowManger
    {
        /// <summary>
        /// The same value is passed to the model analyzer, the bid data control and the dynamic
        /// section box.
        /// </summary>
        public static string ModelessDomainName = "F653520D-E90E-4779-BBC4-61E45A2AFCD0";


        public FormInsertModifyDampers formInserModify;
        private UIApplication _revitApp;
        protected bool CanShowForm;
        protected CoBimCoreManager _docHolder;

        public BidDataCommandsController PredefinedCommandsController;
        /// <summary>
        /// The queue is static, so tasks enqueued from any instance are drained by whichever
        /// manager's Idling handler runs next. EnqueueTask and ProceedTasks both lock on it.
        /// </summary>
        private static Queue<Action> _tasks = new Queue<Action>();

        public static Queue<Action> Tasks
        { get { return _tasks; } set { _tasks = value; } }

        public static void EnqueueTask(Action task)
        {
            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }
        }

        /// <summary>
        /// Category ids handed over to the bid data holder
        /// </summary>
        public HashSet<long> PredefinedCategories { get; set; }

        public FormDialogType FormDialogType = FormDialogType.Modeless;


        public InsertModifyDampersShowManger(Autodesk.Revit.UI.UIApplication uiApp)
        {
            _docHolder = new CoBimCoreManager(uiApp, false);

            FormDialogType = FormDialogType.Modeless;

        }

        /// <summary>
        /// Stops with a warning and returns false when the document has no damper mapping or its
        /// list of mapped elements is empty. Otherwise it prepares an analyzer restricted to the
        /// damper cutting categories and delegates to the overload below.
        /// </summary>
        public bool InitFormData(string libraryLocation)
        {
            MappingInfo mappingConfig = MappingPersistance.ReadDampertMappingInfoForDocument(_docHolder.DocH.CurrentProjectDocument);
            if (mappingConfig != null && !mappingConfig.MappingElementsInfo.IsNullOrEmptyIList())
            {
                ModelDataAnalyzerOld modelDataAnalyzerOld = new ModelDataAnalyzerOld(_docHolder);
                modelDataAnalyzerOld.DocManager.DocH.CuttingCategories = GlobalParametersOpenings.PredefinedCategoriesCuttingForDampers;
                modelDataAnalyzerOld.ModelessDomainName = ModelessDomainName;
                // The analyzer's category and domain settings are assigned first so that this
                // extraction fills InsertedPairs and ReadPairs under those settings.
                modelDataAnalyzerOld.ExtractExistingDampersFromDocument();

                return InitFormData(libraryLocation, modelDataAnalyzerOld, mappingConfig);
            }
            else
            {
                MessageBoxService.Show(
                    CutOpeningMui.GetString("messageMappingElementsNotFound", ""),
                    CutOpeningMui.GetString("commandInsertDuctAccesories", ""),
                    MessageDialogResult.None,
                    MessageDialogIcon.Exclamation,
                    null,
                    System.Array.Empty<MessageDialogResult>());

                return false;
            }
        }

        /// <summary>
        /// Repeats the mapping check because callers may pass their own analyzer and mapping
        /// directly. Returns true once the form is fully prepared; the form is not shown yet.
        /// </summary>
        public bool InitFormData(string libraryLocation, ModelDataAnalyzerOld modelDataAnalyzerOld, MappingInfo mappingConfig, string initialHtmlFile = "")
        {
            if (mappingConfig != null && !mappingConfig.MappingElementsInfo.IsNullOrEmptyIList())
            {
                formInserModify = new FormInsertModifyDampers();
                PredefinedCommandsController = new BidDataMenuCommands_InserModifyDampers(formInserModify);
                formInserModify.bidData.ModelessDomainName = ModelessDomainName;

                formInserModify.bidData.COData = modelDataAnalyzerOld;
                formInserModify.bidData.MappingConfig = mappingConfig;

                #region Build ClassroDataInfo TreeView

                if (!formInserModify.bidData.COData.InsertedPairs.IsNullOrEmpty())
                {
                    // Elements for the inserted pairs are collected first so that
                    // DefineDamperChange can compare each pair against the mapping.
                    formInserModify.bidData.COData.CollectElementsForDamperElementPairs(formInserModify.bidData.COData.InsertedPairs);
                    formInserModify.bidData.COData.InsertedPairs.ForEach(x =>
                    {
                        x.DefineDamperChange(formInserModify.bidData.COData.DocManager, mappingConfig);
                    });
                }

                formInserModify.bidData.TreeViewMenu = new TreeViewContexMenu(formInserModify.bidData);
                // Order matters here. Adding the menu item must precede assigning handlers, which
                // does nothing while the item is missing.
                formInserModify.bidData.TreeViewMenu.AddReverseTreeMenuItemForTreeView();
                formInserModify.bidData.TreeViewMenu.AssignHandlersForDampersTreeView();

                // Installs the controller that matches the saved Reversed flag, so the tree agrees
                // with the check mark set just above.
                AssignInitialTreeViewControllerBySettings();

                #endregion Build ClassroDataInfo TreeView

                #region Form Title and Controls Availability

                formInserModify.Name = GlobalParametersOpenings.FormNameInsertModifyDampers;

                formInserModify.bidData.ButtonSelectCategories.Visible = false;


                formInserModify.Text = CutOpeningMui.GetString("cFireDampers", "");

                #endregion Form Title and Controls Availability

                AssignMainDataForBidDataControl(libraryLocation);

                formInserModify.InitializeHTMLFileBrowseControl(initialHtmlFile);


                formInserModify.bidData.BidDataHolder.AddAdditionalDataForTable = Services.TableBuilderHelper.TableBuilderExtensions.AddStructuralOpeningsData;

                formInserModify.bidData.InitializeCommandsManager(PredefinedCommandsController);
                formInserModify.bidData.InitializeContentControllers(false, false, false, GlobalParametersOpenings.FileSpParameterInsertModifyDampers, GlobalParametersOpenings.FileGroupingInsertModifyDampers, "");

                // === INSERT === //
                if (!formInserModify.bidData.COData.InsertedPairs.IsNullOrEmptyIList())
                {
                    // Replaces AllElements with one row per inserted pair; each row keeps its
                    // ElementPair in AdditionalData.
                    formInserModify.bidData.BidDataHolder.AllElements = ElementPairUtils.ConvertElementPairsToElementInfoCSList(formInserModify.bidData.COData.InsertedPairs, _docHolder.DocH.CurrentProjectDocument);

                    // Only duct accessories in the current Revit selection are considered for
                    // preselection.
                    List<Element> selectedDampers = SelectionUtils.GetElementsFromSelection(_docHolder.DocH.ActiveUiDocument, new List<long> { (long)BuiltInCategory.OST_DuctAccessory }, null);
                    if (!selectedDampers.IsNullOrEmpty())
                    {
                        // A row is preselected when its pair GUID equals a selected element's
                        // UniqueId, ignoring case. For example, a selected damper with UniqueId
                        // "AB-1" matches a pair whose GUID is "ab-1".
                        var selectedInTree = from x in formInserModify.bidData.BidDataHolder.AllElements
                                             where (x.AdditionalData != null) && (x.AdditionalData is ElementPair) && (selectedDampers.Any(selected => (x.AdditionalData as ElementPair).GUID.ToLower() == selected.UniqueId.ToLower()))
                                             select x;
                        if (selectedInTree != null && selectedInTree.Count() > 0)
                        {
                            formInserModify.bidData.BidDataHolder.SelectedElements = selectedInTree.ToList();
                            // The Revit selection is cleared only when at least one row matched;
                            // otherwise it is left as it was.
                            SelectionUtils.ClearSelection(_docHolder.DocH.ActiveUiDocument);
                        }
                    }

                }

                // === REMOVE === //
                if (!formInserModify.bidData.COData.ReadPairs.IsNullOrEmptyIList())
                {
                    // Read pairs are appended after the inserted ones, so both kinds appear in one
                    // table.
                    formInserModify.bidData.BidDataHolder.AllElements.AddRange(ElementPairUtils.ConvertElementPairsToElementInfoCSList(formInserModify.bidData.COData.ReadPairs, _docHolder.DocH.CurrentProjectDocument));
                }

                // The table and tree are built only when at least one list has pairs.
                if (!formInserModify.bidData.COData.InsertedPairs.IsNullOrEmptyIList() || !formInserModify.bidData.COData.ReadPairs.IsNullOrEmptyIList())
                {
                    formInserModify.bidData.BidDataHolder.BuildTable(false, false);
                    formInserModify.bidData.UpdateTree();
                }

                #region Dynamic Section Box
                formInserModify.bidData.InitializeDynamicSectionBox(ModelessDomainName, true);

                formInserModify.bidData.CreateShowOpeningHostCheckBox();
                #endregion Dynamic Section Box

                return true;
            }
            else
            {
                MessageBoxService.Show(
                    CutOpeningMui.GetString("messageMappingElementsNotFound", ""),
                    CutOpeningMui.GetString("commandInsertDuctAccesories", ""),
                    MessageDialogResult.None,
                    MessageDialogIcon.Exclamation,
                    null,
                    System.Array.Empty<MessageDialogResult>());

                return false;
            }
        }

        /// <summary>
        /// Uses the same rule as the dampers menu handler: Reversed selects grouping by host
        /// element, otherwise by cutting element, and both set WorkingWith to Dampers.
        /// </summary>
        private void AssignInitialTreeViewControllerBySettings()
        {
            if (InsertDampersLastTreeViewController.GetLastSettings().Reversed)
            {
                var reverseController = new TreeViewControllerOpeningsByHostElement(formInserModify.bidData);
                reverseController.WorkingWith = WorkWithCategoryType.Dampers;
                formInserModify.bidData.ITreeViewController = reverseController;
            }
            else
            {
                var nonReverseController = new TreeViewControllerOpeningsByCuttingElement(formInserModify.bidData);
                nonReverseController.WorkingWith = WorkWithCategoryType.Dampers;
                formInserModify.bidData.ITreeViewController = nonReverseController;
            }
        }


        protected void AssignMainDataForBidDataControl(string libraryLocation)
        {
            #region Set Initial Main Data

            formInserModify.bidData.LibraryLocation = libraryLocation;

            formInserModify.bidData.AllowMultiCategory = true;

            formInserModify.bidData.DocumentHolder = _docHolder.DocH;

            // Keeps the pair GUID column and "COPseudoUID" out of the visible table.
            formInserModify.bidData.BidDataHolder.HiddenColumns = new List<string> { GlobalParametersOpenings.ColumnNamePairGuid, "COPseudoUID" };

            formInserModify.bidData.BidDataHolder.DocumentHolder = formInserModify.bidData.DocumentHolder;

            formInserModify.bidData.BidDataHolder.PredefinedCategories = PredefinedCategories;
            // The bid data holder calls this filter on the elements it is about to delete.
            formInserModify.bidData.BidDataHolder.FilterElementsForDelete = FilterOutElementsForDelete;

            formInserModify.bidData.BidDataHolder.FormDefaultGrouping = GlobalParametersOpenings.DefaultInitialGrouping();
            formInserModify.bidData.BidDataHolder.FormDefaultParameters = GlobalParametersOpenings.DefaultInitialDampersParameters();
            #endregion Set Initial Main Data



        }

        #region Call Show Dialog

        /// <summary>
        /// Requires InitFormData to have returned true; otherwise the first line throws and the
        /// catch returns Cancelled. In modeless mode the form is not shown here but on the next
        /// Idling event, and Succeeded only means that the Idling handler was attached.
        /// </summary>
        public Autodesk.Revit.UI.Result ShowInsertModifyOpeningsForm()
        {
            var result = Result.Cancelled;

            try
            {
                formInserModify.Icon = MainWindowIconProvider.GetIcon();
                formInserModify.FormDialogType = FormDialogType;

                formInserModify.bidData.OKClick += new EventHandler(formInserModify.buttonAgreeAndProceed_Click);

                if (FormDialogType == FormDialogType.Modal)
                {
                    if (formInserModify.ShowDialog() == DialogResult.OK)
                    {
                        result = Result.Succeeded;
                    }
                }
                else
                if (FormDialogType == FormDialogType.Modeless)
                {
                    // If a form named "FormReader" is already open, it is brought to the front,
                    // this form is never shown, and the result stays Cancelled.
                    bool isNotReadFormOpened = !FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron("FormReader");

                    if (isNotReadFormOpened)
                    {
                        result = Result.Succeeded;

                        formInserModify.bidData.ButtonCancel.Text = CutOpeningMui.GetString("buttonClose", "");

                        // The form is shown from Idling rather than directly. Queued tasks then
                        // run inside a Revit API event while the modeless form stays open.
                        _docHolder.DocH.UiApp.Idling += revitApp_Idling;
                        CanShowForm = true;
                    }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Runs on every Idling event while subscribed. Once the form is disposed, it runs one last
        /// queued task, drops the form and unsubscribes itself.
        /// </summary>
        protected void revitApp_Idling(object sender, IdlingEventArgs e)
        {
            if (formInserModify.IsDisposed)
            {
                UIApplication ui = (UIApplication)sender;

                ProceedTasks();

                formInserModify = null;
                ui.Idling -= revitApp_Idling;
            }
            else
            if (formInserModify != null)
            {
                // While CanShowForm is true, a hidden form is shown again on the next Idling
                // event.
                if (!formInserModify.Visible && CanShowForm)
                    formInserModify.Show(new FormWrapper());

                ProceedTasks();
            }
        }

        /// <summary>
        /// Runs at most one queued task per call. The task is dequeued before it is invoked, so a
        /// task that throws is dropped and its exception swallowed.
        /// </summary>
        private void ProceedTasks()
        {
            try
            {
                lock (_tasks)
                {
                    if (_tasks.Count > 0)
                        _tasks.Dequeue().Invoke();
                }
            }
            catch { }
        }



        /// <summary>
        /// Returns a new set holding only the non-null elements whose category is duct accessories.
        /// For example, a damper and a wall in the input give a set with just the damper, and null
        /// input gives an empty set. If an exception occurs, the elements gathered so far are
        /// returned.
        /// </summary>
        public ElementSet FilterOutElementsForDelete(ElementSet elementsForDelete)
        {
            ElementSet retSet = new ElementSet();

            try
            {
                if (elementsForDelete != null)
                {
                    foreach (Element eleForDelete in elementsForDelete)
                    {
                        if ((eleForDelete != null) &&
                            (eleForDelete.Category != null) &&
                            (eleForDelete.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_DuctAccessory))
                        {
                            retSet.Insert(eleForDelete);
                        }
                    }
                }
            }
            catch { }

            return retSet;

        }

        #endregion Call Show Dialog
    }
}
