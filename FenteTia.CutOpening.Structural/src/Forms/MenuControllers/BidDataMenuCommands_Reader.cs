/*
 * The reader grid's context menu is built from seven editing, filtering, sorting and copying
 * items, each tied by its Name to a handler on the wrapped grid. CreateContextMenuItems fills the
 * item dictionary keyed by each item's Name, and AddCommandsToCommandManager registers one command
 * per key with the matching handler on BidData. HideCommands only tidies separators on whichever
 * strips exist. DefineStateForChangeValue then adjusts the change-value item for each selection,
 * widening the base rule for three specific columns.
 */
using FenteTia.BimTreeCore;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Forms.OpeningInterferenceReader;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Revit.Extentions.BIDGUI.CommandManager;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Wpf.Extensions;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FenteTia.CutOpening.Structural.Forms.MenuControllers
{
    /// <summary>
    /// Context-menu controller for the read-only reader grid. It offers only editing, filtering,
    /// sorting and copying, with no change-review or join commands.
    /// </summary>
    public class BidDataMenuCommands_Reader : BidDataCommandsController_Elements
    {
        /// <summary>
        /// No grid is passed to the base here, so this class supplies no BidData of its own;
        /// AddCommandsToCommandManager reads BidData for every handler it registers.
        /// </summary>
        public BidDataMenuCommands_Reader() { }
        /// <summary>
        /// Each handler is registered as a method group on BidData, so each command's delegate is
        /// bound to the grid instance that BidData holds at registration time.
        /// </summary>
        public BidDataMenuCommands_Reader(UcBidData bidData) : base(bidData) { }

        /// <summary>
        /// Command names must match the keys created in CreateContextMenuItems.
        /// </summary>
        public override void AddCommandsToCommandManager()
        {
            // Seven commands are registered here, one for each of the seven items created in
            // CreateContextMenuItems.
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemChangeValue, BidData.menuItemChangeValue_Click));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemSelectColumn, BidData.menuItemSelectColumn_Click));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemFilterBySelectedData, BidData.menuItemFilterBySelectedData_Click));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemDistinctValues, BidData.menuItemDistinctValues_Click));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemRemoveFilter, BidData.menuItemRemoveFilter_Click));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemSort, BidData.menuItemSort_Click));
            _commandManager.Commands.Add(new Command(GlobalConstants.menuItemCopyToClipboard, BidData.menuItemCopyToClipboard_Click));
        }

        public override void CreateContextMenuItems()
        {
            // A new dictionary replaces any items from an earlier call; Dictionary.Add throws on a
            // duplicate key, so every item name must be distinct.
            _contextMenuItems = new Dictionary<string, ToolStripItem>();

            // The item's Name becomes its dictionary key, so it must equal the command name
            // registered for menuItemChangeValue in AddCommandsToCommandManager.
            var menuItemChangeValue = CreateToolStripMenuItem(GlobalConstants.menuItemChangeValue, GlobalConstants.menuItemChangeValue, "", "");
            _contextMenuItems.Add(menuItemChangeValue.Name, menuItemChangeValue);

            var menuItemSelectColumn = CreateToolStripMenuItem(GlobalConstants.menuItemSelectColumn, GlobalConstants.menuItemSelectColumn, "", "");
            _contextMenuItems.Add(menuItemSelectColumn.Name, menuItemSelectColumn);

            var menuItemFilterBySelectedData = CreateToolStripMenuItem(GlobalConstants.menuItemFilterBySelectedData, GlobalConstants.menuItemFilterBySelectedData, "", "");
            _contextMenuItems.Add(menuItemFilterBySelectedData.Name, menuItemFilterBySelectedData);

            var menuItemDistinctValues = CreateToolStripMenuItem(GlobalConstants.menuItemDistinctValues, GlobalConstants.menuItemDistinctValues, "", "");
            _contextMenuItems.Add(menuItemDistinctValues.Name, menuItemDistinctValues);

            var menuItemRemoveFilter = CreateToolStripMenuItem(GlobalConstants.menuItemRemoveFilter, GlobalConstants.menuItemRemoveFilter, "", "");
            _contextMenuItems.Add(menuItemRemoveFilter.Name, menuItemRemoveFilter);

            var menuItemSort = CreateToolStripMenuItem(GlobalConstants.menuItemSort, GlobalConstants.menuItemSort, "", "");
            _contextMenuItems.Add(menuItemSort.Name, menuItemSort);

            var menuItemCopyToClipboard = CreateToolStripMenuItem(GlobalConstants.menuItemCopyToClipboard, GlobalConstants.menuItemCopyToClipboard, "", "");
            _contextMenuItems.Add(menuItemCopyToClipboard.Name, menuItemCopyToClipboard);
        }

        public override void HideCommands()
        {
            // The null and count checks skip a strip that was never created or has no items, so
            // HideRedundantSeparators only ever receives a non-empty collection.
            if (menuStrip is object && (object)((ToolStrip)menuStrip).Items is object && ((ToolStrip)menuStrip).Items.Count > 0)
            {
                HideRedundantSeparators(((ToolStrip)menuStrip).Items);
            }

            if ((object)contextMenuStrip is object && (object)((ToolStrip)contextMenuStrip).Items is object && ((ToolStrip)contextMenuStrip).Items.Count > 0)
            {
                HideRedundantSeparators(((ToolStrip)contextMenuStrip).Items);
            }
        }

        /// <summary>
        /// For a single cell in the shape or elevation-calculation columns, value change is allowed
        /// outright, skipping the base read-only check. All other selections use the base rule.
        /// </summary>
        public override void DefineStateForChangeValue(bool noReadOnlyCells, List<DataGridViewColumn> columns, List<DataGridViewRow> selectedRows)
        {
            // The empty catch swallows any exception, such as one raised by null columns or
            // selectedRows, and nothing further is set for the change-value item in that case.
            try
            {
                // Both counts must be exactly one. Multi-cell selections on these columns always
                // go through the base rule.
                if (columns.Count == 1 && selectedRows.Count == 1)
                {
                    // These literal names are compared against DataGridViewColumn.Name, so
                    // renaming a column silently drops its override.
                    if (columns[0].Name == "globalCaptionOpeningShape" || columns[0].Name == "globalElevationCalculationType" || columns[0].Name == "globalElevationCalculationPosition")
                    {
                        // The noReadOnlyCells flag is not consulted, so one cell in
                        // globalCaptionOpeningShape is editable through the menu even when it is
                        // read-only; selecting two rows in that same column falls back to the base
                        // rule.
                        EnableCommand(GlobalConstants.menuItemChangeValue, true);
                    }
                    else
                    {
                        // A single cell in any other column gets exactly the base decision, which
                        // uses noReadOnlyCells.
                        base.DefineStateForChangeValue(noReadOnlyCells, columns, selectedRows);
                    }
                }
                else
                {
                    // Reached for any multi-row or multi-column selection, for example two rows in
                    // globalElevationCalculationType.
                    base.DefineStateForChangeValue(noReadOnlyCells, columns, selectedRows);
                }
            }
            catch { }
        }
    }
}
