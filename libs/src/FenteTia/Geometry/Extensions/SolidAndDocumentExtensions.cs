using Autodesk.Revit.DB;

namespace FenteTia.Geometry.Extensions
{
    /// <summary>Solids and their Boolean operations, and moving geometry between the coordinates of documents (a link and the model).</summary>
    public static class SolidAndDocumentExtensions
    {
        private const double VolumeTolerance = 1e-9;

        /// <summary>
        /// The Boolean operation of the two solids; null when it fails or leaves no volume. The solids are not changed
        /// (the two flags, asking for copies, are kept for the callers).
        /// </summary>
        public static Solid ExecuteBooleanOperation(this Solid solid, Solid other, BooleanOperationsType type, bool copyFirst = true, bool copySecond = true)
        {
            if (solid == null || other == null)
            {
                return null;
            }

            try
            {
                Solid result = BooleanOperationsUtils.ExecuteBooleanOperation(solid, other, type);
                return result.IsNonEmpty() ? result : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool IsNonEmpty(this Solid solid) => solid != null && solid.Volume > VolumeTolerance;

        public static bool IsEmpty(this Solid solid) => !solid.IsNonEmpty();

        /// <summary>The vertices of the solid's faces.</summary>
        public static IEnumerable<XYZ> GetPoints(this Solid solid) => solid?.Vertices ?? new List<XYZ>();

        /// <summary>The parts of the line inside the solid.</summary>
        public static List<Line> TrimCurveBySolid(this Solid solid, Line line)
        {
            var result = new List<Line>();
            if (solid == null || line == null)
            {
                return result;
            }

            // Each convex piece of the solid clips the line between where it enters and leaves.
            double enter = double.NegativeInfinity, leave = double.PositiveInfinity;
            XYZ start = line.GetEndPoint(0), direction = line.GetEndPoint(1) - start;
            foreach (PlanarFace face in solid.Faces.OfType<PlanarFace>())
            {
                double denominator = direction.DotProduct(face.FaceNormal);
                double numerator = (face.Origin - start).DotProduct(face.FaceNormal);
                if (Math.Abs(denominator) < 1e-12)
                {
                    if (numerator < 0)
                    {
                        return result;
                    }

                    continue;
                }

                double t = numerator / denominator;
                if (denominator < 0)
                {
                    enter = Math.Max(enter, t);
                }
                else
                {
                    leave = Math.Min(leave, t);
                }
            }

            enter = Math.Max(enter, 0);
            leave = Math.Min(leave, 1);
            if (leave - enter > 1e-9)
            {
                result.Add(Line.CreateBound(start + direction * enter, start + direction * leave));
            }

            return result;
        }

        /// <summary>Greater than 0 by more than the default tolerance.</summary>
        public static bool IsMoreThan0(this double value) => value > 1e-6;

        /// <summary>The smallest of the values.</summary>
        public static double GetMin(this IEnumerable<double> values) => values.Min();

        /// <summary>The angle between the two vectors (radians, 0 to π).</summary>
        public static double GetAngle(this XYZ vector, XYZ other) => vector.AngleTo(other);

        public static XYZ MiddlePoint(this Curve curve) => curve.Evaluate(0.5, true);

        public static XYZ EndPoint(this Curve curve, int index) => curve.GetEndPoint(index);

        public static bool IsNotIdentity(this Transform transform) => transform != null && !transform.IsIdentity;

        /// <summary>Moves the instance's location point by the transform.</summary>
        public static void OfLocationPoint(this Transform transform, Element element)
        {
            if (element?.Location is LocationPoint location)
            {
                location.Point = transform.OfPoint(location.Point);
            }
        }

        /// <summary>The plane through the point with the normal.</summary>
        public static Plane NewPlane(this XYZ origin, XYZ normal) => Plane.CreateByNormalAndOrigin(normal.Normalize(), origin);

        public static bool IsVectorParallelToPlane(this Plane plane, XYZ vector) => Math.Abs(vector.Normalize().DotProduct(plane.Normal)) < 1e-6;

        /// <summary>True when the vector points to the side of the plane its normal points to.</summary>
        public static bool IsVectorPointingToPlaneDirection(this XYZ vector, Plane plane) => vector.DotProduct(plane.Normal) >= 0;

        /// <summary>The rotation about <paramref name="origin"/> that turns <paramref name="from"/> into the direction of <paramref name="vector"/>.</summary>
        public static Transform GetRotationTransform(this XYZ vector, XYZ from, XYZ origin)
        {
            XYZ a = from.Normalize(), b = vector.Normalize();
            XYZ axis = a.CrossProduct(b);
            double angle = a.AngleTo(b);
            if (axis.IsZeroLength())
            {
                if (angle < 1e-9)
                {
                    return Transform.Identity;
                }

                axis = Math.Abs(a.Z) < 0.9 ? a.CrossProduct(XYZ.BasisZ) : a.CrossProduct(XYZ.BasisX);
            }

            return Transform.CreateRotationAtPoint(axis.Normalize(), angle, origin);
        }

        /// <summary>The face's frame at <paramref name="uv"/>: its point, its surface directions and its normal.</summary>
        public static Transform ComputeDerivatives(this Face face, UV uv)
        {
            XYZ origin = face.Evaluate(uv);
            XYZ normal = face.ComputeNormal(uv).Normalize();
            XYZ u = (face.Evaluate(new UV(uv.U + 1e-3, uv.V)) - origin);
            u = (u - normal * u.DotProduct(normal)).Normalize();
            Transform t = Transform.Identity;
            t.Origin = origin;
            t.BasisX = u;
            t.BasisY = normal.CrossProduct(u).Normalize();
            t.BasisZ = normal;
            return t;
        }

        /// <summary>The face's normal at the middle of its parameter range.</summary>
        public static XYZ ComputeNormalByUV(this Face face) => face.ComputeNormal(new UV(0.5, 0.5));

        /// <summary>The axis of the cylindrical face, placed in the document by the transform.</summary>
        public static Line CylindricalFaceAxis(this CylindricalFace face, Transform transform) =>
            Line.CreateUnbound(transform.OfPoint(face.Origin), transform.OfVector(face.Axis));
    }
}
