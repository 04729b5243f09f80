/*
 * Connects the structural-openings form to the shared grid command framework by registering
 * command handlers, building the matching context-menu items, and deciding which commands are
 * enabled for the current grid selection. Handlers come from three sources: the openings form
 * supplies insert/update, recheck, join and unjoin; the form's grid control supplies row deletion;
 * and the base grid control supplies the generic grid actions. Enabling reads each selected row's
 * element info and the ElementPair attached to it. The form must therefore be assigned before
 * commands are registered or evaluated.
 */
using FenteTia.Revit.Extentions.BIDGUI.CommandManager;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementExtentions;
using FenteTia.Revit.MenuBuilder;
using RevitAPIUI = Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Windows.Forms;
using RevitAPI = Autodesk.Revit.DB;
using System.Linq;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.Forms.StructuralOpenings;

namespace FenteTia.CutOpening.Structural.Forms.MenuControllers
{
    /// <summary>
    /// Extends the element-grid controller with opening-specific commands and selection rules that
    /// decide when join, unjoin, delete and insert/update are allowed.
    /// </summary>
    public class BidDataMenuCommands_StructuralOpenings : BidDataCommandsController_Elements
    {
        public FormStructuralOpenings formInsertModifyOpenings { get; set; }
        /// <summary>
        /// Forwards both get and set to the form's bidData, so it holds no state of its own and
        /// throws a null reference if formInsertModifyOpenings has not been assigned.
        /// </summary>
        public UcBidDataCO bidDataCO
        {
            get => formInsertModifyOpenings.bidData;
            set => formInsertModifyOpenings.bidData = value;
        }

