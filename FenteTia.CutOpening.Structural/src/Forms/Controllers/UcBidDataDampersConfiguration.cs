/*
 * Builds a grid-and-tree editor over the shared element data table that adds dropdown mapping
 * columns next to the element's parameter columns.
 * AddDampersConfigurationColumnsAndFillInitialData adds a COPseudoUID column and one column per
 * MappingColumnsData entry to BidDataHolder.DT, gives every row a new GUID and fills the mapping
 * columns from an existing MappingInfo. ColorCells then turns each row's cell in those columns
 * into a combo box listing that column's elements. Edits to mapping columns skip the
 * linked-element check and are written straight to the data table and tree rows, while edits to
 * other columns go through the base handlers. MappingColumnsData is read without a null check when
 * an edit begins, so it must be assigned before the grid is edited.
 */
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.ElementExtentions;
using FenteTia.ElementExtentions.StorageClasses;
using FenteTia.ElementUtils;
using FenteTia.Revit.Extentions.BIDGUI.CommandManager;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace FenteTia.CutOpening.Structural.Forms.Controllers
{
    public class UcBidDataDampersConfiguration : UcBidData
    {
        /// <summary>
        /// Each entry supplies a column name and data type for the table and the elements offered
        /// in that column's dropdown; setup, cell building and both edit handlers match columns
        /// against it by name.
        /// </summary>
        public List<MappingColumnData> MappingColumnsData { get; set; }

        public UcBidDataDampersConfiguration() : base()
        {
            // The node sorter is installed only at run time, not inside the designer.
            if (!DesignMode)
            {
                this.treeView.TreeViewNodeSorter = new NodeSorter();
            }

            this.dataGridView.CellClick += new DataGridViewCellEventHandler(this.dataGridView_CellClick);
            this.dataGridView.CurrentCellDirtyStateChanged += new EventHandler(this.dataGridView_CurrentCellDirtyStateChanged);
        }

        /// <summary>
        /// Uses the given controller, or a new one bound to this control when null, then runs the
        /// build steps in order: menu placeholders and context menu first, executors registered
        /// before commands are added, context menu items created before they are mirrored into menu
        /// strip items, and commands hidden last.
        /// </summary>
        public override void InitializeCommandsManager(BidDataCommandsController predefinedCommandsController)
        {
            if (predefinedCommandsController == null)
            {
                CommandsController = new BidDataCommandsController(this);
            }
            else
            {
                CommandsController = predefinedCommandsController;
            }

            CommandsController.CreateSideMenuPlaceHolder();
            CommandsController.CreateContextMenu();

            CommandsController.RegisterExecutors(new List<CommandExecutor>
              {
                  new ToolStripMenuItemCommandExecutor()
              });

            CommandsController.AddCommandsToCommandManager();
            CommandsController.CreateContextMenuItems();
            CommandsController.AssignMenuStripItemInstancesToCommandUiInstances();
            CommandsController.InsertToolStripItemsToContextMenu(CommandsController.contextMenuStrip, BimTreeCore.GlobalConstants.GetMainElementContextMenuCommandsOrder(false));
            CommandsController.CreateMenuStripItemsFromContexMenuItems();
            CommandsController.AssignMenuStripInstancesToCommandUiInstances();
            CommandsController.InsertMenuStripItemsToMenuStripControl(BimTreeCore.GlobalConstants.GetMainElementContextMenuCommandsOrder(false));
            CommandsController.HideCommands();
        }

        public override void SetGridMultiLanguage()
        {
            base.SetGridMultiLanguage();
        }

        private void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Forwards only when exactly one cell is selected and it is a combo cell; any
                // exception is caught and dropped.
                if ((sender as DataGridView).SelectedCells != null && (sender as DataGridView).SelectedCells.Count == 1 && (sender as DataGridView).SelectedCells[0] is DataGridViewComboBoxCell)
                {
                    DgvUtils.DataGridViewComboBox_CurrentCellDirtyStateChanged(sender, e);
                }
            }
            catch { }
        }

        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Row index -1 is the column header, which is skipped.
                if (e.RowIndex != -1 && (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
                {
                    DgvUtils.DataGridViewComboBox_CellClick(sender, e);
                }
            }
            catch { }
        }

        /// <summary>
        /// Cancels the edit when the selection maps to exactly one element and either the element
        /// is linked (checked only for non-mapping columns) or the column's parameter stores an
        /// ElementId or is read-only; with zero or several elements it cancels only for read-only
        /// columns. Example: for a mapping column on a linked element, checkFlag is false, so the
        /// edit goes to the parameter lookup and goes ahead unless a matching parameter is found to
        /// be read-only or an ElementId.
        /// </summary>
        protected override void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (dataGridView.SelectedCells.Count > 0)
            {
                List<ElementAndParameterInfoList> dgvSelectedRowsElementsAndParameters = BidDataUtils.GetSelectedElementsAndReadParameters(dataGridView);

                if (dgvSelectedRowsElementsAndParameters != null && dgvSelectedRowsElementsAndParameters.Count == 1)
                {
                    var checkFlag = true;
                    string columnName = dataGridView.Columns[e.ColumnIndex].Name;
                    if (MappingColumnsData.Any(mcd => mcd.AdditionalColumn.ColumnName == columnName))
                    {
                        checkFlag = false;
                    }

                    if (checkFlag && DocumentUtils.IsElementLinked(dgvSelectedRowsElementsAndParameters[0].Element, DocumentHolder.CurrentProjectDocument))
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        // The parameter is looked up by the first selected cell's column name, and
                        // StorageType.None is passed as the type filter.
                        ParameterInfo foundParam = dgvSelectedRowsElementsAndParameters[0].GetParameterFromList(dataGridView.SelectedCells[0].OwningColumn.Name, StorageType.None);

                        if (foundParam != null)
                        {
                            if (foundParam.StorageType == StorageType.ElementId || foundParam.IsReadOnly)
                            {
                                e.Cancel = true;
                            }
                        }
                    }
                }
                else if (dataGridView.SelectedCells[0].OwningColumn.ReadOnly)
                {
                    e.Cancel = true;
                }
            }

            if (!e.Cancel)
            {
                // The value-changed handler writes mapping values only while this flag is true.
                AllowCellValueChanged = true;
            }
        }

        protected override void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Negative indices come from header cells and are ignored.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    string columnName = dataGridView.Columns[e.ColumnIndex].Name;

                    // A mapping column's value is written only while AllowCellValueChanged is
                    // true; every other column is handed to the base handler.
                    if (!MappingColumnsData.IsNullOrEmptyIList() && 
                        MappingColumnsData.Any(c => c.AdditionalColumn.ColumnName == columnName))
                    {
                        if (AllowCellValueChanged)
                        {
                            object newValue = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                            // The cell's current value, which is the combo's selected value, is
                            // written to the table row and tree rows; _newOldRows is passed by
                            // reference so the helper can update it.
                            BidDataUtils.UpdateValueInDataTableAndTreeRowsCollection(BidDataHolder.DT, dataGridView.Rows[e.RowIndex], columnName, newValue, ref _newOldRows);
                        }
                    }
                    else
                    {
                        base.dataGridView_CellValueChanged(sender, e);
                    }
                }
            }
            catch { }
        }

        public override void ColorCells()
        {
            base.ColorCells();

            // Combo cells are put in after the base coloring has run.
            AssignLinkingElemnts();
        }

        /// <summary>
        /// Works only on mapping columns that exist in the grid when there are rows and at least
        /// one element to offer. The dropdown width is measured once per column from the widest
        /// FamilyAndType text. Each row gets its own new cell and its own copy of the list with a
        /// blank MappingElementInfo at index 0. Example: three elements give a four-item list with
        /// the blank first, which lets the user pick an empty value.
        /// </summary>
        private void AssignLinkingElemnts()
        {
            if (!MappingColumnsData.IsNullOrEmptyIList())
            {
                foreach (MappingColumnData mcData in MappingColumnsData)
                {
                    if (dataGridView.Columns.Contains(mcData.AdditionalColumn.ColumnName) && 
                        dataGridView.Rows != null && dataGridView.Rows.Count > 0 && 
                        mcData.ElementsForColumn != null && mcData.ElementsForColumn.Count > 0)
                    {
                        int comboBoxMaxWidth = GuiControlUtils.GetBiggestWidthFromList(mcData.
                            ElementsForColumn.Select(x => x.FamilyAndType).ToList(),
                            this.dataGridView.CreateGraphics(), this.dataGridView.Font);

                        foreach (DataGridViewRow dgvRow in dataGridView.Rows)
                        {
                            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();

                            MappingElementInfo emptyMei = new MappingElementInfo();
                            List<MappingElementInfo> source = new List<MappingElementInfo>();
                            source = mcData.ElementsForColumn.Select(x => x).ToList();
                            source.Insert(0, emptyMei);

                            cell.DataSource = source;
                            cell.DisplayMember = "FamilyAndType";
                            // The cell shows FamilyAndType and stores the item's
                            // MappingElementInfoObject as its value.
                            cell.ValueMember = "MappingElementInfoObject";
                            cell.DropDownWidth = comboBoxMaxWidth;

                            dgvRow.Cells[mcData.AdditionalColumn.ColumnName] = cell;
                            // The new cell is made editable even when the column itself is
                            // read-only.
                            dgvRow.Cells[mcData.AdditionalColumn.ColumnName].ReadOnly = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Existing columns are kept and only missing ones are added, mapping columns with their
        /// declared data type. Every row gets a new GUID on each call, so calling this twice
        /// replaces the earlier IDs.
        /// </summary>
        public void AddDampersConfigurationColumnsAndFillInitialData(MappingInfo existingMappingConfig)
        {
            if (!BidDataHolder.DT.Columns.Contains("COPseudoUID"))
            {
                BidDataHolder.DT.Columns.Add("COPseudoUID", typeof(string));
            }

            if (!MappingColumnsData.IsNullOrEmptyIList())
            {
                foreach (MappingColumnData mcData in MappingColumnsData)
                {
                    if (!BidDataHolder.DT.Columns.Contains(mcData.AdditionalColumn.ColumnName))
                    {
                        BidDataHolder.DT.Columns.Add(mcData.AdditionalColumn.ColumnName, mcData.AdditionalColumn.DataType);
                    }
                }
            }

            if (BidDataHolder.DT != null && BidDataHolder.DT.Rows.Count > 0)
            {
                foreach (DataRow dr in BidDataHolder.DT.Rows)
                {
                    // This is true here because the column was added above if it was missing.
                    if (BidDataHolder.DT.Columns.Contains("COPseudoUID"))
                    {
                        dr["COPseudoUID"] = Guid.NewGuid().ToString();
                    }

                    // The row is turned into an ElementInfoCS so the existing configuration can be
                    // searched for mappings of that element.
                    ElementInfoCS elementInfo = BidDataUtils.GetElementInfoFromDataGridRow(dr, null, false);

                    if (elementInfo != null && existingMappingConfig != null && !existingMappingConfig.MappingElementsInfo.IsNullOrEmptyIList())
                    {
                        List<MappingElementInfo> existingMappingsForTheElement = existingMappingConfig.GetInfoForElement(elementInfo);

                        if (!existingMappingsForTheElement.IsNullOrEmptyIList())
                        {
                            foreach (MappingElementInfo mapping in existingMappingsForTheElement)
                            {
                                // Mappings with a blank column name, or naming a column not in the
                                // table, are skipped; the MappingElementInfo object itself is
                                // stored in the cell, and when two mappings name the same column
                                // the later one wins.
                                if (!string.IsNullOrWhiteSpace(mapping.MappingColumnName) && BidDataHolder.DT.Columns.Contains(mapping.MappingColumnName))
                                {
                                    dr[mapping.MappingColumnName] = mapping;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
