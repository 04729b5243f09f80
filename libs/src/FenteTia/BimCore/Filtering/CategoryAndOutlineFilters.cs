using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.Filtering.Interfaces;

namespace FenteTia.BimCore.Filtering
{
    public static class CategoryAndOutlineFilters
    {
        /// <summary>One category filter per category (to be joined by a logical or).</summary>
        public static IList<ElementFilter> GetCategoriesFilters(this BuiltInCategory[] categories) =>
            categories.Select(c => (ElementFilter)new ElementCategoryFilter(c)).ToList();

        /// <summary>Passes the elements whose bounding box meets the outline or lies inside it.</summary>
        public static ElementFilter GetComplexBoundingBoxOutlineFilter(this Outline outline) =>
            new LogicalOrFilter(new List<ElementFilter> { new BoundingBoxIntersectsFilter(outline), new BoundingBoxIsInsideFilter(outline) });
    }
}

namespace FenteTia.BimCore.Filtering.ElementFilters
{
    /// <summary>Passes the main model's elements, and the linked ones among those given (the ones seen in a view).</summary>
    public class IBimElementsLinkedFilter : IFilter<IBimElement>
    {
        private readonly HashSet<string> _visible;

        public IBimElementsLinkedFilter(IEnumerable<IBimElement> visible) => _visible = new HashSet<string>(visible.Select(e => e.UID));

        public bool Belongs(IBimElement item) => item != null && (!item.IsLinkedElement || _visible.Contains(item.UID));
    }
}
