using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Vector helpers.</summary>
    public static class VectorUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>The vector from <paramref name="from"/> to <paramref name="to"/>.</summary>
        public static XYZ GetVector(this XYZ from, XYZ to) => to - from;

        public static XYZ GetCrossProduct(this XYZ a, XYZ b) => a == null || b == null ? null : a.CrossProduct(b);

        /// <summary>The direction of a curve: a line's own, another curve's from its start to its end.</summary>
        public static XYZ GetVectorOfCurve(this Curve curve) =>
            curve is Line line ? line.Direction : (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();

        /// <summary>True for a vector along the model's Z axis, either way.</summary>
        public static bool IsVertical(this XYZ vector) => vector != null && Math.Abs(Math.Abs(vector.Normalize().Z) - 1) < Tolerance;

        /// <summary>True when the two directions are the same within <paramref name="tolerance"/>.</summary>
        public static bool IsVectorsEqual(this XYZ a, XYZ b, double tolerance) => a != null && b != null && a.Normalize().IsAlmostEqualTo(b.Normalize(), tolerance);

        public static bool IsVectorsEqual(this XYZ a, XYZ b) => a != null && b != null && a.Normalize().IsAlmostEqualTo(b.Normalize(), Tolerance);

        /// <summary>The part of <paramref name="vector"/> in the plane, normalized.</summary>
        public static XYZ GetVectorOnPlane(this XYZ vector, Plane plane) => (vector - plane.Normal * vector.DotProduct(plane.Normal)).Normalize();

        /// <summary>
        /// The direction down the slope of a face at a point: the part of -Z in the face's plane; for a level face,
        /// which has no slope, the model's Y axis.
        /// </summary>
        public static XYZ GetSlopeVector(XYZ point, XYZ faceNormal)
        {
            XYZ n = faceNormal.Normalize();
            XYZ down = XYZ.BasisZ.Negate() - n * XYZ.BasisZ.Negate().DotProduct(n);
            return down.IsZeroLength() ? XYZ.BasisY : down.Normalize();
        }
    }
}
