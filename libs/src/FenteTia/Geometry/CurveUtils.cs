using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Curve helpers.</summary>
    public static class CurveUtils
    {
        public static XYZ GetEndPoint(Curve curve, int index) => curve.GetEndPoint(index);

        public static XYZ GetMiddlePointOfCurve(Curve curve) => curve.Evaluate(0.5, true);

        /// <summary>True when the point lies on the curve (of its bound part), within <paramref name="tolerance"/>.</summary>
        public static bool IsOnCurve(this Curve curve, XYZ point, double tolerance = 0.001) => curve != null && point != null && curve.Distance(point) <= tolerance;

        public static bool IsPointOnCurve(Curve curve, XYZ point) => IsOnCurve(curve, point, 1e-6);

        /// <summary>True when the curve lies on <paramref name="other"/>: both its end points do, within <paramref name="tolerance"/>.</summary>
        public static bool IsOnCurve(Curve curve, Curve other, double tolerance) =>
            curve != null && other != null && curve.IsBound && IsOnCurve(other, curve.GetEndPoint(0), tolerance) && IsOnCurve(other, curve.GetEndPoint(1), tolerance);

        /// <summary>
        /// True when the two curves run the same way or opposite ways: their directions (end minus start) differ by
        /// less than <paramref name="tolerance"/> radians.
        /// </summary>
        public static bool AreParallel(Curve a, Curve b, double tolerance)
        {
            if (a == null || b == null)
            {
                return false;
            }

            double angle = VectorUtils.GetVectorOfCurve(a).AngleTo(VectorUtils.GetVectorOfCurve(b));
            return angle < tolerance || Math.PI - angle < tolerance;
        }

        /// <summary>The normal of an arc at a point on it: from the centre towards the point.</summary>
        public static XYZ GetArcNormalFromCenterInPointOnArc(Arc arc, XYZ point) => (point - arc.Center).Normalize();

        /// <summary>The end points of the curves, in order.</summary>
        public static List<XYZ> GetAllPointsOfCurves(IEnumerable<Curve> curves) =>
            curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();

        /// <summary>The arc from <paramref name="end0"/> to <paramref name="end1"/> through <paramref name="pointOnArc"/>.</summary>
        public static Arc NewArc(XYZ end0, XYZ end1, XYZ pointOnArc) => Arc.Create(end0, end1, pointOnArc);

        /// <summary>The arc around <paramref name="center"/> from one angle to another, measured from <paramref name="xAxis"/> towards <paramref name="yAxis"/>.</summary>
        public static Arc NewArc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            Arc.Create(center, radius, startAngle, endAngle, xAxis, yAxis);

        /// <summary>The arc made longer along its circle by the given lengths at its start and end (at most a full circle).</summary>
        public static Curve LenthenCurveArc(Curve curve, double startExtension, double endExtension)
        {
            if (curve is not Arc arc)
            {
                return curve;
            }

            double start = arc.GetEndParameter(0) - startExtension / arc.Radius;
            double end = arc.GetEndParameter(1) + endExtension / arc.Radius;
            if (end - start > 2 * Math.PI)
            {
                double excess = (end - start - 2 * Math.PI) / 2;
                start += excess;
                end -= excess;
            }

            arc.MakeBound(start, end);
            return arc;
        }
    }
}
