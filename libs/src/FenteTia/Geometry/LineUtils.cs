using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Making and stretching lines.</summary>
    public static class LineUtils
    {
        /// <summary>
        /// A bound line from <paramref name="start"/> to <paramref name="endOrDirection"/>, or, when
        /// <paramref name="isBound"/> is false, the unbound line through <paramref name="start"/> along
        /// <paramref name="endOrDirection"/>.
        /// </summary>
        public static Line NewLine(this XYZ start, XYZ endOrDirection, bool isBound = false) =>
            isBound ? NewLineBound(start, endOrDirection) : NewLineUnbound(start, endOrDirection);

        /// <summary>The bound line between two points; null when they are too close to make one.</summary>
        public static Line NewLineBound(this XYZ start, XYZ end)
        {
            if (start == null || end == null || start.DistanceTo(end) < 1e-9)
            {
                return null;
            }

            return Line.CreateBound(start, end);
        }

        /// <summary>The unbound line through <paramref name="origin"/> along <paramref name="direction"/>; null for a zero direction.</summary>
        public static Line NewLineUnbound(XYZ origin, XYZ direction)
        {
            if (origin == null || direction == null || direction.IsZeroLength())
            {
                return null;
            }

            return Line.CreateUnbound(origin, direction);
        }

        /// <summary>The bound line of <paramref name="length"/> along <paramref name="direction"/> with its middle at <paramref name="middle"/>.</summary>
        public static Line NewLineBoundFromMidPoint(XYZ middle, XYZ direction, double length)
        {
            XYZ d = direction.Normalize();
            return NewLineBound(middle - d * (length / 2), middle + d * (length / 2));
        }

        public static XYZ GetEndPoint(Line line, int index) => line.GetEndPoint(index);

        /// <summary>True for two lines with the same end points, in either order (to 1e-6 feet).</summary>
        public static bool AreLinesEqual(Line a, Line b)
        {
            XYZ a0 = a.GetEndPoint(0), a1 = a.GetEndPoint(1), b0 = b.GetEndPoint(0), b1 = b.GetEndPoint(1);
            return a0.IsAlmostEqualTo(b0, 1e-6) && a1.IsAlmostEqualTo(b1, 1e-6) || a0.IsAlmostEqualTo(b1, 1e-6) && a1.IsAlmostEqualTo(b0, 1e-6);
        }

        /// <summary>The line made longer by <paramref name="startExtension"/> before its start and <paramref name="endExtension"/> after its end.</summary>
        public static Line LengthenLine(this Line line, double startExtension, double endExtension)
        {
            XYZ p0 = line.GetEndPoint(0), p1 = line.GetEndPoint(1);
            LengthenLine(ref p0, ref p1, startExtension, endExtension);
            return Line.CreateBound(p0, p1);
        }

        /// <summary>Moves the two end points apart along their line, by the given extensions.</summary>
        public static void LengthenLine(ref XYZ start, ref XYZ end, double startExtension, double endExtension)
        {
            XYZ d = (end - start).Normalize();
            start = start - d * startExtension;
            end = end + d * endExtension;
        }
    }
}
