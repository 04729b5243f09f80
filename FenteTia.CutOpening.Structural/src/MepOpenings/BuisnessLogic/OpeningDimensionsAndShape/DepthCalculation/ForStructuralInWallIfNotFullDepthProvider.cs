/*
 * Computes opening depth when a beam only partly enters a wall by measuring how far the beam's
 * section reaches past the insertion face. Provide picks the intersection point that lies on the
 * beam's location curve and the face normal on the same side, then calls
 * CalculateDepthForNotFullInterference. A non-positive result falls back to the host thickness
 * stored in the host datum. The static method samples nine points of the beam's rectangular
 * section around its axis, drops those in front of the face plane and returns the largest distance
 * of the rest from that plane.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Geometry.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using FenteTia.Geometry;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation;


namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation
{
    public class ForStructuralInWallIfNotFullDepthProvider : IValueProvider<OpeningCreationData, double>
    {
        public double Provide(OpeningCreationData item)
        {
            Curve workCurve = item.Pair.CuttingElement.LC.Clone();
            // Tests the main point against the beam curve with a 0.001 tolerance; if it is not on
            // the curve, the opposite point is used, even when that one is not on the curve
            // either.
            var startPointForCalculationDepth = workCurve.IsOnCurve(item.InsertionData.IntersectionPoint, 0.001) ? item.InsertionData.IntersectionPoint : item.InsertionData.IntersectionOppositePoint;
            // The normal must belong to the same face as the chosen point, so this repeats the
            // test from the previous line.
            var insertionFaceNormal = workCurve.IsOnCurve(item.InsertionData.IntersectionPoint, 0.001) ? item.InsertionData.InsertionFace.GetNormal() : item.InsertionData.InsertionOppositeFace.GetNormal();
            double depth = CalculateDepthForNotFullInterference(item.Pair, startPointForCalculationDepth, insertionFaceNormal);
            // Zero means no sampled point reached behind the face or the calculation failed, so
            // the full host thickness is used instead.
            if (depth > 0)
            {
                return depth;
            }
            // A null anywhere in the chain gives 0.0, and the stored value must be a boxed double
            // for the cast to succeed.
            return (double)(item?.InsertionData?.HostDatum?.AdditionalData?["HostThickness"] ?? 0.0);
        }

        public static double CalculateDepthForNotFullInterference(ElementPair pair, XYZ insertionPoint,XYZ insertionFaceNormal)
        {
            try
            {
                // Finds the point on the beam's straight location line that is closest to the
                // insertion point; it becomes the centre of the sampled section.
                XYZ nearestPointBetweenIntersectAndCuttingElementCurves = PointUtils.GetNearestPoint(pair.CuttingElement.LC as Line, insertionPoint);
                if (nearestPointBetweenIntersectAndCuttingElementCurves != null)
                {
                    // Half the height is applied along the height vector and its negation, and
                    // half the width along the width vector and its negation, which gives the
                    // midpoints of the four section edges.
                    XYZ nearestPointOffsetForHeight = PointUtils.OffsetPoint(nearestPointBetweenIntersectAndCuttingElementCurves,
                                                                        pair.Dimentions.HeightOrOuterDiameter / 2,
                                                                        pair.HeightVector.GetXYZ());
                    XYZ nearestPointOffsetForHeightNegate = PointUtils.OffsetPoint(nearestPointBetweenIntersectAndCuttingElementCurves,
                                                                       pair.Dimentions.HeightOrOuterDiameter / 2,
                                                                       pair.HeightVector.GetXYZ().Negate());

                    XYZ nearestPointOffsetForWidth = PointUtils.OffsetPoint(nearestPointBetweenIntersectAndCuttingElementCurves,
                                                                        pair.Dimentions.WidthOrInnerDiameter / 2,
                                                                        pair.WidthVector.GetXYZ());

                    XYZ NearestPointOffsetForWidthNegate = PointUtils.OffsetPoint(nearestPointBetweenIntersectAndCuttingElementCurves,
                                                                       pair.Dimentions.WidthOrInnerDiameter / 2,
                                                                       pair.WidthVector.GetXYZ().Negate());

                    // Corners come from offsetting the two height points along both width
                    // directions. With height 0.4 and width 0.2, each corner lies 0.2 along height
                    // and 0.1 along width from the centre.
                    XYZ nearestPointOffsetForHeightandWidth = PointUtils.OffsetPoint(nearestPointOffsetForHeight,
                                                                        pair.Dimentions.WidthOrInnerDiameter / 2,
                                                                        pair.WidthVector.GetXYZ());

                    XYZ NearestPointOffsetForHeightandWidthNegate = PointUtils.OffsetPoint(nearestPointOffsetForHeight,
                                                                       pair.Dimentions.WidthOrInnerDiameter / 2,
                                                                       pair.WidthVector.GetXYZ().Negate());

                    XYZ NearestPointOffsetForHeightNegateandWidth = PointUtils.OffsetPoint(nearestPointOffsetForHeightNegate,
                                                                        pair.Dimentions.WidthOrInnerDiameter / 2,
                                                                        pair.WidthVector.GetXYZ());

                    XYZ NearestPointOffsetForHeightNegateandWidthNegate = PointUtils.OffsetPoint(nearestPointOffsetForHeightNegate,
                                                                       pair.Dimentions.WidthOrInnerDiameter / 2,
                                                                       pair.WidthVector.GetXYZ().Negate());

                    List<XYZ> points = new List<XYZ> { nearestPointBetweenIntersectAndCuttingElementCurves,
                                                        nearestPointOffsetForHeight,
                                                        nearestPointOffsetForHeightNegate,
                                                        nearestPointOffsetForWidth,
                                                        NearestPointOffsetForWidthNegate,
                                                        nearestPointOffsetForHeightandWidth,
                                                        NearestPointOffsetForHeightandWidthNegate,
                                                        NearestPointOffsetForHeightNegateandWidth,
                                                        NearestPointOffsetForHeightNegateandWidthNegate };

                    Plane plane = PlaneUtils.NewPlane(insertionFaceNormal, insertionPoint);
                    // Drops points that IsPointInFrontOfPlaneByNormal reports as in front of the
                    // face plane (tolerance 0.017) and keeps those on the other side of the
                    // insertion face.
                    points.RemoveAll(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x, plane, true, 0.017));

                    if (!CollectionUtils.IsNullOrEmptyIList(points))
                    {
                        // Starting at double.MinValue means the first distance always replaces it.
                        // For remaining points at distances 0.3 and 0.5, the method returns 0.5.
                        double maxDepth = double.MinValue;
                        foreach (XYZ point in points)
                        {
                            var realDepth = point.DistanceTo(ProjectionUtils.PointProjectionOnPlane(plane, point));
                            if (realDepth.IsMoreOrEqual(maxDepth))
                            {
                                maxDepth = realDepth;
                            }
                        }

                        return maxDepth;
                    }

                }
            }
            catch
            {

            }
            // Reached when the nearest point is null, every sampled point was removed, or any step
            // threw; Provide then falls back to host thickness.
            return 0;
        }
    }
}
