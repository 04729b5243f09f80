using Autodesk.Revit.DB;
using FenteTia.Common.Filtering.Interfaces;

namespace FenteTia.BimCore.Filtering.ElementFilters
{
    /// <summary>Passes the elements of the categories given by id.</summary>
    public class ElementsCategoryFilter : IFilter<Element>
    {
        private readonly HashSet<long> _categoryIds;

        public ElementsCategoryFilter(IEnumerable<long> categoryIds)
        {
            _categoryIds = new HashSet<long>(categoryIds ?? Enumerable.Empty<long>());
        }

        public bool Belongs(Element item) => item?.Category != null && _categoryIds.Contains(item.Category.Id.Value);
    }

    /// <summary>Passes the items that pass every filter of <see cref="Filters"/> (all items when there is none).</summary>
    public class CompositeElementAndFilter<T> : IFilter<T>
    {
        public List<IFilter<T>> Filters { get; } = new List<IFilter<T>>();

        public bool Belongs(T item) => Filters.All(f => f.Belongs(item));
    }
}
