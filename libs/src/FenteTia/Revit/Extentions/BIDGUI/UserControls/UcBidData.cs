using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Control = System.Windows.Forms.Control;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.ElementViewController;
using FenteTia.Revit.Extentions.BIDGUI.Interfaces;
using FenteTia.Revit.Extentions.BIDGUI.Utils;

namespace FenteTia.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    /// The element grid control: a tree of the table's rows grouped by <see cref="GroupFields"/> (or by the
    /// <see cref="ITreeViewController"/>) beside a grid of the rows of the selected node, its commands in a menu strip
    /// and a context menu, and Select categories, OK and Cancel buttons. The grid shows copies of the table's rows
    /// (<see cref="_newOldRows"/> maps each copy to its row); an edit by the user is written back to the table.
    /// </summary>
    public class UcBidData : UserControl
    {
        public TreeView treeView;
        public DataGridView dataGridView;
        public SplitContainer splitContainerTreeAndDataGridView;
        public Panel panelGrid;
        public TableLayoutPanel tableLayoutPanelMainControl;
        public Button ButtonSelectCategories;
        public Button ButtonConfigureGrouping;
        public Button ButtonOK;
        public Button ButtonCancel;
        public ElementViewControl _elementViewControl;

        protected Dictionary<DataRow, DataRow> _newOldRows = new Dictionary<DataRow, DataRow>();

        public UcBidData()
        {
            treeView = new TreeView { Name = "treeView", Dock = DockStyle.Fill, HideSelection = false };
            dataGridView = new DataGridView
            {
                Name = "dataGridView", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.RowHeaderSelect, RowHeadersVisible = true
            };
            panelGrid = new Panel { Name = "panelGrid", Dock = DockStyle.Fill };
            panelGrid.Controls.Add(dataGridView);
            splitContainerTreeAndDataGridView = new SplitContainer { Name = "splitContainerTreeAndDataGridView", Dock = DockStyle.Fill };
            splitContainerTreeAndDataGridView.Panel1.Controls.Add(treeView);
            splitContainerTreeAndDataGridView.Panel2.Controls.Add(panelGrid);
            ButtonSelectCategories = new Button { Name = "buttonSelectCategories", Text = "...", AutoSize = true };
            ButtonConfigureGrouping = new Button { Name = "buttonConfigureGrouping", Text = Ac.Mui.Localization.GetString("buttonConfigureGrouping", "Grouping..."), AutoSize = true };
            ButtonOK = new Button { Name = "buttonOK", Text = "OK", AutoSize = true };
            ButtonCancel = new Button { Name = "buttonCancel", Text = "Cancel", AutoSize = true };
            tableLayoutPanelMainControl = new TableLayoutPanel { Name = "tableLayoutPanelMainControl", Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 5, RowCount = 1 };
            // The first column is left free for a legend or a file box of the form; the buttons follow it.
            tableLayoutPanelMainControl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tableLayoutPanelMainControl.Controls.Add(ButtonSelectCategories, 1, 0);
            tableLayoutPanelMainControl.Controls.Add(ButtonConfigureGrouping, 2, 0);
            tableLayoutPanelMainControl.Controls.Add(ButtonOK, 3, 0);
            tableLayoutPanelMainControl.Controls.Add(ButtonCancel, 4, 0);
            Controls.Add(splitContainerTreeAndDataGridView);
            Controls.Add(tableLayoutPanelMainControl);

            FilterAndSortControl = new FilterAndSortControl(this);
            FormContentController = new FormContentController(this);
            treeView.AfterSelect += treeView_AfterSelect;
            dataGridView.CellBeginEdit += (s, e) => dataGridView_CellBeginEdit(s, e);
            dataGridView.CellValidating += (s, e) => dataGridView_CellValidating(s, e);
            dataGridView.CellDoubleClick += (s, e) => dataGridView_CellDoubleClick(s, e);
            dataGridView.CellValueChanged += (s, e) => dataGridView_CellValueChanged(s, e);
            ButtonConfigureGrouping.Click += (s, e) => buttonConfigureGrouping_Click(s, e);
            ButtonOK.Click += (s, e) => OKClick?.Invoke(s, e);
            ButtonCancel.Click += (s, e) => CancelClick?.Invoke(s, e);
        }

        public event EventHandler OKClick;

        public event EventHandler CancelClick;

        /// <summary>Raised before selected rows are deleted, after each deletion and after all of them.</summary>
        public EventHandler BeforeDelete;

        public EventHandler AfterDelete;

        public EventHandler AfterDeletedAllOfSelected;

        /// <summary>Raised after the grouping was configured again.</summary>
        public EventHandler AfterConfigure;

        /// <summary>Whether cells are coloured when shown.</summary>
        public bool performColoring = true;

        /// <summary>Whether changes of the model are followed by the grid (off while the grid itself writes many).</summary>
        public bool ExecuteUpdater { get; set; } = true;

        public BidDataHolder BidDataHolder { get; set; } = new BidDataHolder();

        public DocumentContainer DocumentHolder { get; set; }

        public BidDataCommandsController CommandsController { get; set; }

        public ITreeViewController ITreeViewController { get; set; }

        public FormContentController FormContentController { get; set; }

        public FilterAndSortControl FilterAndSortControl { get; set; }

        public bool AllowMultiCategory { get; set; }

        /// <summary>The columns the tree groups the rows by, outermost first.</summary>
        public List<string> GroupFields { get; set; }

        /// <summary>The table rows under each tree node.</summary>
        public Dictionary<TreeNode, List<DataRow>> TreeRows { get; set; }

        public string TreeViewRootName { get; set; }

        public string LibraryLocation { get; set; }

        public string ModelessDomainName { get; set; }

        /// <summary>Set when the user begins an edit that may be written back to the table.</summary>
        public bool AllowCellValueChanged { get; set; }

        public virtual void InitializeCommandsManager(BidDataCommandsController predefinedCommandsController)
        {
            CommandsController = predefinedCommandsController ?? new BidDataCommandsController_Elements(this);
            CommandsController.CreateSideMenuPlaceHolder();
            CommandsController.CreateContextMenu();
            CommandsController.RegisterExecutors(new List<CommandManager.CommandExecutor> { new CommandManager.ToolStripMenuItemCommandExecutor() });
            CommandsController.AddCommandsToCommandManager();
            CommandsController.CreateContextMenuItems();
            CommandsController.AssignMenuStripItemInstancesToCommandUiInstances();
            CommandsController.InsertToolStripItemsToContextMenu(CommandsController.contextMenuStrip, BimTreeCore.GlobalConstants.GetMainElementContextMenuCommandsOrder(false));
            CommandsController.CreateMenuStripItemsFromContexMenuItems();
            CommandsController.AssignMenuStripInstancesToCommandUiInstances();
            CommandsController.InsertMenuStripItemsToMenuStripControl(BimTreeCore.GlobalConstants.GetMainElementContextMenuCommandsOrder(false));
            CommandsController.HideCommands();
        }

        /// <summary>
        /// Reads the grouping and the parameter columns the user last chose for this grid (files of the tool's
        /// application data), or the form's defaults.
        /// </summary>
        public void InitializeContentControllers(bool showParameters, bool showGrouping, bool showSchedules, string parametersFile, string groupingFile, string scheduleFile = "")
        {
            FormContentController.Load(parametersFile, groupingFile);
        }

        /// <summary>A section box that follows the selection in the model view: not kept by this grid.</summary>
        public void InitializeDynamicSectionBox(string modelessDomainName, bool show = false)
        {
        }

        public Control GetControlByName(string name) => GuiControlUtils.GetControlByName(this, name);

        /// <summary>Refills the tree from the table, through the tree controller when there is one.</summary>
        public virtual void UpdateTree()
        {
            if (ITreeViewController != null)
            {
                ITreeViewController.UpdateTree();
                return;
            }

            TreeRows = new Dictionary<TreeNode, List<DataRow>>();
            treeView.Nodes.Clear();
            if (BidDataHolder?.DT == null || BidDataHolder.DT.Rows.Count == 0)
            {
                dataGridView.DataSource = null;
                return;
            }

            GroupFields = FormContentController.GetSelectedGroupFields();
            TreeNode root = treeView.Nodes.Add(TreeViewRootName ?? DocumentHolder?.ProjectInformationName ?? "Document");
            TreeRows[root] = new List<DataRow>();
            foreach (DataRow row in BidDataHolder.DT.Rows)
            {
                TreeNode node = root;
                foreach (string field in GroupFields.Where(f => BidDataHolder.DT.Columns.Contains(f)))
                {
                    string text = row[field]?.ToString() ?? string.Empty;
                    node = node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text) ?? node.Nodes.Add(text);
                }

                if (!TreeRows.TryGetValue(node, out List<DataRow> rows))
                {
                    TreeRows[node] = rows = new List<DataRow>();
                }

                rows.Add(row);
            }

            root.Expand();
            treeView.SelectedNode = root;
        }

        protected virtual void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e?.Node == null || BidDataHolder?.DT == null)
            {
                return;
            }

            DataTable visible = BidDataHolder.DT.Clone();
            _newOldRows.Clear();
            ViewGridRows(visible, e.Node, BidDataHolder.SelectedElements);
            AllowCellValueChanged = false;
            dataGridView.DataSource = visible;
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.Visible = column.Name != BidDataHolder.ElementInfoColumnName && !BidDataHolder.HiddenColumns.Contains(column.Name);
                column.ReadOnly = BidDataHolder.ReadOnlyColumnsColumns.Contains(column.Name) || BidDataHolder.InfoColumns.Contains(column.Name);
            }

            SetGridMultiLanguage();
            ColorCells();
        }

        /// <summary>Adds to <paramref name="t"/> a copy of each row of <paramref name="node"/> and of its children.</summary>
        public virtual void ViewGridRows(DataTable t, TreeNode node, List<ElementInfoCS> viewOnlyElements)
        {
            foreach (TreeNode child in node.Nodes)
            {
                ViewGridRows(t, child, viewOnlyElements);
            }

            if (TreeRows == null || !TreeRows.TryGetValue(node, out List<DataRow> rows))
            {
                return;
            }

            foreach (DataRow row in rows.Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached))
            {
                if (viewOnlyElements != null && viewOnlyElements.Count > 0 && CheckIfRowShouldBeOmmited(row, viewOnlyElements))
                {
                    continue;
                }

                DataRow copy = t.NewRow();
                copy.ItemArray = row.ItemArray;
                _newOldRows.Add(copy, row);
                t.Rows.Add(copy);
            }
        }

        /// <summary>True when the row's element is not among <paramref name="viewOnlyElements"/>.</summary>
        protected virtual bool CheckIfRowShouldBeOmmited(DataRow row, List<ElementInfoCS> viewOnlyElements) =>
            !viewOnlyElements.Contains(BidDataUtils.GetElementInfoFromDataGridRow(row));

        /// <summary>Column headers: the localized text of each column name.</summary>
        public virtual void SetGridMultiLanguage()
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.HeaderText = Ac.Mui.Localization.GetString(column.Name, column.Name);
            }
        }

        /// <summary>Read-only cells grey.</summary>
        public virtual void ColorCells()
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.DefaultCellStyle.BackColor = column.ReadOnly ? SystemColors.Control : SystemColors.Window;
            }
        }

        protected virtual void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = dataGridView.Columns[e.ColumnIndex].ReadOnly;
            AllowCellValueChanged = !e.Cancel;
        }

        protected virtual void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
        }

        protected virtual void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>Writes a value the user entered back to the table row the grid row copies.</summary>
        protected virtual void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (AllowCellValueChanged && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                DataGridViewRow row = dataGridView.Rows[e.RowIndex];
                BidDataUtils.UpdateValueInDataTableAndTreeRowsCollection(BidDataHolder.DT, row, dataGridView.Columns[e.ColumnIndex].Name, row.Cells[e.ColumnIndex].Value, ref _newOldRows);
            }
        }

        /// <summary>Lets the user choose the grouping fields again and rebuilds the tree.</summary>
        public virtual void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            if (FormContentController.InvokeGroupingSelection((sender as Control)?.Text, null, false))
            {
                UpdateTree();
                AfterConfigure?.Invoke(sender, e);
            }
        }

        /// <summary>Opens a transaction on the grid's document (none when one is open already).</summary>
        protected void StartTransaction(string name)
        {
            if (DocumentHolder?.Transaction == null || !DocumentHolder.Transaction.HasStarted())
            {
                DocumentHolder?.StartTransaction(name);
            }
        }

        /// <summary>Commits the open transaction, or rolls it back with <paramref name="rollBack"/>; nothing when none is open.</summary>
        protected void EndTransaction(bool rollBack = false)
        {
            if (DocumentHolder?.Transaction != null && DocumentHolder.Transaction.HasStarted() && !DocumentHolder.Transaction.HasEnded())
            {
                if (rollBack)
                {
                    DocumentHolder.RollBackTransaction();
                }
                else
                {
                    DocumentHolder.CommitTransaction(false, true);
                }
            }
        }

        /// <summary>Adds to <paramref name="elements"/> the element of the grid row when it is one of the active document.</summary>
        protected void ExtractElementForDelete(ElementSet elements, DataGridViewRow row)
        {
            Element element = BidDataUtils.GetElementInfoFromDataGridRow(row)?.Element;
            if (element != null && element.IsValidObject && (DocumentHolder?.CurrentProjectDocument == null || element.Document == DocumentHolder.CurrentProjectDocument))
            {
                elements.Insert(element);
            }
        }

        /// <summary>Deletes <paramref name="elements"/> from their document (inside the open transaction).</summary>
        protected void DeleteElements(ElementSet elements)
        {
            foreach (Element element in elements.Cast<Element>().Where(e => e.IsValidObject).ToList())
            {
                element.Document.Delete(element.Id);
            }
        }

        public void menuItemChangeValue_Click(object sender, EventArgs e) => menuItemChangeValue_ClickTask(sender, e);

        /// <summary>Starts the edit of the current cell.</summary>
        public virtual void menuItemChangeValue_ClickTask(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell != null)
            {
                dataGridView.BeginEdit(true);
            }
        }

        public void menuItemSelectColumn_Click(object sender, EventArgs e)
        {
            foreach (int column in dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.ColumnIndex).Distinct().ToList())
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[column].Selected = true;
                }
            }
        }

        /// <summary>Shows only the rows whose value in the current cell's column equals the current cell's.</summary>
        public void menuItemFilterBySelectedData_Click(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell != null && dataGridView.DataSource is DataTable table)
            {
                string column = dataGridView.CurrentCell.OwningColumn.Name;
                string value = Convert.ToString(dataGridView.CurrentCell.Value);
                table.DefaultView.RowFilter = value.Length == 0
                    ? $"[{column}] IS NULL OR Convert([{column}], 'System.String') = ''"
                    : $"Convert([{column}], 'System.String') = '{value.Replace("'", "''")}'";
            }
        }

        /// <summary>Shows the distinct values of the current cell's column.</summary>
        public void menuItemDistinctValues_Click(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell != null)
            {
                int column = dataGridView.CurrentCell.ColumnIndex;
                var values = dataGridView.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).Distinct().OrderBy(v => v);
                MessageBox.Show(string.Join(Environment.NewLine, values), dataGridView.Columns[column].HeaderText);
            }
        }

        public void menuItemRemoveFilter_Click(object sender, EventArgs e)
        {
            if (dataGridView.DataSource is DataTable table)
            {
                table.DefaultView.RowFilter = string.Empty;
            }
        }

        /// <summary>Sorts by the current cell's column, ascending, or descending when it is already sorted ascending.</summary>
        public void menuItemSort_Click(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell != null)
            {
                DataGridViewColumn column = dataGridView.CurrentCell.OwningColumn;
                bool ascending = dataGridView.SortedColumn != column || dataGridView.SortOrder != SortOrder.Ascending;
                dataGridView.Sort(column, ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
            }
        }

        public void menuItemCopyToClipboard_Click(object sender, EventArgs e)
        {
            DataObject content = dataGridView.GetClipboardContent();
            if (content != null)
            {
                Clipboard.SetDataObject(content);
            }
        }
    }

    /// <summary>
    /// How the tree of a grid control is sorted, and its filter and selected node kept over a rebuild of the tree:
    /// collected before it and set again after it.
    /// </summary>
    public class FilterAndSortControl
    {
        private readonly UcBidData _bidData;
        private string _rowFilter;
        private string _nodePath;

        public FilterAndSortControl(UcBidData bidData)
        {
            _bidData = bidData;
        }

        /// <summary>Sort the table by the grouping fields before the tree is filled.</summary>
        public bool SortTreeView { get; set; } = true;

        public void CollectUiData() => _rowFilter = (_bidData.dataGridView.DataSource as System.Data.DataTable)?.DefaultView.RowFilter;

        public void SetUiData()
        {
            if (!string.IsNullOrEmpty(_rowFilter) && _bidData.dataGridView.DataSource is System.Data.DataTable table)
            {
                try
                {
                    table.DefaultView.RowFilter = _rowFilter;
                }
                catch (Exception)
                {
                }
            }
        }

        public void TemporaryStoreVisibleElements() => _nodePath = _bidData.treeView.SelectedNode?.FullPath;

        public void TemporaryRestoreSeenElements()
        {
            TreeNode node = Find(_bidData.treeView.Nodes, _nodePath);
            if (node != null)
            {
                _bidData.treeView.SelectedNode = node;
            }
        }

        private static TreeNode Find(TreeNodeCollection nodes, string path)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.FullPath == path) return node;
                TreeNode found = Find(node.Nodes, path);
                if (found != null) return found;
            }

            return null;
        }
    }
}
