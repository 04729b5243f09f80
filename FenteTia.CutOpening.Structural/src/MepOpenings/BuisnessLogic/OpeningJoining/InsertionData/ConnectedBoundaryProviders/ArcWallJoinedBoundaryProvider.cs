/*
 * Computes the joined boundary for openings in an arc wall. All boundary points of the openings
 * are deduplicated and projected onto the insertion plane. The extreme points along the width and
 * height vectors define four bounding planes, and their corners on the insertion plane give the
 * rectangle, its size and its centre. Depth is the farthest distance of any original point from
 * the insertion plane. Any failure returns null.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Common.ValueProviders.Interfaces;
using System.Linq;
using FenteTia.Geometry;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.ConnectedBoundaryProviders
{
    public class ArcWallJoinedBoundaryProvider : IJoinedBoundaryPointsProviderFactory, IValueProvider<JoinOpeningInsertionData, BoundaryPoints>
    {
        private CoBimCoreManager _docH;

        public ArcWallJoinedBoundaryProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        public BoundaryPoints Provide(JoinOpeningInsertionData insertionData)
        {
            try
            {
                // Every point of each opening (AllPoints) is used, not just the insertion-side
                // points as in the planar provider.
                List<XYZ> points = ProjectionUtils.PointsProjectionOnPlane(insertionData.InsertionPlane, PointUtils.GetDistinctPoints(insertionData.OpeningsBoundaryPoints.SelectMany((OpeningBoundaryPoints x) => x.AllPoints).ToList(), null));
                if (points != null)
                {
                    // Sorting along the width vector puts the extreme points first and last, and
                    // planes normal to that vector through those points bound the width.
                    points = points.SortPointsInDirection(insertionData.WHVectors.WidthVector);
                    Plane curWidthNPlane = insertionData.WHVectors.WidthVector.NewPlane(points.First());
                    Plane maxWidthNPlane = insertionData.WHVectors.WidthVector.NewPlane(points.Last());
                    // Re-sorting along the height vector gives the bottom and top bounds in the
                    // same way.
                    points = points.SortPointsInDirection(insertionData.WHVectors.HeigthVector);
                    Plane minHeightNPlane = insertionData.WHVectors.HeigthVector.NewPlane(points.First());
                    Plane maxHeightNPlane = insertionData.WHVectors.HeigthVector.NewPlane(points.Last());
                    List<XYZ> cornerPointsOfPlanesIntersectingPlane = new BoundingPlanes(curWidthNPlane, maxWidthNPlane, maxHeightNPlane, minHeightNPlane, null, null).GetCornerPointsOfPlanesIntersectingPlane(insertionData.InsertionPlane);
                    if (!CollectionUtils.IsNullOrEmptyIList(cornerPointsOfPlanesIntersectingPlane))
                    {
                        // Corners are read as bottom-left, top-left, top-right and bottom-right,
                        // so width is the distance from corner 0 to corner 3 and height from
                        // corner 0 to corner 1; unlike in the planar provider, these raw distances
                        // are used as they are.
                        double w = cornerPointsOfPlanesIntersectingPlane[0].DistanceTo(cornerPointsOfPlanesIntersectingPlane[3]);
                        double h = cornerPointsOfPlanesIntersectingPlane[0].DistanceTo(cornerPointsOfPlanesIntersectingPlane[1]);
                        BoundaryPoints boundaryPoints = new BoundaryPoints
                        {
                            W = w,
                            H = h,
                            BLP = cornerPointsOfPlanesIntersectingPlane[0],
                            TLP = cornerPointsOfPlanesIntersectingPlane[1],
                            TRP = cornerPointsOfPlanesIntersectingPlane[2],
                            BRP = cornerPointsOfPlanesIntersectingPlane[3],
                            C = cornerPointsOfPlanesIntersectingPlane.GetMiddlePoint(),
                            LeftToRightV = insertionData.WHVectors.WidthVector,
                            BottomToTop = insertionData.WHVectors.HeigthVector
                        };
                        boundaryPoints.Depth = CalculateDepth(insertionData);
                        // The centre is written back to insertionData.Point, so the caller's
                        // insertion data changes as a side effect.
                        insertionData.Point = boundaryPoints.C;
                        return boundaryPoints;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the largest distance from any boundary point to its projection on the insertion
        /// plane. For example, points 0.1 and 0.4 away give 0.4. No points give 0.0, and an
        /// exception also gives 0.0.
        /// </summary>
        private double CalculateDepth(JoinOpeningInsertionData insertionData)
        {
            try
            {
                double result = 0.0;
                foreach (OpeningBoundaryPoints openingsBoundaryPoint in insertionData.OpeningsBoundaryPoints)
                {
                    foreach (XYZ allPoint in openingsBoundaryPoint.AllPoints)
                    {
                        double distance = allPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(insertionData.InsertionPlane, allPoint));
                        if (distance > result)
                        {
                            result = distance;
                        }
                    }
                }

                return result;
            }
            catch
            {
            }

            return 0.0;
        }
    }
}
