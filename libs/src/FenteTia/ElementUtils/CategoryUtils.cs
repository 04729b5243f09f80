using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public static class CategoryUtils
    {
        /// <summary>The categories of <paramref name="elements"/>, each once, in the order first met.</summary>
        public static List<Category> ExtractAvailableCategoriesFromElements(this IEnumerable<Element> elements) =>
            (elements ?? Enumerable.Empty<Element>()).Where(e => e?.Category != null)
                .GroupBy(e => e.Category.Id.Value).Select(g => g.First().Category).ToList();
    }
}
