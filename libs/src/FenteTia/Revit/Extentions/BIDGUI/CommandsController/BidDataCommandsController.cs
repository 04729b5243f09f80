using System.Windows.Forms;
using FenteTia.Revit.Extentions.BIDGUI.CommandManager;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using Constants = FenteTia.BimTreeCore.GlobalConstants;

namespace FenteTia.Revit.Extentions.BIDGUI.CommandsController
{
    /// <summary>
    /// The commands of a grid control and their menus: the context menu of the grid and the menu strip above it
    /// hold items named after the commands, in a given order (<see cref="Constants.menuItem_Separator"/> gives a
    /// separator); each item runs its command. The base offers no command; see <see cref="BidDataCommandsController_Elements"/>.
    /// </summary>
    public class BidDataCommandsController
    {
        protected CommandManager.CommandManager _commandManager = new CommandManager.CommandManager();
        protected Dictionary<string, ToolStripItem> _contextMenuItems = new Dictionary<string, ToolStripItem>();
        protected Dictionary<string, ToolStripItem> _menuStripItems = new Dictionary<string, ToolStripItem>();

        public ContextMenuStrip contextMenuStrip;
        public MenuStrip menuStrip;

        public BidDataCommandsController()
        {
        }

        public BidDataCommandsController(UcBidData bidData)
        {
            BidData = bidData;
            if (bidData != null)
            {
                bidData.dataGridView.SelectionChanged += (s, e) => EnableCommandsWhichRequireElementFromActiveDocument(
                    bidData.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().ToList(),
                    bidData.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().ToList());
            }
        }

        public UcBidData BidData { get; set; }

        public List<Command> Commands => _commandManager.Commands;

        /// <summary>A menu item named <paramref name="menuItemName"/>, showing <paramref name="textMui"/> when given, else the localized text of <paramref name="text"/>.</summary>
        public static ToolStripMenuItem CreateToolStripMenuItem(string menuItemName, string text, string iconResourceName = "", string textMui = "")
        {
            return new ToolStripMenuItem(string.IsNullOrEmpty(textMui) ? Ac.Mui.Localization.GetString(text, text) : textMui) { Name = menuItemName };
        }

        /// <summary>The menu strip over the grid that the items are put in.</summary>
        public virtual void CreateSideMenuPlaceHolder()
        {
            menuStrip = new MenuStrip { Name = "menuStripCommands", Dock = DockStyle.Top };
            BidData?.panelGrid.Controls.Add(menuStrip);
        }

        public virtual void CreateContextMenu()
        {
            contextMenuStrip = new ContextMenuStrip();
            if (BidData != null)
            {
                BidData.dataGridView.ContextMenuStrip = contextMenuStrip;
            }
        }

        public void RegisterExecutors(List<CommandExecutor> executors) => _commandManager.Executors.AddRange(executors);

        public virtual void AddCommandsToCommandManager()
        {
        }

        public virtual void CreateContextMenuItems()
        {
            _contextMenuItems = new Dictionary<string, ToolStripItem>();
        }

        public void AssignMenuStripItemInstancesToCommandUiInstances()
        {
            foreach (KeyValuePair<string, ToolStripItem> item in _contextMenuItems)
            {
                _commandManager.Bind(item.Key, item.Value);
            }
        }

        public void InsertToolStripItemsToContextMenu(ContextMenuStrip strip, List<string> order) => InsertItems(strip.Items, _contextMenuItems, order);

        public void CreateMenuStripItemsFromContexMenuItems()
        {
            _menuStripItems = _contextMenuItems.ToDictionary(i => i.Key, i => (ToolStripItem)CreateToolStripMenuItem(i.Key, i.Key));
        }

        public void AssignMenuStripInstancesToCommandUiInstances()
        {
            foreach (KeyValuePair<string, ToolStripItem> item in _menuStripItems)
            {
                _commandManager.Bind(item.Key, item.Value);
            }
        }

        public void InsertMenuStripItemsToMenuStripControl(List<string> order)
        {
            if (menuStrip != null)
            {
                InsertItems(menuStrip.Items, _menuStripItems, order);
            }
        }

        public virtual void HideCommands()
        {
            if (menuStrip != null) HideRedundantSeparators(menuStrip.Items);
            if (contextMenuStrip != null) HideRedundantSeparators(contextMenuStrip.Items);
        }

