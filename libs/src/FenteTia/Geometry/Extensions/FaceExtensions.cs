using Autodesk.Revit.DB;

namespace FenteTia.Geometry.Extensions
{
    /// <summary>Face, plane and solid helpers used as extension methods.</summary>
    public static class FaceExtensions
    {
        /// <summary>True when the face lies on this cylinder: a cylindrical face of the same axis line and radius.</summary>
        public static bool IsOnFace(this CylindricalFace cylinder, Face face) =>
            cylinder != null && face is CylindricalFace other
                             && Math.Abs(other.Radius - cylinder.Radius) < 1e-6
                             && Math.Abs(Math.Abs(other.Axis.DotProduct(cylinder.Axis)) - 1) < 1e-6
                             && (other.Origin - cylinder.Origin).CrossProduct(cylinder.Axis).GetLength() < 1e-6;

        /// <summary>A rectangular face on the plane, <paramref name="width"/> by <paramref name="height"/>, centred on its origin.</summary>
        public static PlanarFace ConvertToPlanarFace(this Plane plane, double width, double height)
        {
            if (plane == null)
            {
                return null;
            }

            XYZ x = plane.XVec * (width / 2), y = plane.YVec * (height / 2), o = plane.Origin;
            return new PlanarFace(new List<XYZ> { o - x - y, o + x - y, o + x + y, o - x + y }, plane.Normal);
        }

        /// <summary>The corners of the face's edges, each once.</summary>
        public static List<XYZ> GetPointsOfFaceEadges(this Face face) =>
            face?.EdgeLoops.SelectMany(loop => loop).SelectMany(e => e.Tessellate()).GetDistinctPoints() ?? new List<XYZ>();

        /// <summary>The corners of the faces' edges, each once.</summary>
        public static List<XYZ> GetPointsOfFaceEadges(this IEnumerable<Face> faces) =>
            faces?.SelectMany(f => f.GetPointsOfFaceEadges()).GetDistinctPoints() ?? new List<XYZ>();

        /// <summary>The faces of the solids.</summary>
        public static List<Face> GetFaces(this IEnumerable<Solid> solids) =>
            solids?.Where(s => s != null).SelectMany(s => s.Faces).ToList() ?? new List<Face>();

        /// <summary>The solids of the element's geometry in the model; with <paramref name="includeEmpty"/> also those without volume.</summary>
        public static List<Solid> GetSolids(this Element element, bool includeEmpty = false) =>
            IntersectionUtils.FindSolids(element).Where(s => includeEmpty || s.Volume > 1e-9).ToList();

        /// <summary>The solids of all the elements.</summary>
        public static List<Solid> GetSolids(this IEnumerable<Element> elements) =>
            elements?.Where(e => e != null).SelectMany(e => e.GetSolids()).ToList() ?? new List<Solid>();

        /// <summary>The element's solids with volume, mapped by <paramref name="transform"/> (the identity when null).</summary>
        public static List<Solid> GetVisibleSolids(this Element element, Transform transform) =>
            element.GetSolids().Select(s => transform == null ? s : Autodesk.Revit.DB.SolidUtils.CreateTransformed(s, transform)).ToList();

        /// <summary>The element's bounding box as seen in <paramref name="view"/> (the model's when null).</summary>
        public static BoundingBoxXYZ GetBoundingBox(this Element element, Autodesk.Revit.DB.View view = null) => element?.get_BoundingBox(view);

        /// <summary>The box as a solid, in model coordinates; null for an empty box.</summary>
        public static Solid GetBoundingBoxAsSolid(this BoundingBoxXYZ box)
        {
            if (box?.Min == null || box.Max == null || box.Max.X - box.Min.X < 1e-9 || box.Max.Y - box.Min.Y < 1e-9 || box.Max.Z - box.Min.Z < 1e-9)
            {
                return null;
            }

            return Autodesk.Revit.DB.SolidUtils.CreateTransformed(Solid.CreateBox(box.Min, box.Max), box.Transform ?? Transform.Identity);
        }
    }
}
