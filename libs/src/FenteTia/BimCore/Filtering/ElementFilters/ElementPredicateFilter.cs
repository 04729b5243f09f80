using Autodesk.Revit.DB;
using FenteTia.Common.Filtering.Interfaces;

namespace FenteTia.BimCore.Filtering.ElementFilters
{
    /// <summary>Passes the elements for which the predicate holds.</summary>
    public class ElementPredicateFilter : IFilter<Element>
    {
        private readonly Predicate<Element> _predicate;

        public ElementPredicateFilter(Predicate<Element> predicate) => _predicate = predicate;

        public bool Belongs(Element item) => _predicate(item);
    }
}
