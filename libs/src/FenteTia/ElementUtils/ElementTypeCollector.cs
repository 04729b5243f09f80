using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public static class ElementTypeCollector
    {
        /// <summary>
        /// The types of host elements (walls, floors, roofs, ceilings) of <paramref name="document"/> and of the models
        /// linked in it: the types an opening or a damper may be placed in.
        /// </summary>
        public static List<Element> GetValidHostingElementTypesFromAllDocuments(Document document) =>
            DocumentUtils.GetAllDocuments(document)
                .SelectMany(d => new FilteredElementCollector(d).OfClass(typeof(HostObjAttributes)).Cast<Element>())
                .ToList();
    }

    public static class CategoryUtils
    {
        /// <summary>The categories of <paramref name="elements"/>, each once, in the order first met.</summary>
        public static List<Category> ExtractAvailableCategoriesFromElements(IEnumerable<Element> elements) =>
            (elements ?? Enumerable.Empty<Element>()).Where(e => e?.Category != null)
                .GroupBy(e => e.Category.Id.Value).Select(g => g.First().Category).ToList();
    }
}
