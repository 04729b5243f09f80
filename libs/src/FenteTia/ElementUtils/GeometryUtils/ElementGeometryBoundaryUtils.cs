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

    public static class ElementGeometryBoundaryUtils
    {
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
