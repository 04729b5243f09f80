/*
 * Turns a clash between a cutting element and a host into the data needed to place an opening. The
 * host solid is intersected with the cutter solid to get a rough opening solid, and if that is
 * empty the other members of a multi-host element are tried. An analysis vector and a host face
 * hit point are then derived. From that point the code builds a frame, six bounding planes around
 * the opening solid's vertices, and an insertion point on the face. Orientation, size, face offset
 * and shape follow from these. Create and then Set must run before Parse or
 * IsCuttingElementIntersecting, because both read the solid extractor from the master controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Geometry.SolidUtils;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.MepUtils;
using FenteTia.MepUtils.MepExtensionMethods;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using FenteTia.LoggingUtility;
using FenteTia.ElementUtils.GeometryUtils;
using FenteTia.Common.Infrastructure;
using FenteTia.CutOpening.BL.ExtensionMethods;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules
{
    public class
        SolidSolidIntersectionParser : ISetMasterElementParsingController<SolidSolidIntersectionParser>, IRequiredFieldSetter<MasterElementParsingController, SolidSolidIntersectionParser>
    {
        /// <summary>
        /// Read only in the boundary Parse overload, which hands its Doc to the refined face
        /// analysis.
        /// </summary>
        private ElementExtentions.DocumentContainer _docH;
        /// <summary>
        /// Null until Set is called, and it supplies the solid extractor used for the cutting
        /// solids.
        /// </summary>
        private MasterElementParsingController _masterParser;

        private SolidSolidIntersectionParser(ElementExtentions.DocumentContainer docH) => this._docH = docH;

        public static SolidSolidIntersectionParser Create(ElementExtentions.DocumentContainer docH) =>
            new SolidSolidIntersectionParser(docH);


        /// <summary>
        /// Returns the same instance so it can be chained after Create.
        /// </summary>
        public SolidSolidIntersectionParser Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        /// <summary>
        /// The host element of item can change during this call, and the switched member is
        /// reported through ActualHost.
        /// </summary>
        public InsertionParsingResult
            Parse(IInterferenceResult item, bool fullAnalysis = true)
        {
            var insSolid = _masterParser.SolidExtractor.GetCuttingSolidInHostCoordinates(item);
            var calc = CalculateInitialOpeningSolidAndFixHostElement(item, insSolid);

            // This is the first guess at the analysis direction, from the cutter solid's centroid
            // to the rough opening's centroid, and the next call may replace it with one based on
            // the elements' locations.
            var intersectionVector = VectorUtils.GetVector(
                insSolid.ComputeCentroid(),
                calc.OpeningSolid.ComputeCentroid()
            );

            //using the center lines of the cutter and host to make the analysis more reliable

            intersectionVector = ElementAndExternalSolidAnalysis.PrioritizeLocationAsAnalysisVector(
                item.Cutter,
                item.Host,
                intersectionVector);

            // The local copy goes by ref so that FixInvalidCuttingSolid can replace the opening
            // solid, and from here on os is used rather than calc.OpeningSolid.
            var os = calc.OpeningSolid;
            insSolid = FixInvalidCuttingSolid(insSolid, ref os, calc.HostSolid, ref intersectionVector);

            var boundaryAnalysisArgs = new BoundaryAnalysisArgs()
            {
                Item = item,
                HostSolid = calc.HostSolid,
                CuttingSolid = insSolid,
                OpeningSolid = os,
            };
            // Assigned after construction because Analyze reads the other fields of the args it is
            // given.
            boundaryAnalysisArgs.HostFaceAndIntersection =
                ElementAndExternalSolidAnalysis.Analyze(boundaryAnalysisArgs, intersectionVector);

            InsertionParsingResult res = Parse(boundaryAnalysisArgs, fullAnalysis);
            // Stays unset when the original host already gave a non-empty intersection.
            res.ActualHost = calc.UpdatedHost;
            return res;
        }

        /// <summary>
        /// Members are tried in order and the first one with a non-empty intersection wins. That
        /// member is stored as UpdatedHost and written into item.Host, so later reads of Host.E see
        /// it. If no member intersects, the returned solids are those of the last member tried.
        /// </summary>
        private static InitialOpeningSolidCalculationResult CalculateInitialOpeningSolidAndFixHostElement(IInterferenceResult item,
            Solid cuttingSolid)
        {
            var calc = new InitialOpeningSolidCalculationResult();
            //first, calculating the initial opening solid using intersection of two solids.
            //this is just to give an approx. idea as to where the opening should be & therefore its orientation
            calc.HostSolid = item.GetHostSolid();

            calc.OpeningSolid = calc.HostSolid.ExecuteBooleanOperation(cuttingSolid, BooleanOperationsType.Intersect);
            if (calc.OpeningSolid.IsEmpty())
                if (item.Host.Parent is MultiHostElement mh)
                {
                    foreach (var m in mh.Members)
                    {
                        // Skips the host that already gave an empty result.
                        if (m.E?.Id == item.Host.E.Id) continue;

                        calc.HostSolid = m.E?.GetJoinedSolid();
                        calc.OpeningSolid = calc.HostSolid.ExecuteBooleanOperation(cuttingSolid, BooleanOperationsType.Intersect);
                        if (calc.OpeningSolid.IsNonEmpty())
                        {
                            calc.UpdatedHost = m;
                            // FaceInfo and the later analysis read Host.E, so the element itself
                            // is switched here and not only reported.
                            item.Host.SetElement(m.E);
                            break;
                        }
                    }
                }

            return calc;
        }

        /// <summary>
        /// Because the args are a struct, changing HostFaceAndIntersection here alters only this
        /// method's copy, never the caller's.
        /// </summary>
        public InsertionParsingResult
            Parse(BoundaryAnalysisArgs boundaryArgs, bool fullAnalysis = true)
        {
            BoundaryAnalysisResult insertData = GetInsertData(boundaryArgs);

            // sometimes the normals is calculated wrong and face normal should be used instead
            try
            {
                // The second pass reanalyses the face using the first pass's bounding box solid,
                // its mid line and the reversed frame normal, then recomputes the insert data. Any
                // exception keeps the first-pass data.
                Line midLine = insertData.SixPlanes.GetMidLine();
                boundaryArgs.HostFaceAndIntersection = ElementAndExternalSolidAnalysis.Analyze(boundaryArgs,
                    insertData.SixPlanes.GetSolid(), midLine, insertData.Fv.Normal.Negate(), false, _docH.Doc);
                insertData = GetInsertData(boundaryArgs);
            }
            catch { }

            // The shape falls back to circular when there is no cutter.
            var result = InsertionParsingResult.CreateForShapeOfCutter(boundaryArgs.Item.Cutter?.Shape ??
                                                                       OpeningShape.Circular);
            result.Intersection = new DatumIntersectionResult()
            {
                Intersection = insertData.InsertionPoint,
                IntersectionFace = new FaceInfo(boundaryArgs.HostFaceAndIntersection.Face.Face,
                    boundaryArgs.Item.Host.E,
                    boundaryArgs.HostFaceAndIntersection.Face.T),
                IntersectionSolid = boundaryArgs.OpeningSolid,
                FullIntersection = IsFullIntersection(boundaryArgs.HostSolid, boundaryArgs.OpeningSolid,
                    insertData.SixPlanes.GetMidLine())
            };
            // Orientation is set even for the short analysis, while W, H and Depth are filled only
            // when fullAnalysis is true.
            SetOrientation(result, insertData.Fv);
            if (!fullAnalysis)
                return result;
            insertData =
                PartialSolidSolidIntersectionParser.AnalyzePartialIntersection(boundaryArgs, result, insertData);
            // Length becomes W and Height becomes H.
            var d = insertData.SixPlanes.GetDimensions();
            result.W = d.Length;
            result.H = d.Height;
            result.Depth = d.Depth;
            // Runs before the shape check, so a positive offset has already been added to Depth
            // when the cylinder is built.
            SetFaceOffset(boundaryArgs.HostFaceAndIntersection, result, d);

            SetProperShapeForCalculatedDimensions(boundaryArgs, insertData, result);
            return result;
        }

        private void SetProperShapeForCalculatedDimensions(BoundaryAnalysisArgs boundaryArgs, BoundaryAnalysisResult insertData,
            InsertionParsingResult result)
        {
            // Any exception leaves CutterShape as it was.
            try
            {
                // Shape is not changed when there is no cutter element, when the cutter is curve
                // based, or when it is already circular.
                if (boundaryArgs.Item.Cutter == null || !boundaryArgs.Item.Cutter.HasElement()) return;
                if (LocationUtils.IsElementCurveBased(boundaryArgs.Item.Cutter.E)) return;
                if (boundaryArgs.Item.Cutter.Shape == OpeningShape.Circular) return;

                // Fabrication parts whose two connectors lie on one line also keep their shape.
                if (boundaryArgs.Item.Cutter.E.FittingHasOnlyTwoConnectorsOnSameLine() &&
                    boundaryArgs.Item.Cutter.E.IsFabricationPartCo()) return;


                // The radius is half the larger side, so for W 0.5 and H 0.3 the radius is 0.25
                // and the cylinder's diameter equals the 0.5 width. Its axis runs through the
                // insertion point along the reversed normal.
                var cyl = SolidUtilities.CreateCylinder(insertData.InsertionPoint,
                    insertData.InsertionPoint.NewPlane(result.GetNormal().Negate()), Math.Max(result.H, result.W) / 2d,
                    result.Depth);
                // The cylinder has the diameter a circular shape gives and the opening's depth; if
                // the opening solid has no volume left outside it, the shape is switched to circular.
                // The operation is called as the API gives it, whose empty result is a solid of no
                // volume and whose failure throws and leaves the shape as it is.
                var difference = BooleanOperationsUtils.ExecuteBooleanOperation(boundaryArgs.OpeningSolid, cyl,
                    BooleanOperationsType.Difference);
                if (difference != null && !difference.Volume.IsMoreThan0())
                    result.CutterShape = OpeningShape.Circular;
            }
            catch
            {
            }
        }

        /// <summary>
        /// The result is true when every point where the test line crosses a host face also matches
        /// a crossing of the opening solid, which means the opening spans the host along that line.
        /// If the line misses the host entirely, All returns true.
        /// </summary>
        private bool IsFullIntersection(Solid hostSolid, Solid openingSolid, Line testLine)
        {
            var hostIntersections = IntersectionUtils.FindIntersectionsWithFaces(hostSolid, testLine);
            var openingSolidIntersections = IntersectionUtils.FindIntersectionsWithFaces(openingSolid, testLine);
            return hostIntersections.All(hostIntersection => 
                openingSolidIntersections.Any(opIntersection => 
                    PointUtils.IsTwoPointsEqual(opIntersection.Point, hostIntersection.Point)));
        }

        /// <summary>
        /// The vertices of the opening solid are collected once and reused on every pass. Each pass
        /// works in the face's local coordinates, and its insertion point is mapped back to
        /// document coordinates with the face transform.
        /// </summary>
        private BoundaryAnalysisResult GetInsertData(BoundaryAnalysisArgs boundaryArgs)
        {
            var allPoints = ElementGeometryBoundaryUtils.GetAllPointsInGeometry(
                new[] { new SolidAndTransform(boundaryArgs.OpeningSolid) });
            var testP = boundaryArgs.HostFaceAndIntersection.Point;
            BoundaryAnalysisResult insertData = GetInsertDataInner(boundaryArgs, testP, allPoints);
            if (insertData.InsertionPoint != null)
                insertData.InsertionPoint = boundaryArgs.HostFaceAndIntersection.Face.T.OfPoint(insertData.InsertionPoint);

            // On a curved face the frame depends on where it is taken. The insertion point is
            // therefore fed back as the next test point four more times, so the frame, box and
            // point settle together.
            if (boundaryArgs.HostFaceAndIntersection.Face.Face is CylindricalFace)
            {
                for (int i = 0; i < 4; i++)
                {
                    insertData = GetInsertDataInner(boundaryArgs, insertData.InsertionPoint, allPoints);
                    if (insertData.InsertionPoint != null)
                        insertData.InsertionPoint = boundaryArgs.HostFaceAndIntersection.Face.T.OfPoint(insertData.InsertionPoint);
                }
            }

            return insertData;
        }


        /// <summary>
        /// The frame is taken at testP, and the six planes are fitted around the points along that
        /// frame's axes. The box's mid line is moved into the face's local coordinates, and its
        /// first hit on the face becomes the insertion point, which is null when the line misses.
        /// </summary>
        private BoundaryAnalysisResult GetInsertDataInner(BoundaryAnalysisArgs boundaryArgs, XYZ testP, List<XYZ> allPoints)
        {
            BoundaryAnalysisResult result = default;
            result.Fv = CalculateOpeningOrientationAtPoint(boundaryArgs, testP);

            result.SixPlanes = SixBoundingPlanes.CreateFromPoints(result.Fv.BottomToTop, result.Fv.LeftToRight,
                result.Fv.Normal, allPoints);

            var line = result.SixPlanes.GetMidLine();
            line = line.CreateTransformed(boundaryArgs.HostFaceAndIntersection.Face.T.Inverse) as Line;

            result.InsertionPoint =
                IntersectionUtils.FindIntersectionMethod(line, boundaryArgs.HostFaceAndIntersection.Face.Face)
                    .FirstOrDefault();
            return result;
        }




        /// <summary>
        /// The face is stored in local coordinates, so testP is mapped in with the inverse
        /// transform before projecting, and the frame is mapped back out afterwards.
        /// </summary>
        private FrameVectorBase CalculateOpeningOrientationAtPoint(
            BoundaryAnalysisArgs boundaryArgs, XYZ testP)
        {
            var uv = boundaryArgs.HostFaceAndIntersection.Face.Face
                .Project(boundaryArgs.HostFaceAndIntersection.Face.T.Inverse.OfPoint(testP)).UVPoint;
            // The derivatives at the UV give the face normal and the two surface directions there.
            var tr = boundaryArgs.HostFaceAndIntersection.Face.Face.ComputeDerivatives(uv);

            var fv = FrameVectorBase.Create(tr.BasisZ, tr.BasisX, tr.BasisY);
            fv.ApplyTransform(boundaryArgs.HostFaceAndIntersection.Face.T);

            // When the cutter's vectors can be projected, they replace the face derivatives in the
            // frame.
            if (boundaryArgs.Item.IsValidForCutterVectorsProjection())
            {
                var cutterVectors = boundaryArgs.Item.Cutter.PositionInfo.Vectors.GetSizeVectors();
                // The cutter's size vectors are in the cutter document's coordinates and are
                // converted to the host's document first.
                cutterVectors.H = cutterVectors.H.TransformVectorToDocument(boundaryArgs.Item.Cutter.DocInfo,
                    boundaryArgs.Item.Host.DocInfo);
                cutterVectors.W = cutterVectors.W.TransformVectorToDocument(boundaryArgs.Item.Cutter.DocInfo,
                    boundaryArgs.Item.Host.DocInfo);
                cutterVectors.L = cutterVectors.L.TransformVectorToDocument(boundaryArgs.Item.Cutter.DocInfo,
                    boundaryArgs.Item.Host.DocInfo);

                var plane = testP.NewPlane(fv.Normal);
                // The cutter's length direction is flipped when needed so that it points to the
                // same side as the face normal.
                var mainCutterDir = cutterVectors.L.IsVectorPointingToPlaneDirection(plane)
                    ? cutterVectors.L
                    : cutterVectors.L.Negate();

                // The same rotation is applied to all three vectors so that they stay mutually
                // consistent.
                var transform = fv.Normal.GetRotationTransform(mainCutterDir, testP);
                cutterVectors.H = transform.OfVector(cutterVectors.H);
                cutterVectors.W = transform.OfVector(cutterVectors.W);
                cutterVectors.L = transform.OfVector(cutterVectors.L);
                fv = FrameVectorBase.Create(
                    cutterVectors.L, cutterVectors.W, cutterVectors.H);
            }

            return fv;
        }

        /// <summary>
        /// Only a cutting solid with negative volume is handled. Its replacement is the host minus
        /// the cutter, intersected again with the host. The ref arguments are assigned only once
        /// that solid is non-null, and an exception returns the original cutter solid.
        /// </summary>
        private Solid FixInvalidCuttingSolid(Solid cuttingSolid, ref Solid openingSolid, Solid hostSolid,
            ref XYZ intersectionVector)
        {
            try
            {
                if (cuttingSolid.Volume < 0)
                {
                    var externalSolid = hostSolid.ExecuteBooleanOperation(cuttingSolid, BooleanOperationsType.Difference)
                        .ExecuteBooleanOperation(hostSolid, BooleanOperationsType.Intersect);
                    if (externalSolid != null)
                    {
                        openingSolid = hostSolid.ExecuteBooleanOperation(externalSolid, BooleanOperationsType.Intersect);
                        intersectionVector =
                            VectorUtils.GetVector(cuttingSolid.ComputeCentroid(), openingSolid.ComputeCentroid());
                        return externalSolid;
                    }
                }
            }
            catch
            {
            }

            return cuttingSolid;
        }

        /// <summary>
        /// The box length is passed as the chord width. DepthOffset mirrors FaceOffset, and Depth
        /// grows only for a positive offset.
        /// </summary>
        private void SetFaceOffset(FaceAndPoint hostFaceAndIntersection, InsertionParsingResult result,
            ThreeDimensions dimensions)
        {
            result.FaceOffset = GetFaceOffset(hostFaceAndIntersection.Face, dimensions.Length, dimensions);
            result.DepthOffset = result.FaceOffset;
            if (result.FaceOffset > 0)
                result.Depth = result.Depth + result.FaceOffset;
        }

        private static void SetOrientation(InsertionParsingResult result, FrameVectorBase fv)
        {
            result.OrientationTr.BasisX = fv.LeftToRight;
            result.OrientationTr.BasisY = fv.BottomToTop;
            result.OrientationTr.BasisZ = fv.Normal;
        }


        /// <summary>
        /// For a cylindrical face the offset is the sagitta of a chord of width w. For example, r =
        /// 2 and w = 2 give 2 − √3 ≈ 0.268. Planar faces give 0.
        /// </summary>
        private static double GetFaceOffset(FaceAndTransfom hostFace, double w, ThreeDimensions dimensions)
        {
            if (hostFace.Face is CylindricalFace cylFace)
            {
                var r = cylFace.get_Radius(0).GetLength();
                //in some cases the diameter can be double what it is ( see insert id: 3878176 ) 
                var f = r - Math.Sqrt(r * r - (w / 2d) * (w / 2d));
                // When the smaller of height and length is below 55 / 2 / 304.8 × 1.5 ≈ 0.135, the
                // fixed value 0.0015 × 304.8 = 0.4572 is returned instead of f.
                if (new[] {dimensions.Height, dimensions.Length}.GetMin() < 55 / 2d / 304.8 * 1.5)
                    return 0.0015 * 304.8;

                return f;
            }

            return 0;
        }

        /// <summary>
        /// A cutter counts as missed when it meets neither the insert solid nor the host solid, or
        /// when its check throws. Suppose there are three cutters, one with no solid and one
        /// missed: since 1 &lt; 3 the result is Partial, and with none missed it is Ok. Any outer
        /// exception leaves NoIntersection.
        /// </summary>
        public IntersectionStatus IsCuttingElementIntersecting(IInterferenceResult item,
            ElementExtentions.DocumentContainer docH = null)
        {
            IntersectionStatus result = IntersectionStatus.NoIntersection;
            try
            {
                var hostSolid = item.GetHostSolid();
                // The insert solid is transformed into the host document so that it can be
                // compared with host and cutter solids there.
                var tr = item.Insert.DocInfo.GetTransform(item.Host.DocInfo);
                var insSolid = item.Insert.GetSolidByShape(tr, true);

                int missedCutters = 0;
                var cutters = item.GetAllCutters();
                // Cutters whose solid cannot be extracted are dropped here, yet they still count
                // in cutters.Count below.
                var solids = cutters.Select(x => (x, _masterParser.SolidExtractor.GetSolid(x, item.Host.DocInfo)))
                    .Where(x => x.Item2 != null).ToList();

                foreach (var v in solids)
                {
                    try
                    {
                        var insertIntersection = insSolid.ExecuteBooleanOperation(v.Item2, BooleanOperationsType.Intersect, true, true);
                        var hostIntersection = hostSolid.ExecuteBooleanOperation(v.Item2, BooleanOperationsType.Intersect, true, true);
                        if (insertIntersection == null && hostIntersection == null)
                            missedCutters++;
                    }
                    catch (Exception e)
                    {
                        missedCutters++;
                        Logger.WriteLine("Check for cutting element intersection failed", e,
                            v);
                    }
                }

                // When some cutter missed, the first other member of a multi-host element that
                // intersects any cutter ends the check with its own status.
                if (item.Host.Parent is MultiHostElement mh && missedCutters > 0)
                {
                    foreach (var m in mh.Members)
                    {
                        if (m.E?.Id == item.Host.E.Id) continue;
                        var memberSolid = m.E?.GetJoinedSolid();

                        foreach (var v in solids)
                            if (memberSolid.ExecuteBooleanOperation(v.Item2, BooleanOperationsType.Intersect, true, true) != null)
                                return IntersectionStatus.IntersectingOtherMultiHostMember;
                    }
                }

                if (missedCutters == 0)
                    result = IntersectionStatus.Ok;
                else if (missedCutters < cutters.Count)
                    result = IntersectionStatus.Partial;
            }
            catch (Exception e)
            {
                Logger.WriteLine("Check for cutting element intersection failed", e);
            }

            return result;
        }
    }

    /// <summary>
    /// As a struct it starts from default with all properties null, and each call returns it by
    /// value.
    /// </summary>
    public struct BoundaryAnalysisResult
    {
        public XYZ InsertionPoint { get; set; }
        public SixBoundingPlanes SixPlanes { get; set; }
        public FrameVectorBase Fv { get; set; }
    }

    /// <summary>
    /// As a struct it is copied when passed, so updates made inside a callee stay there.
    /// </summary>
    public struct BoundaryAnalysisArgs
    {
        public IInterferenceResult Item { get; set; }
        public Solid HostSolid { get; set; }
        public Solid OpeningSolid { get; set; }
        public Solid CuttingSolid { get; set; }

        public FaceAndPoint HostFaceAndIntersection { get; set; }
    }
}
