/*
 * Extends the generic bid-data grid control for cut openings. Each element pair (a host element
 * and its cutting element) appears as rows in the main DataTable, BidDataHolder.DT, and those rows
 * share one pair GUID. Grid events send opening-specific columns (offsets, shape, size type,
 * elevation, marking) to handlers here and every other column to the base class. An edit is
 * written to the ElementPair, to DT and the visible-to-source row map, then passed to the COData
 * analyzer and saved inside StartTransaction/EndTransaction, often queued through TaskExecutor in
 * the modeless domain. ColorCells paints and locks cells to match what each row may edit, and the
 * Refill and CollectExportParameters methods copy grid values back onto pairs.
 */
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CommonControls.UI.GetValueViews;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.ElementExtentions.StorageClasses;
using FenteTia.ElementUtils;
using FenteTia.Revit.Extentions.BIDGUI.BidDataTableBuilder;
using FenteTia.Revit.Extentions.BIDGUI.CommandManager;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.ElementViewController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Revit.Extentions.Common.Controls;
using FenteTia.Revit.Extentions.Common.Enums;
using FenteTia.Revit.Extentions.Migrate2013.Schedules;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Revit.UnitUtilities;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Wpf.Controls;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Styles;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.ProgressBar;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.CutOpening.Domain.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.CutOpening.Structural.Services;
using DataGridView = System.Windows.Forms.DataGridView;
using FenteTia.Common.Model;


namespace FenteTia.CutOpening.Structural.Forms.Controllers
{
    public class UcBidDataCO : UcBidData
    {
        /// <summary>
        /// Created by CreateShowOpeningHostCheckBox and null until then. ViewGridRows treats null
        /// the same as checked, so host rows are shown until the box exists and is cleared.
        /// </summary>
        public CheckBox checkBoxShowHost;
        public TreeViewContexMenu TreeViewMenu;

        /// <summary>
        /// Analyzer behind COData. Its DocManager supplies the project document when rows are built
        /// and pairs reinserted. Its ReadPairs decide which size-type columns are visible. Its
        /// UpdateInsertedElementPairs receives every pair an edit here changes, so it must be set
        /// before any editing, deleting or row-building path runs.
        /// </summary>
        private ModelDataAnalyzerOld _coData;
        private ConfigurationVM _config;

        /// <summary>
        /// Plain accessor over _coData with no checks; assigning null here breaks every save path
        /// that calls UpdateInsertedElementPairs or reads DocManager.
        /// </summary>
        public ModelDataAnalyzerOld COData
        {
            get { return _coData; }
            set { _coData = value; }
        }

        public ConfigurationVM CONFIG
        {
            get { return _config; }
            set { _config = value; }
        }

        /// <summary>
        /// The custom node sorter is attached only at run time, so the Windows Forms designer never
        /// creates or runs it.
        /// </summary>
        public UcBidDataCO()
            : base()
        {
            if (!DesignMode)
            {
                treeView.TreeViewNodeSorter = new NodeSorter();
            }
        }

        /// <summary>
        /// Builds the command UI in a fixed order. A null argument selects the element-oriented
        /// default controller. Menus are created, executors registered and commands added before
        /// any menu item is built. Context menu items are then ordered and copied into the menu
        /// strip, and HideCommands runs last, after every item is in place.
        /// </summary>
        public override void InitializeCommandsManager(BidDataCommandsController predefinedCommandsController)
        {
            if (predefinedCommandsController == null)
            {
                CommandsController = new BidDataCommandsController_Elements(this);
            }
            else
            {
                CommandsController = predefinedCommandsController;
            }

            // The side menu placeholder and the context menu must exist before executors and
            // commands are registered against them and before their items are created.
            CommandsController.CreateSideMenuPlaceHolder();
            CommandsController.CreateContextMenu();
            CommandsController.RegisterExecutors(new List<CommandExecutor> { new ToolStripMenuItemCommandExecutor() });
            CommandsController.AddCommandsToCommandManager();
            CommandsController.CreateContextMenuItems();

            // Created after the commands exist and before menu strip items are linked to command
            // UI instances. It is bound to the AGAElementHid column, which every other method here
            // reads a row's ElementInfoCS from, and to the same document holder as the rest of the
            // grid.
            _elementViewControl = new ElementViewControl(this, "AGAElementHid", DocumentHolder);
            _elementViewControl.InitializeConroller();

            CommandsController.AssignMenuStripItemInstancesToCommandUiInstances();

            // The context menu is filled and ordered first, because
            // CreateMenuStripItemsFromContexMenuItems builds the menu strip items from the context
            // menu items present at that moment.
            CommandsController.InsertToolStripItemsToContextMenu(CommandsController.contextMenuStrip,
                                                       FenteTia.BimTreeCore.GlobalConstants.GetMainElementContextMenuCommandsOrder(true));
            CommandsController.CreateMenuStripItemsFromContexMenuItems();

            CommandsController.AssignMenuStripInstancesToCommandUiInstances();

            // Only the structural-openings menu controller gets its own menu strip order. Any
            // other controller, including the default one created above for a null argument, uses
            // the general order.
            if ((predefinedCommandsController != null) && (predefinedCommandsController is MenuControllers.BidDataMenuCommands_StructuralOpenings))
            {
                CommandsController.InsertMenuStripItemsToMenuStripControl(GlobalParametersOpenings.GetMainElementCommandsOrderForStructuralOpeningsWithElementViewControl());
            }
            else
            {
                CommandsController.InsertMenuStripItemsToMenuStripControl(GlobalParametersOpenings.GetMainElementCommandsOrderWithElementViewControl());
            }

            // Runs after every item has been inserted into both menus, so it can act on the
            // finished menus.
            CommandsController.HideCommands();
        }

