/*
 * Configures the bid-data grid menus of the damper insert/modify form, mirroring the opening
 * controller but adding a delete rows command. Command names from GlobalConstants are bound to
 * handlers, matching context menu items are built under the same names, and the selected rows
 * decide which commands are enabled. The form held in formInsertModifyOpenings is the shared state
 * behind bidDataDampers, the agree command and the delete command. It is unset after the
 * parameterless constructor, so it must be assigned before commands are added.
 */
using FenteTia.BimTreeCore;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Forms.DamperUI;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.BIDGUI.CommandManager;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace FenteTia.CutOpening.Structural.Forms.MenuControllers
{
    /// <summary>
    /// Klasa odpowiedzialna za przechowywanie zasobów osługi BiDData od niektórych opróżóni od strony UI
    /// </summary>
    public class BidDataMenuCommands_InserModifyDampers : BidDataCommandsController_Elements
    {
        /// <summary>
        /// Form in which dampers are inserted or modified
        /// </summary>
        public FormInsertModifyDampers formInsertModifyOpenings { get; set; }
        /// <summary>
        /// Bid data control of the form
        /// </summary>
        public UcBidDataDampers bidDataDampers
        {
            get
            {
                // Forwards to the form's bidData, so it throws a NullReferenceException while no
                // form is assigned.
                return formInsertModifyOpenings.bidData;
            }
            set
            {
                // Writes into the form, so later reads through this property or the form see the
                // same control.
                formInsertModifyOpenings.bidData = value;
            }
        }
        /// <summary>
        /// This constructor is required to work with ContextMenuStrip directly in the form
        /// </summary>
        public BidDataMenuCommands_InserModifyDampers() : base() { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formInsertModifyOpenings"></param>
        public BidDataMenuCommands_InserModifyDampers(FormInsertModifyDampers formInsertModifyOpenings) : base(formInsertModifyOpenings.bidData)
        {
            // The base constructor already received the form's bidData, so a null form fails
            // before this assignment. Keeping the form here allows the agree and delete handlers
            // to be reached when commands are added.
            this.formInsertModifyOpenings = formInsertModifyOpenings;
        }
        /// <summary>
        /// Add Commands To Bid Data Command Manager
        /// </summary>
        public override void AddCommandsToCommandManager()
        {
            // Agree runs the form's agree-and-proceed button handler, so the menu and the button
            // share one action.
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemAgreeWithChanges4TreeView, formInsertModifyOpenings.buttonAgreeAndProceed_Click));
            // Delete rows is the only command bound to the dampers control through bidDataDampers,
            // and it reads the form at registration time. Every other command uses a BidData
            // handler.
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemDeleteRows, bidDataDampers.menuItemDeleteOpeningRows_Click));
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemChangeValue, BidData.menuItemChangeValue_Click));
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemSelectColumn, BidData.menuItemSelectColumn_Click));
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemFilterBySelectedData, BidData.menuItemFilterBySelectedData_Click));
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemDistinctValues, BidData.menuItemDistinctValues_Click));
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemRemoveFilter, BidData.menuItemRemoveFilter_Click));
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemSort, BidData.menuItemSort_Click));
            _commandManager.Commands.Add(new FenteTia.Revit.Extentions.BIDGUI.CommandManager.Command(GlobalConstants.menuItemCopyToClipboard, BidData.menuItemCopyToClipboard_Click));
        }

        /// <summary>
        /// Create Bid Data Context Menu Items
        /// </summary>
        public override void CreateContextMenuItems()
        {
            // A new dictionary is created on each call, so earlier items are dropped rather than
            // duplicated. Adding two items with one name would make Dictionary.Add throw.
            _contextMenuItems = new Dictionary<string, ToolStripItem>();
            ToolStripMenuItem menuItemAgreeWithChanges4TreeView1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemAgreeWithChanges4TreeView, GlobalConstants.menuItemAgreeWithChanges4TreeView);
            _contextMenuItems.Add(menuItemAgreeWithChanges4TreeView1.Name, menuItemAgreeWithChanges4TreeView1);

            ToolStripMenuItem menuItemChangeValue1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemChangeValue, GlobalConstants.menuItemChangeValue);
            _contextMenuItems.Add(menuItemChangeValue1.Name, menuItemChangeValue1);

            // The key is the item's Name, built from the same constant as the delete rows command.
            // The order of items in this method therefore does not change which command a key
            // matches.
            ToolStripMenuItem menuItemDeleteRows1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemDeleteRows, GlobalConstants.menuItemDeleteRows);
            _contextMenuItems.Add(menuItemDeleteRows1.Name, menuItemDeleteRows1);

            ToolStripMenuItem menuItemSelectColumn1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemSelectColumn, GlobalConstants.menuItemSelectColumn);
            _contextMenuItems.Add(menuItemSelectColumn1.Name, menuItemSelectColumn1);

            ToolStripMenuItem menuItemFilterBySelectedData1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemFilterBySelectedData, GlobalConstants.menuItemFilterBySelectedData);
            _contextMenuItems.Add(menuItemFilterBySelectedData1.Name, menuItemFilterBySelectedData1);

            ToolStripMenuItem menuItemDistinctValues1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemDistinctValues, GlobalConstants.menuItemDistinctValues);
            _contextMenuItems.Add(menuItemDistinctValues1.Name, menuItemDistinctValues1);

            ToolStripMenuItem menuItemRemoveFilter1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemRemoveFilter, GlobalConstants.menuItemRemoveFilter);
            _contextMenuItems.Add(menuItemRemoveFilter1.Name, menuItemRemoveFilter1);

            ToolStripMenuItem menuItemSort1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemSort, GlobalConstants.menuItemSort);
            _contextMenuItems.Add(menuItemSort1.Name, menuItemSort1);
            // Copy to clipboard closes the list. Each of the nine items has a command of the same
            // name registered in AddCommandsToCommandManager.
            var menuItemCopyToClipboard1 = BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemCopyToClipboard, GlobalConstants.menuItemCopyToClipboard);
            _contextMenuItems.Add(menuItemCopyToClipboard1.Name, menuItemCopyToClipboard1);
        }

        /// <summary>
        /// Hide necessary commands
        /// </summary>
        public override void HideCommands()
        {
            // Separator handling runs only for strips that exist and contain items, so a missing
            // or empty strip is skipped.
            if (menuStrip != null && menuStrip.Items != null && menuStrip.Items.Count > 0) HideRedundantSeparators(menuStrip.Items);
            if (contextMenuStrip != null && contextMenuStrip.Items != null && contextMenuStrip.Items.Count > 0) HideRedundantSeparators(contextMenuStrip.Items);
        }

        /// <summary>
        /// Enable commands which require access to element from active document (for example it can be changing element values)
        /// </summary>
        /// <param name="selectedRows"></param>
        /// <param name="selectedColumns"></param>
        protected override void EnableCommandsWhichRequireElementFromActiveDocument(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            // The base call comes first, so the enabled states set below replace the base's choice
            // for agree and delete rows.
            base.EnableCommandsWhichRequireElementFromActiveDocument(selectedRows, selectedColumns);

            // An empty or null selection leaves both commands as the base call or an earlier call
            // left them.
            if (!CollectionUtils.IsNullOrEmpty(selectedRows))
            {
                // Each selected row is mapped to an element info. The branch below depends on
                // whether this yields any.
                var elementInfos = BidDataUtils.GetGridViewRowsElementInfos(selectedRows);
                if (!CollectionUtils.IsNullOrEmpty(elementInfos))
                {
                    // Null infos, elements and categories make an entry count as false instead of
                    // throwing. The test passes if any entry's category id equals -2000151.
                    var isElement = elementInfos.Any(x => x is not null && x.Element is not null && x.Element.Category is not null && x.Element.Category.Id.IntOrLong() == -2000151L);

                    EnableCommand(GlobalConstants.menuItemDeleteRows, isElement);
                    try
                    {
                        // The as cast yields null for AdditionalData of another type, and reading
                        // PairStateType on it then throws. For example, pairs in states Add and
                        // None give true, since Add differs from None.
                        bool b = elementInfos.Any(x => x is not null &&
                            x.AdditionalData is not null && (x.AdditionalData as FenteTia.CutOpening.Structural.Models.Pair.ElementPair).PairStateType != FenteTia.CutOpening.Structural.Enums.ElementChangeType.None);
                        // Agree is enabled only if some selected pair carries a change other than
                        // None.
                        EnableCommand(GlobalConstants.menuItemAgreeWithChanges4TreeView, b);

                        
                    }
                    catch
                    {
                        // Reached when the scan above throws before any pair matches, so an
                        // unexpected AdditionalData type leaves agree disabled.
                        EnableCommand(GlobalConstants.menuItemAgreeWithChanges4TreeView, false);
                    }
                }
                else
                {
                    // Selected rows that yield no element infos disable both delete rows and
                    // agree.
                    EnableCommand(GlobalConstants.menuItemDeleteRows, false);
                    EnableCommand(GlobalConstants.menuItemAgreeWithChanges4TreeView, false);
                }

            }
        }
    }
}
