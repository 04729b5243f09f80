using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Points, directions and sides of elements, used as extension methods.</summary>
    public static class ElementGeometryExtensions
    {
        private const double Tolerance = 1e-6;

        /// <summary>The mean of the points; null for none.</summary>
        public static XYZ GetMeanPoint(this IEnumerable<XYZ> points) => points.GetMiddlePoint();

        public static bool EqualsXYZ(this XYZ point, XYZ other) => point != null && other != null && point.IsAlmostEqualTo(other, Tolerance);

        /// <summary>
        /// The direction from this point to <paramref name="other"/>, turned so that its first coordinate that is not
        /// zero is positive: both ends of a curve give the same direction.
        /// </summary>
        public static XYZ GetVectorOfCurveByToPositiveDirection(this XYZ point, XYZ other)
        {
            XYZ d = (other - point).Normalize();
            foreach (double c in new[] { d.X, d.Y, d.Z })
            {
                if (Math.Abs(c) > Tolerance)
                {
                    return c < 0 ? d.Negate() : d;
                }
            }

            return d;
        }

        /// <summary>The line through the first two distinct points, running upwards (from the lower to the higher one); null when there are none.</summary>
        public static Line ToLinePositiveZ(this List<XYZ> points)
        {
            List<XYZ> distinct = points.GetDistinctPoints();
            if (distinct.Count < 2)
            {
                return null;
            }

            XYZ a = distinct[0], b = distinct[1];
            return b.Z < a.Z - Tolerance ? Line.CreateBound(b, a) : Line.CreateBound(a, b);
        }

        /// <summary>The points in the order they come along <paramref name="direction"/>.</summary>
        public static List<XYZ> SortPointsInDirection(this List<XYZ> points, XYZ direction) =>
            points?.Where(p => p != null).OrderBy(p => p.DotProduct(direction)).ToList() ?? new List<XYZ>();

        public static LocationPoint GetLocationPoint(this Element element) => element?.Location as LocationPoint;

        public static XYZ GetFacingOrientation(this Element element) => (element as FamilyInstance)?.FacingOrientation;

        public static XYZ GetHandOrientation(this Element element) => (element as FamilyInstance)?.HandOrientation;

        /// <summary>The direction of the element's location curve; null for an element without one.</summary>
        public static XYZ GetVectorOfElementLocationCurve(this Element element)
        {
            Curve curve = element.GetLocationCurveCurve();
            return curve == null ? null : VectorUtils.GetVectorOfCurve(curve);
        }

        /// <summary>
        /// The directions across an element's section: for an element along a location curve, the height is the part of
        /// the model's up square to the curve and the width is square to both; otherwise its placement's X and Y.
        /// </summary>
        public static void GetSideVectors(this Element element, ref XYZ widthVector, ref XYZ heightVector)
        {
            XYZ along = element.GetVectorOfElementLocationCurve();
            if (along != null)
            {
                XYZ up = XYZ.BasisZ - along * XYZ.BasisZ.DotProduct(along);
                if (up.IsZeroLength())
                {
                    up = XYZ.BasisY - along * XYZ.BasisY.DotProduct(along);
                }

                heightVector = up.Normalize();
                widthVector = heightVector.CrossProduct(along).Normalize();
                return;
            }

            if (element is Instance instance)
            {
                Transform t = instance.GetTransform();
                widthVector = t.BasisX;
                heightVector = t.BasisY;
            }
        }

        /// <summary>The origin of a flat face as the face gives it; null for a curved face.</summary>
        public static XYZ GetNotTransformedOrigin(this Face face) => (face as PlanarFace)?.Origin;
    }

    public static class TransformUtils
    {
        /// <summary>The point turned by <paramref name="angle"/> radians about the axis through <paramref name="center"/>.</summary>
        public static XYZ GetPointRotated(XYZ point, XYZ center, XYZ axis, double angle) =>
            Transform.CreateRotationAtPoint(axis, angle, center).OfPoint(point);

        /// <summary>The point in the document's shared coordinates (east/west, north/south, elevation).</summary>
        public static XYZ TransformPointByProjectLocation(this XYZ point, Document document)
        {
            ProjectPosition p = document.ActiveProjectLocation.GetProjectPosition(point);
            return new XYZ(p.EastWest, p.NorthSouth, p.Elevation);
        }
    }

    public static class AngleUtils
    {
        private const double AngleTolerance = 1e-6;

        /// <summary>True for an angle (radians) of 0 or π.</summary>
        public static bool Is0Or180(double angle) => Math.Abs(angle) < AngleTolerance || Math.Abs(angle - Math.PI) < AngleTolerance;

        /// <summary>True for an angle (radians) of 0 or 2π.</summary>
        public static bool Is0Or360(double angle) => Math.Abs(angle) < AngleTolerance || Math.Abs(angle - 2 * Math.PI) < AngleTolerance;

        /// <summary>The angle from <paramref name="from"/> to <paramref name="to"/> about <paramref name="normal"/>, in [0, 2π).</summary>
        public static double GetAngleOnPlane(XYZ from, XYZ to, XYZ normal) => from.AngleOnPlaneTo(to, normal);

        /// <summary>
        /// The angle from <paramref name="from"/> to <paramref name="to"/> about <paramref name="normal"/>: with
        /// <paramref name="signed"/> in (-π, π] (the shorter way round), otherwise in [0, 2π); with
        /// <paramref name="inDegrees"/> in degrees; with <paramref name="absolute"/> without its sign.
        /// </summary>
        public static double GetAngleOnPlane(XYZ from, XYZ to, XYZ normal, bool signed, bool inDegrees, bool absolute)
        {
            double angle = from.AngleOnPlaneTo(to, normal);
            if (signed && angle > Math.PI)
            {
                angle -= 2 * Math.PI;
            }

            if (absolute)
            {
                angle = Math.Abs(angle);
            }

            return inDegrees ? angle * 180 / Math.PI : angle;
        }
    }
}
