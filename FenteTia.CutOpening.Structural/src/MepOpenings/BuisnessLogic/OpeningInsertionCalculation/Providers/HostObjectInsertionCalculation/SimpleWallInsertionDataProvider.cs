/*
 * Computes where and how an opening sits in a wall host for one element pair. It asks a host datum
 * provider for the host geometry and rejects cutting elements parallel to the host's location
 * curve. It then asks an intersection provider for faces and points and builds the insertion
 * plane, the insertion point and the width and height vectors on the host. Each failure is
 * recorded as an exclusion category and reason on the returned data rather than thrown.
 * IsSimpleWall separately checks whether a pair's host is a wall with a straight location curve.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;
using FenteTia.Geometry;
using FenteTia.Geometry.Curves;


namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation
{
    public class SimpleWallInsertionDataProvider : IInsertionDataProvider
    {
        private readonly CoBimCoreManager _coCore;
        private readonly IValueProvider<ElementPair, IHostDatumInfo> _hostDatumProvider;
        private readonly IValueProvider<Tuple<ElementPair, HostObjectDatumInfo>, IntersectionsResult> _intersectionResultProvider;


        public SimpleWallInsertionDataProvider(CoBimCoreManager coCore, IValueProvider<ElementPair, IHostDatumInfo> hostDatumProvider, IValueProvider<Tuple<ElementPair, HostObjectDatumInfo>, IntersectionsResult> intersectionResultProvider)
        {
            _coCore = coCore;
            _hostDatumProvider = hostDatumProvider;
            _intersectionResultProvider = intersectionResultProvider;
        }
        /// <summary>
        /// Always returns an insertion data object; callers tell success by its exclusion status,
        /// and HostDatum is only set on the full success path.
        /// </summary>
        public IOpeningInsertionData Provide(ElementPair item)
        {
            IOpeningInsertionData data = new OpeningInsertionData();
            try
            {


                // Only host datums of type HostObjectDatumInfo are handled; any other result,
                // including null, excludes the pair as unparseable host geometry.
                if (_hostDatumProvider.Provide(item) is HostObjectDatumInfo datum)
                {
                    // A cutting element whose location curve is parallel to the datum's, within
                    // the 0.1 tolerance passed here, is excluded before any intersection is
                    // sought.
                    if (!FenteTia.Geometry.CurveUtils.AreParallel(item.CuttingElement.LC.Clone(), datum.LC, 0.1))
                    {
                        var result=_intersectionResultProvider.Provide(Tuple.Create(item, datum));

                        // A null result from the intersection provider means no crossing was found
                        // for the location line.
                        if (result == null)
                        {
                            data.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                            data.InsertionStatus = ExcludeReason.IntersectionNotFoundForLocationLine;
                            return data;
                        }
                        data.FullIntersection = result.FullIntersection;
                        data.InsertionFace = result.IntersectionFace.F;
                        data.InsertionReference = result.IntersectionFace.R;
                        data.IntersectionPoint = result.Intersection;
                        data.InsertionPointNearest = result.IntersectionNearestPoint;
                        data.InsertionOppositeFace = result.IntersectionOppositeFace.F;
                        data.IntersectionOppositePoint = result.IntersectionOposite;




                        // The plane through the intersection point with the insertion face normal
                        // carries the insertion point and the host vectors; a failure to build it
                        // comes back through the exception reference and a null plane.
                        XYZ normalInsertion = FaceUtils.GetNormal(data.InsertionFace);
                        Exception exception = null;
                        var plane = PlaneUtils.NewPlane(normalInsertion, data.IntersectionPoint,true,ref exception);


                        if (plane is not null)
                        {
                            // A selected opening keeps its stored insertion point; others use the
                            // midpoint between the two intersection points, projected onto the
                            // insertion plane.
                            if (item.OpeningStatus == OpeningType.MepOpeningSelected)
                            {
                                data.InsertionPoint = item.InsertedPoint.GetXYZ();
                            }
                            else
                            {
                                data.InsertionPoint = ProjectionUtils.PointProjectionOnPlane(plane, PointUtils.GetMiddlePoint(data.IntersectionPoint, data.IntersectionOppositePoint));
                            }

                            data.InsertionPointNormal = normalInsertion;
                            // The width vector is the pair's width vector projected onto the
                            // plane, and the height vector is that vector turned 90 degrees about
                            // the face normal, so the two stay perpendicular within the face.
                            data.WVonHost = VectorUtils.GetVectorOnPlane(item.WHV.WidthVector, plane);

                            Transform rotation = Transform.CreateRotationAtPoint(normalInsertion, UtilsAg.DegToRad(90), data.InsertionPoint);
                            data.HVonHost = rotation.OfVector(data.WVonHost); //the rotated by 90 degrees vector of WVonHost


                            // Called only once the insertion point and both host vectors are set,
                            // with the pair passed alongside the data.
                            WHProvider.CorrectWHVectorsOnHost(data, item);
                            data.HostDatum = datum;
                        }
                        else
                        {
                            // A specific HResult, or a message about a point lying outside Revit,
                            // marks the pair as out of bounds; any other failure counts as
                            // unexpected.
                            if (exception != null &&
                                (exception.HResult==-2146233088 ||
                                    (!string.IsNullOrWhiteSpace(exception.Message) && exception.Message.Contains("point lies outside of Revit"))))
                            {
                                data.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                                data.InsertionStatus = ExcludeReason.OutOfRevitBounds;
                            }
                            else
                            {
                                data.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                                data.InsertionStatus = ExcludeReason.UnexpectedErrorOccured;
                            }

                        }
                    }
                    else
                    {
                        data.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                        data.InsertionStatus = ExcludeReason.ParallelToLocationLine;
                    }
                }
                else
                {
                    data.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                    data.InsertionStatus = ExcludeReason.CouldNotParseHostElementGeometry;
                }
            }
            catch (Exception)
            {
                // Unexpected exceptions set only the reason; the category keeps whatever value it
                // held.
                data.InsertionStatus = ExcludeReason.UnexpectedErrorOccured;
            }

            return data;
        }

        /// <summary>
        /// True only when the host's element is a Wall whose location curve is a Line; a null pair,
        /// host or element gives false.
        /// </summary>
        public static bool IsSimpleWall(ElementPair item)
        {
            if (item?.HostElement?.oElement != null)
            {
                if (item?.HostElement?.oElement is Wall)
                {
                    if (item?.HostElement?.oElement.GetLocationCurveCurve() is global::Autodesk.Revit.DB.Line)
                    {
                        return true;

                    }
                }
            }
            return false; 
        }
    }
}
