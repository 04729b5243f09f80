using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public static class CategoryUtils
    {
        /// <summary>The categories of <paramref name="elements"/>, each once, in order of first occurrence.</summary>
        public static List<Category> ExtractAvailableCategoriesFromElements(this List<Element> elements) =>
            (elements ?? new List<Element>()).Where(e => e?.Category != null).Select(e => e.Category).GroupBy(c => c.Id.Value).Select(g => g.First()).ToList();
    }
}
