/*
 * Finds where a cutting element's line crosses a host's interior and exterior faces, and returns
 * the points and faces in an IntersectionsResult. Provide tries the joined in-host location line
 * first and falls back to the cutting element's own location curve. FindIntersections runs looser
 * and looser tests in turn: the real bounded faces, then cylindrical or bounding planar faces,
 * then the unbounded line against the face planes. The side hit by the earlier tests becomes the
 * primary Layer. A result that needed any fallback is marked as not full and then goes through an
 * angle check and a nearest-edge-point lookup.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.Models.HostElements;

using FenteTia.Common.ValueProviders.Interfaces;

using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ExtensionMethods;

using FenteTia.Revit.Extentions;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Geometry;
using FenteTia.ElementUtils;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation
{
    public class IntersectionResultProvider: IIntersectionResultProvider
    {
        private CoBimCoreManager _coCore;
        
        public IntersectionResultProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }

        /// <summary>
        /// The in-host line is used only when the pair is joined and that line exists. A null from
        /// it, or skipping it, leads to a retry with a clone of the element's LC, so a null return
        /// means every attempt failed.
        /// </summary>
        public IntersectionsResult Provide(Tuple<ElementPair, HostObjectDatumInfo> item)
        {
            IntersectionsResult inter = null;

            if (item.Item1.IsJoined && item.Item1.CuttingElement.LocationLineInHost != null)
            {
                inter = FindIntersections(item.Item1.CuttingElement.LocationLineInHost.GetGeometryLine(), item.Item2, false);
            }

            if (inter == null)
            {
                inter = FindIntersections(item.Item1.CuttingElement.LC.Clone(), item.Item2, false);
            }
            
            return inter;
        }

        /// <summary>
        /// Returns null when no interior point and exterior point can both be found, or when a
        /// partial hit fails the angle check. When onlyByPlanes is true, both lists start empty, so
        /// the search begins at the fallback tests.
        /// </summary>
        public static IntersectionsResult FindIntersections(Curve lc, HostObjectDatumInfo hostDatumInfo, bool onlyByPlanes)
        {
            IntersectionsResult ir = new IntersectionsResult();
            Curve lctest = lc.Clone();

            // The unbounded copy lets the later stages reach faces that lie beyond the ends of a
            // line that stops short of them, such as a pipe ending inside a slab.
            var lcExtended = lctest.Clone();
            lcExtended.MakeUnbound();

            //intersect
            List<Tuple<FaceInfo, List<XYZ>>> fifType = new List<Tuple<FaceInfo, List<XYZ>>>();
            List<Tuple<FaceInfo, List<XYZ>>> fipType = new List<Tuple<FaceInfo, List<XYZ>>>();
            if (!onlyByPlanes)
            {
                fifType = FaceInfo.FindIntersections(lctest, hostDatumInfo.InteriorFaces);
                fipType = FaceInfo.FindIntersections(lctest, hostDatumInfo.ExteriorFaces);
            }

            // A side that the bounded curve misses means the line does not pass fully through the
            // host. Each missing side is then retried with the bounded curve against substitute
            // faces.
            if (fifType.Count < 1 || fipType.Count < 1)
            {
                ir.FullIntersection = false;
                if (fifType.Count < 1)
                {
                    // For curved hosts, the cylindrical face stored under this key replaces the
                    // interior faces and keeps its own Reference.
                    if (hostDatumInfo.AdditionalData.ContainsKey("InteriorCurvePlane"))
                    {
                        var cf = hostDatumInfo.AdditionalData["InteriorCurvePlane"] as CylindricalFace;
                        var nfi = new FaceInfo(cf, cf.Reference, hostDatumInfo.E);
                        fifType = FaceInfo.FindIntersections(lctest, new List<FaceInfo>{ nfi });
                    }
                    else
                    {
                        foreach (var fi in hostDatumInfo.InteriorFaces)
                        {
                            // Planar faces are swapped for a bounding planar face built from their
                            // plane vectors, and the original reference is kept. Non-planar faces
                            // are skipped, and hits from all faces are collected together.
                            Face nf = (fi.F as PlanarFace)?.GetBoundingPlanarFaceByFacePlaneVectors();
                            if (nf != null)
                            {
                                var result = FaceInfo.FindIntersections(lctest, new List<FaceInfo> { new FaceInfo(nf, fi.R, hostDatumInfo.E) });
                                if (!CollectionUtils.IsNullOrEmptyIList(result))
                                {
                                    fifType.AddRange(result);
                                }
                            }
                        }
                    }
                }
                if (fipType.Count < 1)
                {
                    if (hostDatumInfo.AdditionalData.ContainsKey("ExteriorCurvePlane"))
                    {
                        var cf = hostDatumInfo.AdditionalData["ExteriorCurvePlane"] as CylindricalFace;
                        var nfi = new FaceInfo(cf, cf.Reference, hostDatumInfo.E);
                        fipType = FaceInfo.FindIntersections(lctest, new List<FaceInfo> { nfi });
                    }
                    else
                    {
                        foreach (var fi in hostDatumInfo.ExteriorFaces)
                        {
                            Face nf = (fi.F as PlanarFace)?.GetBoundingPlanarFaceByFacePlaneVectors();
                            if (nf != null)
                            {
                                var result = FaceInfo.FindIntersections(lctest, new List<FaceInfo> { new FaceInfo(nf, fi.R, hostDatumInfo.E) });
                                if (!CollectionUtils.IsNullOrEmptyIList(result))
                                {
                                    fipType.AddRange(result);
                                }
                            }
                        }
                    }
                }
            }

            if (fifType.Count < 1 || fipType.Count < 1)
            {
                ir.FullIntersection = false;
            }

            //retry if not insection
            if (fifType.Count < 1 && fipType.Count < 1)
            {
                // Neither side was hit by the bounded tests. When both cylindrical faces are
                // stored, the unbounded line is intersected with them. The reference comes from
                // the first original face whose R is not null, or is null if there is none.
                if (hostDatumInfo.AdditionalData.ContainsKey("ExteriorCurvePlane")
                    && hostDatumInfo.AdditionalData.ContainsKey("InteriorCurvePlane"))
                {
                    var cf = hostDatumInfo.AdditionalData["ExteriorCurvePlane"] as CylindricalFace;
                    var nfie = new FaceInfo(cf, hostDatumInfo.ExteriorFaces.Find(x => x.R != null)?.R, hostDatumInfo.E);
                    fipType = FaceInfo.FindIntersections(lcExtended, new List<FaceInfo> { nfie });

                    var cfi = hostDatumInfo.AdditionalData["InteriorCurvePlane"] as CylindricalFace;
                    var nfii = new FaceInfo(cfi, hostDatumInfo.InteriorFaces.Find(x => x.R != null)?.R, hostDatumInfo.E);
                    fifType = FaceInfo.FindIntersections(lcExtended, new List<FaceInfo> { nfii });
                }
                else
                {
                    // Without curve data, the unbounded line is intersected with the face planes.
                    // Such a plane hit can lie anywhere on the infinite plane.
                    fifType = FaceInfo.FindIntersectionsByFacePlanes(lcExtended, hostDatumInfo.InteriorFaces);
                    fipType = FaceInfo.FindIntersectionsByFacePlanes(lcExtended, hostDatumInfo.ExteriorFaces);

                    if (fifType.Count > 0 && fipType.Count > 0)
                    {
                        BoundingPlanes bp = hostDatumInfo.GetBoundingPlanes();
                        if (bp != null)
                        {
                            // Only the first point on each side is tested. The result is discarded
                            // only when both points lie outside the host's bounding planes; if
                            // either is inside, the search goes on.
                            if (!bp.IsPointInside(fipType[0].Item2[0]) && !bp.IsPointInside(fifType[0].Item2[0]))
                            {
                                return null;
                            }
                        }
                    }
                }
            }

            if (fifType.Count < 1 && fipType.Count < 1)
            {
                return null;
            }

            //set layer
            if (fipType.Count > 0)
            {
                // Exterior wins when both sides were hit, so Layer records the side reached by the
                // earlier tests, before any missing side is filled in.
                ir.Layer = LayerType.Exterior;
            }
            else if (fifType.Count > 0)
            {
                ir.Layer = LayerType.Interior;
            }

            // The missing side is completed with the unbounded line. For example, a pipe ending
            // inside a slab hits only the exterior face; the interior plane is then found here,
            // and Layer stays Exterior.
            if (fipType.Count < 1)
            {
                if (hostDatumInfo.AdditionalData.ContainsKey("ExteriorCurvePlane"))
                {
                    var cf = hostDatumInfo.AdditionalData["ExteriorCurvePlane"] as CylindricalFace;
                    var nfie = new FaceInfo(cf, cf.Reference, hostDatumInfo.E);
                    fipType = FaceInfo.FindIntersections(lcExtended, new List<FaceInfo> { nfie });
                }
                else
                {
                    fipType = FaceInfo.FindIntersectionsByFacePlanes(lcExtended, hostDatumInfo.ExteriorFaces);
                }
            }
            if (fifType.Count < 1)
            {
                if (hostDatumInfo.AdditionalData.ContainsKey("InteriorCurvePlane"))
                {
                    var cf = hostDatumInfo.AdditionalData["InteriorCurvePlane"] as CylindricalFace;
                    var nfii = new FaceInfo(cf, cf.Reference, hostDatumInfo.E);
                    fifType = FaceInfo.FindIntersections(lcExtended, new List<FaceInfo> { nfii });
                }
                else
                {
                    fifType = FaceInfo.FindIntersectionsByFacePlanes(lcExtended, hostDatumInfo.InteriorFaces);
                }
            }

            // A usable result needs a point on both sides, even after the unbounded retries.
            if (fifType.Count < 1 || fipType.Count < 1)
            {
                return null;
            }

            //set results
            ir.Intersection = ir.Layer == LayerType.Exterior ? fipType[0].Item2[0] : fifType[0].Item2[0];
            ir.IntersectionOposite = ir.Layer == LayerType.Exterior ? fifType[0].Item2[0] : fipType[0].Item2[0];

            // The primary point and face come from the Layer side, and the opposite ones from the
            // other side. Each uses only the first face entry and its first point, so the order
            // returned by FaceInfo.FindIntersections decides which one is kept.
            ir.IntersectionFace = ir.Layer == LayerType.Exterior ? fipType[0].Item1 : fifType[0].Item1;
            ir.IntersectionOppositeFace = ir.Layer == LayerType.Exterior ? fifType[0].Item1 : fipType[0].Item1;

            //angle check
            try
            {
                // Only partial intersections are angle-checked. The reference vector is the face
                // normal N, or, when the host curve is an arc, the arc's normal from its centre at
                // the intersection point. Any exception raised here is ignored and the result is
                // kept.
                if (!ir.FullIntersection)
                {
                    XYZ ltAngleVector = ir.IntersectionFace.N;//vector minimum
                    if (hostDatumInfo.LC is Arc lca)
                    {
                        ltAngleVector = CurveUtils.GetArcNormalFromCenterInPointOnArc(lca, ir.Intersection);
                    }
                    if (!GlobalParametersOpenings.IsValidAngleBetweenIntersectingHostAndCuttingElement(
                        lc.Direction().GetMinAngle(ltAngleVector)))
                    {
                        return null;
                    }
                }

            }
            catch (Exception e) { }

            // get nearest
            try
            {
                // When a partial hit lies off the real face, for example on an extended plane, the
                // nearest of the face's edge-curve points is recorded. Otherwise
                // IntersectionNearestPoint stays null.
                if (!ir.FullIntersection && !PointUtils.IsPointOnFace(ir.IntersectionFace.F, ir.Intersection))
                {
                    var allYz = CurveUtils.GetAllPointsOfCurves(ir.IntersectionFace.EdgesAllAsCurves);
                    if (!allYz.IsNullOrEmptyIList())
                    {
                        ir.IntersectionNearestPoint = ir.Intersection.GetNearestPoint(allYz);
                    }
                }

            }
            catch (Exception e) { }

            return ir;
        }
    }

    /// <summary>
    /// Holds the result of FindIntersections. The primary fields describe the Layer side, and the
    /// opposite fields describe the other side.
    /// </summary>
    public class IntersectionsResult
    {
        public LayerType Layer { get; set; }

        public XYZ Intersection { get; set; }
        public XYZ IntersectionOposite { get; set; }

        public FaceInfo IntersectionFace { get; set; }
        public FaceInfo IntersectionOppositeFace { get; set; }

        public XYZ IntersectionNearestPoint { get; set; }
        /// <summary>
        /// Starts as true, and FindIntersections sets it to false whenever a bounded-face test
        /// misses either side.
        /// </summary>
        public bool FullIntersection { get; set; } = true;
    }
}
