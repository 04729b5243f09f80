using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Common
{
    /// <summary>
    /// A log of messages about elements, kept as a table (message, element id, unique id, category) and shown in a
    /// grid where the user can pick the rows' elements.
    /// </summary>
    public static class LoggerByDataTable
    {
        private static DataTable _table;

        /// <summary>The document of the element of each logged row.</summary>
        private static readonly Dictionary<DataRow, Document> RowDocuments = new Dictionary<DataRow, Document>();

        private static DataTable Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new DataTable("Log");
                    _table.Columns.Add("Message", typeof(string));
                    _table.Columns.Add("ElementId", typeof(long));
                    _table.Columns.Add("UniqueId", typeof(string));
                    _table.Columns.Add("Category", typeof(string));
                }

                return _table;
            }
        }

        /// <summary>The rows logged so far.</summary>
        public static DataTable Entries => Table;

        public static void WriteLine(string message, Element element)
        {
            DataRow row = Table.Rows.Add(message, element?.Id.Value ?? -1L, element?.UniqueId ?? string.Empty, element?.Category?.Name ?? string.Empty);
            if (element?.Document != null)
            {
                RowDocuments[row] = element.Document;
            }
            System.Diagnostics.Trace.WriteLine(message);
        }

        /// <summary>The document of the element logged in <paramref name="row"/>; null for a row without an element.</summary>
        public static Document GetDocument(DataRow row) =>
            row != null && RowDocuments.TryGetValue(row, out Document document) ? document : null;

        public static bool HasEntries() => _table != null && _table.Rows.Count > 0;

        /// <summary>Forgets the logged rows.</summary>
        public static void Dispose()
        {
            _table?.Dispose();
            _table = null;
            RowDocuments.Clear();
        }

        /// <summary>
        /// Shows the log in a grid titled <paramref name="title"/>, when something was logged; <paramref name="selectionChanged"/>
        /// handles row picks.
        /// </summary>
        public static void ShowLoggerWithElementSelection(string title, EventHandler selectionChanged)
        {
            if (!HasEntries())
            {
                return;
            }

            using (var form = new Form { Text = title, Width = 800, Height = 400 })
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = Table, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
                if (selectionChanged != null)
                {
                    grid.SelectionChanged += selectionChanged;
                }

                form.Controls.Add(grid);
                form.ShowDialog();
            }
        }
    }
}
