/*
 * Picks which face of a host element a probe line should be measured against and returns that face
 * with its hit point. Hits between the line and the host's faces are first ranked by position
 * along the analysis direction. When several faces are hit, a second pass prefers the face whose
 * normal is closest to the direction, and parallel and opposite normals rank as equally best. One
 * overload builds the probe line itself, and another can swap the direction for the cutter's
 * location line.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.Geometry;
using FenteTia.Geometry.Comparers;
using FenteTia.Geometry.Extensions;

using Autodesk.Revit.DB;

using System.Linq;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;

public class ElementAndExternalSolidAnalysis
{
    public static FaceAndPoint Analyze(BoundaryAnalysisArgs boundaryArgs, XYZ analysisVector)
    {
        // The probe line runs through the opening solid's centroid and is unbounded, so hits on
        // both sides of the centroid are found.
        var probeLine = LineUtils.NewLineUnbound(boundaryArgs.OpeningSolid.ComputeCentroid(), analysisVector);

        return Analyze(boundaryArgs, boundaryArgs.CuttingSolid, probeLine, analysisVector);
    }
    public static FaceAndPoint Analyze(BoundaryAnalysisArgs boundaryArgs, Solid solidForAnalysis, Line probeLine,
        XYZ analysisVector, bool useLocationLineDirection = true, Document doc = null)
    {

        var results = IntersectionUtils.FindIntersectionsWithFacesWithSolidsWithTransform(probeLine, boundaryArgs.Item.Host.E);

        var selectedFace = results.OrderBy(x => x.Point, new XYZ_ByDirectionComparer(analysisVector))
            .FirstOrDefault();
        // Each hit point is mapped through its face's transform T only after the first pick has
        // been ranked on the unmapped points.
        results.ForEachExt(x=>x.Point = x.Face.T.OfPoint(x.Point));

        //If more than one face intersects the element we should create a longer line before boundary analysis.
        if (results.Count > 1)
        {
            if (useLocationLineDirection)
            {
                analysisVector = PrioritizeLocationAsAnalysisVector( boundaryArgs.Item.Cutter, boundaryArgs.Item.Host, analysisVector);
            }
            var pLinePoint = probeLine.IsBound
                ? probeLine.MiddlePoint()
                : solidForAnalysis.ComputeCentroid().GetOnCurve(probeLine);

            // The analysis solid trims a line of length 100 centred on pLinePoint along the
            // possibly replaced direction. Only the first remaining segment is used for the second
            // intersection pass.
            var second = solidForAnalysis.TrimCurveBySolid(LineUtils.NewLineBoundFromMidPoint(pLinePoint, analysisVector, 100))
                .FirstOrDefault();

            if (second is null) return selectedFace;
            results = IntersectionUtils.FindIntersectionsWithFacesWithSolidsWithTransform(second, boundaryArgs.Item.Host.E);

            results.ForEachExt(x => x.Point = x.Face.T.OfPoint(x.Point));
            if (!results.Any()) return selectedFace;

            // Example: normals at 180° and 30° to the direction give keys 0 and 30, so the face
            // with the opposite normal is chosen.
            selectedFace = results.OrderBy(x =>
                {
                    var angle = x.Face.GetNormal().GetAngle(analysisVector);
                    if (AngleUtils.Is0Or180(angle) || AngleUtils.Is0Or360(angle))
                    {
                        angle = 0;
                    }
                    return angle;
                })
                .FirstOrDefault();
        }

        return selectedFace;
    }

    public static XYZ PrioritizeLocationAsAnalysisVector(IBimElement cuttingElement, IBimElement hostElement, XYZ analysisVector)
    {
        if (cuttingElement.E.GetLocationCurveCurve() is Line c)
        {
            // The cutter's line is moved from the cutter's document into the host's, so its
            // direction is in host coordinates. A location curve that is not a line leaves the
            // given vector unchanged.
            c = c.TransformCurveToDocument(cuttingElement.DocInfo, hostElement.DocInfo) as Line;

            analysisVector = c.Direction;
        }


        return analysisVector;
    }

    public static FaceAndPoint Analyze(Element host, XYZ analysisVector, Line probeLine)
    {
        var results = IntersectionUtils.FindIntersectionsWithFacesWithSolidsWithTransform(probeLine, host);
        var selectedFace = results.OrderBy(x => x.Point, new XYZ_ByDirectionComparer(analysisVector))
            .FirstOrDefault();

        if (results.Count == 1)
        {
            return selectedFace;
        }

        // With no hits, Count is 0 and All is true on the empty set, so null is returned here.
        if (results.All(x => x.Face.GetNormal().GetAngle(analysisVector)
                .Is0Or180Or360()))
        {
            return selectedFace;
        }

        selectedFace = results.OrderBy(x =>
            {
                var angle = x.Face.GetNormal().GetAngle(analysisVector);
                if (AngleUtils.Is0Or180(angle) || AngleUtils.Is0Or360(angle))
                {
                    angle = 0;
                }
                return angle;
            })
            .FirstOrDefault();


        return selectedFace;
    }
}
