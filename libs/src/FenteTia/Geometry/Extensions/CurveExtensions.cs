using Autodesk.Revit.DB;

namespace FenteTia.Geometry.Extensions
{
    /// <summary>Curve helpers used as extension methods.</summary>
    public static class CurveExtensions
    {
        /// <summary>The direction of the curve: a line's own, another curve's from its start to its end.</summary>
        public static XYZ Direction(this Curve curve) => VectorUtils.GetVectorOfCurve(curve);

        /// <summary>The line moved across its direction so that it runs through <paramref name="point"/>.</summary>
        public static Line MoveTo(this Line line, XYZ point)
        {
            XYZ offset = point - line.Origin;
            offset -= line.Direction * offset.DotProduct(line.Direction);
            return (Line)line.CreateTransformed(Transform.CreateTranslation(offset));
        }

        /// <summary>The point where the two curves cross (taken as unbound lines for lines); null when they do not.</summary>
        public static XYZ GetIntersectionPoint(this Curve curve, Curve other)
        {
            if (curve is Line a && other is Line b)
            {
                Line ua = Line.CreateUnbound(a.Origin, a.Direction), ub = Line.CreateUnbound(b.Origin, b.Direction);
                return IntersectionUtils.GetCurvesIntersectionPoint(ua, ub);
            }

            return IntersectionUtils.GetCurvesIntersectionPoint(curve, other);
        }

        /// <summary>The points where the curve crosses the face; empty when it misses it.</summary>
        public static List<XYZ> GetIntersectionPoint(this Curve curve, Face face) =>
            IntersectionUtils.FindIntersectionMethod(curve, face) ?? new List<XYZ>();

        /// <summary>A bound line or arc made longer at its start and end by the given lengths; other curves are returned as they are.</summary>
        public static Curve LengthenCurve(this Curve curve, double startExtension, double endExtension)
        {
            switch (curve)
            {
                case Line line when line.IsBound:
                    return line.LengthenLine(startExtension, endExtension);
                case Arc arc:
                    return CurveUtils.LenthenCurveArc(arc, startExtension, endExtension);
                default:
                    return curve;
            }
        }

        /// <summary>The end points of the curves.</summary>
        public static List<XYZ> GetAllPoints(this IEnumerable<Curve> curves) =>
            curves == null ? new List<XYZ> () : CurveUtils.GetAllPointsOfCurves(curves.Where(c => c != null && c.IsBound));
    }
}
