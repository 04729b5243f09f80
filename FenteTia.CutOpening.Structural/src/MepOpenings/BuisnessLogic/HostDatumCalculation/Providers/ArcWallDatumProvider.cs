/*
 * Builds a HostObjectDatumInfo for a curved wall. Provide collects the interior and exterior layer
 * faces, a copy of the location curve, frame vectors and the thickness. It stores the exterior and
 * interior side curves and their cylindrical faces in AdditionalData. It also adds cylindrical
 * faces built on arcs stretched to almost a full circle. Finally it swaps the sides so that
 * "Exterior" names the side farther from the arc centre. Any exception, or a missing face list,
 * makes Provide return null. There is no cache, so ClearCache and RemoveItem do nothing.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Geometry;
using FenteTia.Utilities.GenericUtils;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using FenteTia.Utilities;
using FenteTia.GeometryAnalyzer.GeometryParsers;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Providers
{
    public class ArcWallDatumProvider : IHostDatumProvider, IValueProvider<ElementPair, IHostDatumInfo>
    {
        private CoBimCoreManager _docH;
        private IValueProvider<Element, FrameVectorBase> _hostVectorsProvider;

        public ArcWallDatumProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            // The chained vectors provider is built once per datum provider and reused for every
            // host.
            _hostVectorsProvider =  new FenteTia.GeometryAnalyzer.Providers.FrameVectorsProviders.HostObjectFrameVectorsProviderChainedFactory().Construct();
        }

        public IHostDatumInfo Provide(ElementPair item)
        {
            try
            {
                if (item?.HostElement?.oElement != null)
                {
                    List<FaceInfo> facesInterior = FaceInfo.GetFacesInfo(item?.HostElement?.oElement as HostObject, LayerType.Interior);
                    List<FaceInfo> facesExterior = FaceInfo.GetFacesInfo(item?.HostElement?.oElement as HostObject, LayerType.Exterior);

                    // Both layer face lists must be non-empty. Otherwise no datum is produced and
                    // null is returned.
                    if (!CollectionUtils.IsNullOrEmptyIList(facesInterior) && !CollectionUtils.IsNullOrEmptyIList(facesExterior))
                    {
                        // The swap step later casts LC to Arc to find the centre. If the location
                        // curve isn't an arc, that cast fails inside the swap's own catch and the
                        // sides keep their original labels.
                        Curve locCurve = LocationUtils.GetLocationCurveCurveAsCopy(item.HostElement.oElement);
                        HostObjectDatumInfo hostObjectDatumInfo = new HostObjectDatumInfo()
                        {
                            DocInfo = item.HostElement.DocInfo,
                            E = item.HostElement.oElement,
                            Vectors = _hostVectorsProvider.Provide(item.HostElement.oElement),
                            InteriorFaces = facesInterior,
                            ExteriorFaces = facesExterior,
                            LC = locCurve,
                        };
                        // Stored under a string key, so readers must use exactly "HostThickness".
                        hostObjectDatumInfo.AdditionalData["HostThickness"] = HostObjectUtilities.GetThickness(item.HostElement.oElement as HostObject);
                        Curve exteriorCurve = WallUtilities.GetWallExteriorLocationCurve(item?.HostElement?.oElement as Wall);
                        Curve interiorCurve = WallUtilities.GetWallInteriorLocationCurve(item?.HostElement?.oElement as Wall);
                        hostObjectDatumInfo.AdditionalData["ExteriorCurve"] = exteriorCurve;
                        hostObjectDatumInfo.AdditionalData["InteriorCurve"] = interiorCurve;

                        hostObjectDatumInfo.AdditionalData["ExteriorCurvePlane"] = WallUtilities.GetWallExteriorCylindricalFacePlane(item?.HostElement?.oElement as Wall);
                        hostObjectDatumInfo.AdditionalData["InteriorCurvePlane"] = WallUtilities.GetWallInteriorCylindricalFacePlane(item?.HostElement?.oElement as Wall);

                        // The unbound clones exist only to measure a full circle. MakeUnbound
                        // turns each arc into its whole circle, so its ApproximateLength is the
                        // circumference.
                        var exteriorNearlyUnboundCurve = exteriorCurve.Clone();
                        var interiorNearlyUnboundCurve = interiorCurve.Clone();

                        exteriorNearlyUnboundCurve.MakeUnbound();
                        // The extension is the circumference minus the arc length minus 2 × 0.001,
                        // split evenly between the two ends. For example, radius 10 gives a
                        // circumference of 62.832. A quarter arc has length 15.708, so the
                        // extension is 47.122, or 23.561 per end. The stretched arc is then 62.830
                        // long, leaving a gap of 0.002 instead of a closed circle.
                        double exteriorLength = (exteriorNearlyUnboundCurve.ApproximateLength - exteriorCurve.ApproximateLength - 2 * 0.001);
                        // The fresh clone of the bounded curve is stretched, not the unbound one.
                        // The `as Arc` cast yields null if the result isn't an arc.
                        exteriorNearlyUnboundCurve = CurveUtils.LenthenCurveArc(exteriorCurve.Clone(), exteriorLength / 2, exteriorLength / 2) as Arc;

                        interiorNearlyUnboundCurve.MakeUnbound();
                        double interiorLength = (interiorNearlyUnboundCurve.ApproximateLength - interiorCurve.ApproximateLength - 2 * 0.001);
                        interiorNearlyUnboundCurve = CurveUtils.LenthenCurveArc(interiorCurve.Clone(), interiorLength / 2, interiorLength / 2) as Arc;

                        // These faces cover nearly the whole cylinder of each side, unlike the
                        // ExteriorCurvePlane faces, which come from the actual wall surfaces.
                        hostObjectDatumInfo.AdditionalData["ExteriorCurvePlaneNearlyUnbound"] = HostObjectUtilities.GetCylindricalFaceOnArc(exteriorNearlyUnboundCurve as Arc);
                        hostObjectDatumInfo.AdditionalData["InteriorCurvePlaneNearlyUnbound"] = HostObjectUtilities.GetCylindricalFaceOnArc(interiorNearlyUnboundCurve as Arc);

                        // Must run after every AdditionalData key above has been written, because
                        // the swap reads and rewrites those keys.
                        SwapInteriorWithExteriorAndMakeExteriorOuter(hostObjectDatumInfo);
                        return hostObjectDatumInfo;
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Draws an unbound line from the arc centre through the midpoint of the location curve and
        /// intersects it with both side curves. If the interior point is farther from the centre
        /// than the exterior point, it swaps the curves, face lists, cylindrical faces and
        /// nearly-unbound faces. For example, with the centre at the origin, an exterior curve of
        /// radius 9 and an interior curve of radius 11, the interior point lies at 11 &gt; 9, so
        /// all four pairs are swapped. Afterwards "Exterior" is the outer radius. HostThickness
        /// needs no swap.
        /// </summary>
        private void SwapInteriorWithExteriorAndMakeExteriorOuter(HostObjectDatumInfo hostDatumInfo)
        {
            try
            {

                XYZ pC = ((hostDatumInfo.LC as Arc).Center);
                XYZ mP = CurveUtils.GetMiddlePointOfCurve(hostDatumInfo.LC);

                // An unbound line is used so that it reaches both side curves whatever their
                // radii.
                Line L = Line.CreateUnbound(pC, VectorUtils.GetVector(pC, mP));
                var exteriorCurve = hostDatumInfo.AdditionalData["ExteriorCurve"] as Curve;
                var interiorCurve = hostDatumInfo.AdditionalData["InteriorCurve"] as Curve;

                XYZ pExterior = IntersectionUtils.GetCurvesIntersectionPoint(exteriorCurve, L);
                XYZ pInterior = IntersectionUtils.GetCurvesIntersectionPoint(interiorCurve, L);

                // Nothing is swapped if either intersection is missing. The "NearlyUnbound" faces
                // are swapped together with "ExteriorCurvePlane" and "InteriorCurvePlane".
                if (pExterior != null && pInterior != null && pInterior.DistanceTo(pC) > pExterior.DistanceTo(pC))
                {
                    // The swapped locals are written back explicitly because AdditionalData holds
                    // the curves by key, not by reference to these variables.
                    SwapUtills.Swap(ref exteriorCurve, ref interiorCurve);
                    hostDatumInfo.AdditionalData["ExteriorCurve"] = exteriorCurve;
                    hostDatumInfo.AdditionalData["InteriorCurve"] = interiorCurve;

                    var exteriorFaces = hostDatumInfo.ExteriorFaces;
                    var interiorFaces = hostDatumInfo.InteriorFaces;

                    // ExteriorFaces and InteriorFaces are swapped as list references. Faces on
                    // HostObjectDatumInfo then lists the new exterior faces first.
                    SwapUtills.Swap(ref exteriorFaces, ref interiorFaces);
                    hostDatumInfo.ExteriorFaces = exteriorFaces;
                    hostDatumInfo.InteriorFaces = interiorFaces;

                    var exteriorCurvePlane = hostDatumInfo.AdditionalData["ExteriorCurvePlane"] as CylindricalFace;
                    var interiorCurvePlane = hostDatumInfo.AdditionalData["InteriorCurvePlane"] as CylindricalFace;

                    SwapUtills.Swap(ref exteriorCurvePlane, ref interiorCurvePlane);

                    hostDatumInfo.AdditionalData["ExteriorCurvePlane"] = exteriorCurvePlane;
                    hostDatumInfo.AdditionalData["InteriorCurvePlane"] = interiorCurvePlane;

                    // The nearly-unbound faces are swapped as plain objects, without a cast, so
                    // each value is kept exactly as it was stored.
                    var exteriorNearlyUnboundPlane = hostDatumInfo.AdditionalData["ExteriorCurvePlaneNearlyUnbound"];
                    hostDatumInfo.AdditionalData["ExteriorCurvePlaneNearlyUnbound"] = hostDatumInfo.AdditionalData["InteriorCurvePlaneNearlyUnbound"];
                    hostDatumInfo.AdditionalData["InteriorCurvePlaneNearlyUnbound"] = exteriorNearlyUnboundPlane;
                }
            }
            catch
            {

            }
        }

        public void ClearCache()
        {

        }

        public void RemoveItem(string guid)
        {
           
        }
    }
}
