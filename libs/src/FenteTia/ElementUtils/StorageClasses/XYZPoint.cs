using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.StorageClasses
{
    /// <summary>A point kept as three plain numbers, so that it can be serialized.</summary>
    public class XYZPoint
    {
        public XYZPoint()
        {
        }

        public XYZPoint(XYZ point)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public XYZ GetXYZ() => XYZ;

        public XYZ XYZ => new XYZ(X, Y, Z);
    }
}
