using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.Revit.Extentions.Common.EventHandlers
{
    /// <summary>Selection handlers of the grids that list elements.</summary>
    public static class DataGridViewSelectionChangedEvents
    {
        /// <summary>
        /// Selection change in the grid of <see cref="LoggerByDataTable"/>: the elements of the selected rows are
        /// selected and shown in their document. Rows without an element are skipped.
        /// </summary>
        public static void LoggerDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (!(sender is DataGridView grid))
            {
                return;
            }

            var idsByDocument = new Dictionary<Document, List<ElementId>>();
            foreach (DataGridViewRow gridRow in grid.SelectedRows)
            {
                if (!(gridRow.DataBoundItem is DataRowView rowView))
                {
                    continue;
                }

                Document document = LoggerByDataTable.GetDocument(rowView.Row);
                if (document == null || !(rowView.Row["ElementId"] is long id) || id < 0)
                {
                    continue;
                }

                var elementId = new ElementId(id);
                if (document.GetElement(elementId) == null)
                {
                    continue;
                }

                if (!idsByDocument.TryGetValue(document, out List<ElementId> ids))
                {
                    idsByDocument[document] = ids = new List<ElementId>();
                }

                ids.Add(elementId);
            }

            foreach (KeyValuePair<Document, List<ElementId>> pair in idsByDocument)
            {
                var uiDocument = new UIDocument(pair.Key);
                uiDocument.Selection.SetElementIds(pair.Value);
                uiDocument.ShowElements(pair.Value);
            }
        }
    }
}
