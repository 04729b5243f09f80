using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using FenteTia.Common.Filtering.Interfaces;

namespace FenteTia.BimCore.Filtering.SelectionFilters
{
    /// <summary>A selection filter of the host that lets the user pick the elements an element filter passes.</summary>
    public class SelectionFilterWithIFilter : ISelectionFilter
    {
        private readonly IFilter<Element> _filter;

        public SelectionFilterWithIFilter(IFilter<Element> filter)
        {
            _filter = filter;
        }

        public bool AllowElement(Element elem) => _filter == null || _filter.Belongs(elem);

        public bool AllowReference(Reference reference, XYZ position) => false;
    }
}