        /// <summary>
        /// After the base class localizes its headers, each opening column that exists in the grid
        /// gets its header from the cut-opening resource strings, keyed by the column name itself.
        /// Absent columns are skipped. All lookups share one try block, so an exception in one ends
        /// it silently and leaves every later header with its previous text.
        /// </summary>
        public override void SetGridMultiLanguage()
        {
            base.SetGridMultiLanguage();

            try
            {
                if (dataGridView.Columns.Contains("globalCaptionOpeningShape"))
                {
                    dataGridView.Columns["globalCaptionOpeningShape"].HeaderText = CutOpeningMui.GetString("globalCaptionOpeningShape");
                }
                if (dataGridView.Columns.Contains("globalCaptionCutOffset"))
                {
                    dataGridView.Columns["globalCaptionCutOffset"].HeaderText = CutOpeningMui.GetString("globalCaptionCutOffset");
                }
                if (dataGridView.Columns.Contains("globalCaptionDepthOffset"))
                {
                    dataGridView.Columns["globalCaptionDepthOffset"].HeaderText = CutOpeningMui.GetString("globalCaptionDepthOffset");
                }
                if (dataGridView.Columns.Contains("globalCaptionAdditionalTopCutOffset"))
                {
                    dataGridView.Columns["globalCaptionAdditionalTopCutOffset"].HeaderText = CutOpeningMui.GetString("globalCaptionAdditionalTopCutOffset");
                }
                if (dataGridView.Columns.Contains("globalCaptionAdditionalBottomCutOffset"))
                {
                    dataGridView.Columns["globalCaptionAdditionalBottomCutOffset"].HeaderText = CutOpeningMui.GetString("globalCaptionAdditionalBottomCutOffset");
                }
                if (dataGridView.Columns.Contains("globalCalculatedElevation"))
                {
                    dataGridView.Columns["globalCalculatedElevation"].HeaderText = CutOpeningMui.GetString("globalCalculatedElevation");
                }
                if (dataGridView.Columns.Contains("globalCaptionOpeningLevel"))
                {
                    dataGridView.Columns["globalCaptionOpeningLevel"].HeaderText = CutOpeningMui.GetString("globalCaptionOpeningLevel");
                }
                if (dataGridView.Columns.Contains("globalCaptionMarking"))
                {
                    dataGridView.Columns["globalCaptionMarking"].HeaderText = CutOpeningMui.GetString("globalCaptionMarking");
                }
                if (dataGridView.Columns.Contains("globalElevationCalculationType"))
                {
                    dataGridView.Columns["globalElevationCalculationType"].HeaderText = CutOpeningMui.GetString("globalElevationCalculationType");
                }
                if (dataGridView.Columns.Contains("globalElevationCalculationPosition"))
                {
                    dataGridView.Columns["globalElevationCalculationPosition"].HeaderText = CutOpeningMui.GetString("globalElevationCalculationPosition");
                }
                if (dataGridView.Columns.Contains("globalCaptionOpeningDimensionsType"))
                {
                    dataGridView.Columns["globalCaptionOpeningDimensionsType"].HeaderText = CutOpeningMui.GetString("globalCaptionOpeningDimensionsType");
                }
                if (dataGridView.Columns.Contains("globalCaptionDiameterConstant"))
                {
                    dataGridView.Columns["globalCaptionDiameterConstant"].HeaderText = CutOpeningMui.GetString("globalCaptionDiameterConstant");
                }
                if (dataGridView.Columns.Contains("globalCaptionOpeningWidth"))
                {
                    dataGridView.Columns["globalCaptionOpeningWidth"].HeaderText = CutOpeningMui.GetString("globalCaptionOpeningWidth");
                }
                if (dataGridView.Columns.Contains("globalCaptionOpeningHeight"))
                {
                    dataGridView.Columns["globalCaptionOpeningHeight"].HeaderText = CutOpeningMui.GetString("globalCaptionOpeningHeight");
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Decides, row by row and column by column, each cell's background colour and whether it
        /// is read-only. Hidden columns are skipped. Ordinary columns are judged by the row's
        /// ParameterInfoList. Opening columns missing from that list are judged by the pair's
        /// cutting element and opening shape, and grouping columns by schedule usage or pair state.
        /// Nothing happens when coloring is off or the grid has no rows or columns, and an
        /// exception on one row only skips the rest of that row.
        /// </summary>
        public override void ColorCells()
        {
            if (this.performColoring == true
                && this.dataGridView.Rows != null
                && this.dataGridView.Rows.Count > 0
                && this.dataGridView.Columns != null
                && this.dataGridView.Columns.Count > 0)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    try
                    {
                        // A row without a parameter list is treated as having none, so every
                        // non-grouping column of that row goes to the branch for columns the
                        // element does not carry.
                        var lstPr = row.Cells["ParameterInfoList"].Value as List<ParameterInfo>;
                        if (lstPr == null)
                        {
                            lstPr = new List<ParameterInfo>();
                        }

                        // Rows without an ElementInfoCS in AGAElementHid get no colour or lock
                        // changes.
                        var eInfo = row.Cells["AGAElementHid"].Value as ElementInfoCS;

                        if (lstPr != null && eInfo != null)
                        {
                            foreach (DataGridViewColumn dgvColumn in dataGridView.Columns)
                            {
                                // Sort mode is reset on every pass for every column, so header
                                // clicks never sort automatically and sorting stays with the
                                // control's own code.
                                dgvColumn.SortMode = DataGridViewColumnSortMode.Programmatic;

                                if (!BidDataHolder.HiddenColumns.Any(hC => hC == dgvColumn.Name)
                                    && !GroupFields.Any(gF => gF == dgvColumn.Name))
                                {
                                    if (!lstPr.Any(pI => pI.Name == dgvColumn.Name))//parameters which are and cannot be shown in pane
                                    {
                                        // A column counts as an opening column when it is neither
                                        // an element parameter nor a user-selected parameter and
                                        // the row belongs to a cutting element. After its colour
                                        // is set, the loop moves straight to the next column and
                                        // skips every later check for this cell.
                                        if (!BidDataHolder.SelectedParameters.Any(pI => pI.Name == dgvColumn.Name)
                                            && eInfo.AdditionalElement is CuttingElement)
                                        {
                                            // Read-only opening columns get the base shade and
                                            // lock first. The cases below may still override
                                            // colour and lock for specific columns.
                                            if (BidDataHolder.ReadOnlyColumnsColumns.Any(rC => rC == dgvColumn.Name))
                                            {
                                                row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeBaseColor);
                                                row.Cells[dgvColumn.Name].ReadOnly = true;
                                            }

                                            try
                                            {
                                                // Depth offset is editable only on cutting elements
                                                // of the DuctPipe category. For every other category
                                                // the cell is dark and locked.
                                                if (dgvColumn.Name == "globalCaptionDepthOffset")
                                                {
                                                    if ((eInfo.AdditionalElement as CuttingElement).ElementCategory == ElementCategory.DuctPipe)
                                                    {
                                                        row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.LightBlue2Color);
                                                        row.Cells[dgvColumn.Name].ReadOnly = false;
                                                    }
                                                    else
                                                    {
                                                        row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeDarkColor);
                                                        row.Cells[dgvColumn.Name].ReadOnly = true;
                                                    }
                                                }
                                                else
                                                    if (dgvColumn.Name == "globalCaptionAdditionalTopCutOffset"
                                                       || dgvColumn.Name == "globalCaptionAdditionalBottomCutOffset"
                                                       || dgvColumn.Name == "globalCaptionOpeningWidth"
                                                       || dgvColumn.Name == "globalCaptionOpeningHeight"
                                                       || dgvColumn.Name == "globalCaptionDiameterConstant"
                                                    )
                                                {
                                                    // The pair's current form is the default, but a
                                                    // shape text in the bound DataRow that EnumTryParse
                                                    // accepts takes precedence, so a shape just chosen
                                                    // in the grid is honoured before the pair is saved.
                                                    // Example: the pair says Rectangle and the row's
                                                    // shape text parses to Circle. The width, height and
                                                    // additional offset cells are then cleared and
                                                    // locked, and the diameter cell becomes editable.
                                                    var currentForm = (eInfo.AdditionalData as ElementPair).CurrentElementForm;
                                                    try
                                                    {
                                                        // Rows not bound to a DataRowView, or with an empty
                                                        // or unparseable shape text, keep the pair's
                                                        // CurrentElementForm.
                                                        var dataRow = row.DataBoundItem as DataRowView;
                                                        if (dataRow != null && dataRow.Row != null)
                                                        {
                                                            if (dataRow.Row["globalCaptionOpeningShape"] != null)
                                                            {
                                                                if (!string.IsNullOrWhiteSpace(dataRow.Row["globalCaptionOpeningShape"].ToString()))
                                                                {
                                                                    OpeningShape formTyp = OpeningShape.Rectangle;
                                                                    if (GlobalParametersOpenings.EnumTryParse<OpeningShape>(dataRow.Row["globalCaptionOpeningShape"].ToString(), out formTyp))
                                                                    {
                                                                        currentForm = formTyp;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception) { }
                                                    // Only Circle and Rectangle change these cells; for
                                                    // any other shape they keep whatever state they had.
                                                    // Clearing writes an empty string into the grid cell
                                                    // itself, so the shown value is lost for the
                                                    // disabled dimension.
                                                    if (currentForm == OpeningShape.Circle)
                                                    {
                                                        if (dgvColumn.Name == "globalCaptionDiameterConstant")
                                                        {
                                                            row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.LightBlue2Color);
                                                            row.Cells[dgvColumn.Name].ReadOnly = false;
                                                        }
                                                        else
                                                        {
                                                            row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeDarkColor);
                                                            row.Cells[dgvColumn.Name].Value = "";
                                                            row.Cells[dgvColumn.Name].ReadOnly = true;
                                                        }
                                                    }
                                                    else if (currentForm == OpeningShape.Rectangle)
                                                    {
                                                        if (dgvColumn.Name == "globalCaptionDiameterConstant")
                                                        {
                                                            row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeDarkColor);
                                                            row.Cells[dgvColumn.Name].Value = "";
                                                            row.Cells[dgvColumn.Name].ReadOnly = true;
                                                        }
                                                        else
                                                        {
                                                            row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.LightBlue2Color);
                                                            row.Cells[dgvColumn.Name].ReadOnly = false;
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            { }
                                            // Skips the schedule and grouping checks below for
                                            // every opening column handled in this branch,
                                            // including ones that matched none of the named cases.
                                            continue;
                                        }
                                        else if (Revit.Extentions.GlobalConstantsBid.BidGroupingParameters.Contains(dgvColumn.Name))
                                        {
                                            row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeBaseColor);
                                            row.Cells[dgvColumn.Name].ReadOnly = true;
                                        }
                                        else
                                        {
                                            // Any other column the element does not carry is shown
                                            // dark and locked, so it cannot be edited for this
                                            // row.
                                            row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeDarkColor);
                                            row.Cells[dgvColumn.Name].ReadOnly = true;
                                        }
                                    }
                                    else
                                    {
                                        // A read-only element locks every parameter cell it
                                        // carries, whatever the parameter's own flags say.
                                        if (eInfo.ReadOnly)
                                        {
                                            row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeBaseColor);
                                            row.Cells[dgvColumn.Name].ReadOnly = true;
                                        }
                                        else
                                        {
                                            // paramInfo is found here because the earlier Any
                                            // check matched, so the null branch below is not
                                            // reached for a column that passed that check.
                                            var paramInfo = lstPr.Where(pIQ => pIQ.Name == dgvColumn.Name).FirstOrDefault();

                                            if (paramInfo != null)
                                            {
                                                // Read-only, virtual, type-name and element-type
                                                // parameters are locked. Otherwise shared parameters
                                                // turn pink and type parameters green and stay
                                                // editable. The checks run in that order, so a
                                                // shared type parameter shows pink.
                                                if (paramInfo.IsReadOnly || paramInfo.Virtual || paramInfo.mlCode == "globalCaptionType" || paramInfo.BuiltinParam == BuiltInParameter.ELEM_TYPE_PARAM)
                                                {
                                                    row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeBaseColor);
                                                    row.Cells[dgvColumn.Name].ReadOnly = true;
                                                }
                                                else if (paramInfo.IsShared)     //special state for shared parameter
                                                {
                                                    row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.LightPinkColor);
                                                }
                                                else if (!paramInfo.Instance)    //special state for type parameter
                                                {
                                                    row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.LightGreenColor);
                                                }

                                                // With the schedule colour controller present and
                                                // its static checked flag set, a parameter whose id
                                                // matches no valid schedulable field is repainted
                                                // with the schedule colour. This overrides the
                                                // colours set just above but leaves the lock state
                                                // as it is.
                                                if (BidDataHolder.ScheduleColorController != null
                                                    && SchedulableFieldColorController._isChecked
                                                    && BidDataHolder.ScheduleColorController.SchedulableFields != null
                                                    && !BidDataHolder.ScheduleColorController.SchedulableFields.Any(x =>
                                               x.ParameterId != ElementId.InvalidElementId
                                               && x.ParameterId.IntOrLong() == paramInfo.ParameterId))
                                                {
                                                    row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ColorBookColor2);
                                                }
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                }
                                //check if the paremeter is used in schedule
                                else if (BidDataHolder.ScheduleColorController != null
                                  && SchedulableFieldColorController._isChecked
                                  && BidDataHolder.ScheduleColorController.SchedulableFields != null
                                  && GroupFields.Any(gF => gF == dgvColumn.Name))
                                {
                                    // Grouping columns under schedule highlighting. The predefined
                                    // grouping parameter list is built on first use and cached in
                                    // BidDataHolder, so later rows and later passes reuse it.
                                    if (BidDataHolder.BidDataPredefinedParameters == null)
                                    {
                                        BidDataHolder.BidDataPredefinedParameters = BidDataBidGroupingConstants.GetBidGroupingParameterInfos(BidDataHolder.AddBidGoupingParameters);
                                    }

                                    var paramInfo = BidDataHolder.BidDataPredefinedParameters.Where(pIQ => pIQ.Name == dgvColumn.Name).FirstOrDefault();
                                    if (paramInfo != null)
                                    {
                                        // A grouping field that matches no valid schedule field id
                                        // gets the schedule colour. A field that is in the
                                        // schedule is marked only when its id is also listed in
                                        // ScheduleNoFiltersparameters.
                                        if (!BidDataHolder.ScheduleColorController.SchedulableFields.Any(x =>
                                               x.ParameterId != ElementId.InvalidElementId
                                               && x.ParameterId.IntOrLong() == paramInfo.ParameterId))
                                        {
                                            row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ColorBookColor2);
                                        }
                                        else
                                        {
                                            if (Revit.Extentions.GlobalConstantsBid.ScheduleNoFiltersparameters.Contains(paramInfo.ParameterId))
                                            {
                                                row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ColorBookColor1);
                                            }
                                        }
                                    }
                                }
                                else
                                //check if parameter is used in grouping
                                if (GroupFields.Any(gF => gF == dgvColumn.Name))
                                {
                                    // Grouping cells of cutting-element rows take a colour derived
                                    // from the pair's PairStateType, so pairs in different states
                                    // differ in colour. Host rows and all other rows get the
                                    // medium shade.
                                    if (eInfo != null && eInfo.AdditionalElement != null && eInfo.AdditionalElement is CuttingElement)
                                    {
                                        row.Cells[dgvColumn.Name].Style.BackColor = ElementChangeTypeUtils.GetDataGridViewGroupingColor((eInfo.AdditionalData as ElementPair).PairStateType);
                                    }
                                    else
                                    {
                                        row.Cells[dgvColumn.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ShadeMediumColor);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Adds a checkbox to the end of the first row of the panel named tableLayoutPanelDynamic,
        /// widening the panel by one column. The box starts checked, so hosts are visible by
        /// default, and toggling it rebuilds the shown rows. If the panel is not found nothing is
        /// added, and any exception is silently ignored.
        /// </summary>
        public void CreateShowOpeningHostCheckBox()
        {
            try
            {
                var tableLayot = GuiControlUtils.GetControlByName(this, "tableLayoutPanelDynamic") as TableLayoutPanel;
                if (tableLayot != null)
                {
                    // Layout is suspended while the column and the control are added and resumed
                    // afterwards, so the panel lays out once with the new column already in place.
                    tableLayot.SuspendLayout();

                    // Add a new column style for the check box
                    tableLayot.ColumnCount += 1;
                    tableLayot.ColumnStyles.Add(new ColumnStyle());

                    // Create the check box and assign it to the last cell of the first row
                    checkBoxShowHost = new CheckBox()
                    {
                        Name = "checkBoxShowHost",
                        Text = CutOpeningMui.GetString("checkBoxShowHost"),
                        AutoSize = true,
                        Anchor = AnchorStyles.Right
                    };

                    checkBoxShowHost.BringToFront();
                    // Checked is set before the handler is attached, so this initial value does
                    // not trigger a rebuild of the rows.
                    checkBoxShowHost.Checked = true;
                    checkBoxShowHost.CheckedChanged += checkBoxShowHost_CheckedChanged;

                    // ColumnCount - 1 is the column just added. Row 0 places the box beside the
                    // existing controls of the first row.
                    tableLayot.Controls.Add(checkBoxShowHost, tableLayot.ColumnCount - 1, 0);

                    tableLayot.ResumeLayout();
                    tableLayot.PerformLayout();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replays the tree's AfterSelect handler for the currently selected node with a null
        /// sender, so that node's rows are produced again under the new checkbox state.
        /// </summary>
        private void checkBoxShowHost_CheckedChanged(object sender, EventArgs e)
        {
            treeView_AfterSelect(null, new TreeViewEventArgs(treeView.SelectedNode));
        }

        /// <summary>
        /// With the checkbox absent or checked, the base class fills the table. With it cleared,
        /// this recursion handles the node's children first and then copies the node's own rows
        /// from TreeRows into t. Only rows whose element has no AdditionalElement or a
        /// CuttingElement are kept, which drops host rows and any other element type.
        /// </summary>
        public override void ViewGridRows(DataTable t, TreeNode node, List<ElementInfoCS> viewOnlyElements)
        {
            // A null checkbox means CreateShowOpeningHostCheckBox has not run, and the base
            // behaviour of showing all rows applies.
            if (checkBoxShowHost == null || (checkBoxShowHost != null && checkBoxShowHost.Checked == true))
            {
                base.ViewGridRows(t, node, viewOnlyElements);
                return;
            }
            else
            {
                // Children are appended before the node's own rows, so t lists rows depth-first in
                // the order of the tree's nodes.
                foreach (TreeNode nodeS in node.Nodes)
                {
                    ViewGridRows(t, nodeS, viewOnlyElements);
                }

                // Nodes without an entry in TreeRows add nothing of their own but still contribute
                // their children's rows.
                if (TreeRows.ContainsKey(node))
                {
                    foreach (DataRow newRow in TreeRows[node])
                    {
                        // Rows already deleted or detached in the source table are skipped, so
                        // rows removed by the delete handlers do not reappear.
                        if (newRow.RowState != DataRowState.Deleted && newRow.RowState != DataRowState.Detached)
                        {
                            ElementInfoCS elementToSearch = BidDataUtils.GetElementInfoFromDataGridRow(newRow);
                            if (elementToSearch != null)
                            {
                                if (elementToSearch.AdditionalElement == null || elementToSearch.AdditionalElement is CuttingElement)
                                {
                                    // An empty or null viewOnlyElements list shows every kept row.
                                    // Otherwise CheckIfRowShouldBeOmmited hides rows whose pair is
                                    // not in that list.
                                    if (CollectionUtils.IsNullOrEmpty(viewOnlyElements) == true || CheckIfRowShouldBeOmmited(newRow, viewOnlyElements) == false)
                                    {
                                        // Only the columns of t are copied, by name, so t may hold
                                        // fewer columns than the source table but not more.
                                        DataRow newVisibleRow = t.NewRow();
                                        foreach (DataColumn column in t.Columns)
                                        {
                                            newVisibleRow[column.ColumnName] = newRow[column.ColumnName];
                                        }

                                        // Each visible row is mapped back to its source row. The
                                        // delete handlers use this map to delete the source row
                                        // together with the visible one.
                                        _newOldRows.Add(newVisibleRow, newRow);
                                        t.Rows.Add(newVisibleRow);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true, which hides the row, when no element in viewOnlyElements has a pair equal
        /// to the row's pair by ElementPairUtils.IsEqual. Any exception, such as a row without an
        /// ElementInfoCS, returns false, so such rows stay visible.
        /// </summary>
        protected override bool CheckIfRowShouldBeOmmited(DataRow row, List<ElementInfoCS> viewOnlyElements)
        {
            try
            {
                if (!viewOnlyElements.Any(x => ElementPairUtils.IsEqual(x.AdditionalData as ElementPair, (row["AGAElementHid"] as ElementInfoCS).AdditionalData as ElementPair)))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Opening columns may be edited only when exactly one element is selected, the column is
        /// not read-only and the element is not from a linked document; any other selection cancels
        /// the edit. Other columns follow the base rules. AllowCellValueChanged is raised only for
        /// edits that are allowed, and dataGridView_CellValueChanged uses it to tell a user edit
        /// from a programmatic write.
        /// </summary>
        protected override void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            string columnName;
            if (dataGridView.SelectedCells.Count > 0)
            {
                columnName = dataGridView.Columns[e.ColumnIndex].Name;
                if (GlobalParametersOpenings.AdditionalHtmlOpeningColumns().ToList().Any(c => c == columnName))
                {
                    var selectedElements = BidDataUtils.GetSelectedElements(dataGridView);
                    // Selecting cells of several elements cancels the edit outright, so an opening
                    // value is never typed into many pairs at once; the change-value menu handles
                    // multi-selection instead.
                    if (selectedElements != null && selectedElements.Count == 1)
                    {
                        if (BidDataHolder.ReadOnlyColumnsColumns.Any(rC => rC == columnName) || selectedElements.Any(x => DocumentUtils.IsElementLinked(selectedElements[0], DocumentHolder.CurrentProjectDocument)))
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    base.dataGridView_CellBeginEdit(sender, e);
                }
            }

            // With no selected cell, nothing above runs and e.Cancel keeps its incoming value, so
            // the flag is still raised when the edit is not cancelled.
            if (!e.Cancel)
            {
                AllowCellValueChanged = true;
            }
        }

        /// <summary>
        /// Length columns are checked by converting the typed text with the document's units. The
        /// converted value is thrown away; only the success flag matters, and a failure cancels
        /// validation so the cell stays in edit mode. Other opening columns, such as shape or
        /// marking, pass without checks, and non-opening columns go to the base validation.
        /// </summary>
        protected override void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            var columnName = dataGridView.Columns[e.ColumnIndex].Name;
            if (GlobalParametersOpenings.AdditionalHtmlOpeningColumns().ToList().Any(c => c == columnName))
            {
                if (
                       columnName == "globalCaptionCutOffset"
                    || columnName == "globalCaptionDepthOffset"
                    || columnName == "globalCaptionAdditionalTopCutOffset"
                    || columnName == "globalCaptionAdditionalBottomCutOffset"
                    || columnName == "globalCaptionDiameterConstant"
                    || columnName == "globalCaptionOpeningWidth"
                    || columnName == "globalCaptionOpeningHeight"
                    )
                {
                    bool noProblem = true;

                    // A null formatted value is tried as "0", so clearing a length cell to null
                    // passes validation.
                    string newValue = "0";

                    if (e.FormattedValue != null)
                    {
                        newValue = e.FormattedValue.ToString();
                    }

                    FenteTia.Revit.UnitUtilities.MyUnit.ConvertLengthToApiFromVisibleStringValue(newValue, BidDataHolder.DocumentHolder.CurrentProjectDocument, ref noProblem);

                    e.Cancel = !noProblem;
                    return;
                }
            }
            else
            {
                base.dataGridView_CellValidating(sender, e);
            }
        }

        protected override void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The column comes from the first selected cell, not from e. This lets
            // menuItemChangeValue_ClickTask call this handler with a null e and still reach the
            // shape and elevation dialogs.
            switch (dataGridView.SelectedCells[0].OwningColumn.Name)
            {
                case "globalCaptionOpeningShape":
                    var etInfo1 = BidDataUtils.GetElementInfoFromDataGridRow(dataGridView.SelectedCells[0].OwningRow);

                    // Rows that CommonOpening.IsOpening accepts cannot change shape here; the
                    // handler returns without showing a dialog.
                    if (CommonOpening.IsOpening(etInfo1))
                    {
                        return;
                    }

                    if (etInfo1 != null && etInfo1.AdditionalElement != null && etInfo1.AdditionalElement is CuttingElement)
                    {
                        // A pair with a locked shape, or one that is joined, only gets a message;
                        // the shape dialog is not shown.
                        if ((etInfo1.AdditionalData as ElementPair).LockOpeningShape || (etInfo1.AdditionalData as ElementPair).IsJoined)
                        {
                            ProgressUtilities.Hide();

                            MessageBoxService.Show(CutOpeningMui.GetString("messageFormShapeIsLocked"));
                        }
                        else
                        {
                            // After the dialog, EndEdit commits the grid and ColorCells runs
                            // again, because the shape decides which dimension cells are editable
                            // and cleared.
                            InvokeChangeValueForOpeningShape(etInfo1, dataGridView.SelectedCells[0].Value.ToString());

                            dataGridView.EndEdit();
                            ColorCells();
                        }
                    }
                    break;
                case "globalCaptionOpeningDimensionsType":
                    var etInfo2 = BidDataUtils.GetElementInfoFromDataGridRow(dataGridView.SelectedCells[0].OwningRow);

                    if (CommonOpening.IsOpening(etInfo2))
                    {
                        return;
                    }

                    // Like the shape choice, size type is refused for rows that IsOpening accepts
                    // and offered only on cutting-element rows; the recolouring afterwards follows
                    // any change in the visible column set.
                    if (etInfo2 != null && etInfo2.AdditionalElement != null && etInfo2.AdditionalElement is CuttingElement)
                    {
                        InvokeChangeValueForOpeningDimensionType(etInfo2, dataGridView.SelectedCells[0].Value.ToString());
                        dataGridView.EndEdit();
                        ColorCells();
                    }
                    break;
                case "globalElevationCalculationType":
                    var etInfo3 = BidDataUtils.GetElementInfoFromDataGridRow(dataGridView.SelectedCells[0].OwningRow);
                    // Elevation system and position have no opening or lock checks; any
                    // cutting-element row may open the dialog, and no recolouring follows.
                    if (etInfo3 != null && etInfo3.AdditionalElement != null && etInfo3.AdditionalElement is CuttingElement)
                    {
                        InvokeChangeValueForOpeningElevationSystem(etInfo3, dataGridView.SelectedCells[0].Value.ToString());
                        dataGridView.EndEdit();
                    }
                    break;
                case "globalElevationCalculationPosition":
                    var etInfo4 = BidDataUtils.GetElementInfoFromDataGridRow(dataGridView.SelectedCells[0].OwningRow);
                    if (etInfo4 != null && etInfo4.AdditionalElement != null && etInfo4.AdditionalElement is CuttingElement)
                    {
                        InvokeChangeValueForOpeningElevationPosition(etInfo4, dataGridView.SelectedCells[0].Value.ToString());
                        dataGridView.EndEdit();
                    }
                    break;
                case "globalCaptionMarking":
                case "globalCaptionCutOffset":
                case "globalCaptionDepthOffset":
                case "globalCaptionAdditionalTopCutOffset":
                case "globalCaptionAdditionalBottomCutOffset":
                    // Offset and marking cells that ColorCells locked ignore the double-click, so
                    // a locked depth offset on a non-DuctPipe element cannot be changed this way.
                    if (dataGridView.SelectedCells[0].ReadOnly)
                    {
                        return;
                    }

                    // The value dialog path is shared with the context menu, so a double-click and
                    // the menu command change the same columns the same way.
                    menuItemChangeValue_Click(sender, e);
                    break;
                default:
                    base.dataGridView_CellDoubleClick(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Three paths. Opening columns edited by the user are written to the pair in a transaction
        /// and mirrored into DT and the row map. Computed width, diameter and height columns of a
        /// pair with an OriginalAPIElement are written straight to the element's double parameter.
        /// Every other change goes to the base handler. The first two act once per allowed edit,
        /// since AllowCellValueChanged is cleared after use, so later programmatic writes to those
        /// cells are ignored.
        /// </summary>
        protected override void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    string columnName = dataGridView.Columns[e.ColumnIndex].Name;
                    bool paremeterIsVirtual = false;
                    // A computed dimension column counts as virtual only when its row's pair has
                    // an OriginalAPIElement; otherwise it is treated like any other column of its
                    // kind.
                    if (GlobalParametersOpenings.ParameterNameWidthComputed == columnName
                        || GlobalParametersOpenings.ParameterNameDiameterComputed == columnName
                        || GlobalParametersOpenings.ParameterNameHeightComputed == columnName)
                    {
                        try
                        {
                            var ed = dataGridView.Rows[e.RowIndex].Cells["AGAElementHid"].Value as ElementInfoCS;
                            if (ed != null)
                            {
                                if (ed.AdditionalData != null && ed.AdditionalData is ElementPair)
                                {
                                    paremeterIsVirtual = (ed.AdditionalData as ElementPair).OriginalAPIElement != null;
                                }
                            }
                        }
                        catch (Exception) { };
                    }
                    if (GlobalParametersOpenings.AdditionalHtmlOpeningColumns().ToList().Any(c => c == columnName))
                    {
                        if (AllowCellValueChanged)
                        {
                            // Computed columns that are also opening columns let the base handler
                            // run first, before the opening value task is queued.
                            if (paremeterIsVirtual)
                            {
                                base.dataGridView_CellValueChanged(sender, e);
                            }
                            // The value is read before queueing, so the task works with the value
                            // the cell held when the event fired, not whatever it holds when the
                            // task runs.
                            var value = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                            TaskExecutor.ExecuteTaskModalOrModless(() =>
                                {
                                    this.CellValueChangedTask(dataGridView.Rows[e.RowIndex], columnName, value);
                                }, ModelessDomainName);

                            // DT and the row map are updated right away, without waiting for the
                            // task, so the grid's data stays in step with the edited cell.
                            BidDataUtils.UpdateValueInDataTableAndTreeRowsCollection(BidDataHolder.DT, dataGridView.Rows[e.RowIndex], columnName, value, ref _newOldRows);
                            // Clearing the flag here means only the first change after an allowed
                            // edit is applied; a new CellBeginEdit must raise it again.
                            AllowCellValueChanged = false;
                        }
                    }
                    else if (paremeterIsVirtual)
                    {
                        if (AllowCellValueChanged)
                        {
                            try
                            {
                                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                                {
                                    // The element and its parameters are reread from the
                                    // selection. Only a single selected element with a non-empty
                                    // parameter list is handled.
                                    var elementsAndParameters = BidDataUtils.GetSelectedElementsAndReadParameters(dataGridView);
                                    if (elementsAndParameters != null && elementsAndParameters.Count == 1 && elementsAndParameters[0].ParameterInfoList != null && elementsAndParameters[0].ParameterInfoList.Count > 0)
                                    {
                                        string cName = dataGridView.Columns[e.ColumnIndex].Name;
                                        var pInfo = elementsAndParameters[0].GetParameterFromList(cName, StorageType.Double);
                                        if (pInfo != null)
                                        {
                                            // The parameter list is narrowed to the one double
                                            // parameter named after the column, which is the
                                            // single entry
                                            // dataGridView_DimmensionCellValueChanged_Task
                                            // requires.
                                            elementsAndParameters[0].ParameterInfoList = new List<ParameterInfo> { pInfo };

                                            TaskExecutor.ExecuteTaskModalOrModless(() =>
                                              {
                                                  this.dataGridView_DimmensionCellValueChanged_Task(elementsAndParameters, e);
                                              }, ModelessDomainName);
                                        }
                                    }
                                }
                            }
                            catch { }
                            AllowCellValueChanged = false;
                        }
                    }
                    else
                    {
                        base.dataGridView_CellValueChanged(sender, e);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the cell value into the narrowed parameter, regenerates and refreshes the active
        /// view, then marks the pair as a dimension change and reinserts it. Only an Updated result
        /// rewrites the pair's DT rows, saves the pair to the project and informs the analyzer.
        /// EndTransaction runs only after a successful parameter write; the finally call with true
        /// runs on every path, including after an exception.
        /// </summary>
        private void dataGridView_DimmensionCellValueChanged_Task(List<ElementAndParameterInfoList> elementsAndParameters, DataGridViewCellEventArgs e)
        {
            try
            {
                if (elementsAndParameters != null && elementsAndParameters.Count == 1 &&
                   elementsAndParameters[0].ParameterInfoList != null && elementsAndParameters[0].ParameterInfoList.Count == 1)
                {
                    var pInfo = elementsAndParameters[0].ParameterInfoList[0];
                    if (pInfo != null)
                    {
                        StartTransaction(CutOpeningMui.GetString("menuItemChangeValue"));

                        if (ParameterUtilsAc.SetParameterValueNonApi(DocumentHolder.CurrentProjectDocument, pInfo.P, dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        {
                            // Regeneration runs before the pair is reinserted, so InsertUpdatePair
                            // sees the element with its new parameter value.
                            DocumentRefreshUtils.RegenerateWithRefreshActiveView(DocumentHolder.ActiveUiDocument);

                            var ed = dataGridView.Rows[e.RowIndex].Cells["AGAElementHid"].Value as ElementInfoCS;
                            if (ed != null)
                            {
                                if (ed.AdditionalData != null && ed.AdditionalData is ElementPair)
                                {
                                    ElementPair ep = ed.AdditionalData as ElementPair;

                                    // The state is saved so that a pair whose update does not
                                    // report Updated is not left marked as ChangeDimension.
                                    var originalState = ep.PairStateType;

                                    ep.PairStateType = ElementChangeType.ChangeDimension;
                                    ElementChangeTypeResult result = ElementChangeTypeResult.None;
                                    ep.InsertUpdatePair(_coData.DocManager, false, ref result, false);

                                    if (result == ElementChangeTypeResult.Updated)
                                    {
                                        // Rows are rebuilt from the updated pair before it is
                                        // saved and passed to the analyzer, all inside the same
                                        // transaction.
                                        this.UpdateDataTableAfterInsert(new List<ElementPair> { ep });
                                        ElementPairCollection.SaveElementPairsWithUpdateExisting(
                                               _coData.DocManager.DocH.CurrentProjectDocument,
                                               new List<ElementPair> { ep });
                                        _coData.UpdateInsertedElementPairs(new List<ElementPair> { ep });
                                    }
                                    else
                                    {
                                        ep.PairStateType = originalState;
                                    }
                                }
                            }

                            EndTransaction();
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                EndTransaction(true);
            }
        }

        /// <summary>
        /// Applies one cell value to the row's pair through SetOpeningValueByDgvRownAndColumnName
        /// inside a transaction. Only pairs that method adds to updatedPairs reach the analyzer and
        /// the project save. The returned display string is not used here, and an exception ends
        /// the transaction with true instead.
        /// </summary>
        private void CellValueChangedTask(DataGridViewRow dgvRow, string columnName, object value)
        {
            StartTransaction(CutOpeningMui.GetString("ChangeValueForm"));

            try
            {
                List<ElementPair> updatedPairs = new List<ElementPair>();
                var valueSetted = this.SetOpeningValueByDgvRownAndColumnName(dgvRow, columnName, value, ref updatedPairs);

                if (!CollectionUtils.IsNullOrEmpty(updatedPairs))
                {
                    _coData.UpdateInsertedElementPairs(updatedPairs);
                    ElementPairCollection.SaveElementPairsWithUpdateExisting(BidDataHolder.DocumentHolder.CurrentProjectDocument, updatedPairs);
                }

                EndTransaction();
            }
            catch
            {
                EndTransaction(true);
            }
        }

        /// <summary>
        /// Offers the shapes allowed for the cutting element's category as a combo box,
        /// preselecting the current text or else the first entry. A confirmed choice is written to
        /// every selected cell and to DT through each row's COPseudoUID. Example: with Rectangle
        /// and Circle allowed, the list has three entries including "By element"; picking Circle
        /// sets the cells and clears the additional top and bottom offsets of those rows.
        /// </summary>
        private void InvokeChangeValueForOpeningShape(ElementInfoCS elementInfo, string currentValue = "")
        {
            //allowed types by category
            var availableShapeTypes = GlobalParametersOpenings.GetAvailableShapesForElementCategory((elementInfo.AdditionalData as ElementPair).CuttingElement.ElementCategory);

            var availableShapesForUi = new List<DisplayModel<string>>();

            foreach (var shapeType in availableShapeTypes)
            {
                string tmpValue = shapeType.GetDescription();
                availableShapesForUi.Add(tmpValue.ToDisplayModel(tmpValue));
            }

            // "By element" is offered only when there is a real choice; with a single allowed
            // shape the list holds just that shape.
            if (availableShapesForUi.Count > 1)
            {
                string tmpValue = Ac.Mui.Localization.GetString("globalCaptionByElement");//"By element";
                availableShapesForUi.Add(tmpValue.ToDisplayModel(tmpValue));
            }

            DisplayModel<string> selectedShapeForUi;

            if (!string.IsNullOrWhiteSpace(currentValue))
            {
                selectedShapeForUi = availableShapesForUi.Find(x => x.Name == currentValue);

                if (selectedShapeForUi == null)
                {
                    selectedShapeForUi = availableShapesForUi.FirstOrDefault();
                }
            }
            else
            {
                selectedShapeForUi = availableShapesForUi.FirstOrDefault();
            }

            var comboVm = GetValueBySelection<string>.Create(availableShapesForUi, selectedShapeForUi);
            comboVm.ComboboxLabel = Ac.Mui.Localization.GetString("labelShapeType") + ":";

            var getValueVm = GetValueComboboxWithText.Create(comboVm) as Window;
            getValueVm.Title = Ac.Mui.Localization.GetString("ChangeValueForm");
            // Cancelling the dialog leaves the grid, DT and the pair unchanged.
            if (getValueVm.ShowDialog() == true)
            {
                var vl = comboVm.SelectedItem.Value;
                if (!vl.Equals(Ac.Mui.Localization.GetString("globalCaptionByElement")))
                {
                    foreach (DataGridViewCell item in dataGridView.SelectedCells)
                    {
                        try
                        {
                            item.Value = vl;
                            ///Update the row in data table
                            BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, item.OwningColumn.Name, vl, item.OwningRow.Cells["COPseudoUID"].Value.ToString());
                            // Every cell that ends up as Circle loses its additional top and
                            // bottom offsets, whatever its previous shape was.
                            if (item.Value.ToString() == OpeningShape.Circle.GetDescription())
                            {
                                this.ResetAdditionalOffsets(item);
                            }
                        }
                        catch { }
                    }
                }
                else
                {
                    // For "By element", every selected cell gets the description of this
                    // elementInfo's ElementForm, the pair of the double-clicked row. Offsets are
                    // cleared only when that form is Circle and the old text was the Rectangle
                    // description.
                    foreach (DataGridViewCell item in dataGridView.SelectedCells)
                    {
                        try
                        {
                            var oldValue = item.Value.ToString();

                            item.Value = (elementInfo.AdditionalData as ElementPair).ElementForm.GetDescription();

                            ///Update the row in data table
                            BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, item.OwningColumn.Name, item.Value, item.OwningRow.Cells["COPseudoUID"].Value.ToString());
                            if ((elementInfo.AdditionalData as ElementPair).ElementForm == OpeningShape.Circle && oldValue == OpeningShape.Rectangle.GetDescription())
                            {
                                this.ResetAdditionalOffsets(item);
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
        /// Offers every OpeningSizeType by description and writes the choice into all selected
        /// cells and DT. It then updates this pair's size type in COData.ReadPairs and picks the
        /// additional visible columns from the whole set of read pairs. The tree is rebuilt only
        /// when the number of those columns changed.
        /// </summary>
        private void InvokeChangeValueForOpeningDimensionType(ElementInfoCS elementInfo, string currentValue = "")
        {
            var pair = elementInfo.AdditionalData as ElementPair;

            var availableDimsForUi = new List<DisplayModel<string>>();

            foreach (var dimType in (OpeningSizeType[])Enum.GetValues(typeof(OpeningSizeType)))
            {
                string tmpValue = dimType.GetDescription();
                availableDimsForUi.Add(tmpValue.ToDisplayModel(tmpValue));
            }

            DisplayModel<string> selectionForUi;

            if (!string.IsNullOrWhiteSpace(currentValue))
            {
                selectionForUi = availableDimsForUi.Find(x => x.Name == currentValue);

                if (selectionForUi == null)
                {
                    selectionForUi = availableDimsForUi.FirstOrDefault();
                }
            }
            else
            {
                selectionForUi = availableDimsForUi.FirstOrDefault();
            }

            var comboVm = GetValueBySelection<string>.Create(availableDimsForUi, selectionForUi);
            comboVm.ComboboxLabel = Ac.Mui.Localization.GetString("globalCaptionOpeningDimensionsType") + ":";

            var getValueVm = GetValueComboboxWithText.Create(comboVm) as Window;
            getValueVm.Title = Ac.Mui.Localization.GetString("ChangeValueForm");
            if (getValueVm.ShowDialog() == true)
            {
                var selectedVl = comboVm.SelectedItem.Value;

                foreach (DataGridViewCell item in dataGridView.SelectedCells)
                {
                    try
                    {
                        item.Value = selectedVl;
                        ///Update the row in data table
                        BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, item.OwningColumn.Name, selectedVl, item.OwningRow.Cells["COPseudoUID"].Value.ToString());
                    }
                    catch { }
                }

                // Skipped when no pairs have been read. If the chosen text does not parse, the
                // pair and the column set stay as they are. Only the double-clicked row's pair is
                // updated, even when more cells are selected.
                if (!CollectionUtils.IsNullOrEmptyIList(COData.ReadPairs))
                {
                    OpeningSizeType tmpSizeType = pair.OpeningDimensionsType;
                    if (GlobalParametersOpenings.EnumTryParse<OpeningSizeType>(selectedVl, out tmpSizeType))
                    {
                        pair.OpeningDimensionsType = tmpSizeType;
                        var updatedPairs = COData.ReadPairs;
                        ElementPairUtils.UpdateElementPairEntries(new List<ElementPair> { pair }, ref updatedPairs);

                        var existingColumns = BidDataHolder.AdditionalVisibleColumns.Count;

                        // All Offset gives the offset columns, all Defined the defined-size
                        // columns, and any mix the full opening column list. Example: two read
                        // pairs, one switched to Defined while the other stays Offset, gives the
                        // full list.
                        if (updatedPairs.All(x=>x.OpeningDimensionsType == OpeningSizeType.Offset))
                        {
                            BidDataHolder.AdditionalVisibleColumns = GlobalParametersOpenings.AdditionalHtmlOpeningColumnsByOffset();
                        }
                        else if (updatedPairs.All(x => x.OpeningDimensionsType == OpeningSizeType.Defined))
                        {
                            BidDataHolder.AdditionalVisibleColumns = GlobalParametersOpenings.AdditionalHtmlOpeningColumnsDefinedSize();
                        }
                        else
                        {
                            BidDataHolder.AdditionalVisibleColumns = GlobalParametersOpenings.AdditionalHtmlOpeningColumns();
                        }

                        // The column count is the only change test, so swapping between two sets
                        // of equal size would not rebuild the tree.
                        if (existingColumns != BidDataHolder.AdditionalVisibleColumns.Count)
                        {
                            this.UpdateTree();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the additional top and bottom offsets of the cell's row, always in DT, found by
        /// COPseudoUID, and in the grid only where those columns exist. Any failure, such as a row
        /// without COPseudoUID, is ignored and leaves the remaining steps undone.
        /// </summary>
        private void ResetAdditionalOffsets(DataGridViewCell cell)
        {
            try
            {
                BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, "globalCaptionAdditionalTopCutOffset", "", cell.OwningRow.Cells["COPseudoUID"].Value.ToString());
                BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, "globalCaptionAdditionalBottomCutOffset", "", cell.OwningRow.Cells["COPseudoUID"].Value.ToString());

                if (dataGridView.Columns.Contains("globalCaptionAdditionalTopCutOffset"))
                {
                    cell.OwningRow.Cells["globalCaptionAdditionalTopCutOffset"].Value = "";
                }
                if (dataGridView.Columns.Contains("globalCaptionAdditionalBottomCutOffset"))
                {
                    cell.OwningRow.Cells["globalCaptionAdditionalBottomCutOffset"].Value = "";
                }
            }
            catch { }
        }

        /// <summary>
        /// Offers every CalculationSystem by description, preselecting the current text or else the
        /// first entry, and writes the confirmed choice into each selected cell and into DT.
        /// </summary>
        private void InvokeChangeValueForOpeningElevationSystem(ElementInfoCS elementInfo, string currentValue = "")
        {
            var pair = elementInfo.AdditionalData as ElementPair;

            var availableForUi = new List<DisplayModel<string>>();
            foreach (var calType in (CalculationSystem[])Enum.GetValues(typeof(CalculationSystem)))
            {
                string tmpValue = calType.GetDescription();
                availableForUi.Add(tmpValue.ToDisplayModel(tmpValue));
            }

            DisplayModel<string> selectionForUi;

            if (!string.IsNullOrWhiteSpace(currentValue))
            {
                selectionForUi = availableForUi.Find(x => x.Name == currentValue);

                if (selectionForUi == null)
                {
                    selectionForUi = availableForUi.FirstOrDefault();
                }
            }
            else
            {
                selectionForUi = availableForUi.FirstOrDefault();
            }

            var comboVm = GetValueBySelection<string>.Create(availableForUi, selectionForUi);
            comboVm.ComboboxLabel = Ac.Mui.Localization.GetString("globalElevationCalculationType") + ":";

            var getValueVm = GetValueComboboxWithText.Create(comboVm) as Window;
            getValueVm.Title = Ac.Mui.Localization.GetString("ChangeValueForm");
            if (getValueVm.ShowDialog() == true)
            {
                var vl = comboVm.SelectedItem.Value;

                foreach (DataGridViewCell item in dataGridView.SelectedCells)
                {
                    try
                    {
                        item.Value = vl;
                        ///Update the row in data table
                        BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, item.OwningColumn.Name, vl, item.OwningRow.Cells["COPseudoUID"].Value.ToString());

                        // Elevation is recalculated only when the pair's element is a valid
                        // opening. One recalculation is queued for each selected cell, each for
                        // the pair of the cell's own row.
                        var rowPair = BidDataUtils.GetElementInfoFromDataGridRow(item.OwningRow).AdditionalData as ElementPair;
                        if (GlobalParametersOpenings.IsAnyValidOpening(rowPair.oElement))
                        {
                            TaskExecutor.ExecuteTaskModalOrModless(() =>
                            {
                                this.RecalcualteElevation(item.OwningRow, rowPair);
                            }, ModelessDomainName);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Same flow as the elevation system choice, for CalculationType. The choice goes into
        /// every selected cell and DT, and each row whose pair's element is a valid opening has its
        /// elevation recalculated in its own queued task.
        /// </summary>
        private void InvokeChangeValueForOpeningElevationPosition(ElementInfoCS elementInfo, string currentValue = "")
        {
            var pair = elementInfo.AdditionalData as ElementPair;
            var availableForUi = new List<DisplayModel<string>>();
            foreach (var calType in (CalculationType[])Enum.GetValues(typeof(CalculationType)))
            {
                string tmpValue = calType.GetDescription();
                availableForUi.Add(tmpValue.ToDisplayModel(tmpValue));
            }

            DisplayModel<string> selectionForUi;

            if (!string.IsNullOrWhiteSpace(currentValue))
            {
                selectionForUi = availableForUi.Find(x => x.Name == currentValue);

                if (selectionForUi == null)
                {
                    selectionForUi = availableForUi.FirstOrDefault();
                }
            }
            else
            {
                selectionForUi = availableForUi.FirstOrDefault();
            }

            var comboVm = GetValueBySelection<string>.Create(availableForUi, selectionForUi);
            comboVm.ComboboxLabel = Ac.Mui.Localization.GetString("globalElevationCalculationPosition") + ":";

            var getValueVm = GetValueComboboxWithText.Create(comboVm) as Window;
            getValueVm.Title = Ac.Mui.Localization.GetString("ChangeValueForm");
            if (getValueVm.ShowDialog() == true)
            {
                var vl = comboVm.SelectedItem.Value;

                foreach (DataGridViewCell item in dataGridView.SelectedCells)
                {
                    try
                    {
                        item.Value = vl;
                        ///Update the row in data table
                        BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, item.OwningColumn.Name, vl, item.OwningRow.Cells["COPseudoUID"].Value.ToString());
                        // The pair is taken from each cell's own row, not from elementInfo, so
                        // every selected row recalculates with its own pair.
                        var rowPair = BidDataUtils.GetElementInfoFromDataGridRow(item.OwningRow).AdditionalData as ElementPair;
                        if (GlobalParametersOpenings.IsAnyValidOpening(rowPair.oElement))
                        {
                            TaskExecutor.ExecuteTaskModalOrModless(() =>
                                {
                                    this.RecalcualteElevation(item.OwningRow, rowPair);
                                }, ModelessDomainName);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Reads the elevation system and position back from the row, so the task uses what the
        /// grid shows, then lets the pair calculate its elevation and offset description. Both are
        /// written to the grid and DT, and the pair is passed to the analyzer and saved. Nothing
        /// happens when the grid lacks the calculated elevation column, and text that does not
        /// parse leaves the pair's current setting.
        /// </summary>
        private void RecalcualteElevation(DataGridViewRow row, ElementPair pair)
        {
            try
            {
                if (dataGridView.Columns.Contains("globalCalculatedElevation"))
                {
                    StartTransaction(CutOpeningMui.GetString("messageUpdatingElevation"));
                    if (dataGridView.Columns.Contains("globalElevationCalculationType"))
                    {
                        var newVl = pair.ElevationSystem;
                        if (GlobalParametersOpenings.EnumTryParse<CalculationSystem>(row.GetRowValue<string>("globalElevationCalculationType"), out newVl))
                        {
                            pair.ElevationSystem = newVl;
                        }
                    }
                    if (dataGridView.Columns.Contains("globalElevationCalculationPosition"))
                    {
                        var newVl = pair.ElevationPosition;
                        if (GlobalParametersOpenings.EnumTryParse<CalculationType>(row.GetRowValue<string>("globalElevationCalculationPosition"), out newVl))
                        {
                            pair.ElevationPosition = newVl;
                        }
                    }
                    string offsetDescr = string.Empty;
                    // The elevation comes back in internal units and is formatted with the
                    // document's length display before it is shown.
                    var valueOfCalculatedElevation = pair.CalculateElevation(BidDataHolder.DocumentHolder.UiApp, out offsetDescr, false);

                    row.Cells["globalCalculatedElevation"].Value = MyUnit.ConvertLengthFromApiToVisibleStringValue(valueOfCalculatedElevation, BidDataHolder.DocumentHolder.CurrentProjectDocument);

                    BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, "globalCalculatedElevation", row.Cells["globalCalculatedElevation"].Value, row.Cells["COPseudoUID"].Value.ToString());

                    // This step needs a globalCaptionOpeningLevel column; without it the exception
                    // is caught and the analyzer update and save below are skipped.
                    row.Cells["globalCaptionOpeningLevel"].Value = offsetDescr;
                    BidDataUtils.UpdateValueInMainTableByRowGuid(BidDataHolder.DT, "globalCaptionOpeningLevel", row.Cells["globalCaptionOpeningLevel"].Value, row.Cells["COPseudoUID"].Value.ToString());

                    _coData.UpdateInsertedElementPairs(new List<ElementPair> { pair });
                    ElementPairCollection.SaveElementPairsWithUpdateExisting(BidDataHolder.DocumentHolder.CurrentProjectDocument, new List<ElementPair> { pair });

                    EndTransaction();
                }
            }
            catch (Exception)
            { }
            finally 
            {
                EndTransaction(true);
            }
        }

        /// <summary>
        /// Registers exported parameters that are neither bid grouping parameters nor already in
        /// AllParameters, adds their columns to DT and fills each row from the row's own
        /// ParameterInfoList. Doubles with a display unit are converted to the document's visible
        /// string; other values are stored as they are. Rows with no parameter list, or without the
        /// parameter, get no value, and a row that throws is skipped.
        /// </summary>
        private void AddExportedParametersColumns(List<ParameterInfo> exportedParameters)
        {
            if (!CollectionUtils.IsNullOrEmpty(exportedParameters))
            {
                foreach (ParameterInfo exportedPI in exportedParameters)
                {
                    if (!FenteTia.Revit.Extentions.GlobalConstantsBid.BidGroupingParameters.Contains(exportedPI.Name))
                    {
                        // Duplicates are judged with ParameterInfo.IsEqual, so exporting the same
                        // parameter twice registers it once.
                        if (!BidDataHolder.AllParameters.Any(pI => pI.IsEqual(exportedPI)))
                        {
                            BidDataHolder.AllParameters.Add(exportedPI);
                        }
                    }
                }

                if (BidDataHolder.DT != null)
                {
                    // Columns are created for every exported parameter, grouping ones included,
                    // although only non-grouping ones are registered and filled.
                    TableBuilder.CreateTableColumns(exportedParameters, BidDataHolder.DT);

                    foreach (DataRow t in BidDataHolder.DT.Rows)
                    {
                        try
                        {
                            var lP = t["ParameterInfoList"] as List<ParameterInfo>;
                            if (!CollectionUtils.IsNullOrEmpty(lP))
                            {
                                foreach (ParameterInfo exportedPI in exportedParameters)
                                {
                                    // Null entries are skipped here, though the registration loop
                                    // above does not skip them.
                                    if (exportedPI == null) continue;
                                    if (!FenteTia.Revit.Extentions.GlobalConstantsBid.BidGroupingParameters.Contains(exportedPI.Name))
                                    {
                                        var pI = lP.Find(x => x.Name == exportedPI.Name);
                                        if (pI != null)
                                        {
                                            if (pI.StorageType == StorageType.Double && MyUnit.HasDisplayUnitType(pI.UnitType))
                                            {
                                                var valueVisible = MyUnit.ConvertFromApiToVisibleStringValue(pI.ApiValueDouble, BidDataHolder.DocumentHolder.CurrentProjectDocument, pI.P);

                                                TableBuilder.AddValue(t, exportedPI.Name, valueVisible);
                                            }
                                            else
                                            {
                                                TableBuilder.AddValue(t, exportedPI.Name, pI.Value);
                                            }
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
        /// Returns one cutting-element row for each distinct pair GUID in the grid, or null if the
        /// lookup throws.
        /// </summary>
        public List<DataGridViewRow> CollectCuttingElementRows()
        {
            try
            {
                var pairGuids = dataGridView.GetDistinctPairGuids();
                return this.CollectCuttingElementRowsByPairGuids(pairGuids);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Same as CollectCuttingElementRows but limited to the selected rows, so selecting a host
        /// row yields its pair's cutting row. Returns an empty list, not null, when nothing is
        /// selected or the lookup throws.
        /// </summary>
        public List<DataGridViewRow> CollectSelectedCuttingElementRows()
        {
            List<DataGridViewRow> ret = new List<DataGridViewRow>();
            try
            {
                var rowsSelected = dataGridView.GetSelectedRows();
                if (!CollectionUtils.IsNullOrEmpty(rowsSelected))
                {
                    var pairGuids = rowsSelected.GetDistinctPairGuids();
                    return this.CollectCuttingElementRowsByPairGuids(pairGuids);
                }
            }
            catch { }

            return ret;
        }

        /// <summary>
        /// For each GUID, the grid rows carrying it are searched for the one whose element is a
        /// CuttingElement or CombinedCuttingElement. Pairs with no such row in the grid contribute
        /// nothing, so the result can be shorter than the GUID list.
        /// </summary>
        public List<DataGridViewRow> CollectCuttingElementRowsByPairGuids(List<string> pairGuids)
        {
            List<DataGridViewRow> ret = new List<DataGridViewRow>();
            if (!CollectionUtils.IsNullOrEmpty(pairGuids))
            {
                foreach (var guid in pairGuids)
                {
                    var rows = dataGridView.FindRowsByColumnsAndValue(GlobalParametersOpenings.ColumnNamePairGuid, guid)?.ToList();
                    if (!CollectionUtils.IsNullOrEmpty(rows))
                    {
                        var crow = rows.GetInterferenceElementRow(new List<Type> { typeof(CuttingElement), typeof(CombinedCuttingElement) });
                        if (crow != null)
                        {
                            ret.Add(crow);
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Brings DT in line with pairs returned by an insert or update, matching rows by pair
        /// GUID. Existing rows are removed for Delete and DeletedLinkedWindow states and refreshed
        /// otherwise. A pair with no rows but with sub-pairs has its sub-pairs' rows removed and
        /// gets new rows of its own. A pair with neither gets new rows unless its state is Delete.
        /// DT then accepts all changes and the tree is rebuilt once for the whole list.
        /// </summary>
        internal void UpdateDataTableAfterInsert(List<ElementPair> updatedPairs)
        {
            if (!CollectionUtils.IsNullOrEmpty(updatedPairs))
            {
                for (int i = 0; i < updatedPairs.Count; i++)
                {
                    var currentRows = BidDataHolder.DT.FindRowsByColumnsAndValue(GlobalParametersOpenings.ColumnNamePairGuid, updatedPairs[i].PairGuid);

                    if (!CollectionUtils.IsNullOrEmpty(currentRows))
                    {
                        if (updatedPairs[i].PairStateType == ElementChangeType.Delete || updatedPairs[i].PairStateType == ElementChangeType.DeletedLinkedWindow)
                        {
                            foreach (var currentRow in currentRows)
                            {
                                try
                                {
                                    // A row that cannot be removed is skipped silently, and the
                                    // loop continues with the pair's other rows.
                                    BidDataHolder.DT.Rows.Remove(currentRow);
                                }
                                catch
                                { }
                            }
                        }
                        else
                        {
                            this.UpdatePairDataTableRows(updatedPairs[i], currentRows);
                        }
                    }
                    else if (!CollectionUtils.IsNullOrEmpty(updatedPairs[i].SubElementPairs))
                    {
                        // The sub-pairs' rows are removed before the pair's own rows are added, so
                        // the sub-pairs' rows do not remain next to the new ones.
                        foreach (var subPair in updatedPairs[i].SubElementPairs)
                        {
                            var currentSubRows = BidDataHolder.DT.FindRowsByColumnsAndValue(GlobalParametersOpenings.ColumnNamePairGuid, subPair.PairGuid);
                            if (!CollectionUtils.IsNullOrEmpty(currentSubRows))
                            {
                                foreach (var currentRow in currentSubRows)
                                {
                                    try
                                    {
                                        BidDataHolder.DT.Rows.Remove(currentRow);
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                        if (!CollectionUtils.IsNullOrEmpty(currentRows))
                        {
                            this.UpdatePairDataTableRows(updatedPairs[i], currentRows);
                        }
                        else
                        {
                            this.AddNewElementPairRowsForDataTable(updatedPairs[i]);
                        }
                    }
                    else if (updatedPairs[i].PairStateType != ElementChangeType.Delete)
                    {
                        // A pair in the Delete state with no rows is ignored, so deleting a pair
                        // that was never shown adds nothing.
                        this.AddNewElementPairRowsForDataTable(updatedPairs[i]);
                    }
                }

                // AcceptChanges commits the added and removed rows in DT before the tree is
                // rebuilt from it.
                BidDataHolder.DT.AcceptChanges();

                this.UpdateTree();
            }
        }

        /// <summary>
        /// Adds rows for each pair in the list, commits DT and rebuilds the tree once. A null list
        /// adds nothing but still commits and rebuilds.
        /// </summary>
        public void AddNewElementPairsRowsForDataTable(List<ElementPair> elementPairs)
        {
            elementPairs?.ForEach(eP => this.AddNewElementPairRowsForDataTable(eP));
            BidDataHolder.DT.AcceptChanges();

            this.UpdateTree();
        }

        /// <summary>
        /// Adds up to two DT rows for a pair, one for the host element and one for the cutting
        /// element. Both carry the pair GUID that later lookups use, and each gets a fresh
        /// COPseudoUID. A side whose element info is missing gets no row. DT is not committed and
        /// the tree is not rebuilt here; the callers in this class do both afterwards.
        /// </summary>
        public void AddNewElementPairRowsForDataTable(ElementPair elementPair)
        {
            var hostElementInfo = elementPair.GetPairsHostElementInfo();
            if (hostElementInfo != null)
            {
                var nRow = BidDataHolder.DT.NewRow();

                // COPseudoUID is unique per row, unlike the pair GUID, and is the key the
                // UpdateValueInMainTableByRowGuid calls use to find exactly one row in DT.
                nRow["COPseudoUID"] = Guid.NewGuid().ToString();
                nRow[GlobalParametersOpenings.ColumnNamePairGuid] = elementPair.PairGuid;

                TableBuilder.AddBidGroupingValuesToRow(hostElementInfo, ref nRow);
                // Blank values for the selected parameters are added after the grouping values, so
                // every selected column has an entry before the row is shown.
                TableBuilder.AddMissingValues(BidDataHolder.SelectedParameters, nRow);

                nRow["AGAElementHid"] = hostElementInfo;

                BidDataHolder.DT.Rows.Add(nRow);
            }

            var opElementInfo = elementPair.GetPairsCuttingElementInfo();
            if (opElementInfo != null)
            {
                var nRow = BidDataHolder.DT.NewRow();
                nRow["COPseudoUID"] = Guid.NewGuid().ToString();
                nRow[GlobalParametersOpenings.ColumnNamePairGuid] = elementPair.PairGuid;

                TableBuilder.AddBidGroupingValuesToRow(opElementInfo, ref nRow);
                TableBuilder.AddMissingValues(BidDataHolder.SelectedParameters, nRow);

                // Opening data is filled only for cutting elements that are not windows or doors
                // and that count as an opening or a structural opening. Other cutting rows keep
                // only their grouping and blank values.
                if (!ElementPair.IsWindowDoor(opElementInfo.Element))
                {
                    if (CommonOpening.IsOpening(opElementInfo)
                        || StructuralOpeningUtils.IsStructuralOpening(opElementInfo.Element))
                    {
                        TableBuilderExtensions.FillGeneralOpeningsData(_coData.DocManager.DocH.CurrentProjectDocument, nRow, elementPair);
                        TableBuilderExtensions.FillModifyOpeningData(_coData.DocManager.DocH.CurrentProjectDocument, nRow, elementPair);
                        nRow.RefillModifyOpeningsDataByOpening(elementPair);
                    }
                }

                // The ElementInfoCS is stored last, in AGAElementHid, the column ColorCells and
                // the grid handlers read to find the row's element and pair.
                nRow["AGAElementHid"] = opElementInfo;

                BidDataHolder.DT.Rows.Add(nRow);
            }
        }

        /// <summary>
        /// Refreshes the existing rows of a pair that is not deleted, and changes nothing unless
        /// both a cutting row and a host row are found. The host row keeps its ElementInfoCS but
        /// points it at the updated pair. The cutting row gets a new ElementInfoCS built from the
        /// pair's current oElement, and its grouping values, read parameters and opening data are
        /// refilled.
        /// </summary>
        private void UpdatePairDataTableRows(ElementPair updatedPair, List<DataRow> pairRows)
        {
            if (updatedPair.PairStateType != ElementChangeType.Delete && updatedPair.PairStateType != ElementChangeType.DeletedLinkedWindow)
            {
                var opRow = pairRows.GetInterferenceElementRow(new List<Type> { typeof(CuttingElement), typeof(CombinedCuttingElement) });
                var hostRow = pairRows.GetInterferenceElementRow(new List<Type> { typeof(HostElement) });

                if (opRow != null && hostRow != null)
                {
                    var hostElementInfo = BidDataUtils.GetElementInfoFromDataGridRow(hostRow);
                    hostElementInfo.AdditionalData = updatedPair;
                    hostRow["AGAElementHid"] = hostElementInfo;

                    var opElementInfo = new ElementInfoCS(updatedPair.oElement);
                    opElementInfo.AdditionalData = updatedPair;
                    opElementInfo.AdditionalElement = updatedPair.CuttingElement;
                    TableBuilder.AddBidGroupingValuesToRow(opElementInfo, ref opRow);

                    // Read parameters are refilled from the default initial opening parameter
                    // list, then opening data from the pair is written over them.
                    TableBuilder.RefillReadParametersForDataRow(opRow, opElementInfo, GlobalParametersOpenings.DefaultInitialOpeningsParameters());
                    opRow.RefillModifyOpeningsDataByOpening(updatedPair);

                    opRow["AGAElementHid"] = opElementInfo;
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree while keeping the user's view. Visible elements and the
        /// filter-and-sort UI state are stored, missing values are filled into the data, the tree
        /// is rebuilt, and visibility and UI state are then restored in that order.
        /// </summary>
        private void RefreshTreeWithUIPersistance()
        {
            FilterAndSortControl.TemporaryStoreVisibleElements();
            FilterAndSortControl.CollectUiData();

            BidDataHolder.AddMissingValues();

            this.UpdateTree();

            FilterAndSortControl.TemporaryRestoreSeenElements();
            FilterAndSortControl.SetUiData();
        }

        /// <summary>
        /// Copies the row's opening values onto the ElementInfoCS's pair and gathers its export
        /// parameters. Returns the pair, or null when the info carries no pair or a step throws.
        /// </summary>
        public ElementPair RefillElementPairValuesByDataGridRow(DataGridViewRow cuttingElementRow, ElementInfoCS elementInfo)
        {
            try
            {
                var pair = elementInfo.AdditionalData as ElementPair;
                if (pair != null)
                {
                    this.RefillElementPairValuesByDataGridRow(cuttingElementRow, pair);
                    this.CollectExportParameters(cuttingElementRow, elementInfo, pair);
                    return pair;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Prepares the cutting element's ExportParameters from the grid row. Prefixed, approval
        /// and bid grouping parameters are collected first. When parameters are selected,
        /// ExportParameters is replaced with the selected ones found in the row's
        /// ParameterInfoList. Grouping fields are appended last; without selected parameters, any
        /// existing ExportParameters list is kept and only appended to.
        /// </summary>
        private void CollectExportParameters(DataGridViewRow cuttingElementRow, ElementInfoCS elementInfo, ElementPair pair)
        {
            if (cuttingElementRow != null && elementInfo != null)
            {
                pair.CuttingElement.CollectAdditionalParametersWhichStartWith();
                pair.CollectApprovalParameters();
                pair.CuttingElement.CollectBidGroupingParameters(elementInfo);

                if (!CollectionUtils.IsNullOrEmpty(BidDataHolder.SelectedParameters))
                {
                    pair.CuttingElement.ExportParameters = new List<ParameterInfo>();
                    var pInfoList = cuttingElementRow.Cells["ParameterInfoList"].Value as List<ParameterInfo>;
                    foreach (var pI in BidDataHolder.SelectedParameters)
                    {
                        // Entries are matched with ParameterInfo.IsEqual, and a selected parameter
                        // absent from the row is not exported. A row without a parameter list
                        // throws here, and RefillElementPairValuesByDataGridRow catches it and
                        // returns null.
                        var pIinList = pInfoList.Find(p => pI.IsEqual(p));
                        if (pIinList != null)
                        {
                            if (pIinList.StorageType == StorageType.Double)
                            {
                                // Double values are refreshed from the live API parameter of the
                                // cutting element, so the exported number is the element's current
                                // value rather than the grid text.
                                var apiP = (ParameterInfo.GetParameter(pair.CuttingElement.oElement, pIinList));

                                if (apiP != null)
                                {
                                    pIinList.ApiValueDouble = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(apiP);
                                }
                            }
                            // Virtual is set on the row's own ParameterInfo object, so the flag
                            // stays on it after export; ColorCells locks virtual parameters.
                            pIinList.Virtual = true;
                            pair.CuttingElement.ExportParameters.Add(pIinList);
                        }
                    }
                }

                if (!CollectionUtils.IsNullOrEmpty(GroupFields))
                {
                    if (pair.CuttingElement.ExportParameters == null)
                    {
                        pair.CuttingElement.ExportParameters = new List<ParameterInfo>();
                    }

                    // The predefined grouping list is built on first use, as in ColorCells, and
                    // cached in BidDataHolder.
                    if (CollectionUtils.IsNullOrEmpty(BidDataHolder.BidDataPredefinedParameters))
                    {
                        BidDataHolder.BidDataPredefinedParameters = BidDataBidGroupingConstants.GetBidGroupingParameterInfos(BidDataHolder.AddBidGoupingParameters);
                    }

                    foreach (var groupField in GroupFields)
                    {
                        var pI = BidDataHolder.BidDataPredefinedParameters.Find(pI => pI.Name == groupField);
                        if (pI != null)
                        {
                            // The object added is the shared one held in
                            // BidDataPredefinedParameters; its Value is reset and rewritten from
                            // this row on each call.
                            pI.Value = "";
                            try
                            {
                                if (!(cuttingElementRow.Cells[groupField].Value is DBNull))
                                {
                                    pI.Value = cuttingElementRow.Cells[groupField].Value.ToString();
                                }
                            }
                            catch
                            {
                            }
                            pair.CuttingElement.ExportParameters.Add(pI);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes every opening value the grid shows back onto the pair. Length texts are converted
        /// to internal units with the document's settings, marking is copied as text, and the
        /// shape, size type and elevation texts are parsed into their enums. A failed parse keeps
        /// the pair's current value. Each field is read only if the grid has that column, and an
        /// exception stops the remaining fields silently, leaving the pair partly updated.
        /// </summary>
        public void RefillElementPairValuesByDataGridRow(DataGridViewRow cuttingElementRow, ElementPair pair)
        {
            try
            {
                if (pair != null)
                {
                    if (dataGridView.Columns.Contains("globalCaptionCutOffset"))
                    {
                        pair.CutOffset = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionCutOffset"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionDepthOffset"))
                    {
                        pair.DepthOffset = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionDepthOffset"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionAdditionalTopCutOffset"))
                    {
                        pair.AdditionalTopCutOffset = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionAdditionalTopCutOffset"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionAdditionalBottomCutOffset"))
                    {
                        pair.AdditionalBottomCutOffset = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionAdditionalBottomCutOffset"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionMarking"))
                    {
                        pair.MarkingValue = cuttingElementRow.GetRowValue<string>("globalCaptionMarking");
                    }
                    if (dataGridView.Columns.Contains("globalCaptionOpeningShape"))
                    {
                        // Seeding newValue with the current form matters only as a starting value;
                        // EnumTryParse decides, and the pair is assigned only on success.
                        OpeningShape newValue = pair.CurrentElementForm;
                        if (GlobalParametersOpenings.EnumTryParse<OpeningShape>(cuttingElementRow.GetRowValue<string>("globalCaptionOpeningShape"), out newValue))
                        {
                            pair.CurrentElementForm = newValue;
                        }
                    }
                    if (dataGridView.Columns.Contains("globalCaptionOpeningDimensionsType"))
                    {
                        OpeningSizeType newValue = pair.OpeningDimensionsType;
                        if (GlobalParametersOpenings.EnumTryParse<OpeningSizeType>(cuttingElementRow.GetRowValue<string>("globalCaptionOpeningDimensionsType"), out newValue))
                        {
                            pair.OpeningDimensionsType = newValue;
                        }
                    }
                    if (dataGridView.Columns.Contains("globalCaptionDiameterConstant"))
                    {
                        pair.OpeningDiameterConst = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionDiameterConstant"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionOpeningWidth"))
                    {
                        pair.OpeningWidthConst = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionOpeningWidth"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionOpeningHeight"))
                    {
                        pair.OpeningHeightConst = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionOpeningHeight"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalElevationCalculationType"))
                    {
                        var newVl = pair.ElevationSystem;
                        if (GlobalParametersOpenings.EnumTryParse<CalculationSystem>(cuttingElementRow.GetRowValue<string>("globalElevationCalculationType"), out newVl))
                        {
                            pair.ElevationSystem = newVl;
                        }
                    }
                    if (dataGridView.Columns.Contains("globalElevationCalculationPosition"))
                    {
                        var newVl = pair.ElevationPosition;
                        if (GlobalParametersOpenings.EnumTryParse<CalculationType>(cuttingElementRow.GetRowValue<string>("globalElevationCalculationPosition"), out newVl))
                        {
                            pair.ElevationPosition = newVl;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// DataRow counterpart of the overload above, for rows read from DT rather than the grid.
        /// It returns the pair, or null when the info has no pair or a step throws.
        /// </summary>
        public ElementPair RefillElementPairValuesByDataGridRow(DataRow cuttingElementRow, ElementInfoCS elementInfo)
        {
            try
            {
                var pair = elementInfo.AdditionalData as ElementPair;
                if (pair != null)
                {
                    this.RefillElementPairValuesByDataGridRow(cuttingElementRow, pair);
                    this.CollectExportParameters(cuttingElementRow, elementInfo, pair);
                    return pair;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Same field copying as the grid-row overload, reading the DataRow directly. Column
        /// presence is still checked on dataGridView, not on the DataRow, so a DT column the grid
        /// does not show is not read.
        /// </summary>
        public void RefillElementPairValuesByDataGridRow(DataRow cuttingElementRow, ElementPair pair)
        {
            try
            {
                if (pair != null)
                {
                    if (dataGridView.Columns.Contains("globalCaptionCutOffset"))
                    {
                        pair.CutOffset = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionCutOffset"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionDepthOffset"))
                    {
                        pair.DepthOffset = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionDepthOffset"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionAdditionalTopCutOffset"))
                    {
                        pair.AdditionalTopCutOffset = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionAdditionalTopCutOffset"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionAdditionalBottomCutOffset"))
                    {
                        pair.AdditionalBottomCutOffset = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionAdditionalBottomCutOffset"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionMarking"))
                    {
                        pair.MarkingValue = cuttingElementRow.GetRowValue<string>("globalCaptionMarking");
                    }
                    if (dataGridView.Columns.Contains("globalCaptionOpeningShape"))
                    {
                        OpeningShape newValue = pair.CurrentElementForm;
                        if (GlobalParametersOpenings.EnumTryParse<OpeningShape>(cuttingElementRow.GetRowValue<string>("globalCaptionOpeningShape"), out newValue))
                        {
                            pair.CurrentElementForm = newValue;
                        }
                    }
                    if (dataGridView.Columns.Contains("globalCaptionOpeningDimensionsType"))
                    {
                        OpeningSizeType newValue = pair.OpeningDimensionsType;
                        if (GlobalParametersOpenings.EnumTryParse<OpeningSizeType>(cuttingElementRow.GetRowValue<string>("globalCaptionOpeningDimensionsType"), out newValue))
                        {
                            pair.OpeningDimensionsType = newValue;
                        }
                    }
                    if (dataGridView.Columns.Contains("globalCaptionDiameterConstant"))
                    {
                        pair.OpeningDiameterConst = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionDiameterConstant"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionOpeningWidth"))
                    {
                        pair.OpeningWidthConst = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionOpeningWidth"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalCaptionOpeningHeight"))
                    {
                        pair.OpeningHeightConst = MyUnit.ConvertLengthToApiFromVisibleStringValue(cuttingElementRow.GetRowValue<string>("globalCaptionOpeningHeight"), BidDataHolder.DocumentHolder.CurrentProjectDocument);
                    }
                    if (dataGridView.Columns.Contains("globalElevationCalculationType"))
                    {
                        var newVl = pair.ElevationSystem;
                        if (GlobalParametersOpenings.EnumTryParse<CalculationSystem>(cuttingElementRow.GetRowValue<string>("globalElevationCalculationType"), out newVl))
                        {
                            pair.ElevationSystem = newVl;
                        }
                    }
                    if (dataGridView.Columns.Contains("globalElevationCalculationPosition"))
                    {
                        var newVl = pair.ElevationPosition;
                        if (GlobalParametersOpenings.EnumTryParse<CalculationType>(cuttingElementRow.GetRowValue<string>("globalElevationCalculationPosition"), out newVl))
                        {
                            pair.ElevationPosition = newVl;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// DataRow counterpart of the grid-row CollectExportParameters, with the same order and
        /// rules; values come from the DataRow's columns instead of grid cells, and a row without a
        /// parameter list throws at the Find below.
        /// </summary>
        private void CollectExportParameters(DataRow cuttingElementRow, ElementInfoCS elementInfo, ElementPair pair)
        {
            if (cuttingElementRow != null && elementInfo != null)
            {
                pair.CuttingElement.CollectAdditionalParametersWhichStartWith();
                pair.CollectApprovalParameters();
                pair.CuttingElement.CollectBidGroupingParameters(elementInfo);

                if (!CollectionUtils.IsNullOrEmpty(BidDataHolder.SelectedParameters))
                {
                    pair.CuttingElement.ExportParameters = new List<ParameterInfo>();
                    var pInfoList = cuttingElementRow["ParameterInfoList"] as List<ParameterInfo>;
                    foreach (var pI in BidDataHolder.SelectedParameters)
                    {
                        var pIinList = pInfoList.Find(p => pI.IsEqual(p));
                        if (pIinList != null)
                        {
                            if (pIinList.StorageType == StorageType.Double)
                            {
                                var apiP = (ParameterInfo.GetParameter(pair.CuttingElement.oElement, pIinList));

                                if (apiP != null)
                                {
                                    pIinList.ApiValueDouble = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(apiP);
                                }
                            }
                            pIinList.Virtual = true;
                            pair.CuttingElement.ExportParameters.Add(pIinList);
                        }
                    }
                }

                if (!CollectionUtils.IsNullOrEmpty(GroupFields))
                {
                    if (pair.CuttingElement.ExportParameters == null)
                    {
                        pair.CuttingElement.ExportParameters = new List<ParameterInfo>();
                    }

                    if (CollectionUtils.IsNullOrEmpty(BidDataHolder.BidDataPredefinedParameters))
                    {
                        BidDataHolder.BidDataPredefinedParameters = BidDataBidGroupingConstants.GetBidGroupingParameterInfos(BidDataHolder.AddBidGoupingParameters);
                    }

                    foreach (var groupField in GroupFields)
                    {
                        var pI = BidDataHolder.BidDataPredefinedParameters.Find(pI => pI.Name == groupField);
                        if (pI != null)
                        {
                            pI.Value = "";
                            try
                            {
                                if (!(cuttingElementRow[groupField] is DBNull))
                                {
                                    pI.Value = cuttingElementRow[groupField].ToString();
                                }
                            }
                            catch
                            {
                            }
                            pair.CuttingElement.ExportParameters.Add(pI);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Offers the additional opening columns the grid shows as extra fields in the grouping
        /// dialog, all in the "Selected Parameters" group and captioned from the resource strings.
        /// With no additional columns the dialog gets null for the extra fields. After a confirmed
        /// dialog, UI state is collected and visible elements stored, the tree rebuilt and
        /// visibility restored. AfterConfigure is raised before the UI state is set back.
        /// </summary>
        public override void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            List<Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.Field> addBidGroupingCols = null;
            if (BidDataHolder != null && !CollectionUtils.IsNullOrEmptyIList(BidDataHolder.AdditionalVisibleColumns))
            {
                addBidGroupingCols = new List<Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.Field>();
                foreach (var c in BidDataHolder.AdditionalVisibleColumns)
                {
                    // Only columns present in the grid are offered, so a column hidden by the
                    // current size type does not appear in the dialog.
                    if (dataGridView.Columns.Contains(c))
                    {
                        Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.Field controlField = new Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.Field();
                        controlField.Caption = CutOpeningMui.GetString(c);
                        controlField.Name = c;
                        controlField.mlCode = c;
                        controlField.GroupCollection = new List<string>();
                        controlField.GroupCollection.Add("Selected Parameters");
                        addBidGroupingCols.Add(controlField);
                    }
                }
            }

            // The sender's Button text is passed as the first argument, so this handler needs a
            // Button sender.
            if (FormContentController.InvokeGroupingSelection((sender as Button).Text, addBidGroupingCols, false))
            {
                FilterAndSortControl.CollectUiData();
                FilterAndSortControl.TemporaryStoreVisibleElements();

                UpdateTree();

                FilterAndSortControl.TemporaryRestoreSeenElements();

                if (AfterConfigure != null)
                {
                    AfterConfigure(sender, e);
                }

                FilterAndSortControl.SetUiData();
            }
        }

        /// <summary>
        /// Removes every DT row carrying the GUID of any given pair. Changes are accepted and the
        /// tree rebuilt only when at least one row was removed, so a list whose pairs have no rows
        /// triggers no refresh.
        /// </summary>
        internal void DeleletePairsFromDataTableAfterInsert(List<ElementPair> inserted)
        {
            if (!CollectionUtils.IsNullOrEmpty(inserted))
            {
                var wasDeleted = false;
                for (int i = 0; i < inserted.Count; i++)
                {
                    var currentRows = BidDataHolder.DT.FindRowsByColumnsAndValue(GlobalParametersOpenings.ColumnNamePairGuid, inserted[i].PairGuid);

                    if (!CollectionUtils.IsNullOrEmpty(currentRows))
                    {
                        foreach (var currentRow in currentRows)
                        {
                            try
                            {
                                BidDataHolder.DT.Rows.Remove(currentRow);
                                wasDeleted = true;
                            }
                            catch
                            { }
                        }
                    }
                }

                if (wasDeleted)
                {
                    BidDataHolder.DT.AcceptChanges();

                    this.UpdateTree();
                }
            }
        }

        /// <summary>
        /// Runs the delete through TaskExecutor in the modeless domain. The new modifier hides the
        /// base method of the same name, so which one runs depends on the static type the caller
        /// uses.
        /// </summary>
        new public void menuItemDeleteOpeningRows_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemDeleteOpeningRows_ClickTask(sender, e);
            }, ModelessDomainName);
        }

        /// <summary>
        /// Deletes the selected grid rows and their elements in one transaction. BeforeDelete is
        /// raised first. Each selected row's DataRow is collected, and its element is added to an
        /// ElementSet when the grid has AGAElementHid. Errors hide the progress window and show a
        /// message box.
        /// </summary>
        private void menuItemDeleteOpeningRows_ClickTask(object sender, EventArgs e)
        {
            if ((dataGridView.SelectedRows.Count > 0))
            {
                try
                {
                    StartTransaction(sender.ToString());

                    if (this.BeforeDelete != null)
                    {
                        this.BeforeDelete(sender, e);
                    }

                    List<DataRow> dRows = new List<DataRow>(dataGridView.SelectedRows.Count);
                    ElementSet eSet = new ElementSet();
                    foreach (DataGridViewRow dgRow in dataGridView.SelectedRows)
                    {
                        // Each selected grid row must be bound to a DataRowView; the cast fails
                        // otherwise and the delete ends in the error message.
                        dRows.Add(((DataRowView)dgRow.DataBoundItem).Row);

                        if (dgRow.DataGridView.Columns.Contains("AGAElementHid"))
                        {
                            ExtractElementForDelete(eSet, dgRow);
                        }
                    }

                    DataTable mainDataSource = (DataTable)dataGridView.DataSource;


                    Progress.Show(CutOpeningMui.GetString("messageBoxCaptionDeletingElements"), true, false);
                    Progress.ProgressMargue();

                    int nRows = dRows.Count;
                    int tRows = dRows.Count;
                    for (int i = 0; i < dRows.Count; i++)
                    {
                        Progress.SetComment(string.Format(CutOpeningMui.GetString("messageDeletingElement"), nRows.ToString(), tRows));

                        // The visible row must be a key of _newOldRows, as added when rows are
                        // copied into the visible table. Its entry is removed so the map keeps no
                        // deleted rows.
                        var oldRow = this._newOldRows[dRows[i]];
                        this._newOldRows.Remove(dRows[i]);

                        // The source row is deleted before the visible one. DataRow.Delete marks
                        // an unchanged row as deleted until changes are accepted and removes a
                        // newly added row at once.
                        oldRow.Delete();

                        dRows[i].Delete();
                        // i equals nRows - 1 only on the last pass, so AfterDelete fires here once
                        // all rows are deleted; the finally block raises it again on every exit.
                        if (nRows - 1 == i)
                        {
                            if (this.AfterDelete != null)
                            {
                                if (this.AfterDelete != null)
                                {
                                    this.AfterDelete(sender, e);
                                }
                            }
                        }
                    }

                    // FilterElementsForDelete, when set, may narrow or replace the set before
                    // DeleteElements receives it.
                    if (eSet != null && eSet.Size > 0)
                    {
                        if (BidDataHolder.FilterElementsForDelete != null)
                        {
                            eSet = BidDataHolder.FilterElementsForDelete(eSet);
                        }

                        this.DeleteElements(eSet);
                    }

                    // AfterDeletedAllOfSelected runs after the elements themselves are deleted,
                    // before the tree is rebuilt.
                    if (AfterDeletedAllOfSelected != null)
                    {
                        AfterDeletedAllOfSelected(sender, e);
                    }

                    Revit.Extentions.Utilities.ProgressUtilities.Hide();

                    UpdateTree();

                    // EndTransaction here closes the transaction on success; the finally call with
                    // true runs afterwards on every path, including after an error.
                    EndTransaction();
                }
                catch (Exception ex)
                {
                    Revit.Extentions.Utilities.ProgressUtilities.Hide();
                    System.Windows.Forms.MessageBox.Show(ex.Message,
                        CutOpeningMui.GetString("messageBoxCaptionDeletingElements"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    EndTransaction(true);
                    if (this.AfterDelete != null)
                    {
                        this.AfterDelete(sender, e);
                    }
                }
            }
            // Runs even when no row was selected, so a progress window left open from earlier is
            // hidden in every case.
            Revit.Extentions.Utilities.ProgressUtilities.Hide();
        }

        /// <summary>
        /// Handles Change Value for opening columns, taking the column from the first selected
        /// column. Shape, calculation system and calculation position go to the double-click choice
        /// dialogs. Other opening columns ask for one value and apply it to the cutting row of
        /// every selected pair in one transaction, then save the changed pairs. Non-opening columns
        /// go to the base implementation.
        /// </summary>
        public override void menuItemChangeValue_ClickTask(object sender, EventArgs e)
        {
            var selectedColumns = dataGridView.GetSelectedColumns();
            if (selectedColumns != null && selectedColumns.Count > 0)
            {
                var columnName = selectedColumns[0].Name;

                if (!string.IsNullOrWhiteSpace(columnName) && GlobalParametersOpenings.AdditionalHtmlOpeningColumns().Contains(columnName))
                {
                    if (columnName == FenteTia.CutOpening.Domain.GlobalConstants.GlobalParameters.ParameterNameShapeType
                        || columnName == FenteTia.CutOpening.Domain.GlobalConstants.GlobalParameters.ParameterNameCalculationSystem
                        || columnName == FenteTia.CutOpening.Domain.GlobalConstants.GlobalParameters.ParameterNameCalculationPosition)
                    {
                        dataGridView_CellDoubleClick(sender, null);
                    }
                    else
                    {
                        // AllowCellValueChanged is cleared while values are written, so
                        // dataGridView_CellValueChanged ignores the writes to opening cells below.
                        // Both it and ExecuteUpdater are set back to true afterwards, even when
                        // the dialog is cancelled.
                        ExecuteUpdater = false;
                        try
                        {
                            // Working on cutting rows per pair means that selecting a host row, or
                            // several cells of one pair, still changes each pair exactly once.
                            var dgvRows = this.CollectSelectedCuttingElementRows();

                            if (!CollectionUtils.IsNullOrEmpty(dgvRows))
                            {
                                // The first selected cell seeds the dialog. Marking asks for text;
                                // every other column asks for a length in the document's units.
                                var fActivationOpening = new FormGetValue(CutOpeningMui.GetString("ChangeValueForm"), dataGridView.SelectedCells[0],
                                                     columnName == GlobalParametersOpenings.ParameterNameMarking ? StorageType.String : StorageType.Double,
                                                     BidDataHolder.DocumentHolder.CurrentProjectDocument.GetUnits(),
                                                     columnName == GlobalParametersOpenings.ParameterNameMarking ? SpecTypeId.String.Text : SpecTypeId.Length);

                                if (fActivationOpening.ShowDialog() == DialogResult.OK)
                                {
                                    AllowCellValueChanged = false;
                                    // A sender whose ToString contains "datagrid" gets the generic
                                    // change-value transaction name; menu senders use their own
                                    // text.
                                    StartTransaction(!sender.ToString().ToLower().Contains("datagrid") ? sender.ToString() : CutOpeningMui.GetString("ChangeValueForm"));

                                    List<ElementPair> updatedPairs = new List<ElementPair>();
                                    foreach (DataGridViewRow dgvRow in dgvRows)
                                    {
                                        try
                                        {
                                            // Each row's returned display string is written to the
                                            // cell, to DT and to the row map, so every selected
                                            // row shows the value in the document's format, even
                                            // rows whose pair was not changed.
                                            var valueSetted = this.SetOpeningValueByDgvRownAndColumnName(dgvRow, columnName, fActivationOpening.ReturnValueObject, ref updatedPairs);

                                            dgvRow.Cells[columnName].Value = valueSetted;

                                            BidDataUtils.UpdateValueInDataTableAndTreeRowsCollection(BidDataHolder.DT, dgvRow, columnName, valueSetted, ref _newOldRows);
                                        }
                                        catch
                                        { }
                                    }

                                    if (sender.ToString().ToLower().Contains("datagrid"))
                                    {
                                        try
                                        {
                                            (sender as DataGridView).EndEdit();
                                        }
                                        catch
                                        { }
                                    }

                                    // Pairs go to the analyzer and are saved together after all
                                    // rows are processed, inside the same transaction.
                                    if (!CollectionUtils.IsNullOrEmpty(updatedPairs))
                                    {
                                        _coData.UpdateInsertedElementPairs(updatedPairs);
                                        ElementPairCollection.SaveElementPairsWithUpdateExisting(BidDataHolder.DocumentHolder.CurrentProjectDocument, updatedPairs);
                                    }

                                    EndTransaction();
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
                    }
                }
                else
                {
                    base.menuItemChangeValue_ClickTask(sender, e);
                }
            }
        }

        /// <summary>
        /// Applies one entered value to the row's pair and returns the text the cell should show.
        /// Marking is stored and assigned only for rows CommonOpening.IsOpening accepts. Other
        /// columns are read as a length, set on the pair for the four offset columns of such rows,
        /// and returned as the display string of the converted value. Any changed pair is appended
        /// to updatedPairs, which is created if null.
        /// </summary>
        private string SetOpeningValueByDgvRownAndColumnName(DataGridViewRow dgvRow, string columnName, object value, ref List<ElementPair> updatedPairs)
        {
            if (updatedPairs == null)
            {
                updatedPairs = new List<ElementPair>();
            }

            // A row without an ElementInfoCS or pair makes the next lines throw; both callers
            // catch that per row or per call.
            var op = BidDataUtils.GetElementInfoFromDataGridRow(dgvRow);
            var pair = op.AdditionalData as ElementPair;

            string valueSetted = string.Empty;

            if (columnName == "globalCaptionMarking")
            {
                valueSetted = value as string;

                if (CommonOpening.IsOpening(op))
                {
                    pair.MarkingValue = valueSetted;
                    // AssignMarkingValue runs after the text is stored on the pair, so it uses the
                    // new marking.
                    pair.AssignMarkingValue(BidDataHolder.DocumentHolder.UiApp);
                    updatedPairs.Add(pair);
                }
            }
            else
            {
                // value must be a string here; any other type throws, which the callers catch.
                // Columns outside the switch below only get the formatted text back and leave the
                // pair as it is.
                double doubleValueSetted = MyUnit.ConvertLengthToApiFromVisibleStringValue((string)value, BidDataHolder.DocumentHolder.CurrentProjectDocument);

                if (CommonOpening.IsOpening(op))
                {
                    switch (columnName)
                    {
                        case "globalCaptionCutOffset":
                            pair.CutOffset = doubleValueSetted;
                            // Each offset is stored on the pair before its setter runs, so the
                            // setter applies the new value; the pair is then listed for saving.
                            pair.SetCutOffset();
                            updatedPairs.Add(pair);
                            break;

                        case "globalCaptionDepthOffset":
                            pair.DepthOffset = doubleValueSetted;
                            pair.SetDepthOffset();
                            updatedPairs.Add(pair);
                            break;

                        case "globalCaptionAdditionalTopCutOffset":
                            pair.AdditionalTopCutOffset = doubleValueSetted;
                            pair.SetAdditionalTopCutOffset();
                            updatedPairs.Add(pair);
                            break;

                        case "globalCaptionAdditionalBottomCutOffset":
                            pair.AdditionalBottomCutOffset = doubleValueSetted;
                            pair.SetAdditionalBottomCutOffser();
                            updatedPairs.Add(pair);
                            break;
                    }
                }

                // Converting to internal units and back returns the text in the document's own
                // display format, so the cell shows the normalised value rather than the text as
                // typed.
                valueSetted = MyUnit.ConvertLengthFromApiToVisibleStringValue(doubleValueSetted, BidDataHolder.DocumentHolder.CurrentProjectDocument);
            }

            return valueSetted;
        }

        /// <summary>
        /// Runs the structural-opening delete through TaskExecutor in the modeless domain. Like the
        /// other delete handler, it hides the base member with new.
        /// </summary>
        new public void menuItemDeleteStructuralOpeningRows_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemDeleteStructuralOpeningRows_ClickTask(sender, e);
            }, ModelessDomainName);
        }

        /// <summary>
        /// Same flow as menuItemDeleteOpeningRows_ClickTask, except that the elements to delete are
        /// the oElement of every pair extracted from the selected rows, and FilterElementsForDelete
        /// is not applied.
        /// </summary>
        private void menuItemDeleteStructuralOpeningRows_ClickTask(object sender, EventArgs e)
        {
            if ((dataGridView.SelectedRows.Count > 0))
            {
                try
                {
                    StartTransaction(sender.ToString());

                    if (this.BeforeDelete != null)
                    {
                        this.BeforeDelete(sender, e);
                    }

                    List<DataRow> dRows = new List<DataRow>(dataGridView.SelectedRows.Count);
                    List<DataGridViewRow> dgvSelectedRows = new List<DataGridViewRow>();
                    foreach (DataGridViewRow dgRow in dataGridView.SelectedRows)
                    {
                        dgvSelectedRows.Add(dgRow);

                        dRows.Add(((DataRowView)dgRow.DataBoundItem).Row);
                    }

                    ElementSet eSet = new ElementSet();

                    // Elements come from the pairs behind the selected rows, so selecting any row
                    // of a pair adds that pair's oElement to the set.
                    var collectedElements = dgvSelectedRows.ExtractElementPairs();
                    if (!CollectionUtils.IsNullOrEmptyIList(collectedElements))
                    {
                        foreach (var pair in collectedElements)
                        {
                            eSet.Insert(pair.oElement);
                        }
                    }

                    DataTable mainDataSource = (DataTable)dataGridView.DataSource;


                    Progress.Show(CutOpeningMui.GetString("messageBoxCaptionDeletingElements"), true, false);
                    Progress.ProgressMargue();

                    int nRows = dRows.Count;
                    int tRows = dRows.Count;
                    for (int i = 0; i < dRows.Count; i++)
                    {
                        Progress.SetComment(string.Format(CutOpeningMui.GetString("messageDeletingElement"), nRows.ToString(), tRows));

                        // As in the other delete handler, every selected row needs an entry in
                        // _newOldRows, and the entry is removed before both rows are deleted.
                        var oldRow = this._newOldRows[dRows[i]];
                        this._newOldRows.Remove(dRows[i]);

                        oldRow.Delete();

                        dRows[i].Delete();
                        if (nRows - 1 == i)
                        {
                            if (this.AfterDelete != null)
                            {
                                if (this.AfterDelete != null)
                                {
                                    this.AfterDelete(sender, e);
                                }
                            }
                        }
                    }

                    if (eSet != null && eSet.Size > 0)
                    {

                        this.DeleteElements(eSet);
                    }

                    if (AfterDeletedAllOfSelected != null)
                    {
                        AfterDeletedAllOfSelected(sender, e);
                    }

                    Revit.Extentions.Utilities.ProgressUtilities.Hide();

                    UpdateTree();

                    EndTransaction();
                }
                catch (Exception ex)
                {
                    Revit.Extentions.Utilities.ProgressUtilities.Hide();
                    System.Windows.Forms.MessageBox.Show(ex.Message,
                        CutOpeningMui.GetString("messageBoxCaptionDeletingElements"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    EndTransaction(true);
                    if (this.AfterDelete != null)
                    {
                        this.AfterDelete(sender, e);
                    }
                }
            }
            // Hides the progress window in every case, including when no row was selected and
            // nothing was shown.
            Revit.Extentions.Utilities.ProgressUtilities.Hide();
        }
    }
}
