/*
 * Works out the size, shape and depth of an opening for one element pair at its host insertion.
 * The shape comes straight from the pair and the depth from a chained thickness provider. Width
 * and height come from one of three routes: dimensions already inserted for a selected opening,
 * constant sizes doubled from the half sizes that DimensionsAndShape.GetWH returns, or a geometric
 * extent. For the geometric route, four lines through the corners of the cross-section run along
 * the intersection direction and are cut by the insertion face plane, the opposite plane and a
 * plane offset by the host thickness. All resulting points are projected onto the host's width and
 * height axes, and their spread becomes W and H.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DeltaWHCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.ElementUtils;
using FenteTia.Revit.Extentions;
using FenteTia.Geometry;
using FenteTia.Geometry.Curves;
using FenteTia.Geometry.Extensions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms
{
    public class DimAndShapeGeneralProvider : IValueProvider<OpeningCreationData, DimensionsAndShape>
    {
        /// <summary>
        /// Depth comes from the provider chain the factory builds; it is created once per instance
        /// and reused for each Provide call.
        /// </summary>
        IValueProvider<OpeningCreationData, double> _depthCalculator;
        private IValueProvider<OpeningCreationData, DeltaWH> _deltaWhProvider;


        CoBimCoreManager _docH;
        public DimAndShapeGeneralProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            _depthCalculator = new ThicknessChainedProviderFactory().Construct();
            _deltaWhProvider = new DeltaHWProvider();

        }
        /// <summary>
        /// Fills a new DimensionsAndShape for the item from the pair's form, dimensions and status
        /// and from the insertion data's points, normals and host vectors, so that data has to be
        /// filled in before this is called.
        /// </summary>
        public DimensionsAndShape Provide(OpeningCreationData item)
        {
            DimensionsAndShape res = new DimensionsAndShape();


            res.Shape = item.Pair.CurrentElementForm;

            res.Depth = _depthCalculator.Provide(item);
            // Marks the result as a partial-depth cutout according to the factory's check on the
            // item, independent of the size branch below.
            res.PartialDepthCutout= ThicknessChainedProviderFactory.IsSimpleWallAndCuttingElementIsBeamAndNotFullIntersection(item);

            // A selected opening keeps the height and width already stored as inserted, so no
            // geometry is recomputed.
            if (item.Pair.OpeningStatus == OpeningType.MepOpeningSelected)
            {
                res.H = item.Pair.InsertedDimentions.HeightOrOuterDiameter;
                res.W = item.Pair.InsertedDimentions.WidthOrInnerDiameter;
            }
            else
            {
               double w, h;
               // GetWH returns half sizes, so each branch below doubles them; with no dimensions
               // on the pair both come back as zero.
               DimensionsAndShape.GetWH(item.Pair, out w, out h);

                    // With constant sizes the doubled values are used directly, e.g. a half width
                    // of 0.25 gives W = 0.5.
                    if (item.Pair.OpeningDimensionsType == OpeningSizeType.ConstDims)
                    {
                        res.H = h * 2;
                        res.W = w *2;
                    }
                    else
                    {
                        // Column hosts supply a transform for their symbol geometry, which is
                        // applied to the pair's width and height vectors; other hosts use the
                        // identity, leaving the vectors unchanged.
                        var transform = (item.InsertionData.HostDatum as StructuralColumnDatumInfo)
                            ?.SymbolGeometryTransform ?? Transform.Identity;

                        // After doubling, the h / 2 and w / 2 offsets below step half the full
                        // size from the intersection point, so the four corners frame the section
                        // centred on it.
                        h *= 2;
                        w *= 2;

                        var vector = VectorUtils.GetVector(item.InsertionData.IntersectionPoint,
                            item.InsertionData.IntersectionOppositePoint);
                        XYZ pTop = item.InsertionData.IntersectionPoint + transform.OfVector(item.Pair.WHV.HeigthVector) * h / 2;
                        XYZ pBot = item.InsertionData.IntersectionPoint + transform.OfVector(item.Pair.WHV.HeigthVector.Negate()) * h / 2;
                        XYZ pUpLeft = pTop +  transform.OfVector(item.Pair.WHV.WidthVector.Negate()) * w/2;
                        XYZ pUpRight = pTop + transform.OfVector(item.Pair.WHV.WidthVector) * w/2;
                        XYZ pBotLeft = pBot + transform.OfVector(item.Pair.WHV.WidthVector.Negate()) * w/2;
                        XYZ pBotRight= pBot + transform.OfVector(item.Pair.WHV.WidthVector) * w/2;

                        // Unbound lines through each corner along the intersection direction, so
                        // the plane cuts below are not limited by a segment's ends.
                        Curve ct1 = LineUtils.NewLineUnbound( pUpLeft,vector);
                        Curve ct2 = LineUtils.NewLineUnbound(  pUpRight, vector);
                        Curve ct3 = LineUtils.NewLineUnbound(pBotLeft, vector);
                        Curve ct4 = LineUtils.NewLineUnbound(  pBotRight, vector);

                        // Corner points on the plane of the insertion face.
                        Plane btmPlane =
                            PlaneUtils.NewPlane(item.InsertionData.InsertionPointNormal, item.InsertionData.InsertionPoint);
                        XYZ pF1 = btmPlane.Intersect(ct1, true);
                        XYZ pF2 = btmPlane.Intersect(ct2, true);
                        XYZ pF3 = btmPlane.Intersect(ct3, true);
                        XYZ pF4 = btmPlane.Intersect(ct4, true);


                        // Corner points on the plane through the opposite intersection point, with
                        // the normal reversed.
                        Plane topPlane = PlaneUtils.NewPlane(item.InsertionData.InsertionPointNormal.Negate(), item.InsertionData.IntersectionOppositePoint);
                        XYZ pS1 = topPlane.Intersect(ct1, true);
                        XYZ pS2 = topPlane.Intersect(ct2, true);
                        XYZ pS3 = topPlane.Intersect(ct3, true);
                        XYZ pS4 = topPlane.Intersect(ct4, true);

                        // Host thickness is looked up first on the host datum, then on the
                        // insertion data; it stays 0 when neither holds the key, and the stored
                        // object has to be a boxed double for the cast to succeed.
                        double deltaDepth = 0;
                        if (item.InsertionData?.HostDatum?.AdditionalData?.ContainsKey("HostThickness")??false)
                        {
                            deltaDepth =
                                (double)item.InsertionData.HostDatum.AdditionalData["HostThickness"];
                        }
                        else if (item.InsertionData?.AdditionalData?.ContainsKey("HostThickness") ?? false)
                        {
                            deltaDepth =
                                (double)item.InsertionData.AdditionalData["HostThickness"];
                        }


                        // Both intersection points are included, so the extent covers the
                        // element's centre line as well as the section corners.
                        List<XYZ> listPoints =
                            new List<XYZ>()
                            {
                                item.InsertionData.IntersectionPoint,
                                item.InsertionData.IntersectionOppositePoint,
                                pS1,
                                pS2,
                                pS3,
                                pS4,
                                pF1,
                                pF2,
                                pF3,
                                pF4

                            };
                        // This plane sits deltaDepth behind the insertion point against the face
                        // normal; with deltaDepth 0 it passes through the insertion point itself.
                        Plane btmPlaneDepth =
                            PlaneUtils.NewPlane(item.InsertionData.InsertionPointNormal.Negate(), item.InsertionData.InsertionPoint+item.InsertionData.InsertionPointNormal.Negate()*deltaDepth);

                        var p1 = FenteTia.Geometry.IntersectionUtils.CurvePlaneIntersection(ct1, btmPlaneDepth);
                        var p2 = FenteTia.Geometry.IntersectionUtils.CurvePlaneIntersection(ct2, btmPlaneDepth);
                        var p3 = FenteTia.Geometry.IntersectionUtils.CurvePlaneIntersection(ct3, btmPlaneDepth);
                        var p4 = FenteTia.Geometry.IntersectionUtils.CurvePlaneIntersection(ct4, btmPlaneDepth);
                        listPoints.Add(p1);
                        listPoints.Add(p2);
                        listPoints.Add(p3);
                        listPoints.Add(p4);


                        // Two lines through the insertion point, along the host width and height
                        // vectors, act as measuring axes for every collected point.
                        var linePointBtm =
                            LineUtils.NewLineUnbound(item.InsertionData.InsertionPoint, item.InsertionData.WVonHost);
                        var linePointHeight =
                            LineUtils.NewLineUnbound(item.InsertionData.InsertionPoint, item.InsertionData.HVonHost);

                        List<XYZ> listBtm = linePointBtm.GetPointsProjectedPerpendicular(listPoints);
                        listBtm = listBtm.SortPointsInDirection(item.InsertionData.WVonHost);

                        List<XYZ> listHt = linePointHeight.GetPointsProjectedPerpendicular(listPoints);
                        listHt = listHt.SortPointsInDirection(item.InsertionData.HVonHost);

                        // Sorted along each axis, the first and last projections are the outermost
                        // points, so their distance is the full extent, e.g. projections from -0.3
                        // to 0.3 along the width give W = 0.6.
                        var wid = listBtm.First().DistanceTo(listBtm.Last());
                        var height = listHt.First().DistanceTo(listHt.Last());
                        // A round opening needs equal sizes, so both take the larger extent, e.g.
                        // W 0.6 and H 0.4 become 0.6 each.
                        if (item.Pair.CurrentElementForm == OpeningShape.Round)
                        {
                            height=Math.Max(height, wid);
                            wid = height;
                        }

                        res.H = height  ;
                        res.W = wid;


                    }
                }
            

            return res;

        }
    }
}
