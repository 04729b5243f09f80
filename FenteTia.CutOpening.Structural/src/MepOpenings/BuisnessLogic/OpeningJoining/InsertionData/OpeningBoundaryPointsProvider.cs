/*
 * Computes the outline points of an opening on both sides of its host. The opening's local axes
 * come from an injected IOpeningWhProvider. If the opening has a computed-diameter parameter, a
 * round outline is built; otherwise a rectangle is built from the computed width and height around
 * the location point. The outline on the far side is a copy of the insertion-side outline, moved
 * along the basis vector by the computed depth plus the depth offset. Any failure gives back a
 * result whose sides are null, never an exception.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.Utilities;
using DB = Autodesk.Revit.DB;



namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    public class OpeningBoundaryPointsProvider : IOpeningBoundaryPointsProvider
    {
        private CoBimCoreManager _docH;
        private IOpeningWhProvider _openingWhProvider;
        public OpeningBoundaryPointsProvider(
            CoBimCoreManager docH,
            IOpeningWhProvider openingWhProvider
        )
        {
            _docH = docH;
            _openingWhProvider = openingWhProvider;
        }
        /// <summary>
        /// The result object is always returned, and either side may be null. Callers have to check
        /// InsertionSide and OpositeSide separately.
        /// </summary>
        public OpeningBoundaryPoints Provide(ElementPair pair)

        {

            BoundaryPoints insertionSideBoundaryPoints = null;

            BoundaryPoints opositeSideBoundaryPoints = null;
            try
            {
                // Only whether this parameter exists is used here. Its presence alone selects the
                // round shape over the rectangle.
                var diameterParameter = ParameterUtilsAc.GetParameter(pair.oElement, GlobalParametersOpenings.ParameterNameDiameterComputed);

                var openingWhVectors = _openingWhProvider.Provide(pair);

                if (openingWhVectors?.WidthVector != null)
                {
                    if (openingWhVectors?.HeigthVector != null)
                    {
                        if (diameterParameter != null)
                        {

                            insertionSideBoundaryPoints = CalculateRoundBoundaryPoints(
                                pair,
                                openingWhVectors.WidthVector,
                                openingWhVectors.HeigthVector
                            );
                        }
                        else
                        {
                            insertionSideBoundaryPoints = CalculateRectBoundaryPoints(
                                pair,
                                openingWhVectors.WidthVector,
                                openingWhVectors.HeigthVector
                            );
                        }
                        if (insertionSideBoundaryPoints != null)
                        {
                            // These two are looked up with the multi-language variant, unlike the
                            // diameter, width and height lookups.
                            var depthComputedParameter = ParameterUtilsAc.
                                    GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameDepthComputed);

                            var depthOffsetParameter = ParameterUtilsAc.
                            GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameDepthOffset);

                            // For example, a computed depth of 0.5 plus an offset of 0.1 gives
                            // 0.6. The insertion outline is then shifted by 0.6 along BasisVector,
                            // which with OpeningWhProvider is the instance's negated Z axis.
                            var depthOffsetFinalValue =
                                ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(depthComputedParameter) +
                                ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(depthOffsetParameter);


                            // A total depth of zero (within tolerance) leaves OpositeSide null
                            // instead of a copy lying on top of the insertion side.
                            if (!DoubleUtilities.IsDoublesEqual(depthOffsetFinalValue, 0))
                            {
                                opositeSideBoundaryPoints = insertionSideBoundaryPoints
                                    .CreateOffseted(
                                    DB.Transform.CreateTranslation(
                                    openingWhVectors.BasisVector *
                                    depthOffsetFinalValue
                                        )
                                    );
                            }
                        }


                    }
                }

            }
            catch
            {

            }
            return new OpeningBoundaryPoints()
            {
                InsertionSide = insertionSideBoundaryPoints,
                OpositeSide = opositeSideBoundaryPoints

            };
        }

        /// <summary>
        /// Builds the circle as two arcs that share the horizontal diameter. Only LeftToRightV,
        /// BottomToTop, the tessellated points and the four extreme points are set; C and the
        /// corner points stay unset.
        /// </summary>
        private BoundaryPoints CalculateRoundBoundaryPoints(
            ElementPair elementPair,
            DB.XYZ wV,
            DB.XYZ hV
            )
        {
            BoundaryPoints boundaryPoints = null;
            if (wV != null && hV != null)
            {
                var centralLocationPoint = LocationUtils.GetLocationPointPoint(elementPair.oElement);
                if (centralLocationPoint != null)
                {


                    var diameterValue = ParameterUtilsAc.
                        GetParameter(elementPair.oElement, GlobalParametersOpenings.ParameterNameDiameterComputed).
                        AsDouble();
                    // With diameter 2, the four points are the centre minus wV, the centre plus
                    // wV, the centre plus hV and the centre minus hV.
                    var postStart = centralLocationPoint + wV.Negate() * (diameterValue / 2);
                    var widthEnd = postStart + wV * diameterValue;
                    var heightEnd = centralLocationPoint + hV * (diameterValue / 2);
                    var arcEnd = heightEnd + hV.Negate() * diameterValue;

                    // Both arcs run between the ends of the horizontal diameter. One passes
                    // through the top point and the other through the bottom point, so together
                    // they make the full circle.
                    var w = CurveUtils.NewArc(postStart, widthEnd, heightEnd);
                    var h = CurveUtils.NewArc(postStart, widthEnd, arcEnd);

                    var leftList = ((DB.Curve)w).Tessellate().ToList();
                    var rightList = ((DB.Curve)h).Tessellate().ToList();

                    boundaryPoints = new BoundaryPoints()
                    {
                        LeftToRightV = wV,
                        BottomToTop = hV,
                    };
                    boundaryPoints.TessalatedPoints =
                         new List<DB.XYZ>();
                    boundaryPoints.TessalatedPoints.AddRange(leftList);
                    boundaryPoints.TessalatedPoints.AddRange(rightList);
                    boundaryPoints.TessalatedPoints.Add(postStart);
                    boundaryPoints.TessalatedPoints.Add(widthEnd);
                    boundaryPoints.TessalatedPoints.Add(heightEnd);
                    boundaryPoints.TessalatedPoints.Add(arcEnd);

                    // The arc tessellations and the four explicit points overlap at the arc ends,
                    // so the list is reduced to distinct points.
                    boundaryPoints.TessalatedPoints = PointUtils.GetDistinctPoints(boundaryPoints.TessalatedPoints, null);


                        // The points lying farthest along -wV, wV, -hV and hV become the left,
                        // right, bottom and top points. If no result comes back, these four stay
                        // unset.
                        var mostdistantPoints = FenteTia.ElementUtils.GeometryUtils.ElementGeometryBoundaryUtils.GetMostDistantPoints(
                            boundaryPoints.TessalatedPoints,
                            wV,
                            hV);

                    if (mostdistantPoints != null)
                    {

                        boundaryPoints.BLP = mostdistantPoints.Left;
                        boundaryPoints.BRP = mostdistantPoints.Right;
                        boundaryPoints.BCP = mostdistantPoints.Bottom;
                        boundaryPoints.TCP = mostdistantPoints.Top;
                    }

                }


            }






            return boundaryPoints;
        }

        /// <summary>
        /// The corners are laid out from the bottom-left corner. For width 4 and height 2, bLP is
        /// the centre minus 2·wV minus 1·hV, and tRP is the centre plus 2·wV plus 1·hV.
        /// </summary>
        private BoundaryPoints CalculateRectBoundaryPoints(
                ElementPair elementPair,
                DB.XYZ wV,
                DB.XYZ hV
            )
        {
            BoundaryPoints boundaryPoints = null;
            if (wV != null && hV != null)
            {
                var centralLocationPoint = LocationUtils.GetLocationPointPoint(elementPair.oElement);
                if (centralLocationPoint != null)
                {

                    // These reads assume the computed height and width parameters exist. If either
                    // lookup fails, the exception ends up in Provide's catch.
                    var heightValue = ParameterUtilsAc.
                        GetParameter(elementPair.oElement, GlobalParametersOpenings.ParameterNameHeightComputed).
                        AsDouble();
                    var widthValue = ParameterUtilsAc.
                        GetParameter(elementPair.oElement, GlobalParametersOpenings.ParameterNameWidthComputed).
                        AsDouble();



                    var bLP = centralLocationPoint +
                        wV.Negate() * (widthValue / 2) +
                        hV.Negate() * (heightValue / 2);


                    var tLP = bLP + hV * heightValue;

                    var bRP = bLP + wV * widthValue;
                    var tRP = tLP + wV * widthValue;

                    boundaryPoints = new BoundaryPoints()
                    {
                        BLP = bLP,
                        TLP = tLP,
                        BRP = bRP,
                        TRP = tRP,
                        C = centralLocationPoint,
                        LeftToRightV = wV,
                        BottomToTop = hV,

                    };
                }
            }
            return boundaryPoints;
        }


    }
}
