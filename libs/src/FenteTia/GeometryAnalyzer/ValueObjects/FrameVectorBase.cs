using Autodesk.Revit.DB;

namespace FenteTia.GeometryAnalyzer.ValueObjects
{
    /// <summary>A frame of three directions: the normal, left to right and bottom to top.</summary>
    public class FrameVectorBase
    {
        public XYZ Normal { get; set; }
        public XYZ LeftToRight { get; set; }
        public XYZ BottomToTop { get; set; }

        public static FrameVectorBase Create(XYZ normal, XYZ leftToRight, XYZ bottomToTop) =>
            new FrameVectorBase { Normal = normal, LeftToRight = leftToRight, BottomToTop = bottomToTop };

        /// <summary>
        /// The positive sense of <paramref name="vector"/>: the vector itself, or its reverse when its first coordinate
        /// that is not zero is negative, so that both faces of a host give the same direction.
        /// </summary>
        /// <summary>Turns the three directions by <paramref name="transform"/>.</summary>
        public void ApplyTransform(Transform transform)
        {
            Normal = transform.OfVector(Normal);
            LeftToRight = transform.OfVector(LeftToRight);
            BottomToTop = transform.OfVector(BottomToTop);
        }

        public XYZ GetPV(XYZ vector)
        {
            const double tolerance = 1e-9;
            foreach (double coordinate in new[] { vector.X, vector.Y, vector.Z })
            {
                if (Math.Abs(coordinate) > tolerance)
                {
                    return coordinate < 0 ? vector.Negate() : vector;
                }
            }

            return vector;
        }
    }
}
