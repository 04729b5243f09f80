using Autodesk.Revit.DB;

namespace FenteTia.GeometryAnalyzer.ValueObjects
{
    /// <summary>The planes that bound a host across its thickness: the back one and the front one along its direction.</summary>
    public class BoundingPlanes
    {
        public BoundingPlanes(Plane back, Plane front)
        {
            Back = back;
            Front = front;
        }

        public Plane Back { get; }
        public Plane Front { get; }

        /// <summary>The distance between the two planes.</summary>
        public double Thickness => Math.Abs((Front.Origin - Back.Origin).DotProduct(Front.Normal));
    }
}
