using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Projecting points on planes, lines and faces.</summary>
    public static class ProjectionUtils
    {
        /// <summary>The foot of the perpendicular from the point to the plane.</summary>
        public static XYZ PointProjectionOnPlane(this Plane plane, XYZ point) => point - plane.Normal * (point - plane.Origin).DotProduct(plane.Normal);

        /// <summary>The foot of the perpendicular from the point to the plane.</summary>
        public static XYZ Project(this Plane plane, XYZ point) => PointProjectionOnPlane(plane, point);

        public static List<XYZ> PointsProjectionOnPlane(this Plane plane, IEnumerable<XYZ> points) =>
            points.Where(p => p != null).Select(p => PointProjectionOnPlane(plane, p)).ToList();

        /// <summary>The point of the curve closest to <paramref name="point"/>.</summary>
        public static XYZ GetPointProjected(this Curve curve, XYZ point) => curve.Project(point)?.XYZPoint;

        /// <summary>The point's projection on the face; null when it falls outside the face.</summary>
        public static XYZ GetPointProjected(Face face, XYZ point) => face.Project(point)?.XYZPoint;

        /// <summary>The feet of the perpendiculars from the points to the (unbound) line.</summary>
        public static List<XYZ> GetPointsProjectedPerpendicular(this Line line, IEnumerable<XYZ> points) =>
            points.Where(p => p != null).Select(p => line.Origin + line.Direction * (p - line.Origin).DotProduct(line.Direction)).ToList();
    }
}
