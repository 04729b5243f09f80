using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.StorageClasses
{
    /// <summary>A Hermite spline kept as its control points and tangents, so that it can be serialized.</summary>
    public class HermiteSplineLine
    {
        public HermiteSplineLine()
        {
        }

        public HermiteSplineLine(HermiteSpline spline)
        {
            ControlPoints = spline.ControlPoints.Select(p => new XYZPoint(p)).ToList();
            Tangents = spline.Tangents.Select(t => new XYZPoint(t)).ToList();
            IsPeriodic = spline.IsPeriodic;
        }

        public List<XYZPoint> ControlPoints { get; set; } = new List<XYZPoint>();
        public List<XYZPoint> Tangents { get; set; } = new List<XYZPoint>();
        public bool IsPeriodic { get; set; }
    }
}
