using System.Data;
using System.Windows.Forms;

namespace FenteTia.Utilities.Extensions
{
    public static class DataRowExtensions
    {
        /// <summary>The row's value of <paramref name="columnName"/> as <typeparamref name="T"/>; default when it is missing, empty or of another type.</summary>
        public static T GetRowValue<T>(this DataRow row, string columnName) =>
            row != null && row.Table.Columns.Contains(columnName) ? Convert<T>(row[columnName]) : default;

        /// <summary>The grid row's value of <paramref name="columnName"/> as <typeparamref name="T"/>; default when it is missing, empty or of another type.</summary>
        public static T GetRowValue<T>(this DataGridViewRow row, string columnName) =>
            row?.DataGridView != null && row.DataGridView.Columns.Contains(columnName) ? Convert<T>(row.Cells[columnName].Value) : default;

        private static T Convert<T>(object value)
        {
            if (value is T t) return t;
            if (value == null || value == DBNull.Value) return default;
            if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
            try
            {
                return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default;
            }
        }
    }
}
