/*
 * Builds opening insertion data for floor, ceiling and roof hosts. It gets the host datum and then
 * the intersection result from the injected providers, and from them derives the insertion point,
 * the normal, and the width and height vectors on the host plane. Failures are recorded as
 * exclusion category and reason on the returned data instead of being thrown.
 * IsSimpleFloorCeilingRoof decides which pairs this provider fits.
 */
using System;

using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;

using Autodesk.Revit.DB;

using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.Utilities.Extensions;

using FenteTia.Common.ValueProviders.Interfaces;

using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation
{
    public class SimpleFloorCeilingRoofInsertionDataProvider: IInsertionDataProvider
    {
        private CoBimCoreManager _docH;

        private IValueProvider<ElementPair, IHostDatumInfo> _hostDatumProvider;

        private IValueProvider<Tuple<ElementPair, HostObjectDatumInfo>, IntersectionsResult> _intersectionResultProvider;

        public SimpleFloorCeilingRoofInsertionDataProvider(
            CoBimCoreManager docH,
            IValueProvider<ElementPair, IHostDatumInfo> hostDatumProvider,
            IValueProvider<Tuple<ElementPair, HostObjectDatumInfo>, IntersectionsResult> intersectionResultProvider)
        {
            _docH = docH;
            _hostDatumProvider = hostDatumProvider;
            _intersectionResultProvider = intersectionResultProvider;
        }

        /// <summary>
        /// Always returns an OpeningInsertionData. Callers must check InsertionStatus, because on
        /// failure only the status fields are set. An exception sets only InsertionStatus and
        /// leaves the category unset.
        /// </summary>
        public IOpeningInsertionData Provide(ElementPair item)
        {
            IOpeningInsertionData retVal = new OpeningInsertionData();

            try
            {
                // A datum that is not a HostObjectDatumInfo is treated like a missing one and
                // reported as CouldNotParseHostElementGeometry.
                HostObjectDatumInfo hoostDatum = _hostDatumProvider.Provide(item) as HostObjectDatumInfo;
                if (hoostDatum != null)
                {
                    var interResult = _intersectionResultProvider.Provide(Tuple.Create(item, hoostDatum));
                    if (interResult == null)
                    {
                        retVal.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                        retVal.InsertionStatus = ExcludeReason.IntersectionNotFoundForLocationLine;
                        return retVal;

                    }

                    retVal.FullIntersection = interResult.FullIntersection;
                    retVal.InsertionFace = interResult.IntersectionFace.F;
                    retVal.InsertionReference = interResult.IntersectionFace.R;

                    retVal.IntersectionPoint = interResult.Intersection;
                    retVal.InsertionPointNearest = interResult.IntersectionNearestPoint;

                    retVal.InsertionOppositeFace = interResult.IntersectionOppositeFace.F;
                    retVal.IntersectionOppositePoint = interResult.IntersectionOposite;

                    // The plane is built through the intersection point with the insertion face's
                    // normal. NewPlane signals failure by returning null and passing back the
                    // cause through nerror.
                    XYZ insertionFaceNormal = retVal.InsertionFace.GetNormal();


                    Exception nerror = null;
                    var plane = insertionFaceNormal.NewPlane(retVal.IntersectionPoint, false, out nerror);
                    if (plane != null)
                    {
                        // A selected MEP opening keeps the point the user placed; other openings
                        // are centred between the two crossing points and projected onto the
                        // insertion face plane.
                        if (item.OpeningStatus == OpeningType.MepOpeningSelected)
                        {
                            retVal.InsertionPoint = item.InsertedPoint.GetXYZ();
                        }
                        else
                        {
                            // Example: with an intersection at (0,0,10) and an opposite point at
                            // (0,0,0), the midpoint is (0,0,5). Projecting it onto a plane at z=10
                            // with normal Z gives (0,0,10).
                            retVal.InsertionPoint = plane.PointProjectionOnPlane(retVal.IntersectionPoint.GetMiddlePoint(retVal.IntersectionOppositePoint));
                        }
                        retVal.InsertionPointNormal = insertionFaceNormal;

                        // The pair's width vector is projected into the insertion plane.
                        retVal.WVonHost = item.WHV.WidthVector.GetVectorOnPlane(plane);

                        // Rotating by 90 degrees about the normal makes the height vector
                        // perpendicular to the width vector within the same plane. OfVector
                        // ignores the translation part, so the rotation point does not affect the
                        // vector.
                        var tf = Transform.CreateRotationAtPoint(retVal.InsertionPointNormal, Math.PI / 2, retVal.InsertionPoint);
                        retVal.HVonHost = tf.OfVector(retVal.WVonHost);

                        // Correction runs only after both raw vectors are set, because it works on
                        // retVal together with the pair.
                        WHProvider.CorrectWHVectorsOnHost(retVal, item);

                        // HostDatum is set only on this success path.
                        retVal.HostDatum = hoostDatum;
                    }
                    else
                    {
                        if (nerror != null)
                        {
                            // The cause is reported as OutOfRevitBounds when it matches this
                            // HResult or its message mentions a point outside Revit. Any other
                            // plane failure is reported as UnexpectedErrorOccured.
                            if (nerror.HResult.Equals(-2146233088) || (!string.IsNullOrWhiteSpace(nerror.Message) && nerror.Message.Contains("point lies outside of Revit")))
                            {
                                retVal.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                                retVal.InsertionStatus = ExcludeReason.OutOfRevitBounds;
                                return retVal;
                            }
                        }

                        retVal.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                        retVal.InsertionStatus = ExcludeReason.UnexpectedErrorOccured;
                    }
                }
                else
                {
                    retVal.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                    retVal.InsertionStatus = ExcludeReason.CouldNotParseHostElementGeometry;
                }

            }
            catch
            {
                retVal.InsertionStatus = ExcludeReason.UnexpectedErrorOccured;
            }
            return retVal;
        }

        /// <summary>
        /// Returns true for CeilingAndFloor or Floor elements, or for elements in the Ceilings or
        /// Roofs category. The null-conditional chain makes a null pair, host or category return
        /// false.
        /// </summary>
        public static bool IsSimpleFloorCeilingRoof(ElementPair item)
        {
            if (item?.HostElement?.oElement is CeilingAndFloor
                || item?.HostElement?.oElement is Floor
                || item?.HostElement?.oElement?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Ceilings
                || item?.HostElement?.oElement?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs)
            {
                return true;
            }
            return false;
        }
    }
}