        /// <summary>Hides the separators at the start, at the end and after another separator (counting visible items only).</summary>
        public static void HideRedundantSeparators(ToolStripItemCollection items)
        {
            ToolStripItem last = null;
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripSeparator)
                {
                    item.Visible = last != null && !(last is ToolStripSeparator);
                    if (item.Visible) last = item;
                }
                else if (item.Available)
                {
                    last = item;
                }
            }

            if (last is ToolStripSeparator)
            {
                last.Visible = false;
            }
        }

        public void EnableAllCommands(bool enable) => _commandManager.Commands.ForEach(c => c.Enabled = enable);

        public void EnableCommand(string name, bool enable)
        {
            Command command = _commandManager.GetCommand(name);
            if (command != null)
            {
                command.Enabled = enable;
            }
        }

        /// <summary>
        /// On a change of the grid's selection: row deletes need elements of the active document, the column
        /// commands a selection, value changes also cells that are not read-only (<see cref="DefineStateForChangeValue"/>).
        /// </summary>
        protected virtual void EnableCommandsWhichRequireElementFromActiveDocument(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            bool any = selectedRows != null && selectedRows.Count > 0;
            var doc = BidData?.DocumentHolder?.CurrentProjectDocument;
            bool own = any && selectedRows.All(r => Utils.BidDataUtils.GetElementInfoFromDataGridRow(r)?.Element is var e && e != null && (doc == null || e.Document == doc));
            EnableCommand(Constants.menuItemDeleteRows, own);
            foreach (string name in new[] { Constants.menuItemSelectColumn, Constants.menuItemFilterBySelectedData, Constants.menuItemDistinctValues, Constants.menuItemSort, Constants.menuItemCopyToClipboard })
            {
                EnableCommand(name, any);
            }

            DefineStateForChangeValue(own && selectedColumns != null && selectedColumns.All(c => !c.ReadOnly), selectedColumns ?? new List<DataGridViewColumn>(), selectedRows ?? new List<DataGridViewRow>());
        }

        /// <summary>Value changes are offered for a selection of the active document's elements with no read-only cell.</summary>
        public virtual void DefineStateForChangeValue(bool noReadOnlyCells, List<DataGridViewColumn> columns, List<DataGridViewRow> selectedRows)
        {
            EnableCommand(Constants.menuItemChangeValue, noReadOnlyCells && columns.Count > 0 && selectedRows.Count > 0);
        }

        private static void InsertItems(ToolStripItemCollection target, Dictionary<string, ToolStripItem> items, List<string> order)
        {
            foreach (string name in order ?? items.Keys.ToList())
            {
                if (name == Constants.menuItem_Separator)
                {
                    target.Add(new ToolStripSeparator());
                }
                else if (items.TryGetValue(name, out ToolStripItem item) && !target.Contains(item))
                {
                    target.Add(item);
                }
            }
        }
    }

    /// <summary>The commands of an element grid: change value, column selection, filters, distinct values, sort, copy.</summary>
    public class BidDataCommandsController_Elements : BidDataCommandsController
    {
        public BidDataCommandsController_Elements()
        {
        }

        public BidDataCommandsController_Elements(UcBidData bidData) : base(bidData)
        {
        }

        public override void AddCommandsToCommandManager()
        {
            _commandManager.Commands.Add(new Command(Constants.menuItemChangeValue, BidData.menuItemChangeValue_Click));
            _commandManager.Commands.Add(new Command(Constants.menuItemSelectColumn, BidData.menuItemSelectColumn_Click));
            _commandManager.Commands.Add(new Command(Constants.menuItemFilterBySelectedData, BidData.menuItemFilterBySelectedData_Click));
            _commandManager.Commands.Add(new Command(Constants.menuItemDistinctValues, BidData.menuItemDistinctValues_Click));
            _commandManager.Commands.Add(new Command(Constants.menuItemRemoveFilter, BidData.menuItemRemoveFilter_Click));
            _commandManager.Commands.Add(new Command(Constants.menuItemSort, BidData.menuItemSort_Click));
            _commandManager.Commands.Add(new Command(Constants.menuItemCopyToClipboard, BidData.menuItemCopyToClipboard_Click));
        }

        public override void CreateContextMenuItems()
        {
            _contextMenuItems = _commandManager.Commands.ToDictionary(c => c.Name, c => (ToolStripItem)CreateToolStripMenuItem(c.Name, c.Name));
        }
    }
}
