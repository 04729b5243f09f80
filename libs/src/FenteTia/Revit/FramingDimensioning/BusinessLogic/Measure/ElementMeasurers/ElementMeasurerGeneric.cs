using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Geometry.Extensions;
using FenteTia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace FenteTia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>Measures elements of a kind.</summary>
    public interface IElementMeasurer<in T>
    {
        IEnumerable<Dimension> Measure(T item);
    }

    /// <summary>Places dimensions of its dimension type.</summary>
    public class Dimensioner
    {
        public DimensionType DimensionType { get; set; }

        public Dimension Dimension(View view, Line line, ReferenceArray references) =>
            view.Document.Create.NewDimension(view, line, references, DimensionType);
    }

    /// <summary>
    /// Measures the length of an element along its location line (a hosted instance's along its host's, as an opening's
    /// width along its wall), between the two faces that close its ends, in the view given, else the provided view,
    /// else the active one.
    /// </summary>
    public class ElementMeasurerGeneric
    {
        private readonly UIDocument _uiDoc;
        private readonly IProvider<View> _viewProvider;

        public ElementMeasurerGeneric(UIDocument uiDoc, IProvider<View> viewProvider = null)
        {
            _uiDoc = uiDoc;
            _viewProvider = viewProvider;
        }

        public Dimensioner Dimensioner { get; } = new Dimensioner();

        /// <summary>The dimension placed; none for an element without a location line or without two end faces.</summary>
        public IList<Dimension> MeasureElement(Element element, ElementMeasureRule rule, View view)
        {
            var dimensions = new List<Dimension>();
            view ??= _viewProvider?.Provide() ?? _uiDoc.ActiveView;
            if (!((element.Location as LocationCurve ?? (element as FamilyInstance)?.Host?.Location as LocationCurve)?.Curve is Line line))
            {
                return dimensions;
            }

            List<PlanarFace> ends = element.GetSolids().GetFaces().OfType<PlanarFace>()
                .Where(f => Math.Abs(Math.Abs(f.FaceNormal.DotProduct(line.Direction)) - 1) < 1e-6)
                .OrderBy(f => f.Origin.DotProduct(line.Direction)).ToList();
            if (ends.Count >= 2)
            {
                dimensions.Add(Dimensioner.Dimension(view, line, new ReferenceArray { ends.First().Reference, ends.Last().Reference }));
            }

            return dimensions;
        }
    }
}
