/*
 * Connects the opening-revision form's grid to a command manager and a context menu, then switches
 * those commands on or off to match the rows the user has selected. AddCommandsToCommandManager
 * maps each menu key to a handler on the form, on its bid data control or on the base BidData.
 * CreateContextMenuItems builds ToolStrip items keyed by the same names. When the selection
 * changes, EnableCommandsWhichRequireElementFromActiveDocument reads the element infos of the
 * selected rows and their ElementPair data to decide whether delete, agree, undo, join and unjoin
 * apply. The form must be set before bidDataCO or any registration is used, because both read
 * through it.
 */
using FenteTia.BimTreeCore;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Forms.OpeningInterferenceReader;
using FenteTia.CutOpening.Structural.Models.Pair;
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
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace FenteTia.CutOpening.Structural.Forms.MenuControllers
{
	/// <summary>
	/// Menu controller for the revision view: it routes opening-specific commands to the form and
	/// generic grid commands to the base bid data handlers.
	/// </summary>
	public class BidDataMenuCommands_MepRevision : BidDataCommandsController_Elements
	{
		/// <summary>
		/// Owning form whose click handlers serve as command targets; it stays null after the
		/// parameterless constructor.
		/// </summary>
		public FormInsertModifyOpenings formInsertModifyOpenings { get; set; }

		/// <summary>
		/// Passes reads and writes straight through to the form's bidData, so every access throws
		/// NullReferenceException while formInsertModifyOpenings is null.
		/// </summary>
		public UcBidDataCO bidDataCO
		{
			get
			{
				return formInsertModifyOpenings.bidData;
			}
			set
			{
				formInsertModifyOpenings.bidData = value;
			}
		}

		/// <summary>
		/// Leaves the form unset, so AddCommandsToCommandManager and bidDataCO fail until
		/// formInsertModifyOpenings is assigned.
		/// </summary>
		public BidDataMenuCommands_MepRevision() { }
		/// <summary>
		/// Gives the form's current bidData to the base constructor, then stores the form; a null
		/// form throws before anything is stored.
		/// </summary>
		public BidDataMenuCommands_MepRevision(FormInsertModifyOpenings formInsertModifyOpenings) : base(formInsertModifyOpenings.bidData)
		{
			this.formInsertModifyOpenings = formInsertModifyOpenings;
		}

		public override void AddCommandsToCommandManager()
		{
			// The agree, undo, join and unjoin commands go to handlers on the form itself.
			_commandManager.Commands.Add(new Command(GlobalConstants.menuItemAgreeWithChanges4TreeView, formInsertModifyOpenings.buttonAgreeAndProceed_Click));
			_commandManager.Commands.Add(new Command(GlobalConstants.menuItemUndoChanges4TreeView, formInsertModifyOpenings.buttonUndoAndProceed_Click));
			_commandManager.Commands.Add(new Command(GlobalParametersOpenings.MenuItemJoinOpenings, formInsertModifyOpenings.JoinOpenings_Click));
			_commandManager.Commands.Add(new Command(GlobalParametersOpenings.MenuItemUnjoinOpenings, formInsertModifyOpenings.UnjointOpenings_Click));

			// Row deletion goes to the opening-specific bid data control; the remaining commands
			// use the base BidData handlers.
			_commandManager.Commands.Add(new Command(GlobalConstants.menuItemDeleteRows, bidDataCO.menuItemDeleteOpeningRows_Click));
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
			// Starts a fresh dictionary on each call, dropping earlier items; keys are item names,
			// so adding the same name twice would throw ArgumentException.
			_contextMenuItems = new Dictionary<string, ToolStripItem>();
			// Only the join and unjoin items pass a localized CutOpeningMui string as their last
			// argument; every other item passes empty strings.
			var joinMenuItem = CreateToolStripMenuItem(GlobalParametersOpenings.MenuItemJoinOpenings, GlobalParametersOpenings.MenuItemJoinOpenings, "", CutOpeningMui.GetString(GlobalParametersOpenings.MenuItemJoinOpenings));
			_contextMenuItems.Add(joinMenuItem.Name, joinMenuItem);
			var unjionMenuItem = CreateToolStripMenuItem(GlobalParametersOpenings.MenuItemUnjoinOpenings, GlobalParametersOpenings.MenuItemUnjoinOpenings, "", CutOpeningMui.GetString(GlobalParametersOpenings.MenuItemUnjoinOpenings));
			_contextMenuItems.Add(unjionMenuItem.Name, unjionMenuItem);

			var menuItemAgreeWithChanges4TreeView = CreateToolStripMenuItem(GlobalConstants.menuItemAgreeWithChanges4TreeView, GlobalConstants.menuItemAgreeWithChanges4TreeView, "", "");
			_contextMenuItems.Add(menuItemAgreeWithChanges4TreeView.Name, menuItemAgreeWithChanges4TreeView);

			var menuItemUndoChanges4TreeView = CreateToolStripMenuItem(GlobalConstants.menuItemUndoChanges4TreeView, GlobalConstants.menuItemUndoChanges4TreeView, "", "");
			_contextMenuItems.Add(menuItemUndoChanges4TreeView.Name, menuItemUndoChanges4TreeView);

			var menuItemChangeValue = CreateToolStripMenuItem(GlobalConstants.menuItemChangeValue, GlobalConstants.menuItemChangeValue, "", "");
			_contextMenuItems.Add(menuItemChangeValue.Name, menuItemChangeValue);

			var menuItemDeleteRows = CreateToolStripMenuItem(GlobalConstants.menuItemDeleteRows, GlobalConstants.menuItemDeleteRows, "", "");
			_contextMenuItems.Add(menuItemDeleteRows.Name, menuItemDeleteRows);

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
			// Each strip must be non-null and have at least one item before its redundant
			// separators are hidden; only separators are touched here.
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
		/// Runs the base enabling first, then overrides the opening-specific commands based on the
		/// selected rows and their ElementPair data.
		/// </summary>
		protected override void EnableCommandsWhichRequireElementFromActiveDocument(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
		{
			base.EnableCommandsWhichRequireElementFromActiveDocument(selectedRows, selectedColumns);

			// With no selected rows, none of the commands below is changed, so they keep their
			// earlier state.
			if (!CollectionUtils.IsNullOrEmpty(selectedRows))
			{
				var elementInfos = BidDataUtils.GetGridViewRowsElementInfos(selectedRows);
				if (!CollectionUtils.IsNullOrEmpty(elementInfos))
				{
					// Delete is enabled only when at least one selected element is in the Generic
					// Model category.
					var containsOpenings = elementInfos.Any(x => x is object && x.Element is object && x.Element.Category is object && x.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_GenericModel);
					EnableCommand(GlobalConstants.menuItemDeleteRows, containsOpenings);

					try
					{
						// If AdditionalData is not an ElementPair, the as-cast gives null and
						// PairStateType throws; the catch then disables both agree and undo.
						var containsNotNone = elementInfos.Any(x => x is object && x.AdditionalData is object && ((x.AdditionalData as ElementPair).PairStateType != ElementChangeType.None));
						EnableCommand(GlobalConstants.menuItemAgreeWithChanges4TreeView, containsNotNone);//block for apply to state None

						// Undo also excludes Add pairs and requires IsUndoAvailable, so a
						// selection made up only of added pairs keeps undo disabled.
						containsNotNone = elementInfos.Any(x => x is object && x.AdditionalData is object && ((x.AdditionalData as ElementPair).PairStateType != ElementChangeType.None && (x.AdditionalData as ElementPair).PairStateType != ElementChangeType.Add && (x.AdditionalData as ElementPair).PairStateType.IsUndoAvailable()));
						EnableCommand(GlobalConstants.menuItemUndoChanges4TreeView, containsNotNone);//block for apply to state None
					}
					catch
					{
						EnableCommand(GlobalConstants.menuItemAgreeWithChanges4TreeView, false);
						EnableCommand(GlobalConstants.menuItemUndoChanges4TreeView, false);
					}


					// Collects the pair guids of the selected rows, so that every cutting row
					// linked to those pairs is gathered, including rows that were not selected.
					var selectedPairGuids = selectedRows.GetDistinctPairGuids(); //collect linked pair from elementInfos (column GlobalConstants.ChangeColumnNameTmpPair)

					//get elementInfos of treeView
					//collect cutting each open element
					var rowsOfTreeViewCollected = bidDataCO.CollectCuttingElementRowsByPairGuids(selectedPairGuids);
					// Builds the element infos of the gathered rows; the join and unjoin checks
					// below use these infos, not the selection alone.
					var elementInfosOfTreeView = rowsOfTreeViewCollected.GetGridViewRowsElementInfos();
					// Both flags start false, so an empty list or any exception in the try leaves
					// join and unjoin disabled.
					bool allTreeviewOpeningsAreJoined = false;
					bool allTreeviewOpeningsHasTheSameHostElements = false;
					try
					{
						#region remove instanses which are not a part of the reader
						// Keeps only Generic Model openings that have pair data; an element with a
						// null Category throws here and is handled by the empty catch.
						elementInfosOfTreeView.RemoveAll(x => x.Element is null
															|| x.AdditionalData is not object
															|| !(x.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_GenericModel)
														);
						#endregion

						if (!CollectionUtils.IsNullOrEmpty(elementInfosOfTreeView))
						{
							// Unjoin becomes available as soon as at least one remaining opening
							// is joined.
							allTreeviewOpeningsAreJoined = elementInfosOfTreeView.Any(x => ElementPairUtils.IsOpeningJoined(x.AdditionalData as ElementPair));

							// The host UniqueId of the first opening is the reference that every
							// other opening is compared with.
							string hostGuid = (elementInfosOfTreeView[0].AdditionalData as ElementPair).HostElement.oElement.UniqueId;
							// A single opening never qualifies for joining; for example, two
							// openings in the same wall give true, while one opening leaves the
							// flag false.
							if (elementInfosOfTreeView.Count > 1)
							{
								allTreeviewOpeningsHasTheSameHostElements = elementInfosOfTreeView.All(x => (x.AdditionalData as ElementPair).HostElement.oElement.UniqueId == hostGuid);
							}
						}
					}
					catch { }

					// Join requires at least two openings that all share one host element.
					EnableCommand(GlobalParametersOpenings.MenuItemJoinOpenings, allTreeviewOpeningsHasTheSameHostElements);

					EnableCommand(GlobalParametersOpenings.MenuItemUnjoinOpenings, allTreeviewOpeningsAreJoined);
				}
				else
				{
					// Rows were selected but none gave element infos, so all five opening commands
					// are disabled.
					EnableCommand(GlobalConstants.menuItemDeleteRows, false);
					EnableCommand(GlobalConstants.menuItemAgreeWithChanges4TreeView, false);
					EnableCommand(GlobalConstants.menuItemUndoChanges4TreeView, false);

					EnableCommand(GlobalParametersOpenings.MenuItemJoinOpenings, false);
					EnableCommand(GlobalParametersOpenings.MenuItemUnjoinOpenings, false);
				}

			}
		}
	}

}
