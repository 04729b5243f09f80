/*
 * Computes opening insertion data for a wall whose location curve is an arc. Provide asks the host
 * datum provider for a HostObjectDatumInfo. It then asks the intersection result provider where
 * the cutting element crosses the wall faces, and copies those faces and points. A radial axis,
 * running from the arc center through the midpoint of the two crossing points, gives the insertion
 * point, the face normal and a plane for the width and height vectors. Failures end in an
 * exclusion reason set on the returned object rather than an exception, and IsArcWall can serve as
 * the test that routes a pair here.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;
using FenteTia.Geometry;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation
{
    public class ArcWallInsertionDataProvider : IInsertionDataProvider
    {
        private readonly CoBimCoreManager _docH;
        /// <summary>
        /// Supplies the wall datum; Provide only continues when it returns a HostObjectDatumInfo,
        /// whose LC is then cast to Arc to read the center.
        /// </summary>
        private readonly IHostDatumProvider _hostDatumProvider;
        /// <summary>
        /// Finds the crossing of the cutting element with the wall faces; a null result is reported
        /// as IntersectionNotFoundForLocationLine.
        /// </summary>
        private readonly IIntersectionResultProvider _intersectionResultProvider;

        public ArcWallInsertionDataProvider(CoBimCoreManager docH, IHostDatumProvider hostDatumProvider, IIntersectionResultProvider intersectionResultProvider)
        {
            _docH = docH;
            _hostDatumProvider = hostDatumProvider;
            _intersectionResultProvider = intersectionResultProvider;
        }

        public IOpeningInsertionData Provide(ElementPair item)
        {
            // Created before the try so every early return and the catch block report on the same
            // object.
            IOpeningInsertionData openingInsertionData = new OpeningInsertionData();
            try
            {
                // Any other datum type, or null, falls to the else branch and is excluded as
                // CouldNotParseHostElementGeometry.
                if (_hostDatumProvider.Provide(item) is HostObjectDatumInfo hostObjectDatumInfo)
                {

                    var intersectionResult = _intersectionResultProvider.Provide(new(item, hostObjectDatumInfo));

                    if (intersectionResult == null)
                    {
                        openingInsertionData.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                        openingInsertionData.InsertionStatus = ExcludeReason.IntersectionNotFoundForLocationLine;
                        return openingInsertionData;
                    }

                    openingInsertionData.FullIntersection = intersectionResult.FullIntersection;
                    // F and R hold a face and its reference; for the opposite side only the face
                    // is kept.
                    openingInsertionData.InsertionFace = intersectionResult.IntersectionFace.F;
                    openingInsertionData.InsertionReference = intersectionResult.IntersectionFace.R;
                    openingInsertionData.IntersectionPoint = intersectionResult.Intersection;
                    openingInsertionData.InsertionPointNearest = intersectionResult.IntersectionNearestPoint;
                    openingInsertionData.InsertionOppositeFace = intersectionResult.IntersectionOppositeFace.F;
                    openingInsertionData.IntersectionOppositePoint = intersectionResult.IntersectionOposite;

                    // The arc center is lifted to the midpoint's height so the axis runs level and
                    // radial, for example center (0,0,0) and midpoint (5,0,3) give center (0,0,3)
                    // and a vector of (5,0,0).
                    var middlePoint = PointUtils.GetMiddlePoint(openingInsertionData.IntersectionPoint, openingInsertionData.IntersectionOppositePoint);
                    var center = (hostObjectDatumInfo.LC as Arc).Center;
                    center = new XYZ(center.X, center.Y, middlePoint.Z);

                    var vector = VectorUtils.GetVector(center, middlePoint);
                    // The line is unbound so it can reach the insertion face whichever side of the
                    // center the face lies on.
                    var insertionPointLine = LineUtils.NewLineUnbound(center, vector);

                    
                    // Point-type openings keep the point the user inserted; other types take the
                    // first hit of the radial line on the insertion face.
                    if (item.OpeningStatus == OpeningType.PointTypeOpening)
                    {
                        openingInsertionData.InsertionPoint = item.InsertedPoint.GetXYZ();
                    }
                    else
                    {
                        openingInsertionData.InsertionPoint = IntersectionUtils.FindIntersectionMethod(insertionPointLine, openingInsertionData.InsertionFace)?.FirstOrDefault();
                    }

                    
                    // When the radial line misses the face, the crossing point of the cutting
                    // element serves as the insertion point.
                    if (openingInsertionData.InsertionPoint == null)
                    {
                        openingInsertionData.InsertionPoint = openingInsertionData.IntersectionPoint;
                    }

                    // Still null only when the intersection point was null too; that case falls
                    // through to IntersectionNotFoundForLocationLine below.
                    if (openingInsertionData.InsertionPoint != null)
                    {
                        Exception exception = null;
                        // The plane is normal to the radial vector and passes through the
                        // insertion point; a null plane is checked next, with exception inspected
                        // for the cause.
                        var plane = PlaneUtils.NewPlane(vector, openingInsertionData.InsertionPoint, true, ref exception);

                        if (plane != null)
                        {
                            openingInsertionData.InsertionPointNormal = vector;

                            openingInsertionData.WVonHost = item.WHV.WidthVector.GetVectorOnPlane(plane);

                            // A quarter turn of the width vector about the radial normal gives a
                            // height vector in the same plane, for example normal (1,0,0) and
                            // width (0,0,1) give height (0,-1,0).
                            Transform rotationTransform = Transform.CreateRotationAtPoint(vector, Math.PI /2, openingInsertionData.InsertionPoint);
                            openingInsertionData.HVonHost = rotationTransform.OfVector(openingInsertionData.WVonHost);
                            
                            //Make sure the Width and Height vectors are correctly picked so that normal Width X Height = insertionPointNormal !!!
                            WHProvider.CorrectWHVectorsOnHost(openingInsertionData, item);

                            openingInsertionData.HostDatum = hostObjectDatumInfo;

                            // The layer of the crossing decides the side: for Exterior the
                            // insertion side takes ExteriorCurve and the opposite side
                            // InteriorCurve, otherwise the reverse, and the nearly unbound face
                            // planes below follow the same rule.
                            openingInsertionData.AdditionalData["InsertionSideLC"] = intersectionResult.Layer == LayerType.Exterior
                                ? hostObjectDatumInfo.AdditionalData["ExteriorCurve"]
                                : hostObjectDatumInfo.AdditionalData["InteriorCurve"];
                            openingInsertionData.AdditionalData["InsertionOpositeSideLC"] = intersectionResult.Layer != LayerType.Exterior
                                ? hostObjectDatumInfo.AdditionalData["ExteriorCurve"]
                                : hostObjectDatumInfo.AdditionalData["InteriorCurve"];

                            openingInsertionData.AdditionalData["InsertionFacePlane"] = intersectionResult.Layer == LayerType.Exterior
                                ? hostObjectDatumInfo.AdditionalData["ExteriorCurvePlaneNearlyUnbound"]
                                : hostObjectDatumInfo.AdditionalData["InteriorCurvePlaneNearlyUnbound"];

                            openingInsertionData.AdditionalData["InsertionOpositeFacePlane"] = intersectionResult.Layer != LayerType.Exterior
                                ? hostObjectDatumInfo.AdditionalData["ExteriorCurvePlaneNearlyUnbound"]
                                : hostObjectDatumInfo.AdditionalData["InteriorCurvePlaneNearlyUnbound"];

                            return openingInsertionData;
                        }
                        else if (exception != null)
                        {
                            // The plane error counts as out of Revit bounds when it carries this
                            // HResult or a message about a point outside Revit; any other error,
                            // or a null plane with no exception, ends as UnexpectedErrorOccured.
                            if (exception.HResult == -2146233088 || (!string.IsNullOrWhiteSpace(exception.Message) && exception.Message.Contains("point lies outside of Revit")))
                            {
                                openingInsertionData.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                                openingInsertionData.InsertionStatus = ExcludeReason.OutOfRevitBounds;
                                return openingInsertionData;
                            }
                        }
                        openingInsertionData.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                        openingInsertionData.InsertionStatus = ExcludeReason.UnexpectedErrorOccured;
                        return openingInsertionData;
                    }

                    openingInsertionData.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                    openingInsertionData.InsertionStatus = ExcludeReason.IntersectionNotFoundForLocationLine;
                }
                else
                {
                    openingInsertionData.InsertionStatusCategory = ExcludeCategory.NotSupportedWallStructure;
                    openingInsertionData.InsertionStatus = ExcludeReason.CouldNotParseHostElementGeometry;
                }
            }
            catch
            {
                // Only the reason is set here, so InsertionStatusCategory keeps whatever value it
                // had when the exception occurred.
                openingInsertionData.InsertionStatus = ExcludeReason.UnexpectedErrorOccured;
            }

            return openingInsertionData;
        }

        /// <summary>
        /// True only when the pair has a host element that is a Wall whose location curve is an
        /// Arc; a null pair or host gives false.
        /// </summary>
        public static bool IsArcWall(ElementPair item)
        {
            if (item?.HostElement?.oElement != null)
            if (item?.HostElement?.oElement is Wall) 
            {
                if (item?.HostElement?.oElement.GetLocationCurveCurve() is Arc)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
