using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    public static class PlaneExtensions
    {
        /// <summary>
        /// The point where <paramref name="curve"/> crosses this plane; null when it does not. With
        /// <paramref name="asUnbound"/> a line is taken as unbound.
        /// </summary>
        public static XYZ Intersect(this Plane plane, Curve curve, bool asUnbound) =>
            IntersectionUtils.CurvePlaneIntersection(curve, plane, asUnbound);

        /// <summary>
        /// The plane through <paramref name="origin"/> with this normal; on failure null, with the error in
        /// <paramref name="exception"/>.
        /// </summary>
        public static Plane NewPlane(this XYZ normal, XYZ origin, bool autoNormalize, out Exception exception)
        {
            exception = null;
            return PlaneUtils.NewPlane(normal, origin, autoNormalize, ref exception);
        }
    }
}
