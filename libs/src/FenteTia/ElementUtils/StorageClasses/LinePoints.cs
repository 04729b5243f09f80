using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.StorageClasses
{
    /// <summary>A line kept as its two end points, so that it can be serialized.</summary>
    public class LinePoints
    {
        public LinePoints()
        {
        }

        public LinePoints(XYZ p0, XYZ p1)
        {
            P0 = new XYZPoint(p0);
            P1 = new XYZPoint(p1);
        }

        public LinePoints(Curve curve) : this(curve.GetEndPoint(0), curve.GetEndPoint(1))
        {
        }

        public XYZPoint P0 { get; set; }
        public XYZPoint P1 { get; set; }

        public Line GetGeometryLine() => Line.CreateBound(P0.XYZ, P1.XYZ);
    }
}
