using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public static class ElementFilterUtils
    {
        /// <summary>A category filter for each category.</summary>
        public static IList<ElementFilter> GetCategoryFilter(IEnumerable<BuiltInCategory> categories) =>
            categories.Select(c => (ElementFilter)new ElementCategoryFilter(c)).ToList();

        /// <summary>A category filter for each category id.</summary>
        public static IList<ElementFilter> GetCategoryFilter(IEnumerable<long> categoryIds) =>
            categoryIds.Select(c => (ElementFilter)new ElementCategoryFilter(new ElementId(c))).ToList();
    }
}
