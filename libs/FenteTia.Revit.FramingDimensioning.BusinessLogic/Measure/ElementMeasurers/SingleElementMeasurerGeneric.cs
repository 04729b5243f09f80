/*
 * Measures one Revit element by a single stored rule and returns what ElementMeasurerGeneric
 * produces. Each call builds a new ElementMeasurerGeneric from the document container's UiDoc.
 * When a view is stored, the measurer is scoped to it. The rule's dimension type is resolved
 * through the repository and assigned before the measurement runs.
 */
namespace FenteTia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    using System.Collections.Generic;

    using Autodesk.Revit.DB;

    using FenteTia.Common.ValueProviders.Implementations;
    using FenteTia.ElementExtentions;
    using FenteTia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
    using FenteTia.Revit.FramingDimensioning.DataAccess.Repositories;

    public class SingleElementMeasurerGeneric : IElementMeasurer<Element>
    {
        #region Fields

        private DocumentContainer _docH;
        private ElementMeasureRule _measurementRule;
        private DimensionTypesRepository _dimensionTypeProvider;
        /// <summary>
        /// Optional; when null, the measurer is built without a view provider and null is passed on
        /// to MeasureElement.
        /// </summary>
        private View _view;

        #endregion

        #region C-tors

        public SingleElementMeasurerGeneric(
            DocumentContainer docH, 
            ElementMeasureRule rule,
            DimensionTypesRepository dimensionTypeProvider,
            View view)
        {
            _docH = docH;
            _measurementRule = rule;
            _dimensionTypeProvider = dimensionTypeProvider;
            _view = view;
        }

        #endregion

        #region IElementMeasurer implementation

        public IEnumerable<Dimension> Measure(Element item)
        {
            // Stays null for a null item, so callers get null rather than an empty sequence.
            IList<Dimension> dimensions = null;

            if (item != null)
            {
                ElementMeasurerGeneric elMeasurer = null;

                if (_view != null)
                {
                    // A new measurer is built on every call, so the dimension type set below
                    // applies only to this item.
                    elMeasurer = new ElementMeasurerGeneric(
                         _docH.UiDoc,
                         new QuickProvider<View>(_view));
                }
                else
                {
                    elMeasurer = new ElementMeasurerGeneric(
                        _docH.UiDoc);
                }

                // The type is looked up through the repository by the Id of the rule's dimension
                // type rather than used directly, and it is assigned before MeasureElement is
                // called.
                elMeasurer.Dimensioner.DimensionType = _dimensionTypeProvider.GetDimensionType(
                    _measurementRule.DimensionType.Id);

                dimensions = elMeasurer.MeasureElement(item, _measurementRule, _view);
            }

            return dimensions;
        }

        #endregion
    }
}
