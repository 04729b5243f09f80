/*
 * Adds a single "reverse sort" item to a bid data tree view's context menu and toggles the tree
 * between two grouping controllers, one built by host element and one by cutting element. After
 * AddReverseTreeMenuItemForTreeView, one of the AssignHandlersFor... methods binds the item to a
 * workflow: readers, insert/modify, structural openings or dampers. That method sets the check
 * mark from that workflow's persisted settings. Each click swaps the controller, rebuilds the
 * tree, flips the check mark and serializes the new Reversed flag, so the next session opens in
 * the same order. NodeSorter is a separate comparer that orders tree nodes by text.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Persistance;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;

namespace FenteTia.CutOpening.Structural.Forms.Controllers
{
    /// <summary>
    /// Owns the reverse-sort menu item for one UcBidData tree view, and writes each toggle to the
    /// persisted settings of whichever workflow its handler was assigned for.
    /// </summary>
    public class TreeViewContexMenu
    {
        public UcBidData bidData;

        /// <summary>
        /// Stays null until AddReverseTreeMenuItemForTreeView runs with a non-null bidData; every
        /// AssignHandlersFor... method silently does nothing while it is null.
        /// </summary>
        private ToolStripMenuItem menuItemReverseSort;

        public TreeViewContexMenu(UcBidData bidData)
        {
            this.bidData = bidData;
        }

        public void AddReverseTreeMenuItemForTreeView()
        {
            if (bidData != null)
            {
                menuItemReverseSort = new ToolStripMenuItem();

                menuItemReverseSort.Name = "menuItemReverseSort";
                menuItemReverseSort.Text = CutOpeningMui.GetString("globalCaptionReverseSort", "");

                // A new ContextMenuStrip replaces any menu the tree view already had, so this item
                // ends up as its only entry.
                bidData.treeView.ContextMenuStrip = new ContextMenuStrip();
                bidData.treeView.ContextMenuStrip.Items.Add(menuItemReverseSort);
            }
        }

        /// <summary>
        /// Each AssignHandlersFor... method adds one more Click handler to the same item. The
        /// method chosen decides which settings class the toggles are read from and saved to.
        /// </summary>
        public void AssignHandlersForReaderTreeView()
        {
            if (menuItemReverseSort != null)
            {
                menuItemReverseSort.Click += menuItemReverseSortReader_Click;
                menuItemReverseSort.Checked = ReadElementsLastTreeViewController.GetLastSettings().Reversed;
            }
        }

        public void AssignHandlersForInsertModifyTreeView()
        {
            if (menuItemReverseSort != null)
            {
                menuItemReverseSort.Click += menuItemReverseSortInsertModify_Click;
                menuItemReverseSort.Checked = InsertElementsLastTreeViewController.GetLastSettings().Reversed;
            }
        }

        public void AssignHandlersForStructuralOpeningsTreeView()
        {
            if (menuItemReverseSort != null)
            {
                menuItemReverseSort.Click += menuItemReverseSortStructuralOpenings_Click;
                menuItemReverseSort.Checked = InsertStructuralLastTreeViewController.GetLastSettings().Reversed;
            }
        }

        public void AssignHandlersForDampersTreeView()
        {
            if (menuItemReverseSort != null)
            {
                menuItemReverseSort.Click += menuItemReverseSortDampers_Click;
                menuItemReverseSort.Checked = InsertDampersLastTreeViewController.GetLastSettings().Reversed;
            }
        }

        private void menuItemReverseSortReader_Click(object sender, EventArgs e)
        {
            ReadElementsLastTreeViewController lastSettings = ReadElementsLastTreeViewController.GetLastSettings();

            // TreeViewControllerOpeningsByHostElement is assignable to
            // TreeViewControllerOpeningsByCuttingElement, as the dampers handler shows. The test
            // must therefore name the host variant, because a by-cutting test would also match
            // host controllers.
            if (bidData.ITreeViewController is TreeViewControllerOpeningsByHostElement)
            {
                bidData.ITreeViewController = new TreeViewControllerOpeningsByCuttingElement(bidData);
                // The controller is replaced before UpdateTree so that the rebuild uses the new
                // grouping. Reversed = true means grouping by host element.
                bidData.UpdateTree();
                lastSettings.Reversed = false;
                menuItemReverseSort.Checked = false;
            }
            else
            {
                bidData.ITreeViewController = new TreeViewControllerOpeningsByHostElement(bidData);
                bidData.UpdateTree();
                lastSettings.Reversed = true;
                menuItemReverseSort.Checked = true;
            }

            // Serializing after every click makes the chosen order the starting state next time
            // GetLastSettings is read.
            lastSettings.Serialize();
        }

        private void menuItemReverseSortInsertModify_Click(object sender, EventArgs e)
        {
            InsertElementsLastTreeViewController lastSettings = InsertElementsLastTreeViewController.GetLastSettings();

            if (bidData.ITreeViewController is TreeViewControllerOpeningsByHostElement)
            {
                bidData.ITreeViewController = new TreeViewControllerOpeningsByCuttingElement(bidData);
                bidData.UpdateTree();
                lastSettings.Reversed = false;
                menuItemReverseSort.Checked = false;
            }
            else
            {
                bidData.ITreeViewController = new TreeViewControllerOpeningsByHostElement(bidData);
                bidData.UpdateTree();
                lastSettings.Reversed = true;
                menuItemReverseSort.Checked = true;
            }

            lastSettings.Serialize();
        }

        private void menuItemReverseSortStructuralOpenings_Click(object sender, EventArgs e)
        {
            InsertStructuralLastTreeViewController lastSettings =
                InsertStructuralLastTreeViewController.GetLastSettings();

            if (bidData.ITreeViewController is TreeViewControllerOpeningsByHostElement)
            {
                bidData.ITreeViewController = new TreeViewControllerOpeningsByCuttingElement(bidData);
                bidData.UpdateTree();
                lastSettings.Reversed = false;
                menuItemReverseSort.Checked = false;
            }
            else
            {
                bidData.ITreeViewController = new TreeViewControllerOpeningsByHostElement(bidData);
                bidData.UpdateTree();
                lastSettings.Reversed = true;
                menuItemReverseSort.Checked = true;
            }

            lastSettings.Serialize();
        }

        private void menuItemReverseSortDampers_Click(object sender, EventArgs e)
        {
            var lastSettings =
                InsertDampersLastTreeViewController.GetLastSettings();

            // Declared as the by-cutting type so that either variant can be held, since the host
            // controller is assignable to it.
            TreeViewControllerOpeningsByCuttingElement newController = null;

            if (bidData.ITreeViewController is TreeViewControllerOpeningsByHostElement)
            {
                newController = new TreeViewControllerOpeningsByCuttingElement(bidData);

                lastSettings.Reversed = false;
                menuItemReverseSort.Checked = false;
            }
            else
            {
                newController = new TreeViewControllerOpeningsByHostElement(bidData);
                
                lastSettings.Reversed = true;
                menuItemReverseSort.Checked = true;
            }

            // Only this handler sets WorkingWith, and it does so before the controller is
            // installed and the tree rebuilt, so the damper tree keeps its category mode after
            // each toggle.
            newController.WorkingWith = Enums.WorkWithCategoryType.Dampers;
            bidData.ITreeViewController = newController;
            bidData.UpdateTree();

            lastSettings.Serialize();
        }
    }

    /// <summary>
    /// Orders tree nodes by their text, but treats two leaf nodes as equal. For example, leaves "B"
    /// and "A" compare as 0, while a parent "B" against leaf "A" returns a positive value from
    /// String.Compare.
    /// </summary>
    public class NodeSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            System.Windows.Forms.TreeNode nodeX = x as System.Windows.Forms.TreeNode;
            System.Windows.Forms.TreeNode nodeY = y as System.Windows.Forms.TreeNode;

            bool hasless1 = HasChildNodes(nodeX);
            bool hasless2 = HasChildNodes(nodeY);

            if (!hasless1 && !hasless2)
            {
                return 0;
            }
            else
            {
                return String.Compare(nodeX.Text, nodeY.Text);
            }
        }

        /// <summary>
        /// Reports false for a null node and also when reading Nodes throws, because the exception
        /// is swallowed.
        /// </summary>
        public bool HasChildNodes(System.Windows.Forms.TreeNode node)
        {

            try
            {
                if ((node != null) && (node.Nodes != null) && node.Nodes.Count > 0)
                {
                    return true;
                }
            }
            catch { }

            return false;
        }

    }
}
