/*
 * Wires seven grid actions of the BID data control (change value, select column, filter by
 * selected data, distinct values, remove filter, sort and copy to clipboard) into a commands
 * controller. AddCommandsToCommandManager binds each GlobalConstants key to the matching click
 * handler on BidData. CreateContextMenuItems builds one tool-strip item per key, using the same
 * key as item name and dictionary key, so a command and its menu entry share one identifier.
 * HideCommands then tidies separators in whichever menus exist.
 */
using System.Collections.Generic;
using FenteTia.Revit.Extentions.BIDGUI.CommandManager;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using System.Windows.Forms;
using FenteTia.BimTreeCore;
using FenteTia.Revit.Extentions.BIDGUI.Interfaces;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.Forms.MenuControllers
{
    public class BidDataMenuCommands_DampersConfiguration : BidDataCommandsController_Elements
    {
        public BidDataMenuCommands_DampersConfiguration()
            : base()
        {
        }

        /// <summary>
        /// Hands the grid control to the base controller; the handlers registered below are all
        /// taken from BidData.
        /// </summary>
        public BidDataMenuCommands_DampersConfiguration(UcBidData bidData)
            : base(bidData)
        { }

        /// <summary>
        /// Commands are appended in this order, so the list order follows these calls; each key
        /// must match the name given to its context-menu item below.
        /// </summary>
        public override void AddCommandsToCommandManager()
        {
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemChangeValue, BidData.menuItemChangeValue_Click, null));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemSelectColumn, BidData.menuItemSelectColumn_Click, null));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemFilterBySelectedData, BidData.menuItemFilterBySelectedData_Click, null));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemDistinctValues, BidData.menuItemDistinctValues_Click, null));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemRemoveFilter, BidData.menuItemRemoveFilter_Click, null));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemSort, BidData.menuItemSort_Click, null));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemCopyToClipboard, BidData.menuItemCopyToClipboard_Click, null));
        }

        public override void CreateContextMenuItems()
        {
            // A fresh dictionary on every call keeps a repeated call from throwing on
            // Dictionary.Add with an already present key.
            _contextMenuItems = new Dictionary<string, ToolStripItem>();

            // The first two arguments are both the command key, and Name becomes the dictionary
            // key, so a lookup by command key finds this item.
            var toolStripMenuItemChangeValue = CreateToolStripMenuItem(GlobalConstants.menuItemChangeValue, GlobalConstants.menuItemChangeValue, "", "" );
            _contextMenuItems.Add(toolStripMenuItemChangeValue.Name, toolStripMenuItemChangeValue);

            var toolStripMenuItemSelectColumn = CreateToolStripMenuItem(GlobalConstants.menuItemSelectColumn, GlobalConstants.menuItemSelectColumn, "", "" );
            _contextMenuItems.Add(toolStripMenuItemSelectColumn.Name, toolStripMenuItemSelectColumn);

            var toolStripMenuItemFilterBySelectedData = CreateToolStripMenuItem(GlobalConstants.menuItemFilterBySelectedData, GlobalConstants.menuItemFilterBySelectedData, "", "");
            _contextMenuItems.Add(toolStripMenuItemFilterBySelectedData.Name, toolStripMenuItemFilterBySelectedData);

            var toolStripMenuItemDistinctValues = CreateToolStripMenuItem(GlobalConstants.menuItemDistinctValues, GlobalConstants.menuItemDistinctValues, "", "");
            _contextMenuItems.Add(toolStripMenuItemDistinctValues.Name, toolStripMenuItemDistinctValues);

            var toolStripMenuItemRemoveFilter = CreateToolStripMenuItem(GlobalConstants.menuItemRemoveFilter, GlobalConstants.menuItemRemoveFilter, "", "");
            _contextMenuItems.Add(toolStripMenuItemRemoveFilter.Name, toolStripMenuItemRemoveFilter);

            var toolStripMenuItemSort = CreateToolStripMenuItem(GlobalConstants.menuItemSort, GlobalConstants.menuItemSort, "", "");
            _contextMenuItems.Add(toolStripMenuItemSort.Name, toolStripMenuItemSort);

            var toolStripMenuItemCopyToClipboard = CreateToolStripMenuItem(GlobalConstants.menuItemCopyToClipboard, GlobalConstants.menuItemCopyToClipboard, "", "");
            _contextMenuItems.Add(toolStripMenuItemCopyToClipboard.Name, toolStripMenuItemCopyToClipboard);
        }

        /// <summary>
        /// Either strip may be absent or empty; separators are only processed for a strip that
        /// exists and holds at least one item.
        /// </summary>
        public override void HideCommands()
        {
            if (menuStrip != null && menuStrip.Items != null && menuStrip.Items.Count > 0)
            {
                HideRedundantSeparators(menuStrip.Items);
            }

            if (contextMenuStrip != null && contextMenuStrip.Items != null && contextMenuStrip.Items.Count > 0)
            {
                HideRedundantSeparators(contextMenuStrip.Items);
            }
        }
    }
}
