using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Point helpers.</summary>
    public static class PointUtils
    {
        public static XYZ GetMiddlePoint(this XYZ a, XYZ b) => (a + b) / 2;

        /// <summary>The mean of the points; null for none.</summary>
        public static XYZ GetMiddlePoint(this IEnumerable<XYZ> points)
        {
            List<XYZ> list = points?.Where(p => p != null).ToList() ?? new List<XYZ>();
            return list.Count == 0 ? null : list.Aggregate(XYZ.Zero, (s, p) => s + p) / list.Count;
        }

        /// <summary>Of <paramref name="points"/>, the one nearest to <paramref name="point"/>.</summary>
        public static XYZ GetNearestPoint(this XYZ point, IEnumerable<XYZ> points) =>
            points?.Where(p => p != null).OrderBy(p => p.DistanceTo(point)).FirstOrDefault();

        /// <summary>Of <paramref name="points"/>, the one farthest from the (unbound) line.</summary>
        public static XYZ GetMostDistantPoint(this Line line, IEnumerable<XYZ> points) =>
            points?.Where(p => p != null).OrderByDescending(p => (p - line.Origin).CrossProduct(line.Direction).GetLength()).FirstOrDefault();

        /// <summary>The point moved by <paramref name="distance"/> along <paramref name="direction"/>.</summary>
        public static XYZ OffsetPoint(XYZ point, double distance, XYZ direction) => point + direction.Normalize() * distance;

        /// <summary>The point of the curve closest to <paramref name="point"/>.</summary>
        public static XYZ GetNearestPoint(Curve curve, XYZ point) => curve.Project(point)?.XYZPoint;

        /// <summary>Of <paramref name="points"/>, the one farthest from <paramref name="from"/>.</summary>
        public static XYZ GetMostDistantPoint(IEnumerable<XYZ> points, XYZ from) =>
            points?.Where(p => p != null).OrderByDescending(p => p.DistanceTo(from)).FirstOrDefault();

        /// <summary>True when every coordinate differs by less than <paramref name="tolerance"/>.</summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ a, XYZ b, double tolerance = 0.001) =>
            a != null && b != null && Math.Abs(a.X - b.X) < tolerance && Math.Abs(a.Y - b.Y) < tolerance && Math.Abs(a.Z - b.Z) < tolerance;

        public static bool IsTwoPointsEqual(this XYZ a, XYZ b) => a != null && b != null && a.IsAlmostEqualTo(b, 1e-6);

        /// <summary>True when the point lies on the face (within 1e-6 ft).</summary>
        public static bool IsPointOnFace(Face face, XYZ point)
        {
            IntersectionResult projection = face?.Project(point);
            return projection != null && projection.Distance < 1e-6;
        }

        /// <summary>The points without repeats (points closer than <paramref name="tolerance"/>, 1e-6 ft by default, count as one).</summary>
        public static List<XYZ> GetDistinctPoints(this IEnumerable<XYZ> points, double? tolerance = null)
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