        /// <summary>
        /// Leaves formInsertModifyOpenings null, so it must be set through the property before
        /// AddCommandsToCommandManager or bidDataCO is used.
        /// </summary>
        public BidDataMenuCommands_StructuralOpenings() : base() { }
        /// <summary>
        /// The base class receives the form's grid control cast to UcBidData, which makes the
        /// generic BidData handlers act on the same grid the form shows.
        /// </summary>
        public BidDataMenuCommands_StructuralOpenings(FormStructuralOpenings formInsertModifyOpenings) : base((UcBidData)formInsertModifyOpenings.bidData)
        {
            this.formInsertModifyOpenings = formInsertModifyOpenings;
        }
        /// <summary>
        /// Each command is keyed by the same constant that CreateContextMenuItems uses as the menu
        /// item name, which is how a menu item and its handler line up.
        /// </summary>
        public override void AddCommandsToCommandManager()
        {
            this._commandManager.Commands.Add(new Command(GlobalParametersOpenings.MenuItemInsertUpdate, new Command.ExecuteHandler(this.formInsertModifyOpenings.buttonProceed_Click)));
            _commandManager.Commands.Add(new Command(GlobalParametersOpenings.MenuItemRecheckChanges, new Command.ExecuteHandler(this.formInsertModifyOpenings.buttonRecheck_Click)));
            _commandManager.Commands.Add(new Command(GlobalParametersOpenings.MenuItemJoinOpenings, new Command.ExecuteHandler(this.formInsertModifyOpenings.JoinOpenings_Click)));
            _commandManager.Commands.Add(new Command(GlobalParametersOpenings.MenuItemUnjoinOpenings, new Command.ExecuteHandler(this.formInsertModifyOpenings.UnjointOpenings_Click)));
            // Row deletion uses the openings-specific handler on bidDataCO rather than a generic
            // base handler, unlike the entries that follow.
            _commandManager.Commands.Add(new Command(BimTreeCore.GlobalConstants.menuItemDeleteRows, new Command.ExecuteHandler(this.bidDataCO.menuItemDeleteStructuralOpeningRows_Click)));
            _commandManager.Commands.Add(new Command(BimTreeCore.GlobalConstants.menuItemChangeValue, new Command.ExecuteHandler(this.BidData.menuItemChangeValue_Click)));
            _commandManager.Commands.Add(new Command(BimTreeCore.GlobalConstants.menuItemSelectColumn, new Command.ExecuteHandler(this.BidData.menuItemSelectColumn_Click)));
            _commandManager.Commands.Add(new Command(BimTreeCore.GlobalConstants.menuItemFilterBySelectedData, new Command.ExecuteHandler(this.BidData.menuItemFilterBySelectedData_Click)));
            _commandManager.Commands.Add(new Command(BimTreeCore.GlobalConstants.menuItemDistinctValues, new Command.ExecuteHandler(this.BidData.menuItemDistinctValues_Click)));
            _commandManager.Commands.Add(new Command(BimTreeCore.GlobalConstants.menuItemRemoveFilter, new Command.ExecuteHandler(this.BidData.menuItemRemoveFilter_Click)));

            _commandManager.Commands.Add(new Command(BimTreeCore.GlobalConstants.menuItemSort, new Command.ExecuteHandler(this.BidData.menuItemSort_Click)));
            _commandManager.Commands.Add(new Command(BimTreeCore.GlobalConstants.menuItemCopyToClipboard, new Command.ExecuteHandler(this.BidData.menuItemCopyToClipboard_Click)));



        }
        public override void CreateContextMenuItems()
        {
            // The dictionary is rebuilt on each call, so earlier items are discarded.
            // Dictionary.Add throws on a repeated name, so every constant used here must be
            // distinct.
            _contextMenuItems = new Dictionary<string, ToolStripItem>();
            // Join and unjoin get localized text from CutOpeningMui and no icon, while
            // insert/update and recheck below get icon resource names and empty localized text.
            var menuItemJoinOpenings = BidDataCommandsController.CreateToolStripMenuItem(menuItemName: GlobalParametersOpenings.MenuItemJoinOpenings, text: GlobalParametersOpenings.MenuItemJoinOpenings, iconResourceName: "", textMui: CutOpeningMui.GetString(GlobalParametersOpenings.MenuItemJoinOpenings));
            _contextMenuItems.Add(menuItemJoinOpenings.Name, menuItemJoinOpenings);
            var menuItemUnjoinOpenings = BidDataCommandsController.CreateToolStripMenuItem(menuItemName: GlobalParametersOpenings.MenuItemUnjoinOpenings, text: GlobalParametersOpenings.MenuItemUnjoinOpenings, iconResourceName: "", textMui: CutOpeningMui.GetString(GlobalParametersOpenings.MenuItemUnjoinOpenings));
            _contextMenuItems.Add(menuItemUnjoinOpenings.Name, menuItemUnjoinOpenings);
            var menuItemProccessTree = BidDataCommandsController.CreateToolStripMenuItem(menuItemName: GlobalParametersOpenings.MenuItemInsertUpdate, text: GlobalParametersOpenings.MenuItemInsertUpdate, iconResourceName: "menuItemProccessTree", textMui: "");
            _contextMenuItems.Add(menuItemProccessTree.Name, menuItemProccessTree);
            var menuItemRefreshChanges = BidDataCommandsController.CreateToolStripMenuItem(menuItemName: GlobalParametersOpenings.MenuItemRecheckChanges, text: GlobalParametersOpenings.MenuItemRecheckChanges, iconResourceName: "menuItemRefreshChanges", textMui: "");
            _contextMenuItems.Add(menuItemRefreshChanges.Name, menuItemRefreshChanges);
            // The generic grid items pass empty strings for both the icon and the localized text.
            var menuItemChangeValue = BidDataCommandsController.CreateToolStripMenuItem(BimTreeCore.GlobalConstants.menuItemChangeValue, BimTreeCore.GlobalConstants.menuItemChangeValue, "", "");
            _contextMenuItems.Add(menuItemChangeValue.Name, menuItemChangeValue);
            var menuItemDeleteRows = BidDataCommandsController.CreateToolStripMenuItem(BimTreeCore.GlobalConstants.menuItemDeleteRows, BimTreeCore.GlobalConstants.menuItemDeleteRows, "", "");
            _contextMenuItems.Add(menuItemDeleteRows.Name, menuItemDeleteRows);
            var menuItemSelectColumn = BidDataCommandsController.CreateToolStripMenuItem(BimTreeCore.GlobalConstants.menuItemSelectColumn, BimTreeCore.GlobalConstants.menuItemSelectColumn, "", "");
            _contextMenuItems.Add(menuItemSelectColumn.Name, menuItemSelectColumn);
            var menuItemFilterBySelectedData = BidDataCommandsController.CreateToolStripMenuItem(BimTreeCore.GlobalConstants.menuItemFilterBySelectedData, BimTreeCore.GlobalConstants.menuItemFilterBySelectedData, "", "");
            _contextMenuItems.Add(menuItemFilterBySelectedData.Name, menuItemFilterBySelectedData);
            var menuItemDistinctValues = BidDataCommandsController.CreateToolStripMenuItem(BimTreeCore.GlobalConstants.menuItemDistinctValues, BimTreeCore.GlobalConstants.menuItemDistinctValues, "", "");
            _contextMenuItems.Add(menuItemDistinctValues.Name, menuItemDistinctValues);
            var menuItemRemoveFilter = BidDataCommandsController.CreateToolStripMenuItem(BimTreeCore.GlobalConstants.menuItemRemoveFilter, BimTreeCore.GlobalConstants.menuItemRemoveFilter, "", "");
            _contextMenuItems.Add(menuItemRemoveFilter.Name, menuItemRemoveFilter);
            var menuItemSort = BidDataCommandsController.CreateToolStripMenuItem(BimTreeCore.GlobalConstants.menuItemSort, BimTreeCore.GlobalConstants.menuItemSort, "", "");
            _contextMenuItems.Add(menuItemSort.Name, menuItemSort);
       
            var menuItemCopyToClipboard = BidDataCommandsController.CreateToolStripMenuItem(BimTreeCore.GlobalConstants.menuItemCopyToClipboard, BimTreeCore.GlobalConstants.menuItemCopyToClipboard, "", "");
            _contextMenuItems.Add(menuItemCopyToClipboard.Name, menuItemCopyToClipboard);
        }
        /// <summary>
        /// Only collapses redundant separators in the main and context menus and hides no command
        /// itself. A null or empty strip is skipped.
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
        /// <summary>
        /// Computes the enabled state of the opening commands from the selected rows, after the
        /// base class has set its own states.
        /// </summary>
        protected override void EnableCommandsWhichRequireElementFromActiveDocument(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            // The base call runs first, so the EnableCommand calls below override anything it set
            // for the same commands.
            base.EnableCommandsWhichRequireElementFromActiveDocument(selectedRows, selectedColumns);
            // With a null or empty selection none of the branches below run, so the opening
            // commands keep their previous state and only recheck is enabled at the end.
            if (!CollectionUtils.IsNullOrEmpty(selectedRows))
            {
                var gridViewRowsElementInfos = BidDataUtils.GetGridViewRowsElementInfos(selectedRows);
                if (!CollectionUtils.IsNullOrEmpty(gridViewRowsElementInfos))
                {
                    // Delete is enabled when at least one row has an element and an attached pair
                    // with a non-null oElement. For example, if one row has no pair and another
                    // has a full pair, delete is enabled.
                    bool enableDeletebtn = gridViewRowsElementInfos.Any(x => x != null && x.Element != null
                        && x.AdditionalData != null && (x.AdditionalData as ElementPair).oElement != null);
                   
                    EnableCommand(BimTreeCore.GlobalConstants.menuItemDeleteRows, enableDeletebtn);
                    bool enableJoinOpenings = false;
                    bool enableUnJoinOpenings = false;
                    try
                    {
                        // Insert/update is enabled when any selected pair carries a pending
                        // change, meaning its PairStateType is anything other than None.
                        bool enableOperation = gridViewRowsElementInfos.Any(x => x != null && x.AdditionalData != null 
                        && (x.AdditionalData as ElementPair).PairStateType != ElementChangeType.None);

                        EnableCommand(GlobalParametersOpenings.MenuItemInsertUpdate, enableOperation);

                        // Prunes the list in place, keeping only rows whose element category id
                        // equals one of the two listed ids. A row with a null element or category
                        // is dropped too, because the null-conditional chain yields null, which
                        // matches neither id.
                        gridViewRowsElementInfos.RemoveAll(x => x.Element?.Category?.Id.IntOrLong() != -2000014 && x.Element?.Category?.Id.IntOrLong() != -2000023);
                        if (!CollectionUtils.IsNullOrEmpty(gridViewRowsElementInfos))
                        {
                            // Keeps only rows whose pair has no pending change, so join and unjoin
                            // apply only to openings that are already in sync.
                            gridViewRowsElementInfos.RemoveAll(x => x.AdditionalData == null || (x.AdditionalData as ElementPair).PairStateType != ElementChangeType.None);
                            if (!CollectionUtils.IsNullOrEmptyIList(gridViewRowsElementInfos))
                            {
                                // Unjoin is offered as soon as any remaining opening is reported
                                // as joined by ElementPairUtils.
                                enableUnJoinOpenings = gridViewRowsElementInfos.Any(x => ElementPairUtils.IsOpeningJoined(x.AdditionalData as ElementPair));
                                // The first row's host UniqueId is the reference that every other
                                // row is compared against.
                                var hostGuid = (gridViewRowsElementInfos[0].AdditionalData as ElementPair).HostElement.oElement.UniqueId;
                                // Join requires at least two openings on the same host. For
                                // example, three rows on host A give true, two on A plus one on B
                                // give false, and a single row leaves join disabled.
                                if (gridViewRowsElementInfos.Count > 1 )
                                    enableJoinOpenings = gridViewRowsElementInfos.All(x => (x.AdditionalData as ElementPair).HostElement.oElement.UniqueId == hostGuid);
                            }
                        }

                    }
                    catch
                    {
                        // If any step in the try throws, insert/update is disabled, while join and
                        // unjoin keep whatever values were assigned before the throw.
                        EnableCommand(GlobalParametersOpenings.MenuItemInsertUpdate, false);

                    }
                    // Join and unjoin are set after the try/catch so that they are always written
                    // once the element info list is non-empty.
                    EnableCommand(GlobalParametersOpenings.MenuItemJoinOpenings, enableJoinOpenings);
                    EnableCommand(GlobalParametersOpenings.MenuItemUnjoinOpenings, enableUnJoinOpenings);
                }
                else
                {
                    // When no row yields element info, all four opening commands are disabled
                    // together.
                    EnableCommand(BimTreeCore.GlobalConstants.menuItemDeleteRows, false);
                    EnableCommand(GlobalParametersOpenings.MenuItemInsertUpdate, false);
                    EnableCommand(GlobalParametersOpenings.MenuItemJoinOpenings, false);
                    EnableCommand(GlobalParametersOpenings.MenuItemUnjoinOpenings, false);
                }
            }

            // Recheck is enabled whatever the selection, including none, so the user can always
            // refresh the comparison.
            EnableCommand(GlobalParametersOpenings.MenuItemRecheckChanges, true);

        }
    }
}
