using Autodesk.Revit.DB;

namespace FenteTia.Geometry.Extensions
{
    /// <summary>Point and vector helpers used as extension methods.</summary>
    public static class PointSetExtensions
    {
        private const double Tolerance = 1e-6;

        /// <summary>The two points farthest apart; null for fewer than two points.</summary>
        public static List<XYZ> GetMostDistantTwoPoints(this IEnumerable<XYZ> points)
        {
            List<XYZ> list = points?.Where(p => p != null).ToList() ?? new List<XYZ>();
            if (list.Count < 2)
            {
                return null;
            }

            XYZ bestA = list[0], bestB = list[1];
            double best = -1;
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    double d = list[i].DistanceTo(list[j]);
                    if (d > best)
                    {
                        best = d;
                        bestA = list[i];
                        bestB = list[j];
                    }
                }
            }

            return new List<XYZ> { bestA, bestB };
        }

        /// <summary>The points in the order they come along <paramref name="direction"/>.</summary>
        public static List<XYZ> OrderPoints(this IEnumerable<XYZ> points, XYZ direction) =>
            points?.Where(p => p != null).OrderBy(p => p.DotProduct(direction)).ToList() ?? new List<XYZ>();

        /// <summary>Each point moved to its nearest point on the curve.</summary>
        public static List<XYZ> GetOnCurve(this IEnumerable<XYZ> points, Curve curve) =>
            points?.Where(p => p != null).Select(p => curve.Project(p).XYZPoint).ToList() ?? new List<XYZ>();

        /// <summary>Of <paramref name="points"/>, the one nearest to this point.</summary>
        public static XYZ FindNearestPoint(this XYZ point, IEnumerable<XYZ> points) => point.GetNearestPoint(points);

        /// <summary>
        /// The points that lie between the planes of the two faces (on them included): those not in front of either face
        /// by its normal, the faces' normals pointing away from each other.
        /// </summary>
        public static List<XYZ> FindPointsBetweenFaces(this IEnumerable<XYZ> points, Face first, Face second)
        {
            if (!(first is PlanarFace a) || !(second is PlanarFace b))
            {
                return new List<XYZ>();
            }

            double lo = Math.Min(a.Origin.DotProduct(a.FaceNormal), b.Origin.DotProduct(a.FaceNormal));
            double hi = Math.Max(a.Origin.DotProduct(a.FaceNormal), b.Origin.DotProduct(a.FaceNormal));
            return points?.Where(p => p != null && p.DotProduct(a.FaceNormal) >= lo - Tolerance && p.DotProduct(a.FaceNormal) <= hi + Tolerance).ToList()
                   ?? new List<XYZ>();
        }

        /// <summary>The angle between the two directions as lines: in [0, π/2], whichever way each points.</summary>
        public static double GetSmallestAngle(this XYZ vector, XYZ other)
        {
            double angle = vector.AngleTo(other);
            return Math.Min(angle, Math.PI - angle);
        }

        /// <summary>True when the two vectors are the same within 1e-6.</summary>
        public static bool AreEqual(this XYZ vector, XYZ other) => vector != null && other != null && vector.IsAlmostEqualTo(other, Tolerance);

        /// <summary>True when the point lies on the side the plane's normal points to.</summary>
        public static bool IsPointInFrontOfPlane(this XYZ point, Plane plane) => (point - plane.Origin).DotProduct(plane.Normal) > Tolerance;

        /// <summary>True when the vector runs along the plane's normal, either way.</summary>
        public static bool AreEqualInAnyDirection(this XYZ vector, Plane plane, double tolerance) =>
            plane != null && vector.AreEqualInAnyDirection(plane.Normal, tolerance);

        /// <summary>The box around the points; null for none.</summary>
        public static Outline GetOutlineFromPoints(this XYZ[] points)
        {
            List<XYZ> list = points?.Where(p => p != null).ToList() ?? new List<XYZ>();
            if (list.Count == 0)
            {
                return null;
            }

            var outline = new Outline(list[0], list[0]);
            foreach (XYZ p in list.Skip(1))
            {
                outline.AddPoint(p);
            }

            return outline;
        }

        /// <summary>The points mapped by the transform.</summary>
        public static List<XYZ> GetPointsTransformed(this Transform transform, IEnumerable<XYZ> points) =>
            points?.Where(p => p != null).Select(transform.OfPoint).ToList() ?? new List<XYZ>();
    }
}
