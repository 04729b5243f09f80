using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Making planes and placing points against them.</summary>
    public static class PlaneUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>The plane through <paramref name="origin"/> with the given normal; null for a zero normal.</summary>
        public static Plane NewPlane(this XYZ normal, XYZ origin, bool autoNormalize = true)
        {
            if (normal == null || origin == null || normal.IsZeroLength())
            {
                return null;
            }

            return Plane.CreateByNormalAndOrigin(autoNormalize ? normal.Normalize() : normal, origin);
        }

        /// <summary>As <see cref="NewPlane(XYZ, XYZ, bool)"/>; a failure is handed back in <paramref name="exception"/> instead of thrown.</summary>
        public static Plane NewPlane(XYZ normal, XYZ origin, bool autoNormalize, ref Exception exception)
        {
            try
            {
                return NewPlane(normal, origin, autoNormalize);
            }
            catch (Exception e)
            {
                exception = e;
                return null;
            }
        }

        /// <summary>The plane spanned by two vectors (its normal is their cross product) through <paramref name="origin"/>.</summary>
        public static Plane NewPlane(this XYZ vector1, XYZ vector2, XYZ origin) => NewPlane(vector1.CrossProduct(vector2), origin);

        /// <summary>The plane of a flat face.</summary>
        public static Plane GetPlane(Face face) => face is PlanarFace p ? Plane.CreateByNormalAndOrigin(p.FaceNormal, p.Origin) : null;

        /// <summary>
        /// The plane of <paramref name="face"/> moved to <paramref name="other"/>'s origin: the plane parallel to the
        /// first face through the second.
        /// </summary>
        public static Plane NewPlane(PlanarFace face, PlanarFace other) => Plane.CreateByNormalAndOrigin(face.FaceNormal, other.Origin);

        public static double SignedDistance(Plane plane, XYZ point) => (point - plane.Origin).DotProduct(plane.Normal);

        public static bool IsPointOnPlane(XYZ point, Plane plane) => Math.Abs(SignedDistance(plane, point)) < Tolerance;

        /// <summary>
        /// True when the point lies on the side the normal points to. With <paramref name="roundNormal"/> the normal's
        /// coordinates are first rounded to whole numbers where they are within <paramref name="tolerance"/> of one.
        /// </summary>
        public static bool IsPointInFrontOfPlaneByNormal(XYZ point, Plane plane, bool roundNormal = false, double tolerance = 1e-6)
        {
            XYZ n = plane.Normal;
            if (roundNormal)
            {
                double Round(double v) => Math.Abs(v - Math.Round(v)) < tolerance ? Math.Round(v) : v;
                n = new XYZ(Round(n.X), Round(n.Y), Round(n.Z));
            }

            return (point - plane.Origin).DotProduct(n) > Tolerance;
        }

        /// <summary>The distance between two parallel planes: of the second's origin from the first.</summary>
        public static double GetDistanceBetweenPlanes(Plane first, Plane second) => Math.Abs(SignedDistance(first, second.Origin));
    }
}
