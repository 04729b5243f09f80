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
            Table.Rows.Add(message, element?.Id.Value ?? -1L, element?.UniqueId ?? string.Empty, element?.Category?.Name ?? string.Empty);
            System.Diagnostics.Trace.WriteLine(message);
        }

        public static bool HasEntries() => _table != null && _table.Rows.Count > 0;

        /// <summary>Forgets the logged rows.</summary>
        public static void Dispose()
        {
            _table?.Dispose();
            _table = null;
        }

        /// <summary>Shows the log in a grid titled <paramref name="title"/>; <paramref name="selectionChanged"/> handles row picks.</summary>
        public static void ShowLoggerWithElementSelection(string title, EventHandler selectionChanged)
        {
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
