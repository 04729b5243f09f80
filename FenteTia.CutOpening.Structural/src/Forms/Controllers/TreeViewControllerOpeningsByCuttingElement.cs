/*
 * Builds the WinForms tree shown beside the data grid, with one branch per element pair found in
 * the data table, each pair joining a cutting element row and a host element row that share a pair
 * guid. UpdateTree resets TreeRows and the tree, adds a root node, and then for each distinct pair
 * guid finds the two rows and hands them to AddTreeLeave. AddTreeLeave reads the ElementPair from
 * the cutting row and goes down through GetOrCreateStatusNode and AddOrCreateGroupingLeaves. It
 * then adds an opening node holding one child per element, and AddInterferenceElementNode records
 * each child against its row in TreeRows. GroupFields is refreshed by UpdateTree before any leaves
 * are built, and WorkingWith decides whether captions speak of openings or dampers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.BIDGUI.Interfaces;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Revit.Extentions.Common.Controls.Modify3;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using System.Windows.Forms;

namespace FenteTia.CutOpening.Structural.Forms.Controllers;

public class TreeViewControllerOpeningsByCuttingElement : IBidDataTreeViewController
{
    private UcBidData _bidData;

    public WorkWithCategoryType WorkingWith;

    public UcBidData BidData { get => _bidData; set => _bidData = value; }
    public TreeViewControllerOpeningsByCuttingElement(UcBidData bidData)
    {
        _bidData = bidData;
    }

    public void UpdateTree()
    {
        //Здесь обновляется наше TreeView 
        //используем для этого созданный DataGrid
        if (_bidData.TreeRows != null)
        {
            // TreeRows is keyed by TreeNode, so entries for the nodes cleared below are dropped
            // before the tree is rebuilt.
            _bidData.TreeRows.Clear();
        }
        else
        {
            _bidData.TreeRows = new Dictionary<TreeNode, List<DataRow>>();
        }

        BidData.treeView.Nodes.Clear();
        if (BidData.BidDataHolder != null && BidData.BidDataHolder.DT != null && BidData.BidDataHolder.DT.Rows.Count > 0)
        {
            // Painting stays suspended until EndUpdate, after all pairs have been added.
            BidData.treeView.BeginUpdate();
            // AddOrCreateLeavesByDataRow reads GroupFields for every pair, so they must be taken
            // from the form here, before the loop.
            BidData.GroupFields = BidData.FormContentController.GetSelectedGroupFields();
            TreeNode rootNode = null;
            // The root caption is chosen in this order: an explicit TreeViewRootName, then the
            // project information name if it is not blank, then a localized fallback caption.
            if (string.IsNullOrEmpty(BidData.TreeViewRootName))
            {
                if (!string.IsNullOrWhiteSpace(BidData.BidDataHolder.DocumentHolder.ProjectInformationName))
                {
                    rootNode = BidData.treeView.Nodes.Add(BidData.BidDataHolder.DocumentHolder.ProjectInformationName);
                }
                else
                {
                    rootNode = BidData.treeView.Nodes.Add(CutOpeningMui.GetString("globalCaptionDocument"));
                }
            }
            else
            {
                rootNode = BidData.treeView.Nodes.Add(BidData.TreeViewRootName);
            }
            if (BidData.FilterAndSortControl.SortTreeView)
            {
                try
                {
                    // If building or applying the sort string throws, the view keeps its current
                    // order and the build goes on.
                    var sortString = DataSetUtilities.GetSortString4DataView(BidData.GroupFields);
                    BidData.BidDataHolder.DT.DefaultView.Sort = sortString;
                }
                catch
                {

                }
            }
            List<string>  pairs = BidData.BidDataHolder.DT.GetDistinctPairGuids();

            if (!pairs.IsNullOrEmpty())
            {
                foreach (var pairGuid in pairs)
                {
                    // Rows with the same pair guid form one pair; a guid with no matching rows
                    // adds nothing.
                    List<DataRow> rows = BidData.BidDataHolder.DT.FindRowsByColumnsAndValue(GlobalParametersOpenings.ColumnNamePairGuid, pairGuid);
                    if (!rows.IsNullOrEmpty())
                    {
                        // The cutting side may be a plain or a combined cutting element, and the
                        // host side must be a host element; a pair missing either row gets no
                        // branch.
                        DataRow rowCuttingElement = rows.GetInterferenceElementRow(new() { typeof(CuttingElement), typeof(CombinedCuttingElement)});
                        DataRow rowHostElement = rows.GetInterferenceElementRow(new() { typeof(HostElement) });
                        if (rowCuttingElement !=null && rowHostElement != null)
                        {
                            AddTreeLeave(rootNode, rowCuttingElement, rowHostElement);
                        }
                    }
                }
            }

            BidData.treeView.EndUpdate();

            // The root is expanded and selected only after EndUpdate, once all branches exist.
            rootNode.Expand();
            BidData.treeView.SelectedNode = rootNode;

            if (BidData.FilterAndSortControl.SortTreeView)
            {
                // The sort set above lasts only while the tree is built; an empty string clears
                // DefaultView's sort.
                BidData.BidDataHolder.DT.DefaultView.Sort = "";
            }
        }
        else
        {
            // With no table or no rows, the tree stays empty and the grid loses its data source.
            BidData.dataGridView.DataSource = null;
        }
    }

    /// <summary>
    /// Puts one pair under the root as status node, then grouping nodes taken from the cutting row,
    /// then an opening node holding the cutting element followed by the host element; the subclass
    /// overrides this to change the grouping row and order.
    /// </summary>
    protected virtual void AddTreeLeave(TreeNode rootNode, DataRow cuttingRow, DataRow hostRow)
    {
        try
        {
            ElementInfoCS eInfo = cuttingRow.GetElementInfoFromDataGridRow(null, false);
            if (eInfo == null || (eInfo != null && eInfo.AdditionalData == null))
            {
                eInfo = cuttingRow.GetElementInfoFromDataGridRow(null, false);
            }
            // A row whose element info carries no ElementPair adds no branch.
            if (eInfo != null && eInfo.AdditionalData != null && eInfo.AdditionalData is ElementPair)
            {
                TreeNode node = rootNode;
                ElementPair ePair = eInfo.AdditionalData as ElementPair;
                //если связь не найдена в обоих документах, нужен отдельный кусок на уровне выше
                if (ePair != null && ePair.PairStateTypeInSession == ElementChangeType.NotFoundInReadFile)
                {
                    // Pairs in this session state get an extra status level, and the node for
                    // PairStateType is nested under it.
                    node = GetOrCreateStatusNode(node, ePair.PairStateTypeInSession);
                }
                node = GetOrCreateStatusNode(node, ePair.PairStateType);
                node = AddOrCreateGroupingLeaves(node, cuttingRow);
                string caption = string.Empty;
                // Only Dampers gives damper captions, and every other value falls back to the
                // opening captions; a pair in the Add state gets the "new" variant.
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

                AddInterferenceElementNode(openingNode, cuttingRow);
                AddInterferenceElementNode(openingNode, hostRow);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Returns the child of parent whose TreeViewTag has the given ChangeType, creating and styling
    /// it on first use, so pairs with the same status share one node; children without a
    /// TreeViewTag are passed over.
    /// </summary>
    protected TreeNode GetOrCreateStatusNode(TreeNode parent, ElementChangeType pairStatus)
    {
        TreeNode resNode = null;

        foreach (TreeNode treeNode in parent.Nodes)
        {
            TreeViewTag tag = treeNode.Tag as TreeViewTag;
            if (tag != null && pairStatus == tag.ChangeType)
            {
                resNode = treeNode;
                break;
            }
        }
        if (resNode == null)
        {
            //не нашли существующую секцию для Открывания - создаем
            var style = pairStatus.GetTreeViewNodeStyle();
            string name = string.Empty;
            // The status caption comes from the damper wording only for Dampers and from the
            // general wording otherwise.
            switch (WorkingWith)
            {
                case WorkWithCategoryType.Openings:
                    name = pairStatus.GetName();
                    break;
                case WorkWithCategoryType.Dampers:
                    name = pairStatus.GetNameForDamper();
                    break;
                default:
                    name = pairStatus.GetName();
                    break;
            }

            resNode = parent.Nodes.Add(name);
            // The tag keeps the status so that later calls for the same status find this node in
            // the loop above.
            TreeViewTag tag = new TreeViewTag(pairStatus, name, style);
            resNode.Tag = tag;
            tag.ApplyStyleToNode(resNode);
        }

        if (resNode != null)
        {
            parent = resNode;
        }
        return parent;
    }

    protected TreeNode AddOrCreateGroupingLeaves(TreeNode parent, DataRow row)
    {
        if (parent != null)
        {
            parent = AddOrCreateLeavesByDataRow(row, parent);
            return parent;
        }
        return parent;
    }

    /// <summary>
    /// Goes down one level for each group field that is a column of the table, reusing a child
    /// whose tag holds an equal value or adding a new one; fields that are not columns add no
    /// level. For example, with fields Level and Mark, a row with Level "L1" and an empty Mark ends
    /// under L1 and then the empty-value node, and a later row with Level "L1" reuses the same L1
    /// node.
    /// </summary>
    protected TreeNode AddOrCreateLeavesByDataRow(DataRow row, TreeNode parent)
    {

        foreach (string field in BidData.GroupFields)
        {
            if (BidData.BidDataHolder.DT.Columns.Contains(field))
            {
                var fieldValue = row[field];
                TreeNode newParent = null;

                //Ищем уже созданный в дереве node 
                foreach (TreeNode treeNode in parent.Nodes)
                {
                    TreeViewTag tag = treeNode.Tag as TreeViewTag;

                    // Values are compared with object.Equals on the raw cell values, so "1" and 1
                    // would give separate nodes.
                    if (fieldValue.Equals(tag.FieldValue))
                    {
                        newParent = treeNode;
                        break;
                    }
                }

                if (newParent == null)
                {
                    //не нашли существующую секцию для поля - создаем
                    if (fieldValue == null || string.IsNullOrEmpty(fieldValue.ToString()))
                    {
                        newParent = parent.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                    }
                    else
                    {
                        newParent = parent.Nodes.Add(fieldValue.ToString());
                    }

                    // The raw value, not the caption, is stored, because that is what the lookup
                    // compares against.
                    newParent.Tag = new TreeViewTag(field, fieldValue);
                }

                parent = newParent;
            } 
        }

        return parent;
    }

    /// <summary>
    /// Adds a child captioned with the element's family and type, and maps that new node to its row
    /// in TreeRows.
    /// </summary>
    protected void AddInterferenceElementNode(TreeNode openingNode, DataRow row)
    {
        ElementInfoCS eInfo = row.GetElementInfoFromDataGridRow(null, false);

        TreeNode documentNode = openingNode.Nodes.Add(
           eInfo.Family_And_Type);

        if (!BidData.TreeRows.ContainsKey(documentNode))
        {
            BidData.TreeRows.Add(documentNode, new List<DataRow>());
        }

        BidData.TreeRows[documentNode].Add(row);
    }

}
