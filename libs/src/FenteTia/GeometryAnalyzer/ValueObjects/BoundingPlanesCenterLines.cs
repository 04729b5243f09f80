using Autodesk.Revit.DB;

namespace FenteTia.GeometryAnalyzer.ValueObjects
{
    public partial class BoundingPlanes
    {
        /// <summary>The line through the box's centre from the back plane to the front plane.</summary>
        public Line CenterL { get; private set; }

        /// <summary>The line through the box's centre from the left plane to the right plane.</summary>
        public Line CenterW { get; private set; }

        /// <summary>The line through the box's centre from the bottom plane to the top plane.</summary>
        public Line CenterH { get; private set; }

        /// <summary>Works out the three centre lines, each ending on the two planes it runs between.</summary>
        public void CalculateCenterLinesForFrontBackAsEnds()
        {
            if (Left == null || Right == null || Top == null || Bottom == null || Back == null || Front == null)
            {
                return;
            }

            XYZ Mid(Plane a, Plane b, Plane c, Plane d, Plane e) => (Meet(a, c, e) + Meet(b, d, e)) / 2;
            XYZ back = Mid(Left, Right, Bottom, Top, Back), front = Mid(Left, Right, Bottom, Top, Front);
            XYZ left = Mid(Bottom, Top, Back, Front, Left), right = Mid(Bottom, Top, Back, Front, Right);
            XYZ bottom = Mid(Left, Right, Back, Front, Bottom), top = Mid(Left, Right, Back, Front, Top);
            CenterL = back.IsAlmostEqualTo(front) ? null : Line.CreateBound(back, front);
            CenterW = left.IsAlmostEqualTo(right) ? null : Line.CreateBound(left, right);
            CenterH = bottom.IsAlmostEqualTo(top) ? null : Line.CreateBound(bottom, top);
        }

        /// <summary>The box as a solid: the rectangle on the back plane extruded to the front plane; null for a flat box.</summary>
        public Solid GetSolid()
        {
            List<XYZ> corners = GetCornerPointsOfPlanesIntersectingPlane(Back);
            if (corners == null || Thickness < Tolerance)
            {
                return null;
            }

            XYZ direction = (Front.Origin - Back.Origin).DotProduct(Back.Normal) > 0 ? Back.Normal : Back.Normal.Negate();
            return Solid.CreateExtrusion(corners, direction, Thickness);
        }

        /// <summary>
        /// The smallest box of the frame's directions holding <paramref name="points"/>: back and front across the normal,
        /// left and right across left-to-right, bottom and top across bottom-to-top; its centre lines worked out.
        /// </summary>
        public static BoundingPlanes Create(IEnumerable<XYZ> points, FrameVectorBase frame)
        {
            var list = points.ToList();
            Plane Side(XYZ direction, bool max)
            {
                XYZ d = direction.Normalize();
                double value = max ? list.Max(p => p.DotProduct(d)) : list.Min(p => p.DotProduct(d));
                return Plane.CreateByNormalAndOrigin(max ? d : d.Negate(), d * value);
            }

            var planes = new BoundingPlanes(Side(frame.LeftToRight, false), Side(frame.LeftToRight, true),
                Side(frame.BottomToTop, true), Side(frame.BottomToTop, false), Side(frame.Normal, false), Side(frame.Normal, true));
            planes.CalculateCenterLinesForFrontBackAsEnds();
            return planes;
        }
    }
}
