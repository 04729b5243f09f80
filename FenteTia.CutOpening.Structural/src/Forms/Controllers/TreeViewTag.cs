/*
 * Tags attached to the pair tree's nodes, either for a grouping node, which holds a field name and
 * value through the base constructor, or for a status node, which holds an ElementChangeType, a
 * caption and a display style. GetOrCreateStatusNode finds status nodes by ChangeType and
 * AddOrCreateLeavesByDataRow finds grouping nodes by field value. ApplyStyleToNode copies the
 * style onto a node that is already in a tree.
 */
using System.Drawing;
using System.Windows.Forms;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.Revit.Extentions.Common.Controls;
using FenteTia.Revit.Extentions.Common.Controls.Modify3;
using BidBrowserTreeViewTag = FenteTia.Revit.Extentions.Common.Controls.BidBrowserTreeViewTag;

   namespace FenteTia.CutOpening.Structural.Forms.Controllers;

public class TreeViewTag : BidBrowserTreeViewTag
{
    public ElementChangeType ChangeType;
    /// <summary>
    /// Each tag starts with its own default style; the constructors below set its text color or
    /// replace it.
    /// </summary>
    public TreeViewNodeStyle Style = new TreeViewNodeStyle();


    public TreeViewTag()
    {

    }

    public TreeViewTag(string fieldName, object fieldValue, string caption = null)
        : base(fieldName, fieldValue, caption)
    {
        //этот тэг соответвует строке из DataGrid
    }

    /// <summary>
    /// Without an explicit color or style, status captions are drawn in black.
    /// </summary>
    public TreeViewTag(ElementChangeType changeType, string caption = null)
    {
        //этот тэг соответвует дереву элементов открывания
        ChangeType = changeType;
        Caption = caption;
        Style.TextColor = Color.Black;
    }

    public TreeViewTag(ElementChangeType changeType, string caption, Color color)
    {
        //этот тэг соответвует дереву элементов открывания
        ChangeType = changeType;
        Caption = caption;
        Style.TextColor = color;
    }

    public TreeViewTag(ElementChangeType changeType, string caption, TreeViewNodeStyle nodeStyle)
    {
        //этот тэг соответвует дереву элементов открывания
        ChangeType = changeType;
        Caption = caption;
        Style = nodeStyle;
    }

    /// <summary>
    /// Sets the node's text color and, when needed, a bold font derived from the tree's font. Any
    /// error is caught, and the color set before it is kept.
    /// </summary>
    public void ApplyStyleToNode(TreeNode node)
    {
        if (node != null)
        {
            try
            {
                node.ForeColor = this.Style.TextColor;
                // A node is bold when its style asks for it or its status is None.
                if (Style.Bold || ChangeType == ElementChangeType.None)
                {
                    // node.TreeView must be set, which holds in GetOrCreateStatusNode because it
                    // adds the node before styling it.
                    node.NodeFont = new Font(node.TreeView.Font, FontStyle.Bold);
                    node.Text = node.Text;
                }
            }
            catch 
            {

            }
           
        }
    }
}
