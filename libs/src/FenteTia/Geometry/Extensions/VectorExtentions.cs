using Autodesk.Revit.DB;

namespace FenteTia.Geometry.Extensions
{
    public static class VectorExtentions
    {
        /// <summary>The vector from <paramref name="from"/> to <paramref name="to"/>.</summary>
        public static XYZ GetVector(XYZ from, XYZ to) => to - from;

        /// <summary>True when the two directions are the same or opposite within <paramref name="tolerance"/>.</summary>
        public static bool AreEqualInAnyDirection(XYZ a, XYZ b, double tolerance) =>
            a.Normalize().IsAlmostEqualTo(b.Normalize(), tolerance) || a.Normalize().IsAlmostEqualTo(b.Normalize().Negate(), tolerance);

        /// <summary>True for an angle (radians) of 0, π or 2π.</summary>
        public static bool Is0Or180Or360(this double angle) => AngleUtils.Is0Or180(angle) || AngleUtils.Is0Or360(angle);

        /// <summary>The closed profile extruded by <paramref name="depth"/> along <paramref name="direction"/>.</summary>
        public static Solid GetSolid(this IEnumerable<Curve> profile, double depth, XYZ direction)
        {
            var loop = new CurveLoop();
            foreach (Curve curve in profile)
            {
                loop.Append(curve);
            }

            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, direction, depth);
        }
    }
}
