/*
 * A Windows Forms window hosts a UcBidDataDampers grid. In it the user loads an HTML interference
 * report, reviews pairs of MEP curves and structural hosts, and then inserts, updates or deletes
 * damper family instances in the Revit project. Browsing runs a
 * BrowseInterferenceFileWithReportDampers dialog, and its model data and mapping fill bidData's
 * element table and tree. Agree-and-proceed collects grid rows and hands them through TaskExecutor
 * to InsertModifyDamper. InsertModifyDamper snapshots the cutting curves, handles each pair by its
 * change types, commits, rechecks the results, saves any invalid pairs and refreshes the log
 * table. Window position, size and splitter distance live in static fields, so a later instance
 * reopens where the last one closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.MepOpenings.UI.WPF;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Global;
using FenteTia.Revit.Extentions;
using FenteTia.Revit.Extentions.Common;
using FenteTia.Revit.Extentions.Common.Controls.Modify2.SideBar;
using FenteTia.Revit.Extentions.Common.Forms;
using FenteTia.Revit.Extentions.MEP.DuctAccesories;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using Ac.Gui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural.FailureHandling;
using FenteTia.CutOpening.Structural.Models.Pair;
using DataGridViewExtentions = FenteTia.Revit.Extentions.Common.EventHandlers.DataGridViewSelectionChangedEvents;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;


namespace FenteTia.CutOpening.Structural.Forms.DamperUI
{
    /// <summary>
    /// OpenHelp provides the F1 help, and it opens the help of the configured app domain rather
    /// than the URL passed to the browse dialog.
    /// </summary>
    public class FormInsertModifyDampers : Form, Revit.Extentions.Utilities.IF1Help
    {
        /// <summary>
        /// Created only in InitializeHTMLFileBrowseControl, so that method must run before
        /// buttonSelectNewFile_Click writes the chosen report path into this control's text box.
        /// </summary>
        private Revit.Extentions.Common.Forms.UCSelectedFile _ucFileSelection;
        /// <summary>
        /// The static layout fields are shared by every instance of the form in the app domain; a
        /// zero _locationX means no position has been saved yet.
        /// </summary>
        private static int _locationX;
        private static int _locationY;
        /// <summary>
        /// Written in SavePosition and read back in SetPosition only when a saved position exists.
        /// </summary>
        public static int height;
        public static int width;
        public FenteTia.CutOpening.Structural.Forms.Controllers.UcBidDataDampers bidData;
        /// <summary>
        /// Splitter distance of bidData's tree/grid split container, restored together with
        /// position and size.
        /// </summary>
        private static int _splitterDistance;

        /// <summary>
        /// With Modal, InsertModifyDamper opens and commits its own transaction group and
        /// transactions; with any other value it starts none of them.
        /// </summary>
        public FormDialogType FormDialogType = FormDialogType.Modal;

        public FormInsertModifyDampers()
        {
            this.InitializeComponent();
            // The cancel handler is wired only at run time, outside the Windows Forms designer.
            if (!this.DesignMode)
            {
                this.bidData.CancelClick += new EventHandler(this.bidData_CancelClick);
            }
        }

        /// <summary>
        /// Setting DialogResult before Close lets a caller of ShowDialog see Cancel; closing also
        /// triggers SavePosition through FormClosing.
        /// </summary>
        public void bidData_CancelClick(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void FormInsertModifyDampers_Load(object sender, EventArgs e)
        {
            this.SetPosition();
        }

        private void FormInsertModifyDampers_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.SavePosition();
        }

        /// <summary>
        /// Builds a two-column strip and places it in cell (0,0) of bidData's
        /// "tableLayoutPanelMainControl". The first column keeps the default ColumnStyle and holds
        /// the file picker; the second takes the remaining 100 percent and holds the colour legend.
        /// If the named panel is not found, nothing is added.
        /// </summary>
        public void InitializeHTMLFileBrowseControl(string initialPath = "")
        {
            try
            {
                TableLayoutPanel tableLayoutPanelMainControl = bidData.GetControlByName("tableLayoutPanelMainControl") as TableLayoutPanel;
                if (tableLayoutPanelMainControl != null)
                {

                    var _ucColorsLegend = new FenteTia.Revit.Extentions.Common.Controls.Modify2.SideBar.ColorsLegendBase();
                    _ucColorsLegend.Dock = DockStyle.Fill;
                    _ucColorsLegend.InitializeDefaultColors();
                    // The legend shows its default colours first and then the extra opening
                    // colours from GlobalParametersOpenings.
                    _ucColorsLegend.InitializeAdditionalColors(GlobalParametersOpenings.LegendColorValues());

                    TableLayoutPanel tableLayoutBrowseAndLegend = new TableLayoutPanel();
                    tableLayoutBrowseAndLegend.Name = "tableLayoutBrowseAndLegend";
                    tableLayoutBrowseAndLegend.ColumnCount = 2;
                    tableLayoutBrowseAndLegend.ColumnStyles.Add(new ColumnStyle());
                    tableLayoutBrowseAndLegend.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                    tableLayoutBrowseAndLegend.RowCount = 1;
                    tableLayoutBrowseAndLegend.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                    tableLayoutBrowseAndLegend.Dock = DockStyle.Fill;

                    _ucFileSelection = new FenteTia.Revit.Extentions.Common.Forms.UCSelectedFile();
                    // The picker's browse button runs buttonSelectNewFile_Click instead of a plain
                    // file dialog, and the filter limits selection to .html files.
                    _ucFileSelection.SelectNewFileExternalEvent += this.buttonSelectNewFile_Click;
                    _ucFileSelection.Filter = "HTML|*.html";
                    _ucFileSelection.SetInitialPath(initialPath);
                    _ucFileSelection.buttonSelectNewFile.Text = CutOpeningMui.GetString("buttonBrowse");
                    tableLayoutBrowseAndLegend.Controls.Add(_ucFileSelection, 0, 0);
                    tableLayoutBrowseAndLegend.Controls.Add(_ucColorsLegend, 1, 0);

                    tableLayoutPanelMainControl.Controls.Add(tableLayoutBrowseAndLegend, 0, 0);

                    // Widening happens only before any position has been saved and when the legend
                    // has entries, so a restored size from SetPosition is not overridden.
                    if (FormInsertModifyDampers._locationX == 0 && _ucColorsLegend.flowLayoutPanelColorValues.Controls.Count > 0)
                    {
                        int dockViewWidth = _ucColorsLegend.flowLayoutPanelColorValues.Width;
                        int newWidth = 0;
                        // Sums the widths of at most the first three legend entries plus 6 pixels
                        // each. For example, entries of 80, 90 and 100 give 86+96+106 = 288;
                        // against a 200-pixel legend panel the form grows by 88.
                        for (int i = 0; i < _ucColorsLegend.flowLayoutPanelColorValues.Controls.Count; i++)
                        {
                            newWidth += _ucColorsLegend.flowLayoutPanelColorValues.Controls[i].Width + 6;
                            if (i == 2) break;
                        }
                        if (newWidth > dockViewWidth) this.Width = this.Width - dockViewWidth + newWidth;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the report dialog with the mapping-edit function, the help URL and an analyzer
        /// bound to the current UiApp, mapping and modeless domain name. Only a true result from
        /// ShowDialog changes anything; false or null leaves the grid and data as they were.
        /// </summary>
        public void buttonSelectNewFile_Click(object sender, EventArgs e)
        {
            var browseFileForm = new BrowseInterferenceFileWithReportDampers();
            browseFileForm.EditConfigFunction = Core.ConfigureDampersByMappingTypes;

             var helpURL = EHelpWeb.GetHelpURL();
            browseFileForm.HelpUrl = helpURL;
            browseFileForm.InitModelDataAnalyzer(this.bidData.DocumentHolder.UiApp, this.bidData.MappingConfig, InsertModifyDampersShowManger.ModelessDomainName);
            if (browseFileForm.ShowDialog() == true)
            {
                ((Control)this._ucFileSelection.textBoxFilePath).Text = browseFileForm.HtmlFilePath;
                // The element list is reset to an empty list first, so the AddRange for read pairs
                // below has a list to append to even when there are no inserted pairs.
                this.bidData.BidDataHolder.AllElements = new List<ElementInfoCS>();
                // The dialog's model data and mapping configuration replace bidData's, and later
                // inserts use this mapping.
                this.bidData.COData = browseFileForm.ModelData;
                this.bidData.MappingConfig = browseFileForm.MappingConfiguration;
                if (!CollectionUtils.IsNullOrEmpty(bidData.COData.InsertedPairs))
                {
                    // Collects the elements of the already inserted damper pairs, then lets each
                    // pair decide its change against the new mapping; these change types drive
                    // InsertModifyDamper.
                    bidData.COData.CollectElementsForDamperElementPairs(bidData.COData.InsertedPairs);
                    bidData.COData.InsertedPairs.ForEach(x => {
                        x.DefineDamperChange(bidData.COData.DocManager, browseFileForm.MappingConfiguration);
                    });
                }

                if (!bidData.COData.InsertedPairs.IsNullOrEmptyIList())
                {
                    // Rows for inserted pairs replace the list, and rows for read pairs are
                    // appended after them, so inserted pairs come first.
                    bidData.BidDataHolder.AllElements = ElementPairUtils.ConvertElementPairsToElementInfoCSList(bidData.COData.InsertedPairs, bidData.DocumentHolder.CurrentProjectDocument);
                }
                if (!bidData.COData.ReadPairs.IsNullOrEmptyIList())
                {
                    bidData.BidDataHolder.AllElements.AddRange((ElementPairUtils.ConvertElementPairsToElementInfoCSList(bidData.COData.ReadPairs, bidData.DocumentHolder.CurrentProjectDocument)));
                }
                // The table and tree are rebuilt only when at least one of the two pair lists has
                // items.
                if (!bidData.COData.InsertedPairs.IsNullOrEmptyIList() || !bidData.COData.ReadPairs.IsNullOrEmptyIList())
                {
                    bidData.BidDataHolder.BuildTable(false, false);
                    bidData.UpdateTree();
                }
                browseFileForm = null;
            }
        }

        /// <summary>
        /// Runs only when a mapping configuration with at least one mapping entry exists; otherwise
        /// it shows an information message and stops.
        /// </summary>
        public void buttonAgreeAndProceed_Click(object sender, EventArgs e)
        {
            if (bidData.MappingConfig != null && !bidData.MappingConfig.MappingElementsInfo.IsNullOrEmptyIList())
            {
                List<DataGridViewRow> rowsToProceed = null;

                // A click from a drop-down menu item processes only the selected cutting-element
                // rows; any other sender, null included, processes all cutting-element rows.
                if (sender != null && sender is ToolStripDropDownItem)
                {
                    rowsToProceed = bidData.CollectSelectedCuttingElementRows();
                }
                else
                {
                    rowsToProceed = bidData.CollectCuttingElementRows();
                }

                // An empty row selection does nothing, with no message and no logger window.
                if (!CollectionUtils.IsNullOrEmpty(rowsToProceed))
                {
                    // InsertModifyDamper runs through TaskExecutor under the same modeless domain
                    // name used by the browse dialog's analyzer.
                    TaskExecutor.ExecuteTaskModalOrModless(() =>
                    {
                        this.InsertModifyDamper(rowsToProceed);
                    }, InsertModifyDampersShowManger.ModelessDomainName);
                }
            }
            else { MessageBox.Show(CutOpeningMui.GetString("messageMappingElementsNotFound"), CutOpeningMui.GetString("commandInsertDuctAccesories"), MessageBoxButtons.OK, MessageBoxIcon.Information); }
        }


        /// <summary>
        /// Вставляет новые и обновляет или удаляет существующие damper по строкам таблицы.
        /// </summary>
        /// <param name="rowsToProceed">Строки таблицы для обработки.</param>
        public void InsertModifyDamper(List<DataGridViewRow> rowsToProceed)
        {
            if (!CollectionUtils.IsNullOrEmpty(rowsToProceed))
            {
                // Pairs are read back from the rows; if none are extracted, nothing is started,
                // shown or logged.
                List<ElementPair> pairsToProceed = TableBuilderExtensions.ExtractElementPairs(rowsToProceed);
                if (!pairsToProceed.IsNullOrEmptyIList())
                {
                    if (FormDialogType == FenteTia.Global.FormDialogType.Modal)
                    {
                        // In Modal mode a transaction group named after the component wraps the
                        // main transaction and the later save transaction, so both commit or close
                        // together at its end.
                        bidData.COData.DocManager.DocH.StartTransactionGroup(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
                    }

                    if (FormDialogType == FenteTia.Global.FormDialogType.Modal)
                    {
                        bidData.COData.DocManager.DocH.StartTransaction(this.Text, new FailureHandlingPreprocessor(bidData.COData.DocManager.DocH.UiApp));
                    }


                    // The cutting curves are captured before any insertion, because each insertion
                    // splits a curve. The dictionary keeps the split parts under the original
                    // curve's GUID so that later pairs on the same curve can find the segment that
                    // holds their point.
                    MepCurvesAndLocationSplidDataDictionary splitedMepCurvesInfoDictionary = CollectInitalMEPCurvesBeforSplit(pairsToProceed);

                    // Pairs are handled only when at least one pair has an MEPCurve cutting
                    // element; otherwise the method goes straight to hiding the progress window
                    // and showing the logger.
                    if (splitedMepCurvesInfoDictionary != null && !splitedMepCurvesInfoDictionary.SplitedMepCurvesInfo.IsEmpty())
                    {
                        ProgressUtilities.Show(CutOpeningMui.GetString("messageProcessingFormTitle"), true);
                        ProgressUtilities.InitCounter(pairsToProceed.Count, false);
                        var insertedElementsCount = 0;
                        var updatedElementsCount = 0;
                        var savePairs = new List<ElementPair>();
                        var insertedPairsList = new List<ElementPair>();
                        var deletedPairs = new List<ElementPair>();

                        for (int i = 0; i < pairsToProceed.Count; i++)
                        {
                            ProgressUtilities.SetStatus(string.Format(CutOpeningMui.GetString("messageProcessingElements"), i + 1, rowsToProceed.Count));

                            ElementPair pair = pairsToProceed[i];
                            if (pair != null)
                            {
                                // An Add change type takes precedence over every other change: the
                                // pair is inserted and saved whether or not insertion succeeds,
                                // but it is counted only on success.
                                if (pair.ChangeTypes.Any(x => x == ElementChangeType.Add))
                                {
                                    if (this.InsertDamper(ref splitedMepCurvesInfoDictionary, ref pair))
                                    {
                                        insertedPairsList.Add(pair);
                                        insertedElementsCount++;
                                    }
                                    savePairs.Add(pair);
                                    continue;
                                }

                                //Проверка на невалидность вставленых damper
                                else if (pair.ChangeTypes.Any(x => x == ElementChangeType.InvalidChangeType)
                                    || pair.ChangeTypes.Any(x => x == ElementChangeType.Delete)
                                    || pair.ChangeTypes.Any(x => x == ElementChangeType.NotConnected)
                                    || pair.ChangeTypes.Any(x => x == ElementChangeType.NotFoundStructuralHost)
                                    || pair.ChangeTypes.Any(x => x == ElementChangeType.INVALID))
                                {
                                    if (pair.oElement != null)
                                    {
                                        DocumentUtils.DeleteElement(pair.oElement);
                                    }
                                    pair.oElement = null;
                                    pair.PairStateType = ElementChangeType.Delete;
                                    deletedPairs.Add(pair);
                                    savePairs.Add(pair);
                                    updatedElementsCount = updatedElementsCount + 1;
                                    continue;
                                }

                                // A pair with no placed element that reached this point is neither
                                // saved nor counted.
                                if (pair.oElement != null)
                                {
                                    //Проверка что на вставку попали не только валидные damper
                                    if (!pair.ChangeTypes.Any(x => x == ElementChangeType.None))
                                    {
                                        // A pure dimension change is applied here even when the
                                        // pair's state is None; a dimension change that comes with
                                        // a type change waits until the type is updated.
                                        if (pair.ChangeTypes.Contains(ElementChangeType.ChangeDimension) && !pair.ChangeTypes.Contains(ElementChangeType.ChangedType))
                                        {
                                            pair.UpdateDamperSize(bidData.COData.DocManager.DocH.CurrentProjectDocument);
                                        }

                                        //Проверка на NONE
                                        if (pair.PairStateType != ElementChangeType.None)
                                        {
                                            //Проверка на изменение позиции
                                            if (pair.ChangeTypes.Contains(ElementChangeType.ChangePosition))
                                            {
                                                pair.UpdatePosition(bidData.COData.DocManager.DocH.UiApp);
                                            }

                                            //Проверка на изменения положения, изммененые диммеры на None не обновляем.
                                            if (pair.PairStateType != ElementChangeType.InvalidChangeType 
                                                && pair.PairStateType != ElementChangeType.None)
                                            {
                                                //Проверка на изменения типа
                                                if (pair.ChangeTypes.Contains(ElementChangeType.ChangedType))
                                                {
                                                    // UpdateType can switch the state to
                                                    // InvalidChangeType, and the size is then not
                                                    // applied to that pair.
                                                    pair.UpdateType(bidData.MappingConfig);
                                                    if (pair.PairStateType != ElementChangeType.InvalidChangeType)
                                                    {
                                                        pair.UpdateDamperSize(bidData.COData.DocManager.DocH.CurrentProjectDocument);
                                                    }
                                                }

                                                //Проверка на изменения размера
                                                if (pair.ChangeTypes.Contains(ElementChangeType.ChangeDimension) && !pair.ChangeTypes.Contains(ElementChangeType.ChangedType))
                                                {
                                                    pair.UpdateDamperSize(bidData.COData.DocManager.DocH.CurrentProjectDocument);
                                                }
                                            }
                                        }

                                        // A pair left with no change types or with state None is
                                        // stamped None and put with the deleted pairs, so it is
                                        // also rechecked after commit. It still counts as updated.
                                        if (CollectionUtils.IsNullOrEmptyIList(pair.ChangeTypes) || pair.PairStateType == ElementChangeType.None)
                                        {
                                            pair.PairStateType = ElementChangeType.None;
                                            deletedPairs.Add(pair);
                                        }
                                        savePairs.Add(pair);
                                        updatedElementsCount = updatedElementsCount + 1;
                                    }
                                }
                            }
                            ProgressUtilities.IncrementProgressCounter(false);
                        }

                        // Regeneration brings the geometry up to date before the commit and before
                        // the after-commit validity check reads it.
                        bidData.COData.DocManager.DocH.RegenerateWithRefreshActiveView();


                        if (FormDialogType == FenteTia.Global.FormDialogType.Modal)
                        {
                            bidData.COData.DocManager.DocH.CommitTransaction(false, false);
                        }


                        int invalidPairsAfterInsertedCount = 0;
                        // Inserted and deleted-or-None pairs are rechecked once the transaction is
                        // committed; only pairs that come back invalid take the branch below.
                        List<ElementPair> invalidPairsAfterInserted = ModelDataAnalyzerOld.CheckPairsForInvalidAfterTransactionCommit(insertedPairsList, false);
                        if (!invalidPairsAfterInserted.IsNullOrEmptyIList()) { invalidPairsAfterInsertedCount = invalidPairsAfterInserted.Count; }
                        List<ElementPair> invalidPairsAfterDeleted = ModelDataAnalyzerOld.CheckPairsForInvalidAfterTransactionCommit(deletedPairs, false);
                        int deletedPairsCount = 0;
                        if (!deletedPairs.IsNullOrEmptyIList()) { deletedPairsCount = deletedPairs.Count; }
                        
                        // When any pair is invalid after commit, the inserted pairs are refreshed
                        // from savePairs, cutting elements are recollected, and only the invalid
                        // pairs are saved to the document in a second transaction before the group
                        // commits.
                        if (!invalidPairsAfterInserted.IsNullOrEmptyIList() || !invalidPairsAfterDeleted.IsNullOrEmptyIList())
                        {
                            List<ElementPair> invalidPairs = new List<ElementPair>();
                            if (!invalidPairsAfterInserted.IsNullOrEmptyIList()) { invalidPairs.AddRange(invalidPairsAfterInserted); }
                            if (!invalidPairsAfterDeleted.IsNullOrEmptyIList()) { invalidPairs.AddRange(invalidPairsAfterDeleted); }
                            bidData.COData.UpdateInsertedElementPairs(savePairs);
                            if (!bidData.COData.InsertedPairs.IsNullOrEmptyIList())
                            {
                                bidData.COData.CollectCuttingElementsForInsertedDampers(bidData.COData.InsertedPairs);
                            }

                            if (FormDialogType == FenteTia.Global.FormDialogType.Modal)
                            {
                                bidData.COData.DocManager.DocH.StartTransaction(this.Text, new FailureHandlingPreprocessor(bidData.COData.DocManager.DocH.UiApp));
                            }

                            // The argument list holds only invalidPairs; savePairs are used for
                            // the COData update and for the log table.
                            DampersCollection.SaveElementPairs(bidData.COData.DocManager.DocH.CurrentProjectDocument, invalidPairs);

                            if (FormDialogType == FenteTia.Global.FormDialogType.Modal)
                            {
                                bidData.COData.DocManager.DocH.CommitTransaction(false, false);
                            }

                            if (FormDialogType == FenteTia.Global.FormDialogType.Modal)
                            {
                                bidData.COData.DocManager.DocH.CommitTransactionGroup(false);
                            }
                            bidData.UpdateDataTableAfterInsert(savePairs);// обновление таблицы лога после вставки и обновления диммеров.
                            string message = "";
                            if (updatedElementsCount != 0)
                                message = string.Format(CutOpeningMui.GetString("messageUpdatedFireDampers"), deletedPairsCount, updatedElementsCount);
                            if (insertedElementsCount != 0)
                            {
                                if (!string.IsNullOrWhiteSpace(message)) { message += "\n"; }
                                // For insertions, the count of pairs invalid after commit comes
                                // before the count of inserted dampers, on its own line after any
                                // update message.
                                message += string.Format(CutOpeningMui.GetString("messageInsertFireDampers"), invalidPairsAfterInsertedCount, insertedElementsCount);
                            }
                            // The warning appears only when no pair was updated or inserted.
                            if (string.IsNullOrWhiteSpace(message))
                            {
                                MessageBoxUtilities.ShowMessage1(CutOpeningMui.GetString("messageNoFireDampersWereUpdated"), MessageBoxIcon.Warning, true);
                            }
                            else
                            {
                                // ShowMessage1 can not show MessageBox over splash, need this:
                                ProgressUtilities.Hide();
                                MessageBox.Show(message, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                        }
                        else
                        {
                            // When no pair is invalid after commit, the log table is refreshed and
                            // the transaction and group are committed without a summary message;
                            // the logger below is the only report.
                            if (!CollectionUtils.IsNullOrEmptyIList(savePairs)) { bidData.UpdateDataTableAfterInsert(savePairs); }// обновление таблицы лога после вставки и обновления диммеров.
                            if (FormDialogType == FenteTia.Global.FormDialogType.Modal)
                            {
                                bidData.COData.DocManager.DocH.CommitTransaction(true, false);
                            }

                            if (FormDialogType == FenteTia.Global.FormDialogType.Modal)
                            {
                                bidData.COData.DocManager.DocH.CommitTransactionGroup(true);
                            }
                        }
                    }
                    // The progress window is closed before the logger appears, and selecting a
                    // logger row uses the shared grid selection handler; the logger is disposed
                    // right after the call returns.
                    ProgressUtilities.Hide(); LoggerByDataTable.ShowLoggerWithElementSelection(CutOpeningMui.GetString("commandInsertDuctAccesories"), DataGridViewExtentions.LoggerDataGrid_SelectionChanged);
                    LoggerByDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only when a damper instance was created. A null family symbol from the
        /// mapping for this host and profile shape, or no curve segment containing the insert
        /// point, returns false with the pair unchanged.
        /// </summary>
        private bool InsertDamper(ref MepCurvesAndLocationSplidDataDictionary splitedMepCurvesInfoDictionaryByLinkedDocumentTitle, ref ElementPair pair)
        {
            FamilySymbol elementSymbol = bidData.MappingConfig.GetFamilySymbolByConfig(
                    bidData.COData.DocManager.DocH.CurrentProjectDocument,
                    pair.HostElement.oElement,
                    pair.CuttingElement.ProfileShape);

            if (elementSymbol != null)
            {
                // Looks up the current segment of the original curve, found by its GUID and the
                // calculated insert point, because earlier inserts may already have split the
                // original curve.
                MepCurveAndLocation mepCurve = splitedMepCurvesInfoDictionaryByLinkedDocumentTitle.GetPipeForSplitByOriginalPipeGuidAndPoint(
                    pair.CuttingElement.GUID, pair.CalculatedInsertPoint.GetXYZ());
                if (mepCurve != null)
                {
                    MEPCurve mepCurveNew = null;
                    // Places the accessory on that segment, and the call may split the curve and
                    // return the new part through mepCurveNew.
                    FamilyInstance damper = Revit.Extentions.MEP.DuctAccesories.Utilities.InsertAccesory(
                        bidData.COData.DocManager.DocH.CurrentProjectDocument,
                        elementSymbol,
                        pair.CalculatedInsertPoint.GetXYZ(),
                        mepCurve.MepCurve,
                        out mepCurveNew);

                    if (mepCurveNew != null)
                    {
                        // The new part is registered under the original GUID even if no damper was
                        // returned, so later lookups still see every piece of the curve.
                        splitedMepCurvesInfoDictionaryByLinkedDocumentTitle.AddNewSplitPartByOriginalGuid(pair.CuttingElement.GUID, mepCurveNew);
                    }

                    if (damper != null)
                    {
                        pair.oElement = damper;
                        // After a successful insert the pair is rewritten to the new instance:
                        // only a None change type, its actual location point, UniqueId,
                        // family/type name and element id.
                        pair.ChangeTypes = new List<ElementChangeType>() { ElementChangeType.None };
                        pair.InsertedPoint = new XYZPoint(LocationUtils.GetLocationPointPoint(damper));
                        pair.GUID = damper.UniqueId;
                        pair.FamilyAndType = ElementInfoUtils.GetFamilyAndTypeName(damper);
                        pair.Id = damper.Id.IntOrLong();
                        
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Wraps each pair's cutting MEPCurve with its location line from the pair data. Pairs
        /// whose cutting element is missing or not an MEPCurve are left out, and any exception
        /// while building the list returns null.
        /// </summary>
        private MepCurvesAndLocationSplidDataDictionary CollectInitalMEPCurvesBeforSplit(List<ElementPair> pairs)
        {
            MepCurvesAndLocationSplidDataDictionary listOfMEPCurvessplitedMepCurvesInfo = null;
            try
            {
                List<MepCurveAndLocation> moldedListOfMEPCurvessplitedMepCurvesInfo = new List<MepCurveAndLocation>();
                foreach (ElementPair pair in pairs)
                {
                    if (pair != null && pair.CuttingElement != null && pair.CuttingElement.oElement != null && pair.CuttingElement.oElement is MEPCurve)
                    {
                        MepCurveAndLocation mepCurveAndLocation = new MepCurveAndLocation(pair.CuttingElement.oElement as MEPCurve, pair.CuttingElement.LocationLine.GetGeometryLine());
                        moldedListOfMEPCurvessplitedMepCurvesInfo.Add(mepCurveAndLocation);
                    }
                }
                listOfMEPCurvessplitedMepCurvesInfo = new MepCurvesAndLocationSplidDataDictionary(moldedListOfMEPCurvessplitedMepCurvesInfo);
            }
            catch
            {
            }
            return listOfMEPCurvessplitedMepCurvesInfo;
        }

        /// <summary>
        /// Stores the current location, size and splitter distance in the static fields; if the
        /// splitter cannot be read, the previous distance stays.
        /// </summary>
        private void SavePosition()
        {
            _locationX = base.Location.X;
            _locationY = base.Location.Y;
            height = base.Height;
            width = base.Width;
            try
            {
                _splitterDistance = this.bidData.splitContainerTreeAndDataGridView.SplitterDistance;
            }
            catch { }
        }

        /// <summary>
        /// A non-zero saved X restores location, size and splitter distance; otherwise the form
        /// opens at (100,100). A form last closed at X = 0 is therefore treated as never saved and
        /// reopens at (100,100).
        /// </summary>
        private void SetPosition()
        {
            if (_locationX != 0)
            {
                Location = new Point(_locationX, _locationY);
                Size = new Size(width, height);
                try
                {
                    this.bidData.splitContainerTreeAndDataGridView.SplitterDistance = _splitterDistance;
                }
                catch { }
            }
            else { Location = new Point(100, 100); }
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            AppDomainUtils.ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Disables all of bidData's commands, turns off project element selection and colours the
        /// grid cells. The first two steps each have their own try block, so a failure in one does
        /// not stop the next.
        /// </summary>
        protected virtual void FormInsertModifyDampers_Shown(object sender, EventArgs e)
        {
            try
            {
                if (this.bidData.CommandsController != null) this.bidData.CommandsController.EnableAllCommands(false);
            }
            catch { }
            try
            {
                if (this.bidData._elementViewControl != null) this.bidData._elementViewControl.SelectElementsInProject(false);
            }
            catch { }
            bidData.ColorCells();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class disposes the child
            // controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the content of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInsertModifyDampers));
            this.bidData = new FenteTia.CutOpening.Structural.Forms.Controllers.UcBidDataDampers();
            this.SuspendLayout();
            // 
            // bidData
            // 
            this.bidData.AllowMultiCategory = true;
            this.bidData.COData = null;
            this.bidData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidData.DocumentHolder = null;
            this.bidData.GroupFields = null;
            this.bidData.ITreeViewController = null;
            this.bidData.Location = new System.Drawing.Point(6, 6);
            this.bidData.MappingConfig = null;
            this.bidData.Margin = new System.Windows.Forms.Padding(15);
            this.bidData.Name = "bidData";
            this.bidData.Size = new System.Drawing.Size(919, 340);
            this.bidData.TabIndex = 0;
            this.bidData.TreeRows = null;
            this.bidData.TreeViewRootName = null;
            // 
            // FormInsertModifyDampers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(931, 352);
            this.Controls.Add(this.bidData);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(100, 100);
            this.MinimumSize = new System.Drawing.Size(603, 184);
            this.Name = "FormInsertModifyDampers";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Insert/Modify Openings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormInsertModifyDampers_FormClosing);
            this.Load += new System.EventHandler(this.FormInsertModifyDampers_Load);
            this.Shown += new System.EventHandler(this.FormInsertModifyDampers_Shown);
            this.ResumeLayout(false);

        }
    }
}
