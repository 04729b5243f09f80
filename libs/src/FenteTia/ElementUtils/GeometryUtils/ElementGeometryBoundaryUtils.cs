using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.GeometryUtils
{
    /// <summary>The points farthest out of a point set along two directions.</summary>
    public class ExtremePoints
    {
        public XYZ Left { get; set; }
        public XYZ Right { get; set; }
        public XYZ Bottom { get; set; }
        public XYZ Top { get; set; }
    }

    /// <summary>A solid as it lies in its own geometry, with the transform that places it in the document.</summary>
    public class SolidAndTransform
    {
        public SolidAndTransform(Solid solid, Transform transform = null)
        {
            Solid = solid;
            T = transform ?? Transform.Identity;
        }

        public Solid Solid { get; }
        public Transform T { get; }
    }

    public static class ElementGeometryBoundaryUtils
    {
        /// <summary>The vertices of the solids, placed in the document.</summary>
        public static List<XYZ> GetAllPointsInGeometry(this IEnumerable<SolidAndTransform> solids) =>
            solids.Where(s => s?.Solid != null).SelectMany(s => s.Solid.Vertices.Select(s.T.OfPoint)).ToList();

        /// <summary>
        /// Of the points, the first and last along <paramref name="widthDirection"/> (left, right) and along
        /// <paramref name="heightDirection"/> (bottom, top); null for no points.
        /// </summary>
        public static ExtremePoints GetMostDistantPoints(IEnumerable<XYZ> points, XYZ widthDirection, XYZ heightDirection)
        {
            List<XYZ> list = points?.Where(p => p != null).ToList() ?? new List<XYZ>();
            if (list.Count == 0)
            {
                return null;
            }

            return new ExtremePoints
            {
                Left = list.OrderBy(p => p.DotProduct(widthDirection)).First(),
                Right = list.OrderByDescending(p => p.DotProduct(widthDirection)).First(),
                Bottom = list.OrderBy(p => p.DotProduct(heightDirection)).First(),
                Top = list.OrderByDescending(p => p.DotProduct(heightDirection)).First()
            };
        }
    }
}
