using System.Windows.Controls;
using System.Windows.Input;

namespace FenteTia.Common.ExtensionMethods
{
    /// <summary>Helpers of WPF data grids.</summary>
    public static class DataGridExtensions
    {
        /// <summary>
        /// For a letter or digit key, selects the next row (after the selected one, wrapping round) whose text in the
        /// first column starts with that character, and scrolls it into view; other keys change nothing.
        /// </summary>
        public static void SelectRowByKeyPress(this DataGrid dataGrid, Key key)
        {
            string name = key >= Key.D0 && key <= Key.D9 ? ((char)('0' + (key - Key.D0))).ToString()
                : key >= Key.NumPad0 && key <= Key.NumPad9 ? ((char)('0' + (key - Key.NumPad0))).ToString()
                : key >= Key.A && key <= Key.Z ? key.ToString() : null;
            List<object> items = dataGrid.Items.Cast<object>().ToList();
            if (name == null || items.Count == 0)
            {
                return;
            }

            string path = dataGrid.Columns.FirstOrDefault()?.SortMemberPath;
            int start = items.IndexOf(dataGrid.SelectedItem);
            for (int i = 1; i <= items.Count; i++)
            {
                object item = items[(start + i) % items.Count];
                object value = string.IsNullOrEmpty(path) ? item : item?.GetType().GetProperty(path)?.GetValue(item);
                if (value?.ToString().StartsWith(name, StringComparison.OrdinalIgnoreCase) == true)
                {
                    dataGrid.SelectedItem = item;
                    dataGrid.ScrollIntoView(item);
                    return;
                }
            }
        }
    }
}
