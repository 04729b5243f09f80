using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural
{
    /// <summary>
    /// Names of the grid and tree-view commands shared by the opening forms. Each name is both the command key of
    /// the command manager and the name of its menu item; <see cref="menuItem_Separator"/> marks a separator in a
    /// command order. The same names are kept by FenteTia.BimTreeCore.GlobalConstants for the library grids; this
    /// class is found first by the code of this add-in, whose namespace FenteTia also holds the namespace
    /// FenteTia.GlobalConstants.
    /// </summary>
    public static class GlobalConstants
    {
        public const string menuItem_Separator = "menuItem_Separator";
        public const string menuItemAgreeWithChanges4TreeView = "menuItemAgreeWithChanges4TreeView";
        public const string menuItemUndoChanges4TreeView = "menuItemUndoChanges4TreeView";
        public const string menuItemChangeValue = "menuItemChangeValue";
        public const string menuItemSelectColumn = "menuItemSelectColumn";
        public const string menuItemFilterBySelectedData = "menuItemFilterBySelectedData";
        public const string menuItemDistinctValues = "menuItemDistinctValues";
        public const string menuItemRemoveFilter = "menuItemRemoveFilter";
        public const string menuItemSort = "menuItemSort";
        public const string menuItemCopyToClipboard = "menuItemCopyToClipboard";
        public const string menuItemDeleteRows = "menuItemDeleteRows";

        /// <summary>
        /// Order of the commands on an element grid with its element view control; a new list on each call, so
        /// callers may change it.
        /// </summary>
        public static List<string> GetMainElementCommandsOrderWithElementViewControl()
        {
            return new List<string>
            {
                menuItemChangeValue,
                menuItem_Separator,
                menuItemSelectColumn,
                menuItemFilterBySelectedData,
                menuItemDistinctValues,
                menuItemRemoveFilter,
                menuItemSort,
                menuItem_Separator,
                menuItemCopyToClipboard,
                menuItemDeleteRows,
            };
        }
    }
}
