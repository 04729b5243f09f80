/*
 * Builds the same pair tree as the cutting-element controller, but with the host element in front.
 * The only override is AddTreeLeave, which takes the grouping levels from the host row and lists
 * the host element before the cutting element. The rest of the build, from UpdateTree through the
 * status and grouping helpers to the TreeRows bookkeeping, is inherited unchanged.
 */
using System.Data;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Revit.Extentions.Utilities;
using System.Windows.Forms;

namespace FenteTia.CutOpening.Structural.Forms.Controllers
{
    public class TreeViewControllerOpeningsByHostElement: TreeViewControllerOpeningsByCuttingElement
    {
       
        public TreeViewControllerOpeningsByHostElement(UcBidData bidData) :base(bidData)
        {
        }

        /// <summary>
        /// The ElementPair and its status still come from the cutting row, not the host row.
        /// </summary>
        protected override void AddTreeLeave(TreeNode rootNode, DataRow cuttingRow, DataRow hostRow)
        {
            try
            {
                ElementInfoCS eInfo = cuttingRow.GetElementInfoFromDataGridRow(null, false);
                if (eInfo == null || (eInfo != null && eInfo.AdditionalData == null))
                {
                    eInfo = cuttingRow.GetElementInfoFromDataGridRow(null, false);
                }
                if (eInfo != null && eInfo.AdditionalData != null && eInfo.AdditionalData is ElementPair)
                {
                    TreeNode node = rootNode;
                    ElementPair ePair = eInfo.AdditionalData as ElementPair;
                    // Unlike the base class, no extra node is added for a pair's session state, so
                    // every pair has exactly one status level.
                    node = GetOrCreateStatusNode(node, ePair.PairStateType);
                    // Grouping values are read from the host row, so the group fields are looked
                    // up in the host element's columns.
                    node = AddOrCreateGroupingLeaves(node, hostRow);
                    string caption = string.Empty;
                    switch (WorkingWith)
                    {
                        case WorkWithCategoryType.Openings:
                            caption = ePair.PairStateType == ElementChangeType.Add ? GlobalParametersOpenings.TreeViewElementNewOpening : GlobalParametersOpenings.TreeViewElementOpening;
                            break;
                        case WorkWithCategoryType.Dampers:
                            caption = ePair.PairStateType == ElementChangeType.Add ? GlobalParametersOpenings.TreeViewElementNewDamper : GlobalParametersOpenings.TreeViewElementDamper;
                            break;
                        default:
                            caption = ePair.PairStateType == ElementChangeType.Add ? GlobalParametersOpenings.TreeViewElementNewOpening : GlobalParametersOpenings.TreeViewElementOpening;
                            break;
                    }
                    TreeNode openingNode = node.Nodes.Add(caption);
                    
                    // The host element goes first and the cutting element second, so each opening
                    // node lists its children in the reverse of the base order.
                    AddInterferenceElementNode(openingNode, hostRow);
                    AddInterferenceElementNode(openingNode, cuttingRow);
                }
            }
            catch
            {

            }
        }
    }
}
