/*
 * Decides whether the opening for a pair is round or rectangular. The cached provider wraps
 * ElementShapeByCuttingElementProvider, which reads stored shape data for imported-model elements
 * and asks GlobalParametersOpenings for every other element. ElementShapeByOpeningProvider looks
 * at the opening element instead of the cutting element. All three share one interface, so any of
 * them can be used where an ElementPair-to-OpeningShape provider is expected.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;


using Autodesk.Revit.DB.Mechanical;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.Geometry;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.FittingsInfoProviders;
using FenteTia.Utilities;
using FenteTia.ElementUtils;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    /// <summary>
    /// Adds no members to IValueProvider and only gives the shape providers a common named type.
    /// </summary>
    public interface IShapeByCuttingElementProvider : IValueProvider<ElementPair, OpeningShape>
    {

    }

    /// <summary>
    /// Unlike the other caches, any cached shape is returned, so the first answer per key is kept
    /// for the session.
    /// </summary>
    public class ElementShapeByCuttingElementCachedProvider : IShapeByCuttingElementProvider
    {
        /// <summary>
        /// Typed as the general interface, so any provider of this signature could be held; the
        /// constructor always sets the cutting-element-based one.
        /// </summary>
        private IValueProvider<ElementPair, OpeningShape> _provider;


        private Dictionary<string, OpeningShape> _cached = new Dictionary<string, OpeningShape>();

        public ElementShapeByCuttingElementCachedProvider()
        {
            _provider = new ElementShapeByCuttingElementProvider();
        }

        public OpeningShape Provide(ElementPair item)
        {
            // A null pair, cutting element or key throws from here, because this method has no try
            // block.
            if(_cached.ContainsKey(item.CuttingElement.UniqueGuidByLinkInstance))
            {
                return _cached[item.CuttingElement.UniqueGuidByLinkInstance];
            }
            // Falls back to rectangular when no inner provider is set.
            var result = _provider?.Provide(item) ?? OpeningShape.RectangularShape;
            // The entry is written only after the inner call returns, so an exception there leaves
            // no entry and the next call retries.
            _cached[item.CuttingElement.UniqueGuidByLinkInstance] = result;
            return result;

        }
    }

    public class ElementShapeByCuttingElementProvider : IShapeByCuttingElementProvider
    {
        public OpeningShape Provide(ElementPair item)
        {
            // Imported-model elements are rectangular only when so marked; every other
            // imported-model shape is treated as round.
            if (item.CuttingElement.IsIFCElement)
            {
                if (item.CuttingElement.IFCElementData.Shape == FenteTia.Revit.Extentions.Common.StorageClasses.Shape.Rectangular)
                {
                    return OpeningShape.RectangularShape;
                }
                else
                {
                    return OpeningShape.RoundShape;
                }
            }
            else
            {
                var b = GlobalParametersOpenings.IsFittingCuttingElement(item.CuttingElement.oElement);
                // Non-imported elements, fittings included, take their shape from
                // GetMepCurveOpeningShape applied to the element itself.
                return GlobalParametersOpenings.GetMepCurveOpeningShape(item.CuttingElement.oElement);
            }            
        }
    }

    /// <summary>
    /// Classifies by the opening element itself: round exactly when the computed-diameter parameter
    /// is present.
    /// </summary>
    public class ElementShapeByOpeningProvider : IShapeByCuttingElementProvider
    {
        public OpeningShape Provide(ElementPair item)
        {
            // Uses item.oElement, the pair's own element, and not the cutting element; only
            // whether the parameter exists matters, not its value.
            var parEl11 = ParameterUtilsAc.GetParameter(item.oElement, GlobalParametersOpenings.ParameterNameDiameterComputed);

            if (parEl11 is not null)
            {
                return OpeningShape.RoundShape;
            }

            return OpeningShape.RectangularShape;
        }
    }
}
