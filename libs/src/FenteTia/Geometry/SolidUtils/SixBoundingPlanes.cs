using Autodesk.Revit.DB;

namespace FenteTia.Geometry.SolidUtils
{
    /// <summary>Length (left to right), height (bottom to top) and depth (along the normal) of a box.</summary>
    public class ThreeDimensions
    {
        public double Length { get; set; }
        public double Height { get; set; }
        public double Depth { get; set; }
    }

    /// <summary>
    /// The box bounded by six planes, two across each of three perpendicular directions (left to right, bottom to top,
    /// normal), that holds a set of points.
    /// </summary>
    public class SixBoundingPlanes
    {
        private XYZ _x, _y, _z;
        private double[] _min = new double[3];
        private double[] _max = new double[3];

        /// <summary>The smallest box of the given directions holding <paramref name="points"/>.</summary>
        public static SixBoundingPlanes CreateFromPoints(XYZ bottomToTop, XYZ leftToRight, XYZ normal, IEnumerable<XYZ> points)
        {
            var box = new SixBoundingPlanes { _x = leftToRight.Normalize(), _y = bottomToTop.Normalize(), _z = normal.Normalize() };
            var axes = new[] { box._x, box._y, box._z };
            var list = points.ToList();
            for (int i = 0; i < 3; i++)
            {
                box._min[i] = list.Min(p => p.DotProduct(axes[i]));
                box._max[i] = list.Max(p => p.DotProduct(axes[i]));
            }

            return box;
        }

        private XYZ At(double x, double y, double z) => _x * x + _y * y + _z * z;

        private XYZ Center2D(double z) => At((_min[0] + _max[0]) / 2, (_min[1] + _max[1]) / 2, z);

        /// <summary>The line through the box's centre along the normal, from its back plane to its front plane.</summary>
        public Line GetMidLine() => Line.CreateBound(Center2D(_min[2]), Center2D(_max[2]));

        public ThreeDimensions GetDimensions() => new ThreeDimensions
        {
            Length = _max[0] - _min[0],
            Height = _max[1] - _min[1],
            Depth = _max[2] - _min[2]
        };

        /// <summary>The eight corners of the box.</summary>
        public List<XYZ> GetCornerPoints()
        {
            var corners = new List<XYZ>();
            foreach (double x in new[] { _min[0], _max[0] })
            foreach (double y in new[] { _min[1], _max[1] })
            foreach (double z in new[] { _min[2], _max[2] })
                corners.Add(At(x, y, z));
            return corners;
        }

        /// <summary>The box as a solid: its back rectangle extruded along the normal.</summary>
        public Solid GetSolid()
        {
            double z = _min[2];
            var loop = new CurveLoop();
            var p = new[] { At(_min[0], _min[1], z), At(_max[0], _min[1], z), At(_max[0], _max[1], z), At(_min[0], _max[1], z) };
            for (int i = 0; i < 4; i++)
            {
                loop.Append(Line.CreateBound(p[i], p[(i + 1) % 4]));
            }

            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, _z, _max[2] - _min[2]);
        }
    }
}
