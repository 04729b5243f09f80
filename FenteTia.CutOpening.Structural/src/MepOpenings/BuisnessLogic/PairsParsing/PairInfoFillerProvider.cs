/*
 * Fills an element pair with what opening insertion needs: host checks, location line, shape,
 * dimensions, width and height vectors, and a cutting element type. Provide picks one path by the
 * kind of cutting element. IFC elements get their IFC data and then follow the MEP curve path,
 * combined elements are filled per sub-element, fittings go to the fitting geometry provider, and
 * everything else takes the MEP curve path. Rejections are recorded in the pair's ExcludeCategory
 * and ExcludeReason instead of being thrown, and the same pair is returned so callers can read
 * them. Curves and vectors pass through the BimParser pair transform functions before they are
 * stored.
 */
using System;
using System.Linq;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using InsertElements = FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing {
    public class PairInfoFillerProvider : IPairInfoFillerProvider, IValueProvider<ElementPair, ElementPair> {
        private CoBimCoreManager _coCore;

        public PairInfoFillerProvider(CoBimCoreManager coCore) {
            _coCore = coCore;
        }

        /// <summary>
        /// An invalid host or a failed IFC data fill returns the pair early, before the cutting
        /// element type is assigned, so such pairs keep their previous Type.
        /// </summary>
        public ElementPair Provide(ElementPair pair) {
            if (!IsValidHost(pair))
                return pair;
            if (pair.CuttingElement.IsIFCElement) {
                if (!_coCore.BimParser.IfcInsertElementDataCachedProvider.FillIfcElementData(
                        new ElementPairAndCuttingElement(pair, pair.CuttingElement)))
                    return pair;
                pair = FillElementPairForMepCurve(pair);
            } else if (pair.CuttingElement is CombinedCuttingElement) {
                pair = _coCore.BimParser.CombinedCuttingGeometryProvider.FillCombiedCuttingElementsInfo(pair);
                pair = FillLocationsForCombinedCuttingElement(pair);
            } else if (GlobalParametersOpenings.IsFittingCuttingElement(pair.CuttingElement.oElement)) {
                pair = _coCore.BimParser.FittingGeometryInformationProvider.FillFittingElementsInfo(pair);
            } else {
                pair = FillElementPairForMepCurve(pair);
            }
            pair.CuttingElement.Type =
                DefineCuttingElementType(pair.CuttingElement);
            return pair;
        }

        /// <summary>
        /// Fittings among the sub-elements get fitting geometry, dimensions, an LP point and a
        /// location line built from the fitting's dummy location curve. Other sub-elements get a
        /// line from their own location curve. Any exception stops the loop, which leaves earlier
        /// sub-elements filled and later ones untouched.
        /// </summary>
        private ElementPair FillLocationsForCombinedCuttingElement(ElementPair pair) {
            try {
                CombinedCuttingElement cce = pair.CuttingElement as CombinedCuttingElement;
                foreach (var ce in cce.CuttingElements) {
                    if (GlobalParametersOpenings.IsFittingCuttingElement(ce.oElement)) {
                        var fittingInfo = _coCore.BimParser.FittingGeometryInformationProvider.Provide(
                            FenteTia.BimCore.Models.BimElement.ElementAndDocInstance.Create(ce.oElement,
                                pair.CuttingElement.DocInfo));
                        if (fittingInfo != null) {
                            ce.FittingGeometryInfo = fittingInfo;
                            ce.FittingDimentions = fittingInfo.SolidDimensions;
                            ce.FittingLp = new XYZPoint(fittingInfo.LP);
                            var ajustedFittingLocationLineMath =
                                _coCore.BimParser.TransformPairLcFunc(pair, fittingInfo.DummyLocationCurve);
                            // The same transformed fitting line is stored both as LocationLine and
                            // as LocationLineFitting.
                            ce.LocationLine = new LinePoints(CurveUtils.GetEndPoint(ajustedFittingLocationLineMath, 0),
                                CurveUtils.GetEndPoint(ajustedFittingLocationLineMath, 1));
                            ce.LocationLineFitting = new LinePoints(CurveUtils.GetEndPoint(ajustedFittingLocationLineMath, 0),
                                CurveUtils.GetEndPoint(ajustedFittingLocationLineMath, 1));
                        }
                    } else {
                        Curve locationCurve =
                            _coCore.BimParser.LocationCurveProvider.Provide(
                                new ElementPairAndCuttingElement(pair, ce));
                        if (locationCurve != null) {
                            var lineMach = _coCore.BimParser.TransformPairLcFunc(pair, locationCurve);
                            ce.LocationLine = new LinePoints(CurveUtils.GetEndPoint(lineMach, 0),
                                CurveUtils.GetEndPoint(lineMach, 1));
                        }
                    }
                }

                pair.CuttingElement = cce;
            }
            catch (Exception) { }

            return pair;
        }

        /// <summary>
        /// Insulation thickness is filled first, before any early return, so it is set even when
        /// the location curve or the width and height vectors are rejected.
        /// </summary>
        private ElementPair FillElementPairForMepCurve(ElementPair pair) {
            pair.FillInsulationThicness(pair.CuttingElement.oElement);

            Curve locationCurve =
                _coCore.BimParser.LocationCurveProvider.Provide(new ElementPairAndCuttingElement(pair, pair.CuttingElement));
            // Shape, dimensions and vectors are only computed for a straight location curve.
            // Otherwise the pair gets no location line.
            if (!IsValidLocationCurve(locationCurve))
                return pair;
            pair.ElementForm =
                _coCore.BimParser.ShapeByCuttingElementCachedProvider.Provide(pair);
            pair.CurrentElementForm = pair.ElementForm;
            pair.Dimentions = _coCore.BimParser.DimensionsInfoCachedProvider.Provide(pair);
            pair.CuttingElement.Dimensions = _coCore.BimParser.DimensionsInfoCachedProvider.Provide(pair.CuttingElement);
            InsertElements.MepCurveWHVectors whv = _coCore.BimParser.WhVectorsProvider.Provide(pair);
            // Without width and height vectors, the pair is returned with shape and dimensions
            // filled but with no vectors and no location line.
            if (whv == null)
                return pair;
            pair.WHV = whv;
            pair.WidthVector = new XYZPoint(_coCore.BimParser.TransformPairVecFunc(pair, pair.WHV.WidthVector));
            pair.HeightVector = new XYZPoint(_coCore.BimParser.TransformPairVecFunc(pair, pair.WHV.HeigthVector));
            var lineMath = _coCore.BimParser.TransformPairLcFunc(pair, locationCurve);
            pair.CuttingElement.LocationLine =
                new LinePoints(CurveUtils.GetEndPoint(lineMath, 0),
                    CurveUtils.GetEndPoint(lineMath, 1));
            return pair;
        }

        /// <summary>
        /// Accepts a Line, or a HermiteSpline with exactly two control points. A null curve, an arc
        /// or a spline with three control points fails.
        /// </summary>
        private bool IsValidLocationCurve(Curve lc) {
            if (lc is HermiteSpline) {
                return (lc as HermiteSpline)?.ControlPoints?.Count == 2;
            }

            return lc is Line;
        }

        /// <summary>
        /// Sets the exclusion fields as a side effect, and NewPairsParser reads them to move the
        /// pair to its not-supported list.
        /// </summary>
        private bool IsValidHost(ElementPair pair) {
            if (pair.HostElement.oElement is FaceWall) {
                pair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                pair.ExcludeReason = ExcludeReason.HostIsFaceWall;
                return false;
            }

            // A structural foundation host is only allowed when it is a Floor; any other
            // foundation element is rejected as an unsupported host.
            if (pair.HostElement.oElement.Category.Id.IntOrLong() ==
                (int) Revit.Extentions.CoBuiltInCategory.OST_StructuralFoundation && (!(pair.HostElement.oElement is Floor))) {
                pair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                pair.ExcludeReason = ExcludeReason.NotSupportedHost;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Classifies by category, and the first match wins. For IFC elements, fitting categories
        /// are checked before structural framing and MEP curves. A combined element is
        /// EquipmentCombination when any sub-element is a fitting, and None otherwise. An element
        /// that matches no list, or an exception during the checks, gives None.
        /// </summary>
        public Domain.Enums.CuttingElementType DefineCuttingElementType(CuttingElement ce) {

            CuttingElementType res = Domain.Enums.CuttingElementType.None;

            try {
                if (ce.IsIFCElement) {
                    if (GlobalParametersOpenings.PredefinedFittingsCuttingCategories.Any(x => x == ce.Category.Id)) {
                        res = Domain.Enums.CuttingElementType.MechanicalEquipmentFitting;
                    }
                    else if (GlobalParametersOpenings.PredefinedStructuralFramingCategoriesCutting.Any(x =>
                                 x == ce.Category.Id)) {
                        res = Domain.Enums.CuttingElementType.IfcStructuralFraming;
                    }
                    else if(GlobalParametersOpenings.PredefinedCuttingMepCurves.Any(x => x == ce.Category.Id)) {
                        res = Domain.Enums.CuttingElementType.IfcMep;
                    }
                    
                    return res;
                }
                else {
                    CombinedCuttingElement cce = ce as CombinedCuttingElement;
                    if (cce != null) {
                        if (cce.CuttingElements.Any(x => GlobalParametersOpenings.IsFittingCuttingElement(x.Category.Id))) {
                            res = Domain.Enums.CuttingElementType.EquipmentCombination;
                        }
                        return res;
                    }
                   if (GlobalParametersOpenings.IsFittingCuttingElement(ce.oElement)) {
                       res = Domain.Enums.CuttingElementType.MechanicalEquipment;
                    }
                    else if (GlobalParametersOpenings.PredefinedStructuralFramingCategoriesCutting.Any(x =>
                                 x == ce.Category.Id)) {
                        res = Domain.Enums.CuttingElementType.StructuralFraming;
                    }
                    else if (GlobalParametersOpenings.PredefinedCuttingMepCurves.Any(x => x == ce.Category.Id)) {
                        res = Domain.Enums.CuttingElementType.Mep;
                    }
                }
            }
            catch (Exception) { }

            return res;
        }
    }
}
