/*
 * Shows structural opening pairs (a host element and the cutting element that opens it) in a
 * tree-grouped grid whose rows live in BidDataHolder.DT, and keeps those rows, their colours and
 * the Revit model in step. The command menus are built once by InitializeCommandsManager, and
 * ColorCells then styles each cell from the parameter data stored in the row. ViewGridRows copies
 * tree rows into the shown table, and _newOldRows maps each shown row back to its source row so
 * that deletes and edits reach both. Edits to opening columns go only to the cutting row of each
 * selected pair and are written back through _coData inside a transaction.
 * UpdateDataTableAfterInsert merges changed pairs into DT and then rebuilds the tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using FenteTia.BimTreeCore;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Forms.MenuControllers;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.ProgressBar;
using FenteTia.Revit.Extentions;
using FenteTia.Revit.Extentions.BIDGUI.BidDataTableBuilder;
using FenteTia.Revit.Extentions.BIDGUI.CommandManager;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.ElementViewController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Revit.Extentions.Common.Controls;
using FenteTia.Revit.Extentions.Migrate2013.Schedules;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Revit.UnitUtilities;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Wpf.Controls;
using FenteTia.Wpf.Styles;
using Control = System.Windows.Forms.Control;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewColumnSortMode = System.Windows.Forms.DataGridViewColumnSortMode;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;
using DialogResult = System.Windows.Forms.DialogResult;
using TableLayoutPanel = System.Windows.Forms.TableLayoutPanel;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeViewEventArgs = System.Windows.Forms.TreeViewEventArgs;

namespace FenteTia.CutOpening.Structural.Forms.Controllers
{
    /// <summary>
    /// Grid control for opening pairs: every pair has a host row and a cutting row that share one
    /// pair GUID, and each row's "AGAElementHid" cell holds the ElementInfoCS that the styling,
    /// filtering and editing code reads.
    /// </summary>
    public class UcBidDataDampers : UcBidData
    {
        /// <summary>
        /// Analyzer whose document manager fills opening data for new cutting rows and which
        /// receives pairs changed by value edits, so it must be set before either path runs.
        /// </summary>
        private ModelDataAnalyzerOld _coData;

        private MappingInfo _mappingConfig;

        /// <summary>
        /// Stays null until CreateShowOpeningHostCheckBox runs; ViewGridRows treats null the same
        /// as checked and shows all rows.
        /// </summary>
        public CheckBox checkBoxShowHost;

        public TreeViewContexMenu TreeViewMenu;

        public ModelDataAnalyzerOld COData
        {
            get
            {
                return _coData;
            }
            set
            {
                _coData = value;
            }
        }

        public MappingInfo MappingConfig
        {
            get
            {
                return _mappingConfig;
            }
            set
            {
                _mappingConfig = value;
            }
        }

        public UcBidDataDampers()
        {
            // The sorter is set only at run time, so the designer never builds it.
            if (!DesignMode)
            {
                treeView.TreeViewNodeSorter = new NodeSorter();
            }
        }

        /// <summary>
        /// Builds the side menu and context menu. Step order matters: context menu items must exist
        /// before the element view control is set up, and menu strip items are copied from those
        /// items afterwards. The command layout depends on the controller type.
        /// </summary>
        public override void InitializeCommandsManager(BidDataCommandsController predefinedCommandsController)
        {
            CommandsController = predefinedCommandsController;
            CommandsController.CreateSideMenuPlaceHolder();
            CommandsController.CreateContextMenu();
            CommandsController.RegisterExecutors(new List<CommandExecutor>
            {
                new ToolStripMenuItemCommandExecutor()
            });
            CommandsController.AddCommandsToCommandManager();
            CommandsController.CreateContextMenuItems();
            // Binds the element view to the "AGAElementHid" column, the column that carries each
            // row's ElementInfoCS.
            _elementViewControl = new ElementViewControl(this, "AGAElementHid", DocumentHolder);
            _elementViewControl.InitializeConroller();
            CommandsController.AssignMenuStripItemInstancesToCommandUiInstances();
            // Context menu items are inserted in the order the global command list gives, and the
            // menu strip items below are made from them.
            CommandsController.InsertToolStripItemsToContextMenu(CommandsController.contextMenuStrip,
                FenteTia.BimTreeCore.GlobalConstants.GetMainElementContextMenuCommandsOrder(true));
            CommandsController.CreateMenuStripItemsFromContexMenuItems();
            CommandsController.AssignMenuStripInstancesToCommandUiInstances();
            // Structural opening command controllers get a different main menu order from any
            // other controller.
            if (predefinedCommandsController != null && predefinedCommandsController is BidDataMenuCommands_StructuralOpenings)
            {
                CommandsController.InsertMenuStripItemsToMenuStripControl(GlobalParametersOpenings
                    .GetMainElementCommandsOrderForStructuralOpeningsWithElementViewControl());
            }
            else
            {
                CommandsController.InsertMenuStripItemsToMenuStripControl(GlobalParametersOpenings
                    .GetMainElementCommandsOrderWithElementViewControl());
            }
            // Runs last so it acts on the finished menus.
            CommandsController.HideCommands();
        }

        /// <summary>
        /// Replaces each opening column header with localized text keyed by the column name.
        /// Columns the grid lacks are skipped, and any failure leaves the remaining headers as they
        /// are.
        /// </summary>
        public override void SetGridMultiLanguage()
        {
		    base.SetGridMultiLanguage();

            try
            {
                if (dataGridView.Columns.Contains("globalCaptionOpeningShape"))
                    dataGridView.Columns["globalCaptionOpeningShape"].HeaderText = CutOpeningMui.GetString("globalCaptionOpeningShape");
                if (dataGridView.Columns.Contains("globalCaptionCutOffset"))
                    dataGridView.Columns["globalCaptionCutOffset"].HeaderText = CutOpeningMui.GetString("globalCaptionCutOffset");
                if (dataGridView.Columns.Contains("globalCaptionDepthOffset"))
                    dataGridView.Columns["globalCaptionDepthOffset"].HeaderText = CutOpeningMui.GetString("globalCaptionDepthOffset");
                if (dataGridView.Columns.Contains("globalCaptionAdditionalTopCutOffset"))
                    dataGridView.Columns["globalCaptionAdditionalTopCutOffset"].HeaderText = CutOpeningMui.GetString("globalCaptionAdditionalTopCutOffset");
                if (dataGridView.Columns.Contains("globalCaptionAdditionalBottomCutOffset"))
                    dataGridView.Columns["globalCaptionAdditionalBottomCutOffset"].HeaderText = CutOpeningMui.GetString("globalCaptionAdditionalBottomCutOffset");
                if (dataGridView.Columns.Contains("globalCalculatedElevation"))
                    dataGridView.Columns["globalCalculatedElevation"].HeaderText = CutOpeningMui.GetString("globalCalculatedElevation");
                if (dataGridView.Columns.Contains("globalCaptionOpeningLevel"))
                    dataGridView.Columns["globalCaptionOpeningLevel"].HeaderText = CutOpeningMui.GetString("globalCaptionOpeningLevel");
                if (dataGridView.Columns.Contains("globalCaptionMarking"))
                    dataGridView.Columns["globalCaptionMarking"].HeaderText = CutOpeningMui.GetString("globalCaptionMarking");
                if (dataGridView.Columns.Contains("globalElevationCalculationType"))
                    dataGridView.Columns["globalElevationCalculationType"].HeaderText = CutOpeningMui.GetString("globalElevationCalculationType");
                if (dataGridView.Columns.Contains("globalElevationCalculationPosition"))
                    dataGridView.Columns["globalElevationCalculationPosition"].HeaderText = CutOpeningMui.GetString("globalElevationCalculationPosition");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets colour and read-only state for each cell, deciding per row and column. Columns
        /// missing from the row's parameter list are opening or grouping columns. Columns that are
        /// present follow the parameter's flags and its schedule membership. Grouping columns take
        /// a pair-state or grouping colour.
        /// </summary>
        public override void ColorCells()
        {
            if (performColoring)
            {
                // Empty grids are left untouched.
                if (dataGridView.Rows != null && dataGridView.Rows.Count > 0 && dataGridView.Columns != null &&
                    dataGridView.Columns.Count > 0)
                {
                    foreach (DataGridViewRow dataGridViewRow in dataGridView.Rows)
                    {
                        try
                        {
                            // A row with no parameter list gets an empty one, so every visible
                            // column on it counts as missing from the row's parameters.
                            var list = dataGridViewRow.Cells["ParameterInfoList"].Value as List<ParameterInfo>;
                            if (list == null)
                            {
                                list = new List<ParameterInfo>();
                            }

                            // Rows without an ElementInfoCS in "AGAElementHid" are skipped
                            // completely.
                            ElementInfoCS elementInfoCs = dataGridViewRow.Cells["AGAElementHid"].Value as ElementInfoCS;
                            if (list != null && elementInfoCs != null)
                            {
                                foreach (DataGridViewColumn dataGridViewColumn in dataGridView.Columns)
                                {
                                    // Header clicks no longer sort by themselves; the grid is
                                    // sorted from code only.
                                    dataGridViewColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                                    // Hidden columns and grouping columns skip this branch and go
                                    // to the grouping colour branches below.
                                    if (!base.BidDataHolder.HiddenColumns.Any((string hC) => hC == dataGridViewColumn.Name) &&
                                        !base.GroupFields.Any((string gF) => gF == dataGridViewColumn.Name))
                                    {
                                        // The column has no parameter on this row, so it is an
                                        // opening column, a grouping value, or a value that cannot
                                        // be edited.
                                        if (!Enumerable.Any(list, (ParameterInfo pI) => pI.Name == dataGridViewColumn.Name))
                                        {
                                            // On a cutting row, a column that is not one of the
                                            // selected parameters is treated as an opening value
                                            // column such as cut offset or marking.
                                            if (!Enumerable.Any(base.BidDataHolder.SelectedParameters,
                                                    (ParameterInfo pI) => pI.Name == dataGridViewColumn.Name) &&
                                                elementInfoCs.AdditionalElement is CuttingElement)
                                            {
                                                if (Enumerable.Any(base.BidDataHolder.ReadOnlyColumnsColumns,
                                                        (string rC) => rC == dataGridViewColumn.Name))
                                                {
                                                    dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                        SharedResourcesExtensions.GetColor(ThemeResourceKey.ReadOnly);
                                                    dataGridViewRow.Cells[dataGridViewColumn.Name].ReadOnly = true;
                                                }

                                                try
                                                {
                                                    // Round openings have no separate top and bottom
                                                    // extra offsets, so those two cells are locked. If
                                                    // AdditionalData is not an ElementPair, the
                                                    // exception moves on to the next column.
                                                    if ((elementInfoCs.AdditionalData as ElementPair).CurrentElementForm ==
                                                        OpeningShape.Round)
                                                    {
                                                        if (dataGridViewColumn.Name == "globalCaptionAdditionalTopCutOffset" ||
                                                            dataGridViewColumn.Name == "globalCaptionAdditionalBottomCutOffset")
                                                        {
                                                            dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                                SharedResourcesExtensions.GetColor(ThemeResourceKey.ReadOnly);
                                                            dataGridViewRow.Cells[dataGridViewColumn.Name].ReadOnly = true;
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                    continue;
                                                }

                                                // Opening columns end here so they never reach the
                                                // invalid-value colour below.
                                                continue;
                                            }

                                            // On host rows, and for selected parameters the row
                                            // lacks, grouping columns are locked as read-only and
                                            // any other column is marked invalid and locked.
                                            if (GlobalConstantsBid.BidGroupingParameters.Contains(dataGridViewColumn.Name))
                                            {
                                                dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                    SharedResourcesExtensions.GetColor(ThemeResourceKey.ReadOnly);
                                                dataGridViewRow.Cells[dataGridViewColumn.Name].ReadOnly = true;
                                            }
                                            else
                                            {
                                                dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                    SharedResourcesExtensions.GetColor(ThemeResourceKey.InvalidValue);
                                                dataGridViewRow.Cells[dataGridViewColumn.Name].ReadOnly = true;
                                            }
                                        }
                                        else if (elementInfoCs.ReadOnly)
                                        {
                                            dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                SharedResourcesExtensions.GetColor(ThemeResourceKey.ReadOnly);
                                            dataGridViewRow.Cells[dataGridViewColumn.Name].ReadOnly = true;
                                        }
                                        else
                                        {
                                            // Takes the row's own parameter entry for this column
                                            // to read its flags.
                                            ParameterInfo paramInfo = Enumerable.FirstOrDefault(
                                                Enumerable.Where(list, pIQ => pIQ.Name == dataGridViewColumn.Name));
                                            if (paramInfo != null)
                                            {
                                                // Read-only, virtual and type-caption parameters,
                                                // plus the one built-in parameter checked here,
                                                // can't be edited in the grid.
                                                if (paramInfo.IsReadOnly || paramInfo.Virtual || paramInfo.mlCode == "globalCaptionType" || (long)paramInfo.BuiltinParam == -1002050L)
                                                {
                                                    dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                        SharedResourcesExtensions.GetColor(ThemeResourceKey.ReadOnly);
                                                    dataGridViewRow.Cells[dataGridViewColumn.Name].ReadOnly = true;
                                                } else if (paramInfo.IsShared)
                                                {
                                                    dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                        SharedResourcesExtensions.GetColor(ThemeResourceKey.SharedParameter);
                                                }
                                                else if (!paramInfo.Instance)
                                                {
                                                    dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                        SharedResourcesExtensions.GetColor(ThemeResourceKey.InstanceParameter);
                                                }

                                                // Runs after the flag colours, so when schedule
                                                // colouring is on it overrides them for any
                                                // parameter the schedule's fields don't include.
                                                if (base.BidDataHolder.ScheduleColorController != null &&
                                                    SchedulableFieldColorController._isChecked &&
                                                    base.BidDataHolder.ScheduleColorController.SchedulableFields != null &&
                                                    !Enumerable.Any(base.BidDataHolder.ScheduleColorController.SchedulableFields,
                                                        (x) => x.ParameterId != ElementId.InvalidElementId &&
                                                               x.ParameterId.IntOrLong() == paramInfo.ParameterId))
                                                {
                                                    dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                        SharedResourcesExtensions.GetColor(ThemeResourceKey.NotInSchedule);
                                                }
                                            }
                                        }
                                    }
                                    else if (base.BidDataHolder.ScheduleColorController != null &&
                                             SchedulableFieldColorController._isChecked &&
                                             base.BidDataHolder.ScheduleColorController.SchedulableFields != null &&
                                             Enumerable.Any(base.GroupFields, (string gF) => gF == dataGridViewColumn.Name))
                                    {
                                        // Built on the first such cell and stored on the holder,
                                        // so later rows and columns reuse the same list.
                                        if (base.BidDataHolder.BidDataPredefinedParameters == null)
                                        {
                                            base.BidDataHolder.BidDataPredefinedParameters =
                                                BidDataBidGroupingConstants
                                                    .GetBidGroupingParameterInfos(
                                                        base.BidDataHolder.AddBidGoupingParameters);
                                        }

                                        ParameterInfo paramInfo = Enumerable.FirstOrDefault(
                                            Enumerable.Where(base.BidDataHolder.BidDataPredefinedParameters,
                                                pIQ => pIQ.Name == dataGridViewColumn.Name));
                                        if (paramInfo != null)
                                        {
                                            if (!Enumerable.Any(base.BidDataHolder.ScheduleColorController.SchedulableFields,
                                                (x) => x.ParameterId != ElementId.InvalidElementId &&
                                                       x.ParameterId.IntOrLong() == paramInfo.ParameterId))
                                            {
                                                dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                    SharedResourcesExtensions.GetColor(ThemeResourceKey.NotInSchedule);
                                            }
                                            else if (GlobalConstantsBid.ScheduleNoFiltersparameters.Contains(paramInfo.ParameterId))
                                            {
                                                dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                    SharedResourcesExtensions.GetColor(ThemeResourceKey.SchedulePredefFiltersNotChecked);
                                            }
                                        }
                                    }
                                    else if (Enumerable.Any(base.GroupFields, (string gF) => gF == dataGridViewColumn.Name))
                                    {
                                        // Grouping cells of cutting rows take their colour from
                                        // the pair's change state, so new, changed or deleted
                                        // pairs stand out in the grouping columns.
                                        if (elementInfoCs != null && elementInfoCs.AdditionalElement != null &&
                                            elementInfoCs.AdditionalElement is CuttingElement)
                                        {
                                            dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                ElementChangeTypeUtils.GetDataGridViewGroupingColor(
                                                    (elementInfoCs.AdditionalData as ElementPair).PairStateType);
                                        }
                                        else
                                        {
                                            dataGridViewRow.Cells[dataGridViewColumn.Name].Style.BackColor =
                                                SharedResourcesExtensions.GetColor(ThemeResourceKey.ElementGrouping);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a "show host" check box in a new last column of the dynamic top panel. If the panel
        /// is not found, no box is made and host rows stay visible.
        /// </summary>
        public void CreateShowOpeningHostCheckBox()
        {
            try
            {
                var tableLayoutPanel = GuiControlUtils.GetControlByName(this, "tableLayoutPanelDynamic") as TableLayoutPanel;
                if (tableLayoutPanel != null)
                {
                    tableLayoutPanel.SuspendLayout();
                    // One column is added for the box; it goes into that new column at row 0
                    // below.
                    tableLayoutPanel.ColumnCount++;
                    tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
                    this.checkBoxShowHost = new CheckBox();
                    this.checkBoxShowHost.Name = "checkBoxShowHost";
                    this.checkBoxShowHost.Text = CutOpeningMui.GetString("checkBoxShowHost");
                    this.checkBoxShowHost.AutoSize = true;
                    this.checkBoxShowHost.Anchor = AnchorStyles.Left;
                    this.checkBoxShowHost.BringToFront();
                    // Set to checked before the handler is attached, so creating the box does not
                    // trigger a grid refresh.
                    this.checkBoxShowHost.Checked = true;
                    this.checkBoxShowHost.CheckedChanged += new EventHandler(this.checkBoxShowHost_CheckedChanged);
                    tableLayoutPanel.Controls.Add(this.checkBoxShowHost, tableLayoutPanel.ColumnCount - 1, 0);
                    tableLayoutPanel.ResumeLayout();
                    tableLayoutPanel.PerformLayout();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the tree selection handler again for the current node, so the grid is rebuilt
        /// through ViewGridRows with the new host filter.
        /// </summary>
        private void checkBoxShowHost_CheckedChanged(object sender, EventArgs e)
        {
            this.treeView_AfterSelect(null, new TreeViewEventArgs(treeView.SelectedNode));
        }

        /// <summary>
        /// When host rows are shown, the base method fills the table. When they are hidden, this
        /// walks the tree depth first, child nodes before the node's own rows, and copies only rows
        /// whose element is a cutting element or has no additional element.
        /// </summary>
        public override void ViewGridRows(DataTable t, TreeNode node, List<ElementInfoCS> viewOnlyElements)
        {
            if (this.checkBoxShowHost == null || checkBoxShowHost.Checked)
            {
                base.ViewGridRows(t, node, viewOnlyElements);

                return;
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                ViewGridRows(t, childNode, viewOnlyElements);
            }

            // Only nodes that have rows attached add anything of their own; other nodes just pass
            // the recursion on.
            if (TreeRows.ContainsKey(node))
            {
                foreach (DataRow dataGridViewRow in TreeRows[node])
                {
                    // Deleted or detached rows are skipped; reading the values of a deleted
                    // DataRow throws.
                    if (dataGridViewRow.RowState != DataRowState.Deleted &&
                        dataGridViewRow.RowState != DataRowState.Detached)
                    {
                        ElementInfoCS elementInfoCs = BidDataUtils.GetElementInfoFromDataGridRow(dataGridViewRow,
                            null);
                        // Host rows carry a HostElement as AdditionalElement and fail this test,
                        // which is what hides them.
                        if (elementInfoCs != null && (elementInfoCs.AdditionalElement == null ||
                                                      elementInfoCs.AdditionalElement is CuttingElement))
                        {
                            // With no view-only list every cutting row is kept; otherwise only
                            // rows whose pair matches an element in the list are kept.
                            if (CollectionUtils.IsNullOrEmpty(viewOnlyElements) ||
                                !CheckIfRowShouldBeOmmited(dataGridViewRow, viewOnlyElements))
                            {
                                DataRow newDataGridRow = t.NewRow();
                                foreach (DataColumn dataTableColumn in t.Columns)
                                {
                                    // Copied by the target table's column names, so the source row
                                    // needs every one of those columns.
                                    newDataGridRow[dataTableColumn.ColumnName] =
                                        dataGridViewRow[dataTableColumn.ColumnName];
                                }

                                // Records which source row this shown row came from; delete and
                                // value edits look it up here to change both.
                                _newOldRows.Add(newDataGridRow, dataGridViewRow);
                                t.Rows.Add(newDataGridRow);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true to drop the row when no view-only element holds a pair equal to the row's
        /// pair. Any exception, such as a missing or non-ElementInfoCS cell, returns false and
        /// keeps the row.
        /// </summary>
        protected override bool CheckIfRowShouldBeOmmited(DataRow row, List<ElementInfoCS> viewOnlyElements)
        {
            try
            {
                if (!Enumerable.Any(viewOnlyElements,
                        x => ElementPairUtils.IsEqual(x.AdditionalData as ElementPair,
                            ((row["AGAElementHid"] as ElementInfoCS).AdditionalData as ElementPair))))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Finds the cutting row for every pair GUID in the whole grid. Returns null if anything
        /// throws.
        /// </summary>
        public List<DataGridViewRow> CollectCuttingElementRows()
        {
            try
            {
                List<string> distinctPairGuids = dataGridView.GetDistinctPairGuids();

                return CollectCuttingElementRowsByPairGuids(distinctPairGuids);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Works from selected rows by pair GUID, so selecting a host row still returns its pair's
        /// cutting row. Returns an empty list when nothing is selected or an error occurs.
        /// </summary>
        public List<DataGridViewRow> CollectSelectedCuttingElementRows()
        {
            var rowList = new List<DataGridViewRow>();
            try
            {
                var selectedRows = dataGridView.GetSelectedRows();
                if (!CollectionUtils.IsNullOrEmpty(selectedRows))
                {
                    List<string> distinctPairGuids = selectedRows.GetDistinctPairGuids();

                    return CollectCuttingElementRowsByPairGuids(distinctPairGuids);
                }
            }
            catch
            {
            }

            return rowList;
        }

        /// <summary>
        /// For each GUID, finds the rows in the pair GUID column and keeps the one holding a
        /// CuttingElement or CombinedCuttingElement. Pairs with no such row add nothing, and a GUID
        /// listed twice adds its row twice.
        /// </summary>
        public List<DataGridViewRow> CollectCuttingElementRowsByPairGuids(List<string> pairGuids)
        {
            List<DataGridViewRow> returnResult = new List<DataGridViewRow>();
            if (!CollectionUtils.IsNullOrEmpty(pairGuids))
            {
                foreach (string pairGuid in pairGuids)
                {
                    List<DataGridViewRow> interferenceElementPairRows = dataGridView.FindRowsByColumnsAndValue(
                        GlobalParametersOpenings.ColumnNamePairGuid, pairGuid);
                    if (!CollectionUtils.IsNullOrEmpty(interferenceElementPairRows))
                    {
                        DataGridViewRow cuttingElementRow = interferenceElementPairRows.GetInterferenceElementRow(
                            new List<Type>
                            {
                                typeof(CuttingElement),
                                typeof(CombinedCuttingElement),
                            });
                        if (cuttingElementRow != null)
                        {
                            returnResult.Add(cuttingElementRow);
                        }
                    }
                }
            }

            return returnResult;
        }

        /// <summary>
        /// Merges changed pairs into DT by pair GUID. Example: pair A in a non-delete state with
        /// two rows gets both rows refreshed; pair B marked Delete with two rows loses them; pair C
        /// with no rows and no sub-pairs gets a new host row and cutting row.
        /// </summary>
        internal void UpdateDataTableAfterInsert(List<ElementPair> updatedPairs)
        {
            if (!CollectionUtils.IsNullOrEmpty(updatedPairs))
            {
                for (int i = 0; i < updatedPairs.Count; i++)
                {
                    List<DataRow> interferenceElementPairRows = BidDataHolder.DT.FindRowsByColumnsAndValue(
                        GlobalParametersOpenings.ColumnNamePairGuid, updatedPairs[i].PairGuid);
                    if (!CollectionUtils.IsNullOrEmpty(interferenceElementPairRows))
                    {
                        // A deleted pair loses all its rows; failures removing single rows are
                        // ignored so the rest still go.
                        if (updatedPairs[i].PairStateType == ElementChangeType.Delete)
                        {
                            foreach (DataRow interferenceElementPairRow in interferenceElementPairRows)
                            {
                                try
                                {
                                    BidDataHolder.DT.Rows.Remove(interferenceElementPairRow);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            UpdatePairDataTableRows(updatedPairs[i], interferenceElementPairRows);
                        }
                    }
                    else if (!CollectionUtils.IsNullOrEmpty(updatedPairs[i].SubElementPairs))
                    {
                        foreach (ElementPair subPair in updatedPairs[i].SubElementPairs)
                        {
                            List<DataRow> interferenceSubElementPairRows = BidDataHolder.DT.FindRowsByColumnsAndValue(
                                GlobalParametersOpenings.ColumnNamePairGuid, subPair.PairGuid);

                            if (!CollectionUtils.IsNullOrEmpty(interferenceSubElementPairRows))
                            {
                                foreach (DataRow interferenceSubElementPairRow in interferenceSubElementPairRows)
                                {
                                    try
                                    {
                                        BidDataHolder.DT.Rows.Remove(interferenceSubElementPairRow);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }


                        // Within this branch the pair's row list is empty, so new rows for the
                        // pair are added.
                        if (!CollectionUtils.IsNullOrEmpty(interferenceElementPairRows))
                        {
                            UpdatePairDataTableRows(updatedPairs[i], interferenceElementPairRows);
                        }
                        else
                        {
                            AddNewElementPairRowsForDataTable(updatedPairs[i]);
                        }
                    }
                    else
                    {
                        // A Delete pair that has no rows needs no change.
                        if (updatedPairs[i].PairStateType != ElementChangeType.Delete)
                        {
                            AddNewElementPairRowsForDataTable(updatedPairs[i]);
                        }
                    }
                }

                // Commits the changes so removed rows leave the table and added or updated rows
                // become unchanged before the tree is rebuilt from DT.
                BidDataHolder.DT.AcceptChanges();
                UpdateTree();
            }
        }

        /// <summary>
        /// Appends the pair's host row and then its cutting row to DT. Both get the pair GUID,
        /// grouping values and blanks for missing selected parameters. Either row is skipped when
        /// the pair lacks that element.
        /// </summary>
        public void AddNewElementPairRowsForDataTable(ElementPair elementPair)
        {
            ElementInfoCS elementInfoCsH = elementPair.GetPairsHostElementInfo();
            if (elementInfoCsH != null)
            {
                var newDataTableRowH = BidDataHolder.DT.NewRow();
                // Every row gets its own pseudo UID while both rows share the pair GUID that joins
                // them.
                newDataTableRowH["COPseudoUID"] = Guid.NewGuid().ToString();
                newDataTableRowH[GlobalParametersOpenings.ColumnNamePairGuid] = elementPair.PairGuid;
                TableBuilder.AddBidGroupingValuesToRow(elementInfoCsH, ref newDataTableRowH);

                // Fills any selected parameter the grouping step left unset, so every row has the
                // same columns.
                TableBuilder.AddMissingValues(BidDataHolder.SelectedParameters, newDataTableRowH);

                newDataTableRowH["AGAElementHid"] = elementInfoCsH;
                BidDataHolder.DT.Rows.Add(newDataTableRowH);
            }

            ElementInfoCS elementInfoCsC = elementPair.GetPairsCuttingElementInfo();
            if (elementInfoCsC != null)
            {
                var newDataTableRowC = BidDataHolder.DT.NewRow();

                newDataTableRowC["COPseudoUID"] = Guid.NewGuid().ToString();
                newDataTableRowC[GlobalParametersOpenings.ColumnNamePairGuid] = elementPair.PairGuid;

                TableBuilder.AddBidGroupingValuesToRow(elementInfoCsC, ref newDataTableRowC);

                TableBuilder.AddMissingValues(BidDataHolder.SelectedParameters, newDataTableRowC);

                // Windows and doors get no opening data. Other valid openings and structural
                // openings are filled from the current project document through _coData, so
                // _coData must be set.
                if (!ElementPair.IsWindowDoor(elementInfoCsC.Element))
                {
                    if (GlobalParametersOpenings.IsAnyValidOpening(elementInfoCsC.Element) ||
                        elementInfoCsC.Element.IsStructuralOpening())
                    {
                        _coData.DocManager.DocH.CurrentProjectDocument.FillGeneralOpeningsData(newDataTableRowC,
                            elementPair);
                        _coData.DocManager.DocH.CurrentProjectDocument.FillModifyOpeningData(newDataTableRowC, elementPair);
                        newDataTableRowC.RefillModifyOpeningsDataByOpening(elementPair);
                    }
                }

                // Stored last, once the row values are complete, as the ElementInfoCS the rest of
                // the control reads.
                newDataTableRowC["AGAElementHid"] = elementInfoCsC;
                BidDataHolder.DT.Rows.Add(newDataTableRowC);
            }
        }

        /// <summary>
        /// Refreshes an existing pair's rows in place. Nothing changes unless both the host row and
        /// the cutting row are found.
        /// </summary>
        private static void UpdatePairDataTableRows(ElementPair updatedPair, List<DataRow> pairRows)
        {
            DataRow cuttingElementRow = pairRows.GetInterferenceElementRow(
                new List<Type>
                {
                    typeof(CuttingElement),
                    typeof(CombinedCuttingElement)
                });
            DataRow hostElementRow = pairRows.GetInterferenceElementRow(new List<Type>
            {
                typeof(HostElement),
            });
            if (cuttingElementRow != null && hostElementRow != null)
            {
                // The host row keeps its ElementInfoCS, which now points at the updated pair.
                ElementInfoCS elementInfoCs = BidDataUtils.GetElementInfoFromDataGridRow(hostElementRow);
                elementInfoCs.AdditionalData = updatedPair;
                hostElementRow["AGAElementHid"] = elementInfoCs;

                // The cutting row gets a new ElementInfoCS built from the updated pair's element
                // and cutting element, so later styling sees the current opening.
                ElementInfoCS elementInfoCsU = new ElementInfoCS(updatedPair.oElement, true)
                {
                    AdditionalData = updatedPair,
                    AdditionalElement = updatedPair.CuttingElement
                };

                TableBuilder.AddBidGroupingValuesToRow(elementInfoCsU, ref cuttingElementRow);
                // Re-reads the default opening parameters from the element and then
                // opening-specific values from the pair, before the new info is stored in the row.
                cuttingElementRow.RefillReadParametersForDataRow(elementInfoCsU,
                    GlobalParametersOpenings.DefaultInitialOpeningsParameters());
                cuttingElementRow.RefillModifyOpeningsDataByOpening(updatedPair);
                cuttingElementRow["AGAElementHid"] = elementInfoCsU;
            }
        }

        public void menuItemDeleteOpeningRows_Click(object sender, EventArgs e)
        {
            // The delete runs through the task executor in the modeless domain, not on the click
            // call itself.
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemDeleteOpeningRows_ClickTask(sender, e),
                ModelessDomainName);
        }

        /// <summary>
        /// Deletes the selected grid rows, their source rows and the Revit elements behind them in
        /// one transaction, with progress shown. Errors are shown in a message box; the finally
        /// block always closes the transaction and raises AfterDelete.
        /// </summary>
        private void menuItemDeleteOpeningRows_ClickTask(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                try
                {
                    StartTransaction(sender.ToString());
                    BeforeDelete?.Invoke(sender, e);

                    // Rows and elements are gathered first, so deleting rows does not change the
                    // selection being looped over.
                    List<DataRow> datarows = new List<DataRow>(dataGridView.SelectedRows.Count);
                    ElementSet elementToDeleteSet = new ElementSet();
                    foreach (DataGridViewRow variable in dataGridView.SelectedRows)
                    {
                        datarows.Add((variable.DataBoundItem as DataRowView).Row);
                        if (variable.DataGridView.Columns.Contains("AGAElementHid"))
                        {
                            // Collects the Revit elements of rows that carry an element column, to
                            // be deleted after the rows.
                            ExtractElementForDelete(elementToDeleteSet, variable);
                        }
                    }

                    var dataTable = (DataTable) dataGridView.DataSource;
                    Progress.Show(CutOpeningMui.GetString("messageBoxCaptionDeletingElements"), true);
                    Progress.ProgressMargue();
                    int rCount = datarows.Count;
                    int count2 = datarows.Count;
                    for (int i = 0; i < datarows.Count; i++)
                    {
                        Progress.SetComment(string.Format(CutOpeningMui.GetString("messageDeletingElement"), rCount, count2));

                        // The shown row maps to its source row in the tree rows; both are deleted
                        // so the tree and the grid agree.
                        DataRow newDataRow = this._newOldRows[datarows[i]];
                        this._newOldRows.Remove(datarows[i]);
                        newDataRow.Delete();

                        datarows[i].Delete();

                        // Raised once, after the last row has been deleted.
                        if (i == datarows.Count - 1)
                        {
                            if (AfterDelete != null)
                            {
                                AfterDelete(sender, e);
                            }
                        }
                    }

                    if (elementToDeleteSet != null && elementToDeleteSet.Size > 0)
                    {
                        // The holder can narrow the element set first, so only the elements it
                        // keeps are deleted from the model.
                        if (BidDataHolder.FilterElementsForDelete != null)
                        {
                            elementToDeleteSet = BidDataHolder.FilterElementsForDelete(elementToDeleteSet);
                        }

                        DeleteElements(elementToDeleteSet);
                    }

                    if (this.AfterDeletedAllOfSelected != null)
                    {
                        this.AfterDeletedAllOfSelected(sender, e);
                    }

                    ProgressUtilities.Hide();
                    // The tree is rebuilt after the deletes so removed rows leave their groups.
                    UpdateTree();
                    EndTransaction(false);
                }
                catch (Exception ex)
                {
                    ProgressUtilities.Hide();
                    System.Windows.Forms.MessageBox.Show(ex.Message,
                        CutOpeningMui.GetString("messageBoxCaptionDeletingElements"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Also runs after the success path and after the error message box.
                    EndTransaction(true);
                    if (AfterDelete != null)
                    {
                        AfterDelete(sender, e);
                    }
                }
            }
            ProgressUtilities.Hide();
        }

        /// <summary>
        /// Opening value columns (offsets and marking) are edited through a dialog on the cutting
        /// row of each selected pair and saved to the pairs. Every other column goes to the base
        /// edit. The first selected column decides which path runs.
        /// </summary>
        public override void menuItemChangeValue_ClickTask(object sender, EventArgs e)
        {
            List<DataGridViewColumn> selectedColumns = dataGridView.GetSelectedColumns();
            if (selectedColumns != null && selectedColumns.Count > 0)
            {
                string str = selectedColumns[0].Name;
                if (!string.IsNullOrWhiteSpace(str))
                {
                    if (GlobalParametersOpenings.AdditionalHtmlOpeningColumns().Contains(str))
                    {
                        // The updater and the cell-changed events are off during the batch, so
                        // writing many cells does not start per-cell handling; both come back on
                        // after the finally block, even if the dialog is cancelled.
                        ExecuteUpdater = false;
                        try
                        {
                            var selectedRows = CollectSelectedCuttingElementRows();
                            if (!CollectionUtils.IsNullOrEmpty(selectedRows))
                            {
                                // The first selected cell seeds the dialog. Marking takes text;
                                // all other opening columns take a length in project units.
                                FormGetValue formGetValue = new FormGetValue(CutOpeningMui.GetString("ChangeValueForm"),
                                    dataGridView.SelectedCells[0],
                                    str == "globalCaptionMarking" ? StorageType.String : StorageType.Double, base.DocumentHolder.CurrentProjectDocument.GetUnits(), str == "globalCaptionMarking" ? SpecTypeId.String.Text : SpecTypeId.Length);
                                if (formGetValue.ShowDialog() == DialogResult.OK)
                                {
                                    AllowCellValueChanged = false;

                                    // The transaction uses the sender's text as its name unless
                                    // the edit came from the grid, in which case the localized
                                    // form caption is used.
                                    StartTransaction(!sender.ToString().ToLower().Contains("datagrid")
                                        ? sender.ToString()
                                        : CutOpeningMui.GetString("ChangeValueForm"));

                                    var updatedPairs = new List<ElementPair>();
                                    foreach (DataGridViewRow dataGridViewRow in selectedRows)
                                    {
                                        try
                                        {
                                            // Returns the display text to write back. A failure on
                                            // one row skips only that row.
                                            string str2 = SetOpeningValueByDgvRownAndColumnName(dataGridViewRow, str,
                                                formGetValue.ReturnValueObject, ref updatedPairs);
                                            dataGridViewRow.Cells[str].Value = str2;

                                            // Writes the same text to DT and to the mapped tree
                                            // row, so the grid, tree and table all show it.
                                            BidDataUtils.UpdateValueInDataTableAndTreeRowsCollection(
                                                BidDataHolder.DT, dataGridViewRow, str, str2, ref _newOldRows);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // When started from the grid, the edit still open in the grid
                                    // is committed.
                                    if (sender.ToString().ToLower().Contains("datagrid"))
                                    {
                                        try
                                        {
                                            (sender as DataGridView).EndEdit();
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (!CollectionUtils.IsNullOrEmpty(updatedPairs))
                                    {
                                        // Changed pairs go to the analyzer and are then saved to
                                        // the project document.
                                        _coData.UpdateInsertedElementPairs(updatedPairs);
                                        ElementPairCollection.SaveElementPairsWithUpdateExisting(base.BidDataHolder.DocumentHolder.CurrentProjectDocument,
                                            updatedPairs);
                                    }

                                    EndTransaction(false);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            EndTransaction(true);
                        }

                        AllowCellValueChanged = true;
                        ExecuteUpdater = true;

                        return;
                    }
                }

                base.menuItemChangeValue_ClickTask(sender, e);
            }
        }

        /// <summary>
        /// DGVRow should be cutting element row or interference element row
        /// </summary>
        /// <param name="dgvRow"></param>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        private string SetOpeningValueByDgvRownAndColumnName(
            DataGridViewRow dgvRow, string columnName, object value, ref List<ElementPair> updatedPairs)
        {
            // Applies one value to the row's pair and returns the text to show. Marking is stored
            // as given. Length columns are parsed from project-unit text, applied to the matching
            // offset, and formatted back. Rows that are not openings change nothing but still get
            // formatted text.
            if (updatedPairs == null)
            {
                updatedPairs = new List<ElementPair>();
            }

            ElementInfoCS elementInfoCs = BidDataUtils.GetElementInfoFromDataGridRow(dgvRow, null, false);
            var elementPair = elementInfoCs.AdditionalData as ElementPair;
            var returnStr = string.Empty;
            if (columnName == "globalCaptionMarking")
            {
                // A value that is not a string becomes null here; for length columns the cast to
                // string throws, and the caller skips that row.
                returnStr = value as string;
                if (elementInfoCs.IsOpening())
                {
                    elementPair.MarkingValue = returnStr;
                    // Writes the new marking into the model through the UI application and records
                    // the pair for saving.
                    elementPair.AssignMarkingValue(this.BidDataHolder.DocumentHolder.UiApp);
                    updatedPairs.Add(elementPair);
                }
            }
            else
            {
                // Parses the text in the project's length units into the internal API value that
                // the pair stores.
                double doubleValue = MyUnit.ConvertLengthToApiFromVisibleStringValue((string)value, base.BidDataHolder.DocumentHolder.CurrentProjectDocument);
                if (elementInfoCs.IsOpening())
                {
                switch (columnName)
                {
                    // Each offset case stores the value, pushes it to the opening through the
                    // matching setter and records the pair for saving; any other column name
                    // changes nothing.
                    case "globalCaptionCutOffset":

                        elementPair.CutOffset = doubleValue;
                        elementPair.SetCutOffset();
                        updatedPairs.Add(elementPair);

                        break;
                    case "globalCaptionDepthOffset":

                        elementPair.DepthOffset = doubleValue;
                        elementPair.SetDepthOffset();
                        updatedPairs.Add(elementPair);


                        break;
                    case "globalCaptionAdditionalTopCutOffset":

                        elementPair.AdditionalTopCutOffset = doubleValue;
                        elementPair.SetAdditionalTopCutOffset();
                        updatedPairs.Add(elementPair);


                        break;
                    case "globalCaptionAdditionalBottomCutOffset":

                        elementPair.AdditionalBottomCutOffset = doubleValue;
                        elementPair.SetAdditionalBottomCutOffser();
                        updatedPairs.Add(elementPair);


                        break;
                    }
                }

                // The shown text is rebuilt from the parsed number, so the cell shows the value in
                // the project's own length format rather than the raw input.
                returnStr = MyUnit.ConvertLengthFromApiToVisibleStringValue(doubleValue, this.BidDataHolder.DocumentHolder.CurrentProjectDocument);
            }

            return returnStr;
        }
    }
}
