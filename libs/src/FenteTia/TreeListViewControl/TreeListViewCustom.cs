using System.Windows.Controls;

namespace FenteTia.TreeListViewControl
{
    /// <summary>A tree whose items show as the rows of a list.</summary>
    public class TreeListViewCustom : TreeView
    {
        /// <summary>Made once before markup that uses the tree list view, so that its library is loaded.</summary>
        public class TextChangedBehavior
        {
        }
    }
}
