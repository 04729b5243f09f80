/*
 * Works out the shape, depth, width, height and face offset of an opening cut through a wall whose
 * faces are cylindrical. Lines are cast through the four corners of the opening rectangle and
 * intersected with planes and with both cylindrical faces. Provide first takes a baseline depth
 * from the thickness provider chain, and CalculateDepth widens it to the spread of the corner hits
 * along the insertion normal. That depth places a back plane used both for sizing and for the face
 * offset. Calculated openings keep their inserted sizes; all others are sized from the projected
 * extent of every hit point, and XYFixed puts the user sizes back at the end.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DeltaWHCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Geometry;
using FenteTia.Utilities;
using Autodesk.Revit.DB;


namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape
{
    /// <summary>
    /// Implements the shared value-provider contract, so it can be used wherever an
    /// OpeningCreationData must be turned into a DimensionsAndShape.
    /// </summary>
    public class DimAndShapeInArcWallByPlanesProvider : IValueProvider<OpeningCreationData,
        DimensionsAndShape>
    {
        /// <summary>
        /// Document helper handed in by the caller and kept for the lifetime of the provider.
        /// </summary>
        private CoBimCoreManager _docH;
        /// <summary>
        /// Chain built by ThicknessChainedProviderFactory; its result is the baseline depth that
        /// CalculateDepth never returns less than.
        /// </summary>
        private IValueProvider<OpeningCreationData, double> _depthCalculator;
        private IValueProvider<OpeningCreationData, DeltaWH> _deltaWhProvider;
        /// <summary>
        /// Both calculators are created here rather than injected, so every instance builds its own
        /// chain.
        /// </summary>
        public DimAndShapeInArcWallByPlanesProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            _depthCalculator = new ThicknessChainedProviderFactory().Construct();
            _deltaWhProvider = new DeltaHWProvider();
        }

        /// <summary>
        /// Builds a new DimensionsAndShape on each call and fills it in a fixed order: shape,
        /// baseline depth, measured depth, then W, H and FaceOffset.
        /// </summary>
        public DimensionsAndShape Provide(OpeningCreationData item)
        {
            var dimAndShape = new DimensionsAndShape();

            //setting shape
            dimAndShape.Shape = item.Pair.CurrentElementForm;
            //setting depth
            dimAndShape.Depth = _depthCalculator.Provide(item);

            // GetWH writes the user sizes into these out parameters.
            double userH = 0;
            double userW = 0;
            DimensionsAndShape.GetWH(item.Pair, out userW, out userH);
            // The values from GetWH are doubled before use, so 0.25 and 0.4 become a 0.5 high, 0.8
            // wide rectangle. That is the size used for the corner points below.
            userH *= 2;
            userW *= 2;
            // CalculateDepth reads dimAndShape.Depth as its lower bound, so the baseline depth
            // must already be set before this call.
            var dist1 = CalculateDepth(userH, userW, dimAndShape, item);
            // A fixed amount added on top of the measured depth. Only the stored Depth gets it;
            // dist1 itself is still used unchanged for the back planes below.
            double coef = 20 / 1524d;
            double originalDepth = dist1 + coef;
            dimAndShape.Depth = originalDepth;
            // Calculated openings keep the sizes already stored on the pair and only need the face
            // offset. All other statuses are measured from the wall geometry.
            if (item.Pair.OpeningStatus == OpeningType.Calculated)
            {
                dimAndShape.H = item.Pair.InsertedDimentions.HeightOrOuterDiameter;
                dimAndShape.W = item.Pair.InsertedDimentions.WidthOrInnerDiameter;
                // Plane facing against the insertion normal, placed dist1 behind the insertion
                // point, so it marks the far side of the measured depth.
                var plane = PlaneUtils.NewPlane(item.InsertionData.InsertionPointNormal.Negate(),
                                                       item.InsertionData.InsertionPoint
                                                           + item.InsertionData.InsertionPointNormal.Negate() * (dist1));
                var projectionPoint =
                        ProjectionUtils.PointProjectionOnPlane(plane, item.InsertionData.InsertionPoint);
                // Projecting the insertion point onto that plane gives a vector along the negated
                // normal with length dist1. This vector is the casting direction for
                // CalculateFaceOffset.
                var vec = VectorUtils.GetVector(item.InsertionData.InsertionPoint, projectionPoint);
                dimAndShape.FaceOffset = CalculateFaceOffset(item, vec, dimAndShape) + 0.0066;
            }
            else
            {
                // Unlike the calculated branch, the corner lines here run from the element's
                // intersection point toward its opposite point, not along the insertion normal.
                var openingToHostDir = VectorUtils.GetVector(item.InsertionData.IntersectionPoint,
                                                            item.InsertionData.IntersectionOppositePoint);
                // Despite its name, centerPoint is the middle of the top edge, half the height
                // above the intersection point, and bottomPoint is half the height below. The four
                // corners then sit half the width to each side, e.g. userH 0.5 and userW 0.8 give
                // corners at ±0.25 and ±0.4.
                var centerPoint = item.InsertionData.IntersectionPoint + item.Pair.WHV.HeigthVector * (userH) / 2;
                var bottomPoint = item.InsertionData.IntersectionPoint + item.Pair.WHV.HeigthVector.Negate() * (userH) / 2;
                var topLeftPoint = centerPoint + item.Pair.WHV.WidthVector.Negate() * (userW) / 2;
                var topRightPoint = centerPoint + item.Pair.WHV.WidthVector * (userW) / 2;
                var bottomLeftPoint = bottomPoint + item.Pair.WHV.WidthVector.Negate() * (userW) / 2;
                var bottomRightPoint = bottomPoint + item.Pair.WHV.WidthVector * (userW) / 2;
                var topLeftHOLine = LineUtils.NewLineUnbound(topLeftPoint, openingToHostDir);
                var topRightHOLine = LineUtils.NewLineUnbound(topRightPoint, openingToHostDir);
                var bottomLeftHOLine = LineUtils.NewLineUnbound(bottomLeftPoint, openingToHostDir);
                var bottomRightHOLine = LineUtils.NewLineUnbound(bottomRightPoint, openingToHostDir);
                // Front plane through the insertion point with the insertion normal; each corner
                // line is cut by it to get the corner's footprint on the insertion side.
                var plane = PlaneUtils.NewPlane(item.InsertionData.InsertionPointNormal, item.InsertionData.InsertionPoint);
                var topLeftHOIntersection =
                    IntersectionUtils.CurvePlaneIntersection(topLeftHOLine, plane, true);
                var topRightHOIntersection =
                    IntersectionUtils.CurvePlaneIntersection(topRightHOLine, plane, true);
                var bottomLeftHOIntersection =
                    IntersectionUtils.CurvePlaneIntersection(bottomLeftHOLine, plane, true);
                var bottomRightHOIntersection =
                   IntersectionUtils.CurvePlaneIntersection(bottomRightHOLine, plane, true);
                // The cast yields null when the stored face is not a CylindricalFace. A line can
                // cross a cylinder more than once, so only the hit nearest each corner is kept. A
                // missing intersection leaves a null entry in the point list.
                var insertionFacePlane = item.InsertionData.AdditionalData["InsertionFacePlane"] as CylindricalFace;
                var intersectionWithInsertionFace1 = IntersectionUtils.FindIntersectionMethod(topLeftHOLine, insertionFacePlane);
                var intersectionWithInsertionFaceTopLeft = intersectionWithInsertionFace1?.OrderBy(x => x.DistanceTo(topLeftPoint)).FirstOrDefault();
                var intersectionWithInsertionFace2 = IntersectionUtils.FindIntersectionMethod(topRightHOLine, insertionFacePlane);
                var intersectionWithInsertionFaceTopRight = intersectionWithInsertionFace2?.OrderBy(x => x.DistanceTo(topRightPoint)).FirstOrDefault();
                var intersectionWithInsertionFace3 = IntersectionUtils.FindIntersectionMethod(bottomLeftHOLine, insertionFacePlane);
                var intersectionWithInsertionFaceBottomLeft = intersectionWithInsertionFace3?.OrderBy(x => x.DistanceTo(bottomLeftPoint)).FirstOrDefault();
                var intersectionWithInsertionFace4 = IntersectionUtils.FindIntersectionMethod(bottomRightHOLine, insertionFacePlane);
                var intersectionWithInsertionFaceBottomRight = intersectionWithInsertionFace4?.OrderBy(x => x.DistanceTo(bottomRightPoint)).FirstOrDefault();
                // The same four corner lines are cut against the opposite cylindrical face. This
                // catches corners where the curved far side sticks out beyond the planar cuts.
                var insertionOppositeFacePlane = item.InsertionData.AdditionalData["InsertionOpositeFacePlane"] as CylindricalFace;
                var intersectionWithInsertionOppositeFace1 = IntersectionUtils.FindIntersectionMethod(topLeftHOLine, insertionOppositeFacePlane);
                var intersectionWithInsertionOppositeFaceTopLeft = intersectionWithInsertionOppositeFace1?.OrderBy(x => x.DistanceTo(topLeftPoint)).FirstOrDefault();
                var intersectionWithInsertionOppositeFace2 = IntersectionUtils.FindIntersectionMethod(topRightHOLine, insertionOppositeFacePlane);
                var intersectionWithInsertionOppositeFaceTopRight = intersectionWithInsertionOppositeFace2?.OrderBy(x => x.DistanceTo(topRightPoint)).FirstOrDefault();
                var intersectionWithInsertionOppositeFace3 = IntersectionUtils.FindIntersectionMethod(bottomLeftHOLine, insertionOppositeFacePlane);
                var intersectionWithInsertionOppositeFaceBottomLeft = intersectionWithInsertionOppositeFace3?.OrderBy(x => x.DistanceTo(bottomLeftPoint)).FirstOrDefault();
                var intersectionWithInsertionOppositeFace4 = IntersectionUtils.FindIntersectionMethod(bottomRightHOLine, insertionOppositeFacePlane);
                var intersectionWithInsertionOppositeFaceBottomRight = intersectionWithInsertionOppositeFace4?.OrderBy(x => x.DistanceTo(bottomRightPoint)).FirstOrDefault();
                // The point cloud starts with the element's two intersection points, the
                // front-plane hits and both sets of face hits. The back-plane hits are added
                // below, making eighteen entries in all.
                var pts = new List<XYZ>()
                {
                    item.InsertionData.IntersectionPoint,
                    item.InsertionData.IntersectionOppositePoint,
                    topLeftHOIntersection,
                    topRightHOIntersection ,
                    bottomLeftHOIntersection,
                    bottomRightHOIntersection,
                    intersectionWithInsertionFaceTopLeft,
                    intersectionWithInsertionFaceTopRight,
                    intersectionWithInsertionFaceBottomLeft,
                    intersectionWithInsertionFaceBottomRight,
                    intersectionWithInsertionOppositeFaceTopLeft,
                    intersectionWithInsertionOppositeFaceTopRight,
                    intersectionWithInsertionOppositeFaceBottomLeft,
                    intersectionWithInsertionOppositeFaceBottomRight,
                };
                // Same back plane as in the calculated branch, dist1 behind the insertion point.
                // It bounds the opening on the far side even where a corner line misses the
                // opposite face.
                var planeBottom = PlaneUtils.NewPlane(item.InsertionData.InsertionPointNormal.Negate(),
                                                       item.InsertionData.InsertionPoint
                                                           + item.InsertionData.InsertionPointNormal.Negate() * (dist1));
                var topLeftHOIntersectionBottom =
                    IntersectionUtils.CurvePlaneIntersection(topLeftHOLine, planeBottom, true);
                var topRightHOIntersectionBottom =
                    IntersectionUtils.CurvePlaneIntersection(topRightHOLine, planeBottom, true);
                var bottomLeftHOIntersectionBottom =
                    IntersectionUtils.CurvePlaneIntersection(bottomLeftHOLine, planeBottom, true);
                var bottomRightHOIntersectionBottom =
                    IntersectionUtils.CurvePlaneIntersection(bottomRightHOLine, planeBottom, true);
                pts.Add(topLeftHOIntersectionBottom);
                pts.Add(topRightHOIntersectionBottom);
                pts.Add(bottomLeftHOIntersectionBottom);
                pts.Add(bottomRightHOIntersectionBottom);


                // Two unbound lines through the insertion point, along the host width and height
                // directions. Every collected point is dropped perpendicularly onto them to
                // measure the opening's extent on each axis.
                var itemsLine = LineUtils.NewLineUnbound(item.InsertionData.InsertionPoint, item.InsertionData.WVonHost);
                var auxLine = LineUtils.NewLineUnbound(item.InsertionData.InsertionPoint, item.InsertionData.HVonHost);
                var pointsPerpendicular =
                   ProjectionUtils.GetPointsProjectedPerpendicular(itemsLine, pts);
                // Sorting along WVonHost puts the extreme projections at the two ends. The
                // distance from first to last is the total width, e.g. projections at -0.6 and
                // +0.5 give W 1.1.
                pointsPerpendicular = pointsPerpendicular.SortPointsInDirection(item.InsertionData.WVonHost);

                var otherPointsPerpendicular =
                    ProjectionUtils.GetPointsProjectedPerpendicular(auxLine, pts);
                otherPointsPerpendicular = otherPointsPerpendicular.SortPointsInDirection(item.InsertionData.HVonHost);

                // W and H are the full spans covered by every corner hit, so on a curved wall they
                // can exceed the user sizes.
                dimAndShape.W = pointsPerpendicular.First().DistanceTo(pointsPerpendicular.Last());
                dimAndShape.H = otherPointsPerpendicular.First().DistanceTo(otherPointsPerpendicular.Last());

                // FaceOffset is computed here from the measured W and H, before any XYFixed
                // override. The fixed constant 0.0066 is added on top of the result.
                var projectionPoint =
                        ProjectionUtils.PointProjectionOnPlane(planeBottom, item.InsertionData.InsertionPoint);
                var vec = VectorUtils.GetVector(item.InsertionData.InsertionPoint, projectionPoint);
                dimAndShape.FaceOffset = CalculateFaceOffset(item, vec, dimAndShape) + 0.0066;

                // For XYFixed openings the measured spans are dropped and the doubled user sizes
                // are stored instead, while depth and face offset stay as measured.
                if (item.Pair.OpeningDimensionsType == OpeningSizeType.XYFixed)
                {
                    dimAndShape.W = userW;
                    dimAndShape.H = userH;
                }
            }
            return dimAndShape;
        }

        /// <summary>
        /// Returns the spread of the inflated corner hits along the insertion normal. The result is
        /// floored at the depth already on dimAndShape, so it never falls below the thickness-chain
        /// value.
        /// </summary>
        private double CalculateDepth(double h, double w, DimensionsAndShape dimAndShape, OpeningCreationData item)
        {
            // The extra top offset applies only to circular openings. Both extra-offset variables
            // read AdditionalTopCutOffset, and for any other shape both are 0.
            var additionalTopCutOffset = item.Pair.CurrentElementForm == OpeningShape.Circle ? item.Pair.AdditionalTopCutOffset : 0;
            var additionalBottomCutOffset = item.Pair.CurrentElementForm == OpeningShape.Circle ? item.Pair.AdditionalTopCutOffset : 0;
            var cutOffset = item.Pair.CutOffset;
            var openingToHostDir = VectorUtils.GetVector(item.InsertionData.IntersectionPoint,
                                                            item.InsertionData.IntersectionOppositePoint);
            // The corners are pushed out by the cut offset on top of the size. For example, h 1.0
            // and cutOffset 0.1 with no extra offset put the top edge 0.55 above the intersection
            // point and the bottom edge 0.55 below it, a 1.1 span.
            var centerPoint = item.InsertionData.IntersectionPoint
                              + item.Pair.WHV.HeigthVector * (h + cutOffset + additionalTopCutOffset) / 2;
            var bottomPoint = item.InsertionData.IntersectionPoint
                                    + item.Pair.WHV.HeigthVector.Negate() * (h + cutOffset + additionalBottomCutOffset) / 2;
            var topLeftPoint = centerPoint + item.Pair.WHV.WidthVector.Negate() * (w + cutOffset) / 2;
            var topRightPoint = centerPoint + item.Pair.WHV.WidthVector * (w + cutOffset) / 2;
            var bottomLeftPoint = bottomPoint + item.Pair.WHV.WidthVector.Negate() * (w + cutOffset) / 2;
            var bottomRightPoint = bottomPoint + item.Pair.WHV.WidthVector * (w + cutOffset) / 2;
            var topLeftHOLine = LineUtils.NewLineUnbound(topLeftPoint, openingToHostDir);
            var topRightHOLine = LineUtils.NewLineUnbound(topRightPoint, openingToHostDir);
            var bottomLeftHOLine = LineUtils.NewLineUnbound(bottomLeftPoint, openingToHostDir);
            var bottomRightHOLine = LineUtils.NewLineUnbound(bottomRightPoint, openingToHostDir);

            // As in Provide, only the hit nearest each corner is kept. Corners whose lines miss a
            // face contribute null.
            var insertionFacePlane = item.InsertionData.AdditionalData["InsertionFacePlane"] as CylindricalFace;
            var intersectionWithInsertionFace1 = IntersectionUtils.FindIntersectionMethod(topLeftHOLine, insertionFacePlane);
            var intersectionWithInsertionFaceTopLeft = intersectionWithInsertionFace1?.OrderBy(x => x.DistanceTo(topLeftPoint)).FirstOrDefault();
            var intersectionWithInsertionFace2 = IntersectionUtils.FindIntersectionMethod(topRightHOLine, insertionFacePlane);
            var intersectionWithInsertionFaceTopRight = intersectionWithInsertionFace2?.OrderBy(x => x.DistanceTo(topRightPoint)).FirstOrDefault();
            var intersectionWithInsertionFace3 = IntersectionUtils.FindIntersectionMethod(bottomLeftHOLine, insertionFacePlane);
            var intersectionWithInsertionFaceBottomLeft = intersectionWithInsertionFace3?.OrderBy(x => x.DistanceTo(bottomLeftPoint)).FirstOrDefault();
            var intersectionWithInsertionFace4 = IntersectionUtils.FindIntersectionMethod(bottomRightHOLine, insertionFacePlane);
            var intersectionWithInsertionFaceBottomRight = intersectionWithInsertionFace4?.OrderBy(x => x.DistanceTo(bottomRightPoint)).FirstOrDefault();


            var insertionOppositeFacePlane = item.InsertionData.AdditionalData["InsertionOpositeFacePlane"] as CylindricalFace;
            var intersectionWithInsertionOppositeFace1 = IntersectionUtils.FindIntersectionMethod(topLeftHOLine, insertionOppositeFacePlane);
            var intersectionWithInsertionOppositeFaceTopLeft = intersectionWithInsertionOppositeFace1?.OrderBy(x => x.DistanceTo(topLeftPoint)).FirstOrDefault();
            var intersectionWithInsertionOppositeFace2 = IntersectionUtils.FindIntersectionMethod(topRightHOLine, insertionOppositeFacePlane);
            var intersectionWithInsertionOppositeFaceTopRight = intersectionWithInsertionOppositeFace2?.OrderBy(x => x.DistanceTo(topRightPoint)).FirstOrDefault();
            var intersectionWithInsertionOppositeFace3 = IntersectionUtils.FindIntersectionMethod(bottomLeftHOLine, insertionOppositeFacePlane);
            var intersectionWithInsertionOppositeFaceBottomLeft = intersectionWithInsertionOppositeFace3?.OrderBy(x => x.DistanceTo(bottomLeftPoint)).FirstOrDefault();
            var intersectionWithInsertionOppositeFace4 = IntersectionUtils.FindIntersectionMethod(bottomRightHOLine, insertionOppositeFacePlane);
            var intersectionWithInsertionOppositeFaceBottomRight = intersectionWithInsertionOppositeFace4?.OrderBy(x => x.DistanceTo(bottomRightPoint)).FirstOrDefault();
            // This list begins with the insertion point rather than the intersection point used in
            // Provide, followed by the opposite point and the eight face hits.
            var pts = new List<XYZ>()
            {
                item.InsertionData.InsertionPoint,
                item.InsertionData.IntersectionOppositePoint,
                intersectionWithInsertionFaceTopLeft,
                intersectionWithInsertionFaceTopRight ,
                intersectionWithInsertionFaceBottomLeft ,
                intersectionWithInsertionFaceBottomRight,
                intersectionWithInsertionOppositeFaceTopLeft,
                            intersectionWithInsertionOppositeFaceTopRight ,
                            intersectionWithInsertionOppositeFaceBottomLeft  ,
                            intersectionWithInsertionOppositeFaceBottomRight ,

            };
            // A failure while measuring, or an empty list, yields 0, and a one-point list yields
            // double.MinValue. In both cases the floor below replaces it with the baseline depth.
            var distance = CalculateDepthByDistanceBetweenPlanesInPoints(pts, item.InsertionData.InsertionPointNormal);
            if (distance < dimAndShape.Depth)
                distance = dimAndShape.Depth;
            return distance;
        }

        /// <summary>
        /// Casts a line from each corner of the opening, centred on the insertion point and laid
        /// out with the given W and H, along openingToHostDir onto the insertion face. It returns
        /// the largest corner-to-face distance.
        /// </summary>
        private double CalculateFaceOffset(OpeningCreationData item, XYZ openingToHostDir, DimensionsAndShape dimAndShape)
        {
            // The face is cast to CylindricalFace, so a face stored under this key with another
            // type becomes null.
            var planeFromHost = item.InsertionData.AdditionalData["InsertionFacePlane"] as CylindricalFace;
            // As in Provide, centerPoint is really the top-edge midpoint and bottomPoint the
            // bottom-edge midpoint; the corners use the host's own width and height directions.
            var centerPoint = item.InsertionData.InsertionPoint + item.InsertionData.HVonHost * (dimAndShape.H) / 2;
            var bottomPoint = item.InsertionData.InsertionPoint + item.InsertionData.HVonHost.Negate() * (dimAndShape.H) / 2;
            var topLeftPoint = centerPoint + item.InsertionData.WVonHost.Negate() * (dimAndShape.W) / 2;
            var topRightPoint = centerPoint + item.InsertionData.WVonHost * (dimAndShape.W) / 2;
            var bottomLeftPoint = bottomPoint + item.InsertionData.WVonHost.Negate() * (dimAndShape.W) / 2;
            var bottomRightPoint = bottomPoint + item.InsertionData.WVonHost * (dimAndShape.W) / 2;
            var topLeftHOLine = LineUtils.NewLineUnbound(topLeftPoint, openingToHostDir);
            // FindIntersectionMethod may return null, and FirstOrDefault returns null for an empty
            // result. Either way the corner ends up with no hit.
            var topLeftHOIntersection = IntersectionUtils.FindIntersectionMethod(topLeftHOLine, planeFromHost)?.OrderBy(x => x.DistanceTo(topLeftPoint)).FirstOrDefault();
            var topLeftVec = VectorUtils.GetVector(topLeftPoint, topLeftHOIntersection);

            var topRightHOLine = LineUtils.NewLineUnbound(topRightPoint, openingToHostDir);
            var topRightHOIntersection = IntersectionUtils.FindIntersectionMethod(topRightHOLine, planeFromHost)?.OrderBy(x => x.DistanceTo(topRightPoint)).FirstOrDefault();
            var topRightVec = VectorUtils.GetVector(topRightPoint, topRightHOIntersection);

            var bottomLeftHOLine = LineUtils.NewLineUnbound(bottomLeftPoint, openingToHostDir);
            var bottomLeftHOIntersection = IntersectionUtils.FindIntersectionMethod(bottomLeftHOLine, planeFromHost)?.OrderBy(x => x.DistanceTo(bottomLeftPoint)).FirstOrDefault();
            var bottomLeftVec = VectorUtils.GetVector(bottomLeftPoint, bottomLeftHOIntersection);

            var bottomRightHOLine = LineUtils.NewLineUnbound(bottomRightPoint, openingToHostDir);
            var bottomRightHOIntersection = IntersectionUtils.FindIntersectionMethod(bottomRightHOLine, planeFromHost)?.OrderBy(x => x.DistanceTo(bottomRightPoint)).FirstOrDefault();
            var bottomRightVec = VectorUtils.GetVector(bottomRightPoint, bottomRightHOIntersection);

            // When all four corner-to-hit vectors match the casting vector within 0.0001, the
            // offset is 0 and the distance list below is skipped.
            if (PointUtils.IsTwoPointsEqualByDoubleComparison(openingToHostDir, topLeftVec, 0.0001) &&
                PointUtils.IsTwoPointsEqualByDoubleComparison(openingToHostDir, topRightVec, 0.0001) &&
                PointUtils.IsTwoPointsEqualByDoubleComparison(openingToHostDir, bottomLeftVec, 0.0001) &&
                PointUtils.IsTwoPointsEqualByDoubleComparison(openingToHostDir, bottomRightVec, 0.0001))
                return 0;
            // A corner without a hit falls back to measuring against itself, so it contributes 0
            // instead of failing. The result is the largest remaining distance, e.g. 0.02, 0.05, 0
            // and 0.03 give 0.05.
            var d = new List<double>()
            {
                topLeftPoint?.DistanceTo(topLeftHOIntersection ?? topLeftPoint)??0,
                topRightPoint?.DistanceTo(topRightHOIntersection ?? topRightPoint)??0,
                bottomLeftPoint?.DistanceTo(bottomLeftHOIntersection ?? bottomLeftPoint)??0,
                bottomRightPoint?.DistanceTo(bottomRightHOIntersection ?? bottomRightPoint)??0,
            };
            return d.Max();
        }

        /// <summary>
        /// Builds one plane through each point, all sharing the insertion normal, so every plane is
        /// parallel. The largest distance between any two of them is the extent of the points along
        /// that normal.
        /// </summary>
        private double CalculateDepthByDistanceBetweenPlanesInPoints(List<XYZ> allPoints, XYZ insertionPointNormal)
        {
            try
            {
                // A null or empty list, or a missing normal, skips the measurement and falls
                // through to return 0.
                if (!allPoints.IsNullOrEmptyIList() && insertionPointNormal != null)
                {
                    var planes = new List<Plane>();
                    allPoints.ForEach(x =>
                    {
                        planes.Add(PlaneUtils.NewPlane(insertionPointNormal, x));
                    });
                    // Every ordered pair with i different from j is compared, so n points cost
                    // n·(n-1) distance calls. With one point no pair exists and max is still
                    // double.MinValue when returned. For example, points at normal offsets 0, 0.3
                    // and 0.8 give 0.8.
                    double max = double.MinValue;
                    for (int i = 0; i < planes.Count; i++)
                    {
                        for (int j = 0; j < planes.Count; j++)
                        {
                            if (i != j)
                            {
                                var distance1 = PlaneUtils.GetDistanceBetweenPlanes(planes[i], planes[j]);
                                if (distance1 > max)
                                    max = distance1;
                            }
                        }
                    }

                    return max;
                }
            }
            catch
            {
                // Any exception while building planes or measuring, such as from a null point in
                // the list, is turned into 0 instead of being passed on.
                return 0;
            }
            return 0;
        }
    }
}
