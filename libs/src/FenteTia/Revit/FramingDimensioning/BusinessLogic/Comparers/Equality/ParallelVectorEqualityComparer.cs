using Autodesk.Revit.DB;

namespace FenteTia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>Vectors are equal when they are parallel, either way (to 1e-6 in their unit directions).</summary>
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ a, XYZ b) => a.Normalize().CrossProduct(b.Normalize()).GetLength() < 1e-6;

        /// <summary>The hash of the unit direction turned to one sense, rounded; parallel vectors share it.</summary>
        public int GetHashCode(XYZ vector)
        {
            XYZ d = vector.Normalize();
            double first = Math.Abs(d.X) > 1e-6 ? d.X : Math.Abs(d.Y) > 1e-6 ? d.Y : d.Z;
            d = first < 0 ? d.Negate() : d;
            return (Math.Round(d.X, 4), Math.Round(d.Y, 4), Math.Round(d.Z, 4)).GetHashCode();
        }
    }
}
