using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.ElementUtils
{
    /// <summary>Deleting elements and telling linked elements from the main model's.</summary>
    public static class DocumentUtils
    {
        /// <summary>
        /// Deletes the element from its own document; the ids of the elements deleted with it (itself and those that
        /// depend on it), empty when there is nothing to delete.
        /// </summary>
        public static ICollection<ElementId> DeleteElement(this Element element) =>
            element != null && element.IsValidObject ? element.Document.Delete(element.Id) : new List<ElementId>();

        /// <summary>Deletes the element from <paramref name="document"/>; false when it is not there.</summary>
        public static bool DeleteElement(this Document document, Element element) =>
            element != null && document != null && document.GetElement(element.Id) == element && document.Delete(element.Id).Count > 0;

        /// <summary>Deletes those of the elements that are in <paramref name="document"/>; the number deleted.</summary>
        /// <summary>Deletes the elements of the ids from the document; gives how many were deleted.</summary>
        public static int DeleteElements(this IEnumerable<ElementId> ids, Document document) =>
            DeleteElements(ids.Select(document.GetElement).Where(e => e != null).ToList(), document);

        public static int DeleteElements(this IEnumerable<Element> elements, Document document) =>
            (elements ?? Enumerable.Empty<Element>()).Count(e => DeleteElement(document, e));

        /// <summary>True when the element comes from another document than <paramref name="document"/>: from a link.</summary>
        public static bool IsElementLinked(Element element, Document document) => element != null && document != null && element.Document != document;

        public static bool IsElementLinked(Element element, UIDocument uiDocument) => IsElementLinked(element, uiDocument?.Document);

        /// <summary>The document and the loaded documents of its link instances.</summary>
        public static List<Document> GetAllDocuments(Document document)
        {
            var documents = new List<Document> { document };
            foreach (RevitLinkInstance link in new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>())
            {
                Document linked = link.GetLinkDocument();
                if (linked != null && !documents.Contains(linked))
                {
                    documents.Add(linked);
                }
            }

            return documents;
        }
    }
}
