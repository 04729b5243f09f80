// Stand-in for the Revit API (Autodesk.Revit.DB): curves, faces, solids and outlines, with real vector math.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }

    public abstract class Curve : GeometryObject
    {
        public abstract XYZ GetEndPoint(int index);
        public abstract double Length { get; }
        public bool IsBound { get; protected set; } = true;
        public abstract Curve CreateTransformed(Transform transform);
    }

    public class Line : Curve
    {
        private readonly XYZ _start;
        private readonly XYZ _end;

        private Line(XYZ start, XYZ end, bool bound)
        {
            _start = start;
            _end = end;
            IsBound = bound;
        }

        public static Line CreateBound(XYZ start, XYZ end)
        {
            if (start.IsAlmostEqualTo(end))
            {
                throw new Exceptions.ArgumentsInconsistentException("Curve length is too small.");
            }

            return new Line(start, end, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, origin + direction.Normalize(), false);

        public XYZ Origin => _start;
        public XYZ Direction => (_end - _start).Normalize();
        public override double Length => IsBound ? _start.DistanceTo(_end) : double.PositiveInfinity;
        public override XYZ GetEndPoint(int index) => index == 0 ? _start : _end;

        public override Curve CreateTransformed(Transform transform) => new Line(transform.OfPoint(_start), transform.OfPoint(_end), IsBound);
    }

    public abstract class Face : GeometryObject
    {
        public double Area { get; protected set; }
    }

    /// <summary>A flat face: a point on it and its outward normal.</summary>
    public class PlanarFace : Face
    {
        public PlanarFace(XYZ origin, XYZ normal, double area = 0)
        {
            Origin = origin;
            FaceNormal = normal.Normalize();
            Area = area;
        }

        public XYZ Origin { get; }
        public XYZ FaceNormal { get; }
    }

    /// <summary>A face on a cylinder: its axis line and radius.</summary>
    public class CylindricalFace : Face
    {
        public CylindricalFace(XYZ origin, XYZ axis, double radius)
        {
            Origin = origin;
            Axis = axis.Normalize();
            Radius = radius;
        }

        public XYZ Origin { get; }
        public XYZ Axis { get; }
        public double Radius { get; }
    }

    public class Plane : GeometryObject
    {
        private Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize();
            Origin = origin;
        }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => new Plane(normal, origin);

        public XYZ Normal { get; }
        public XYZ Origin { get; }
    }

    public class Solid : GeometryObject
    {
    }

    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }
    }

    public abstract class Location
    {
    }

    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point, double rotation = 0)
        {
            Point = point;
            Rotation = rotation;
        }

        public XYZ Point { get; set; }
        public double Rotation { get; set; }
    }

    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; set; }
    }
}
