/*
 * Refines insertion data when a cutting element only partly crosses a host. The host and cutter
 * solids are each doubled about their centroids and intersected, and the result is halved about
 * its own centroid to give a fuller opening solid. Bounding planes rebuilt around that solid and
 * the opening solid replace the old ones only if some corner lies off the host. The crossing flag,
 * the planes and a translation on the parsing result are then updated.
 */
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.ElementUtils.GeometryUtils;
using FenteTia.Geometry;
using FenteTia.Geometry.SolidUtils;
using FenteTia.GeometryAnalyzer.ValueObjects;

using Autodesk.Revit.DB;

using System.Linq;


namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;

public class PartialSolidSolidIntersectionParser
{
    public static BoundaryAnalysisResult AnalyzePartialIntersection(BoundaryAnalysisArgs boundaryArgs,
        InsertionParsingResult result, BoundaryAnalysisResult insertionData)
    {
        // Cylindrical host faces skip the analysis, and the data is returned unchanged.
        if (boundaryArgs.HostFaceAndIntersection.Face?.Face is CylindricalFace)
        {

            return insertionData;
        }

        var sixPlanes = insertionData.SixPlanes;

        // The returned flag is true only when a full opening solid was built and the widened
        // planes were kept; otherwise the crossing check made before this one stands.
        result.Intersection.FullIntersection |= IsFullIntersection(boundaryArgs, insertionData.Fv.Normal,
            insertionData.Fv, ref sixPlanes, out var fullOpeningSolid);

        if (fullOpeningSolid is null) return insertionData;

        insertionData.SixPlanes = sixPlanes;
        var midLine = sixPlanes.GetMidLine();
        // The mid line is passed through the inverse of the host face's transform before it is
        // intersected with the full opening solid.
        midLine = midLine.CreateTransformed(boundaryArgs.HostFaceAndIntersection.Face.T.Inverse) as Line;

        // Of the points where the mid line meets the full solid's faces, the one nearest the
        // current intersection point is chosen. TranslationTr moves the intersection onto that
        // point.
        var temp = IntersectionUtils.FindIntersectionsWithFaces(fullOpeningSolid, midLine, null, false)
            .OrderBy(x => x.Point.DistanceTo(result.Intersection.Intersection)).FirstOrDefault();

        if (temp is null) return insertionData;
        result.TranslationTr = Transform.CreateTranslation(temp.Point - result.Intersection.Intersection);


        return insertionData;
    }

    private static bool IsFullIntersection(BoundaryAnalysisArgs boundaryArgs, XYZ normal, FrameVectorBase fv,
        ref SixBoundingPlanes sixPlanes, out Solid fullOpeningSolid)
    {
        fullOpeningSolid = GetFullOpeningSolid(boundaryArgs.HostSolid, boundaryArgs.CuttingSolid);

        var isFull = false;

        if (fullOpeningSolid != null)
        {
            var newSixPlanes = UpdateSize(fv, sixPlanes, fullOpeningSolid, boundaryArgs.OpeningSolid);

            // If every corner of the widened planes still finds the host along the normal, the
            // planes stay as they were and false is returned, even though a full solid exists.
            if (!IsWholeOnHost(boundaryArgs.HostSolid, normal, newSixPlanes) && !isFull)
            {
                sixPlanes = newSixPlanes;
                isFull = true;
            }
        }

        return isFull;
    }

    private static Solid GetFullOpeningSolid(Solid hostSolid, Solid cuttingSolid)
    {
        try
        {
            // Example: a host 0.5 ft thick, scaled by 2 about the origin, becomes 1 ft thick. It
            // is then moved back so its centroid matches the original, so it reaches 0.25 ft
            // further on each side.
            var duplicateScale = Transform.Identity.ScaleBasis(2);
            var dhost = SolidUtils.CreateTransformed(hostSolid, duplicateScale);

            var translationToOrigin = Transform.CreateTranslation(
                hostSolid.ComputeCentroid() - dhost.ComputeCentroid());
            dhost = SolidUtils.CreateTransformed(dhost, translationToOrigin);

            var dcutting = SolidUtils.CreateTransformed(cuttingSolid, duplicateScale);
            var translationToOriginCutter = Transform.CreateTranslation(
                cuttingSolid.ComputeCentroid() - dcutting.ComputeCentroid());
            dcutting = SolidUtils.CreateTransformed(dcutting, translationToOriginCutter);

            var dfSolid = BooleanOperationsUtils.ExecuteBooleanOperation(dhost, dcutting, BooleanOperationsType.Intersect);

            var fullOpeningSolid = ScaleInPlace(dfSolid, duplicateScale.Inverse, out _);

            return fullOpeningSolid;
        }
        catch
        {
        }

        // Any failure in the transforms or in the boolean intersection gives null, which callers
        // treat as having no full solid.
        return null;
    }

    private static Solid ScaleInPlace(Solid solid, Transform scaleTransform, out Transform t,
        bool draw = false)
    {
        var centroid = solid.ComputeCentroid();
        var mvToOrigin =
            Transform.CreateTranslation(XYZ.Zero.Subtract(centroid));
        var resOfOriginalSolid = SolidUtils.CreateTransformed(solid, mvToOrigin);

        var resOfScaledSolid =
            SolidUtils.CreateTransformed(resOfOriginalSolid, scaleTransform);

        resOfScaledSolid =
            SolidUtils.CreateTransformed(resOfScaledSolid, mvToOrigin.Inverse);

        // This last translation removes any centroid drift left after the move back, so the scaled
        // solid sits on the original centroid. t covers only the move, scale and move-back steps.
        resOfScaledSolid = SolidUtils.CreateTransformed(resOfScaledSolid,
            Transform.CreateTranslation(centroid - resOfScaledSolid.ComputeCentroid()));

        t = mvToOrigin.Inverse.Multiply(scaleTransform.Multiply(mvToOrigin));

        return resOfScaledSolid;
    }

    private static bool IsWholeOnHost(Solid hostSolid, XYZ normal, SixBoundingPlanes sixPlanes)
    {
        return sixPlanes.GetCornerPoints().All(p => IsOnHost(hostSolid, p, normal));
    }

    private static bool IsOnHost(Solid hostSolid, XYZ point, XYZ normal)
    {
        // A corner counts as on the host when an unbounded line through it along the normal meets
        // any host face.
        return IntersectionUtils.FindIntersectionsWithFaces(hostSolid, LineUtils.NewLineUnbound(point, normal), null, false)
            .Any();
    }

    private static SixBoundingPlanes UpdateSize(FrameVectorBase fv, SixBoundingPlanes sixPlanes,
        Solid fullSolid, Solid openingSolid)
    {
        if (fullSolid is null) return sixPlanes;

        var points = new[]
        {
            new SolidAndTransform(fullSolid), new SolidAndTransform(openingSolid),
        }.GetAllPointsInGeometry();

        // The new planes follow the frame's bottom-to-top, left-to-right and normal axes and
        // enclose every point of both the full solid and the opening solid.
        var newSolid = SixBoundingPlanes.CreateFromPoints(fv.BottomToTop, fv.LeftToRight, fv.Normal, points);
        return newSolid;
    }
}
