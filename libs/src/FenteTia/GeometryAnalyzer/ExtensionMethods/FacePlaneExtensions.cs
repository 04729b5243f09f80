using Autodesk.Revit.DB;
using FenteTia.Geometry.Extensions;

namespace FenteTia.GeometryAnalyzer.ExtensionMethods
{
    /// <summary>Host face helpers used as extension methods.</summary>
    public static class FacePlaneExtensions
    {
        /// <summary>The angle between the two directions as lines, in [0, π/2].</summary>
        public static double GetMinAngle(this XYZ vector, XYZ other) => vector.GetSmallestAngle(other);

        /// <summary>
        /// The face as big as the bounding rectangle of this face's outline, on its plane (along its X and Y vectors);
        /// null for a face without an outline.
        /// </summary>
        public static PlanarFace GetBoundingPlanarFaceByFacePlaneVectors(this PlanarFace face)
        {
            IList<XYZ> boundary = face?.Boundary;
            if (boundary == null || boundary.Count < 3)
            {
                return null;
            }

            List<UV> uvs = boundary.Select(face.ToUV).ToList();
            double u0 = uvs.Min(p => p.U), u1 = uvs.Max(p => p.U), v0 = uvs.Min(p => p.V), v1 = uvs.Max(p => p.V);
            var corners = new List<XYZ>
            {
                face.Evaluate(new UV(u0, v0)), face.Evaluate(new UV(u1, v0)), face.Evaluate(new UV(u1, v1)), face.Evaluate(new UV(u0, v1))
            };
            return new PlanarFace(corners, face.FaceNormal);
        }
    }
}
