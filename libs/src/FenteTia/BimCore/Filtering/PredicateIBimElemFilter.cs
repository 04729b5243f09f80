using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.Filtering.Interfaces;

namespace FenteTia.BimCore.Filtering
{
    /// <summary>
    /// Passes the elements whose model element the predicate accepts; an item without a model element passes only
    /// when <c>passWithoutElement</c> is set.
    /// </summary>
    public class PredicateIBimElemFilter : IFilter<IBimElement>
    {
        private readonly Predicate<Element> _predicate;
        private readonly bool _passWithoutElement;

        public PredicateIBimElemFilter(Predicate<Element> predicate, bool passWithoutElement)
        {
            _predicate = predicate;
            _passWithoutElement = passWithoutElement;
        }

        public bool Belongs(IBimElement item) => item?.E == null ? _passWithoutElement : _predicate(item.E);
    }
}
