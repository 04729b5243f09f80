using Autodesk.Revit.DB;

namespace FenteTia.Geometry.Extensions
{
    public static class GeometryComparisonExtensions
    {
        /// <summary>True when the two points lie within <paramref name="tolerance"/> of each other.</summary>
        /// <summary>True when the points are apart by more than <paramref name="tolerance"/>.</summary>
        public static bool ArePointsNotEqual(this XYZ point, XYZ other, double tolerance = 1e-6) => !point.ArePointsEqual(other, tolerance);

        public static bool ArePointsEqual(this XYZ point, XYZ other, double tolerance = 1e-6) => point.DistanceTo(other) <= tolerance;

        /// <summary>True when the two vectors are equal, or one is the reverse of the other.</summary>
        public static bool AreEqualInAnyDirection(this XYZ vector, XYZ other, double tolerance) =>
            vector.ArePointsEqual(other, tolerance) || vector.ArePointsEqual(other.Negate(), tolerance);

        /// <summary>True when the two bound curves have the same end points, in either order.</summary>
        public static bool AreEqualInAnyDirection(this Curve curve, Curve other, double tolerance = 1e-6)
        {
            if (curve is Line a && other is Line b)
            {
                return a.AreEqualInAnyDirection(b, tolerance);
            }

            if (curve == null || other == null || !curve.IsBound || !other.IsBound)
            {
                return false;
            }

            XYZ a0 = curve.GetEndPoint(0), a1 = curve.GetEndPoint(1), b0 = other.GetEndPoint(0), b1 = other.GetEndPoint(1);
            return a0.ArePointsEqual(b0, tolerance) && a1.ArePointsEqual(b1, tolerance)
                   || a0.ArePointsEqual(b1, tolerance) && a1.ArePointsEqual(b0, tolerance);
        }

        /// <summary>True when the two lines have the same end points, in either order.</summary>
        public static bool AreEqualInAnyDirection(this Line line, Line other, double tolerance)
        {
            XYZ a0 = line.GetEndPoint(0), a1 = line.GetEndPoint(1), b0 = other.GetEndPoint(0), b1 = other.GetEndPoint(1);
            return a0.ArePointsEqual(b0, tolerance) && a1.ArePointsEqual(b1, tolerance)
                   || a0.ArePointsEqual(b1, tolerance) && a1.ArePointsEqual(b0, tolerance);
        }
    }
}
