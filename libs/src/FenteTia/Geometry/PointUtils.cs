using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Point helpers.</summary>
    public static class PointUtils
    {
        public static XYZ GetMiddlePoint(XYZ a, XYZ b) => (a + b) / 2;

        /// <summary>The point moved by <paramref name="distance"/> along <paramref name="direction"/>.</summary>
        public static XYZ OffsetPoint(XYZ point, double distance, XYZ direction) => point + direction.Normalize() * distance;

        /// <summary>The point of the curve closest to <paramref name="point"/>.</summary>
        public static XYZ GetNearestPoint(Curve curve, XYZ point) => curve.Project(point)?.XYZPoint;

        /// <summary>Of <paramref name="points"/>, the one farthest from <paramref name="from"/>.</summary>
        public static XYZ GetMostDistantPoint(IEnumerable<XYZ> points, XYZ from) =>
            points?.Where(p => p != null).OrderByDescending(p => p.DistanceTo(from)).FirstOrDefault();

        /// <summary>True when every coordinate differs by less than <paramref name="tolerance"/>.</summary>
        public static bool IsTwoPointsEqualByDoubleComparison(XYZ a, XYZ b, double tolerance = 0.001) =>
            a != null && b != null && Math.Abs(a.X - b.X) < tolerance && Math.Abs(a.Y - b.Y) < tolerance && Math.Abs(a.Z - b.Z) < tolerance;

        public static bool IsTwoPointsEqual(XYZ a, XYZ b) => a != null && b != null && a.IsAlmostEqualTo(b, 1e-6);

        /// <summary>True when the point lies on the face (within 1e-6 ft).</summary>
        public static bool IsPointOnFace(Face face, XYZ point)
        {
            IntersectionResult projection = face?.Project(point);
            return projection != null && projection.Distance < 1e-6;
        }

        /// <summary>The points without repeats (points closer than <paramref name="tolerance"/>, 1e-6 ft by default, count as one).</summary>
        public static List<XYZ> GetDistinctPoints(IEnumerable<XYZ> points, double? tolerance)
        {
            double t = tolerance ?? 1e-6;
            var result = new List<XYZ>();
            foreach (XYZ p in points ?? Enumerable.Empty<XYZ>())
            {
                if (p != null && !result.Any(q => q.DistanceTo(p) < t))
                {
                    result.Add(p);
                }
            }

            return result;
        }
    }
}
