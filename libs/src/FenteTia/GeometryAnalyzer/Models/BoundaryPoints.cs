using Autodesk.Revit.DB;

namespace FenteTia.GeometryAnalyzer.Models
{
    /// <summary>
    /// The outline of an opening on a face: its corners (bottom/top, left/right), centre and the middles of its bottom
    /// and top sides, the directions across it, its size and depth, and, for a curved outline, points along it.
    /// </summary>
    public class BoundaryPoints
    {
        public XYZ BLP { get; set; }
        public XYZ TLP { get; set; }
        public XYZ TRP { get; set; }
        public XYZ BRP { get; set; }
        public XYZ C { get; set; }

        /// <summary>The middle of the bottom side.</summary>
        public XYZ BCP { get; set; }

        /// <summary>The middle of the top side.</summary>
        public XYZ TCP { get; set; }

        public XYZ LeftToRightV { get; set; }
        public XYZ BottomToTop { get; set; }
        public double W { get; set; }
        public double H { get; set; }
        public double Depth { get; set; }

        /// <summary>Points along a curved outline; empty for a straight-sided one.</summary>
        public List<XYZ> TessalatedPoints { get; set; } = new List<XYZ>();

        /// <summary>A copy with every point mapped by <paramref name="transform"/> (the opposite side of an opening, say) and the directions turned with it.</summary>
        public BoundaryPoints CreateOffseted(Transform transform)
        {
            XYZ P(XYZ p) => p == null ? null : transform.OfPoint(p);
            XYZ V(XYZ v) => v == null ? null : transform.OfVector(v);
            return new BoundaryPoints
            {
                BLP = P(BLP), TLP = P(TLP), TRP = P(TRP), BRP = P(BRP), C = P(C), BCP = P(BCP), TCP = P(TCP),
                LeftToRightV = V(LeftToRightV), BottomToTop = V(BottomToTop), W = W, H = H, Depth = Depth,
                TessalatedPoints = TessalatedPoints?.Select(P).ToList() ?? new List<XYZ>()
            };
        }

        /// <summary>Every point that is set: the corners, the centre, the side middles and the points along the outline.</summary>
        public List<XYZ> AllPoints =>
            new[] { BLP, TLP, TRP, BRP, C, BCP, TCP }.Concat(TessalatedPoints ?? new List<XYZ>()).Where(p => p != null).ToList();
    }
}
