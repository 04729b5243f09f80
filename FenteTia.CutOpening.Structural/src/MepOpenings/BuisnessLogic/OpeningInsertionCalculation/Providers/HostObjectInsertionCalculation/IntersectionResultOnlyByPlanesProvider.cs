/*
 * Finds where a cutting element's curve crosses the interior and exterior faces of a host, trying
 * up to three versions of that curve in turn and stopping at the first non-null result. Provide
 * first uses the in-memory location line when the host has no linked document instance, then a
 * clone of the element's LC, then that clone passed through the parser's pair transform.
 * FindIndersections tests a bounded and an unbound copy of each curve, against cylindrical faces
 * when the datum carries them or against face planes otherwise, and builds the result from the
 * unbound hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation
{
    public class IntersectionResultOnlyByPlanesProvider : IIntersectionResultProvider
    {
        /// <summary>
        /// Read only in the last attempt, to reach the parser's pair transform.
        /// </summary>
        private CoBimCoreManager _coCore;

        public IntersectionResultOnlyByPlanesProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }

        public IntersectionsResult Provide(Tuple<ElementPair, HostObjectDatumInfo> item)
        {
            IntersectionsResult intersectionsResult = null;

            //Step 1 - Try to use in memory ELine
            if (item.Item1.CuttingElement.LocationLineInHost != null && item.Item1.HostElement.DocInfo?.LinkDocInst == null)
            {
                var line = item.Item1.CuttingElement.LocationLineInHost.GetGeometryLine();
                // A null result here, or a skipped step, hands over to the LC copy below.
                intersectionsResult = FindIndersections(line, item.Item2);
                
            }

            //Step 2 - Use a copy of the cutting element's LC
            if (intersectionsResult == null)
            {
                // The same clone is also the input to the transform in step 3.
                var lc = item.Item1.CuttingElement.LC.Clone();
                intersectionsResult = FindIndersections(lc, item.Item2);
                
                //Step 3 - Transform LC with the pair transformation as last resort
                if (intersectionsResult == null)
                {
                    var linkTransform = _coCore.BimParser.TransformPairLcFunc(item.Item1, lc);
                    intersectionsResult = FindIndersections(linkTransform, item.Item2);
                }
            }

                return intersectionsResult;
        }

        private IntersectionsResult FindIndersections(Curve lc, HostObjectDatumInfo hostDatumInfo)
        {
            IntersectionsResult result = new(); ;

            // Both copies leave the caller's curve untouched; only lcUnbound is extended by
            // MakeUnbound, while lcInfinite keeps the bounds of the curve it was cloned from.
            var lcInfinite = lc.Clone();
            var lcUnbound = lcInfinite.Clone(); lcUnbound.MakeUnbound();

            List<Tuple<FaceInfo, List<XYZ>>> facesIntersInterior = new();
            List<Tuple<FaceInfo, List<XYZ>>> facesIntersExterior = new();
            List<Tuple<FaceInfo, List<XYZ>>> facesIntersUnboundInterior = new();
            List<Tuple<FaceInfo, List<XYZ>>> facesIntersUnboundExterior = new();

            // Cylindrical faces are used only when both curve planes are stored; each FaceInfo
            // takes its reference from the first interior or exterior face that has one.
            if (hostDatumInfo.AdditionalData.ContainsKey("ExteriorCurvePlane") && hostDatumInfo.AdditionalData.ContainsKey("InteriorCurvePlane"))
            {
                var cf = hostDatumInfo.AdditionalData["ExteriorCurvePlane"] as CylindricalFace;
                var cf2 = hostDatumInfo.AdditionalData["InteriorCurvePlane"] as CylindricalFace;
                var faceInfo = new FaceInfo(cf, hostDatumInfo.ExteriorFaces.Find(x => x.R != null)?.R, hostDatumInfo.E);
                var faceInfo2 = new FaceInfo(cf2, hostDatumInfo.InteriorFaces.Find(x => x.R != null)?.R, hostDatumInfo.E);
                facesIntersExterior = FaceInfo.FindIntersections(lcInfinite, new() { faceInfo }, false);
                facesIntersInterior = FaceInfo.FindIntersections(lcInfinite, new List<FaceInfo>() { faceInfo2 }, false);

                facesIntersUnboundExterior = FaceInfo.FindIntersections(lcUnbound, new() { faceInfo }, false);
                facesIntersUnboundInterior = FaceInfo.FindIntersections(lcUnbound, new List<FaceInfo>() { faceInfo2 }, false);
            }
            else
            {
                // Without those entries the stored face lists are intersected through their
                // planes, passing true for the unbound curve and false for the bounded one.
                facesIntersInterior = FaceInfo.FindIntersectionsByFacePlanes(lcInfinite, hostDatumInfo.InteriorFaces, false);
                facesIntersExterior = FaceInfo.FindIntersectionsByFacePlanes(lcInfinite, hostDatumInfo.ExteriorFaces, false);

                facesIntersUnboundInterior = FaceInfo.FindIntersectionsByFacePlanes(lcUnbound, hostDatumInfo.InteriorFaces, true);
                facesIntersUnboundExterior = FaceInfo.FindIntersectionsByFacePlanes(lcUnbound, hostDatumInfo.ExteriorFaces, true);
            }


            // No hit on one or both unbound sides means the axis does not cross both faces, which
            // callers treat as no intersection.
            if (facesIntersUnboundInterior.Count < 1 || facesIntersUnboundExterior.Count < 1)
            {
                return null;
            }

            // When the bounded curve misses a side, the result is marked as a partial
            // intersection; otherwise FullIntersection keeps the value IntersectionsResult starts
            // with.
            if (facesIntersExterior.Count < 1 || facesIntersInterior.Count < 1)
            {
                result.FullIntersection = false;
            }

            // Exterior takes precedence as the insertion layer whenever its unbound list has a
            // hit.
            if (facesIntersUnboundExterior.Count > 0)
            {
                result.Layer = LayerType.Exterior;
            }
            else if (facesIntersUnboundInterior.Count > 0)
            {
                result.Layer = LayerType.Interior;
            }

            // Only the first point of the first face on each side is kept; the side chosen as
            // Layer gives Intersection and IntersectionFace, and the other side gives the opposite
            // point and face.
            result.Intersection = result.Layer == LayerType.Exterior ? facesIntersUnboundExterior[0].Item2[0] : facesIntersUnboundInterior[0].Item2[0];
            // The opposite point relies on the unbound axis hitting both faces, which the check
            // above guarantees.
            result.IntersectionOposite = result.Layer == LayerType.Exterior ? facesIntersUnboundInterior[0].Item2[0] : facesIntersUnboundExterior[0].Item2[0];
            result.IntersectionFace = result.Layer == LayerType.Exterior ? facesIntersUnboundExterior[0].Item1 : facesIntersUnboundInterior[0].Item1;
            result.IntersectionOppositeFace = result.Layer == LayerType.Exterior ? facesIntersUnboundInterior[0].Item1 : facesIntersUnboundExterior[0].Item1;

            return result;
        }
    }
}
