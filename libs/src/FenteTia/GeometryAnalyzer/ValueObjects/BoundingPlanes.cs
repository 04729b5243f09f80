using Autodesk.Revit.DB;

namespace FenteTia.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The planes that bound an element or an opening: left and right across its width, top and bottom across its
    /// height, back and front across its depth (along its direction). Any of them may be missing.
    /// </summary>
    public partial class BoundingPlanes
    {
        private const double Tolerance = 1e-6;

        /// <summary>The planes that bound a host across its thickness only.</summary>
        public BoundingPlanes(Plane back, Plane front)
        {
            Back = back;
            Front = front;
        }

        public BoundingPlanes(Plane left, Plane right, Plane top, Plane bottom, Plane back, Plane front)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Back = back;
            Front = front;
        }

        public Plane Left { get; }
        public Plane Right { get; }
        public Plane Top { get; }
        public Plane Bottom { get; }
        public Plane Back { get; }
        public Plane Front { get; }

        /// <summary>The distance between the back and front planes.</summary>
        public double Thickness => Math.Abs((Front.Origin - Back.Origin).DotProduct(Front.Normal));

        private IEnumerable<Plane> All => new[] { Left, Right, Top, Bottom, Back, Front }.Where(p => p != null);

        /// <summary>True when the point lies between each pair of opposite planes that are both given (on them included).</summary>
        public bool IsPointInside(XYZ point)
        {
            foreach ((Plane a, Plane b) in new[] { (Left, Right), (Top, Bottom), (Back, Front) })
            {
                if (a == null || b == null)
                {
                    continue;
                }

                XYZ n = a.Normal;
                double p = point.DotProduct(n), da = a.Origin.DotProduct(n), db = b.Origin.DotProduct(n);
                if (p < Math.Min(da, db) - Tolerance || p > Math.Max(da, db) + Tolerance)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>The plane whose normal is <paramref name="normal"/>; null when none is.</summary>
        public Plane FindPlaneByNormal(XYZ normal) => All.FirstOrDefault(p => p.Normal.IsAlmostEqualTo(normal.Normalize(), Tolerance));

        /// <summary>The plane nearest to the point.</summary>
        public Plane FindNearestPlaneToPoint(XYZ point) =>
            point == null ? null : All.OrderBy(p => Math.Abs((point - p.Origin).DotProduct(p.Normal))).FirstOrDefault();

        /// <summary>
        /// The planes beside a cut through <paramref name="cutPlane"/>: going round the element (right, top, left, bottom)
        /// the one after it and the one before it; for a cut through the back or front, the left and right planes.
        /// </summary>
        public void FindLeftRightSidePlanesForCutPosition(Plane cutPlane, out Plane leftPlane, out Plane rightPlane)
        {
            Plane[] ring = { Right, Top, Left, Bottom };
            int index = Array.IndexOf(ring, cutPlane);
            if (index < 0)
            {
                leftPlane = Left;
                rightPlane = Right;
                return;
            }

            leftPlane = ring[(index + 1) % 4];
            rightPlane = ring[(index + 3) % 4];
        }

        /// <summary>
        /// The corners where the left/right and top/bottom planes meet <paramref name="plane"/>: bottom-left, top-left,
        /// top-right, bottom-right; null when a plane is missing or they do not meet in points.
        /// </summary>
        public List<XYZ> GetCornerPointsOfPlanesIntersectingPlane(Plane plane)
        {
            if (Left == null || Right == null || Top == null || Bottom == null || plane == null)
            {
                return null;
            }

            var corners = new List<XYZ>
            {
                Meet(Left, Bottom, plane), Meet(Left, Top, plane), Meet(Right, Top, plane), Meet(Right, Bottom, plane)
            };
            return corners.Any(c => c == null) ? null : corners;
        }

        /// <summary>The point common to three planes; null when two of them are parallel.</summary>
        private static XYZ Meet(Plane a, Plane b, Plane c)
        {
            XYZ n1 = a.Normal, n2 = b.Normal, n3 = c.Normal;
            double det = n1.DotProduct(n2.CrossProduct(n3));
            if (Math.Abs(det) < 1e-12)
            {
                return null;
            }

            return (n2.CrossProduct(n3) * n1.DotProduct(a.Origin) + n3.CrossProduct(n1) * n2.DotProduct(b.Origin) + n1.CrossProduct(n2) * n3.DotProduct(c.Origin)) / det;
        }
    }
}
