namespace FenteTia.BimTreeCore
{
    /// <summary>
    /// Names of the grid and tree commands of the element grids; each is the command's key and the name of its menu
    /// items (and the key of its localized text); <see cref="menuItem_Separator"/> marks a separator in an order.
    /// </summary>
    public static class GlobalConstants
    {
        public const string menuItem_Separator = "menuItem_Separator";
        public const string menuItemChangeValue = "menuItemChangeValue";
        public const string menuItemSelectColumn = "menuItemSelectColumn";
        public const string menuItemFilterBySelectedData = "menuItemFilterBySelectedData";
        public const string menuItemDistinctValues = "menuItemDistinctValues";
        public const string menuItemRemoveFilter = "menuItemRemoveFilter";
        public const string menuItemSort = "menuItemSort";
        public const string menuItemCopyToClipboard = "menuItemCopyToClipboard";
        public const string menuItemDeleteRows = "menuItemDeleteRows";

        /// <summary>Order of the element grid's commands; with <paramref name="withDelete"/> the row delete comes last.</summary>
        public static List<string> GetMainElementContextMenuCommandsOrder(bool withDelete)
        {
            var order = new List<string>
            {
                menuItemChangeValue, menuItem_Separator, menuItemSelectColumn, menuItemFilterBySelectedData, menuItemDistinctValues,
                menuItemRemoveFilter, menuItemSort, menuItem_Separator, menuItemCopyToClipboard
            };
            if (withDelete)
            {
                order.Add(menuItemDeleteRows);
            }

            return order;
        }
    }
}
