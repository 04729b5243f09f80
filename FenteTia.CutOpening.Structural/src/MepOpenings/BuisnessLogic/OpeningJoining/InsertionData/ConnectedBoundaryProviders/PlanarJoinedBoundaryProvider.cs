/*
 * Computes the joined boundary for openings in a planar host. Only the insertion-side points of
 * each opening are projected onto the insertion plane. The extreme points along the width and
 * height vectors give four bounding planes, and their corners on the insertion plane form the
 * rectangle. Width and height are then recalculated through DimensionsAndShape using the deepest
 * pair's depth. Any failure returns null.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Common.ValueProviders.Interfaces;
using System.Linq;
using FenteTia.Geometry;
using FenteTia.GeometryAnalyzer.Models;
using System.Collections.Generic;
using FenteTia.Utilities;
using FenteTia.GeometryAnalyzer.ValueObjects;
using System;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.ConnectedBoundaryProviders
{
    public class PlanarJoinedBoundaryProvider : IJoinedBoundaryPointsProviderFactory, IValueProvider<JoinOpeningInsertionData, BoundaryPoints>
    {
        private CoBimCoreManager _docH;

        public PlanarJoinedBoundaryProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        public BoundaryPoints Provide(JoinOpeningInsertionData insertionData)
        {
            try
            {
                XYZ widthVectorOnPlane = insertionData.WHVectors.WidthVector.GetVectorOnPlane(insertionData.InsertionPlane);
                XYZ heightVectorOnPlane = insertionData.WHVectors.HeigthVector.GetVectorOnPlane(insertionData.InsertionPlane);
                // Max throws on an empty Pairs list, and the catch below turns that into a null
                // result.
                double maxJoinedDepth = insertionData.Pairs.Max((ElementPair x) => x.EntireDepth);
                Plane plane = insertionData.InsertionPlane.Normal.Negate().NewPlane(insertionData.InsertionPlane.Origin + insertionData.InsertionPlane.Normal.Negate() * maxJoinedDepth);
                double minInsertionWidth = 0.0;
                double minInsertionHeight = 0.0;
                // Points are not deduplicated here, unlike in the arc wall provider; duplicate
                // points do not change the extremes found by sorting.
                List<XYZ> points = ProjectionUtils.PointsProjectionOnPlane(insertionData.InsertionPlane, insertionData.OpeningsBoundaryPoints.SelectMany((OpeningBoundaryPoints x) => x.InsertionSide.AllPoints).ToList());
                if (points != null)
                {
                    // Sorting along the width vector puts the extreme points first and last, and
                    // planes normal to it through those points bound the width; the height pass
                    // below works the same way.
                    points = points.SortPointsInDirection(insertionData.WHVectors.WidthVector);
                    Plane curWidthNPlane = insertionData.WHVectors.WidthVector.NewPlane(points.First());
                    Plane maxWidthNPlane = insertionData.WHVectors.WidthVector.NewPlane(points.Last());
                    points = points.SortPointsInDirection(insertionData.WHVectors.HeigthVector);
                    Plane minHeightNPlane = insertionData.WHVectors.HeigthVector.NewPlane(points.First());
                    Plane maxHeightNPlane = insertionData.WHVectors.HeigthVector.NewPlane(points.Last());
                    List<XYZ> cornerPointsOfPlanesIntersectingPlane = new BoundingPlanes(curWidthNPlane, maxWidthNPlane, maxHeightNPlane, minHeightNPlane, null, null).GetCornerPointsOfPlanesIntersectingPlane(insertionData.InsertionPlane);
                    if (!CollectionUtils.IsNullOrEmptyIList(cornerPointsOfPlanesIntersectingPlane))
                    {
                        // Corners come as bottom-left, top-left, top-right and bottom-right, so
                        // the raw width runs from corner 0 to corner 3 and the raw height from
                        // corner 0 to corner 1.
                        double w = cornerPointsOfPlanesIntersectingPlane[0].DistanceTo(cornerPointsOfPlanesIntersectingPlane[3]);
                        double h = cornerPointsOfPlanesIntersectingPlane[0].DistanceTo(cornerPointsOfPlanesIntersectingPlane[1]);
                        // Half of each raw size is passed in, together with zero minimums and the
                        // deepest pair's EntireDepth, and only the W and H written out by the call
                        // go into the result. For example, a 2.0 by 1.0 rectangle is passed as 1.0
                        // and 0.5.
                        DimensionsAndShape.GetWHRecalculated(w / 2.0, h / 2.0, minInsertionWidth, minInsertionHeight, maxJoinedDepth, out double W, out double H);
                        // Depth is not set here, unlike in the arc wall provider.
                        BoundaryPoints boundaryPoints = new BoundaryPoints
                        {
                            W = W,
                            H = H,
                            BLP = cornerPointsOfPlanesIntersectingPlane[0],
                            TLP = cornerPointsOfPlanesIntersectingPlane[1],
                            TRP = cornerPointsOfPlanesIntersectingPlane[2],
                            BRP = cornerPointsOfPlanesIntersectingPlane[3],
                            C = cornerPointsOfPlanesIntersectingPlane.GetMiddlePoint(),
                            LeftToRightV = insertionData.WHVectors.WidthVector,
                            BottomToTop = insertionData.WHVectors.HeigthVector
                        };
                        // The centre is also stored in insertionData.Point, so the input object
                        // changes as a side effect.
                        insertionData.Point = boundaryPoints.C;
                        return boundaryPoints;
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
