using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.ElementUtils
{
    public static class SelectionUtils
    {
        /// <summary>Empties the selection of the document.</summary>
        public static void ClearSelection(UIDocument uiDocument) => uiDocument?.Selection.SetElementIds(new List<ElementId>());

        /// <summary>The selected elements that <paramref name="selectionFilter"/> allows (all when it is null).</summary>
        public static List<Element> GetElementsFromSelection(UIDocument uiDocument, Autodesk.Revit.UI.Selection.ISelectionFilter selectionFilter) =>
            GetElementsFromSelection(uiDocument, null, selectionFilter == null ? null : (Func<Element, bool>)selectionFilter.AllowElement);

        /// <summary>
        /// The selected elements whose category is one of <paramref name="categoryIds"/> (all when it is null or empty)
        /// and that pass <paramref name="filter"/>, when one is given.
        /// </summary>
        public static List<Element> GetElementsFromSelection(UIDocument uiDocument, List<long> categoryIds, Func<Element, bool> filter = null)
        {
            if (uiDocument == null)
            {
                return new List<Element>();
            }

            var categories = new HashSet<long>(categoryIds ?? new List<long>());
            return uiDocument.Selection.GetElementIds()
                .Select(id => uiDocument.Document.GetElement(id))
                .Where(e => e != null && (categories.Count == 0 || e.Category != null && categories.Contains(e.Category.Id.Value)))
                .Where(e => filter == null || filter(e))
                .ToList();
        }
    }
}
