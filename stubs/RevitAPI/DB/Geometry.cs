// Stand-in for the Revit API (Autodesk.Revit.DB): curves, faces, solids and outlines, with real vector math.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject : IDisposable
    {
        public bool IsValidObject { get; private set; } = true;

        /// <summary>Releases the object; it is no longer valid after.</summary>
        public void Dispose() => IsValidObject = false;

        /// <summary>The element's geometry that this object belongs to: set when the element hands out its geometry.</summary>
        internal ElementId OwnerId { get; set; } = ElementId.InvalidElementId;
    }

    public enum SetComparisonResult
    {
        Disjoint = 2,
        Overlap = 4,
        Subset = 8,
        Superset = 16,
        Equal = 64
    }

    public class UV
    {
        public UV() : this(0, 0)
        {
        }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }
    }

    /// <summary>A point found on a curve or face: the point, its parameter(s) and its distance from the given point.</summary>
    public class IntersectionResult
    {
        public XYZ XYZPoint { get; internal set; }
        public double Parameter { get; internal set; }
        public UV UVPoint { get; internal set; }
        public double Distance { get; internal set; }
    }

    public class IntersectionResultArray : IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> _items = new List<IntersectionResult>();

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;

        public IntersectionResult get_Item(int index) => _items[index];

        public void Append(IntersectionResult result) => _items.Add(result);

        public IEnumerator<IntersectionResult> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A curve given by a parameter: raw parameters run over [start, end]; normalized ones over [0, 1].</summary>
    public abstract class Curve : GeometryObject
    {
        private const int Samples = 64;

        public bool IsBound { get; protected set; } = true;
        public Reference Reference => OwnerId == ElementId.InvalidElementId ? null : new Reference(OwnerId, ElementReferenceType.REFERENCE_TYPE_LINEAR, this);

        public abstract double GetEndParameter(int index);

        /// <summary>The point at a raw parameter.</summary>
        protected abstract XYZ PointAt(double parameter);

        /// <summary>The first derivative at a raw parameter.</summary>
        protected abstract XYZ TangentAt(double parameter);

        public abstract Curve CreateTransformed(Transform transform);

        public abstract Curve Clone();

        public virtual XYZ GetEndPoint(int index) => PointAt(GetEndParameter(index));

        public virtual double Length => IsBound ? Tessellate().Zip(Tessellate().Skip(1), (a, b) => a.DistanceTo(b)).Sum() : double.PositiveInfinity;

        public double ApproximateLength => Length;

        public double ComputeRawParameter(double normalized) => GetEndParameter(0) + normalized * (GetEndParameter(1) - GetEndParameter(0));

        public double ComputeNormalizedParameter(double raw) => (raw - GetEndParameter(0)) / (GetEndParameter(1) - GetEndParameter(0));

        public XYZ Evaluate(double parameter, bool normalized) => PointAt(normalized ? ComputeRawParameter(parameter) : parameter);

        /// <summary>Origin at the point; BasisX the first derivative, BasisY the second, BasisZ their cross product.</summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double raw = normalized ? ComputeRawParameter(parameter) : parameter;
            const double h = 1e-5;
            Transform t = Transform.Identity;
            t.Origin = PointAt(raw);
            t.BasisX = TangentAt(raw);
            t.BasisY = (TangentAt(raw + h) - TangentAt(raw - h)) / (2 * h);
            t.BasisZ = t.BasisX.CrossProduct(t.BasisY);
            return t;
        }

        public virtual IList<XYZ> Tessellate()
        {
            double a = GetEndParameter(0), b = GetEndParameter(1);
            return Enumerable.Range(0, Samples + 1).Select(i => PointAt(a + (b - a) * i / Samples)).ToList();
        }

        /// <summary>The closest point of the curve (of its bound part, for a bound curve) to <paramref name="point"/>.</summary>
        public virtual IntersectionResult Project(XYZ point)
        {
            double a = GetEndParameter(0), b = GetEndParameter(1);
            double best = a, bestDistance = double.MaxValue;
            for (int i = 0; i <= Samples; i++)
            {
                double p = a + (b - a) * i / Samples;
                double d = PointAt(p).DistanceTo(point);
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = p;
                }
            }

            double step = (b - a) / Samples;
            for (int k = 0; k < 60; k++)
            {
                double lo = Math.Max(a, best - step), hi = Math.Min(b, best + step);
                double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (PointAt(m1).DistanceTo(point) < PointAt(m2).DistanceTo(point))
                {
                    hi = m2;
                }
                else
                {
                    lo = m1;
                }

                best = (lo + hi) / 2;
                step = (hi - lo) / 2;
            }

            XYZ q = PointAt(best);
            return new IntersectionResult { XYZPoint = q, Parameter = best, Distance = q.DistanceTo(point) };
        }

        public double Distance(XYZ point) => Project(point).Distance;

        public bool IsInside(double parameter) => !IsBound || parameter >= GetEndParameter(0) - 1e-9 && parameter <= GetEndParameter(1) + 1e-9;

        public abstract void MakeBound(double startParameter, double endParameter);

        public abstract void MakeUnbound();

        public abstract Curve CreateReversed();

        /// <summary>Where two curves meet: crossing points, or Equal/Subset when they run along each other.</summary>
        public SetComparisonResult Intersect(Curve other, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            if (this is Line a && other is Line b)
            {
                return Line.IntersectLines(a, b, results);
            }

            foreach (XYZ p in Tessellate())
            {
                IntersectionResult r = other.Project(p);
                if (r.Distance < 1e-6 && !results.Any(x => x.XYZPoint.IsAlmostEqualTo(p, 1e-6)))
                {
                    results.Append(new IntersectionResult { XYZPoint = p, Parameter = Project(p).Parameter });
                }
            }

            return results.IsEmpty ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        public SetComparisonResult Intersect(Curve other) => Intersect(other, out _);
    }

    /// <summary>A line; its raw parameter is the distance from the origin along the unit direction.</summary>
    public class Line : Curve
    {
        private double _start;
        private double _end;

        private Line(XYZ origin, XYZ direction, double start, double end, bool bound)
        {
            Origin = origin;
            Direction = direction.Normalize();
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

            return new Line(start, end - start, 0, start.DistanceTo(end), true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, direction, 0, 1, false);

        public XYZ Origin { get; private set; }
        public XYZ Direction { get; }
        public override double Length => IsBound ? _end - _start : double.PositiveInfinity;

        public override double GetEndParameter(int index) => index == 0 ? _start : _end;

        protected override XYZ PointAt(double parameter) => Origin + Direction * parameter;

        protected override XYZ TangentAt(double parameter) => Direction;

        public override XYZ GetEndPoint(int index)
        {
            if (!IsBound)
            {
                throw new Exceptions.InvalidOperationException("An unbound line has no end points.");
            }

            return PointAt(GetEndParameter(index));
        }

        public override IList<XYZ> Tessellate() => new List<XYZ> { PointAt(_start), PointAt(_end) };

        public override Curve CreateTransformed(Transform transform) =>
            new Line(transform.OfPoint(Origin), transform.OfVector(Direction), _start, _end, IsBound);

        public override Curve Clone() => new Line(Origin, Direction, _start, _end, IsBound);

        public override Curve CreateReversed() => new Line(PointAt(_end), Direction.Negate(), 0, _end - _start, IsBound);

        public override IntersectionResult Project(XYZ point)
        {
            double t = (point - Origin).DotProduct(Direction);
            if (IsBound)
            {
                t = Math.Max(_start, Math.Min(_end, t));
            }

            XYZ q = PointAt(t);
            return new IntersectionResult { XYZPoint = q, Parameter = t, Distance = q.DistanceTo(point) };
        }

        public override void MakeBound(double startParameter, double endParameter)
        {
            _start = startParameter;
            _end = endParameter;
            IsBound = true;
        }

        public override void MakeUnbound()
        {
            IsBound = false;
        }

        internal static SetComparisonResult IntersectLines(Line a, Line b, IntersectionResultArray results)
        {
            const double tolerance = 1e-9;
            XYZ cross = a.Direction.CrossProduct(b.Direction);
            XYZ w = b.Origin - a.Origin;
            if (cross.IsZeroLength())
            {
                if (w.CrossProduct(a.Direction).GetLength() > 1e-6)
                {
                    return SetComparisonResult.Disjoint;
                }

                if (!a.IsBound || !b.IsBound)
                {
                    return SetComparisonResult.Equal;
                }

                double b0 = (b.GetEndPoint(0) - a.Origin).DotProduct(a.Direction), b1 = (b.GetEndPoint(1) - a.Origin).DotProduct(a.Direction);
                double lo = Math.Max(a._start, Math.Min(b0, b1)), hi = Math.Min(a._end, Math.Max(b0, b1));
                return hi < lo - tolerance ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
            }

            double denominator = cross.DotProduct(cross);
            double ta = w.CrossProduct(b.Direction).DotProduct(cross) / denominator;
            double tb = w.CrossProduct(a.Direction).DotProduct(cross) / denominator;
            XYZ pa = a.PointAt(ta), pb = b.PointAt(tb);
            if (pa.DistanceTo(pb) > 1e-6 || !a.IsInside(ta) || !b.IsInside(tb))
            {
                return SetComparisonResult.Disjoint;
            }

            results.Append(new IntersectionResult { XYZPoint = pa, Parameter = ta });
            return SetComparisonResult.Overlap;
        }
    }

    /// <summary>An arc of a circle; its raw parameter is the angle from XDirection towards YDirection.</summary>
    public class Arc : Curve
    {
        private double _start;
        private double _end;

        private Arc(XYZ center, double radius, double start, double end, XYZ xAxis, XYZ yAxis, bool bound)
        {
            Center = center;
            Radius = radius;
            XDirection = xAxis.Normalize();
            YDirection = yAxis.Normalize();
            _start = start;
            _end = end;
            IsBound = bound;
        }

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            new Arc(center, radius, startAngle, endAngle, xAxis, yAxis, true);

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) =>
            Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

        /// <summary>The arc from <paramref name="end0"/> to <paramref name="end1"/> through <paramref name="pointOnArc"/>.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0, b = pointOnArc, c = end1;
            XYZ ab = b - a, ac = c - a;
            XYZ n = ab.CrossProduct(ac);
            if (n.IsZeroLength())
            {
                throw new Exceptions.ArgumentsInconsistentException("The points lie on a line.");
            }

            XYZ center = a + (n.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(n) * ab.DotProduct(ab)) / (2 * n.DotProduct(n));
            double radius = center.DistanceTo(a);
            XYZ x = (a - center).Normalize();
            XYZ y = n.Normalize().CrossProduct(x);
            double Angle(XYZ p)
            {
                XYZ v = p - center;
                double angle = Math.Atan2(v.DotProduct(y), v.DotProduct(x));
                return angle < 0 ? angle + 2 * Math.PI : angle;
            }

            return new Arc(center, radius, 0, Angle(c), x, y, true);
        }

        public XYZ Center { get; private set; }
        public double Radius { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        public XYZ Normal => XDirection.CrossProduct(YDirection);
        public override double Length => IsBound ? Radius * (_end - _start) : 2 * Math.PI * Radius;

        public override double GetEndParameter(int index) => index == 0 ? _start : _end;

        protected override XYZ PointAt(double parameter) => Center + XDirection * (Radius * Math.Cos(parameter)) + YDirection * (Radius * Math.Sin(parameter));

        protected override XYZ TangentAt(double parameter) => (YDirection * Math.Cos(parameter) - XDirection * Math.Sin(parameter)) * Radius;

        public override Curve CreateTransformed(Transform transform) =>
            new Arc(transform.OfPoint(Center), Radius, _start, _end, transform.OfVector(XDirection), transform.OfVector(YDirection), IsBound);

        public override Curve Clone() => new Arc(Center, Radius, _start, _end, XDirection, YDirection, IsBound);

        public override Curve CreateReversed() => new Arc(Center, Radius, -_end, -_start, XDirection, YDirection.Negate(), IsBound);

        public override IntersectionResult Project(XYZ point)
        {
            XYZ v = point - Center;
            double angle = Math.Atan2(v.DotProduct(YDirection), v.DotProduct(XDirection));
            while (angle < _start - 1e-12)
            {
                angle += 2 * Math.PI;
            }

            if (IsBound && angle > _end)
            {
                double toEnd = angle - _end, toStart = _start + 2 * Math.PI - angle;
                angle = toEnd < toStart ? _end : _start;
            }

            XYZ q = PointAt(angle);
            return new IntersectionResult { XYZPoint = q, Parameter = angle, Distance = q.DistanceTo(point) };
        }

        public override void MakeBound(double startParameter, double endParameter)
        {
            _start = startParameter;
            _end = endParameter;
            IsBound = true;
        }

        public override void MakeUnbound()
        {
            _start = 0;
            _end = 2 * Math.PI;
            IsBound = false;
        }
    }

    /// <summary>A Hermite spline through control points with tangents; the raw parameter runs over [0, 1].</summary>
    public class HermiteSpline : Curve
    {
        private HermiteSpline(IList<XYZ> points, IList<XYZ> tangents, bool periodic)
        {
            ControlPoints = points.ToList();
            Tangents = tangents.ToList();
            IsPeriodic = periodic;
        }

        /// <summary>The spline through <paramref name="controlPoints"/>, with Catmull-Rom tangents.</summary>
        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic)
        {
            if (controlPoints == null || controlPoints.Count < 2)
            {
                throw new Exceptions.ArgumentException("A spline needs two control points.");
            }

            int n = controlPoints.Count;
            var tangents = new List<XYZ>();
            for (int i = 0; i < n; i++)
            {
                XYZ prev = controlPoints[Math.Max(0, i - 1)], next = controlPoints[Math.Min(n - 1, i + 1)];
                tangents.Add((next - prev) * ((n - 1) / (double)Math.Max(1, Math.Min(n - 1, i + 1) - Math.Max(0, i - 1))));
            }

            return new HermiteSpline(controlPoints, tangents, periodic);
        }

        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic, HermiteSplineTangents tangents)
        {
            HermiteSpline spline = Create(controlPoints, periodic);
            if (tangents?.StartTangent != null)
            {
                spline.Tangents[0] = tangents.StartTangent;
            }

            if (tangents?.EndTangent != null)
            {
                spline.Tangents[spline.Tangents.Count - 1] = tangents.EndTangent;
            }

            return spline;
        }

        public IList<XYZ> ControlPoints { get; }
        public IList<XYZ> Tangents { get; }
        public bool IsPeriodic { get; }

        public override double GetEndParameter(int index) => index == 0 ? 0 : 1;

        protected override XYZ PointAt(double parameter)
        {
            Segment(parameter, out int i, out double s, out double h);
            double s2 = s * s, s3 = s2 * s;
            return ControlPoints[i] * (2 * s3 - 3 * s2 + 1) + Tangents[i] * (h * (s3 - 2 * s2 + s))
                   + ControlPoints[i + 1] * (-2 * s3 + 3 * s2) + Tangents[i + 1] * (h * (s3 - s2));
        }

        protected override XYZ TangentAt(double parameter)
        {
            Segment(parameter, out int i, out double s, out double h);
            double s2 = s * s;
            return (ControlPoints[i] * (6 * s2 - 6 * s) + Tangents[i] * (h * (3 * s2 - 4 * s + 1))
                    + ControlPoints[i + 1] * (-6 * s2 + 6 * s) + Tangents[i + 1] * (h * (3 * s2 - 2 * s))) / h;
        }

        private void Segment(double parameter, out int index, out double local, out double width)
        {
            int segments = ControlPoints.Count - 1;
            double p = Math.Max(0, Math.Min(1, parameter)) * segments;
            index = Math.Min(segments - 1, (int)Math.Floor(p));
            local = p - index;
            width = 1.0 / segments;
        }

        public override Curve CreateTransformed(Transform transform) =>
            new HermiteSpline(ControlPoints.Select(transform.OfPoint).ToList(), Tangents.Select(transform.OfVector).ToList(), IsPeriodic);

        public override Curve Clone() => new HermiteSpline(ControlPoints, Tangents, IsPeriodic);

        public override Curve CreateReversed() =>
            new HermiteSpline(ControlPoints.Reverse().ToList(), Tangents.Reverse().Select(t => t.Negate()).ToList(), IsPeriodic);

        public override void MakeBound(double startParameter, double endParameter)
        {
        }

        public override void MakeUnbound()
        {
        }
    }

    public class HermiteSplineTangents
    {
        public XYZ StartTangent { get; set; }
        public XYZ EndTangent { get; set; }
    }

    /// <summary>A closed chain of curves.</summary>
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (Curve c in curves)
            {
                loop.Append(c);
            }

            return loop;
        }

        public void Append(Curve curve) => _curves.Add(curve);

        public int NumberOfCurves() => _curves.Count;

        public double GetExactLength() => _curves.Sum(c => c.Length);

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An edge of a solid: the segment between two vertices, shared by two faces.</summary>
    public class Edge : GeometryObject
    {
        private readonly Line _line;

        internal Edge(XYZ start, XYZ end)
        {
            _line = Line.CreateBound(start, end);
        }

        public double ApproximateLength => _line.Length;

        public Curve AsCurve() => _line.Clone();

        public Curve AsCurveFollowingFace(Face face) => _line.Clone();

        public XYZ Evaluate(double parameter) => _line.Evaluate(parameter, true);

        public IList<XYZ> Tessellate() => _line.Tessellate();

        public Reference Reference => OwnerId == ElementId.InvalidElementId ? null : new Reference(OwnerId, ElementReferenceType.REFERENCE_TYPE_LINEAR, this);
    }

    public class EdgeArray : IEnumerable<Edge>
    {
        private readonly List<Edge> _items;

        public EdgeArray(IEnumerable<Edge> edges)
        {
            _items = edges.ToList();
        }

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public Edge get_Item(int index) => _items[index];

        public IEnumerator<Edge> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class EdgeArrayArray : IEnumerable<EdgeArray>
    {
        private readonly List<EdgeArray> _items;

        public EdgeArrayArray(IEnumerable<EdgeArray> loops)
        {
            _items = loops.ToList();
        }

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public EdgeArray get_Item(int index) => _items[index];

        public IEnumerator<EdgeArray> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Face : GeometryObject
    {
        public double Area { get; protected set; }

        /// <summary>The reference to this face of its element; null for a face not read from an element.</summary>
        public Reference Reference => OwnerId == ElementId.InvalidElementId ? null : new Reference(OwnerId, ElementReferenceType.REFERENCE_TYPE_SURFACE, this);

        public virtual EdgeArrayArray EdgeLoops => new EdgeArrayArray(Enumerable.Empty<EdgeArray>());

        public abstract XYZ Evaluate(UV point);

        public abstract XYZ ComputeNormal(UV point);

        /// <summary>The closest point of the face to <paramref name="point"/>; null when it falls outside the face.</summary>
        public abstract IntersectionResult Project(XYZ point);

        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results);

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

    }

    /// <summary>
    /// A flat face: a point on it, its outward normal and, for a face of a solid, its outer boundary (counter-clockwise
    /// seen from outside). UV coordinates are distances along XVector and YVector from the origin.
    /// </summary>
    public class PlanarFace : Face
    {
        private readonly List<XYZ> _boundary;

        public PlanarFace(XYZ origin, XYZ normal, double area = 0)
        {
            Origin = origin;
            FaceNormal = normal.Normalize();
            Area = area;
            Plane plane = Plane.CreateByNormalAndOrigin(FaceNormal, origin);
            XVector = plane.XVec;
            YVector = plane.YVec;
        }

        /// <summary>The face bounded by the polygon <paramref name="boundary"/>, counter-clockwise around <paramref name="normal"/>.</summary>
        public PlanarFace(IList<XYZ> boundary, XYZ normal) : this(boundary[0], normal)
        {
            _boundary = boundary.ToList();
            XVector = (boundary[1] - boundary[0]).Normalize();
            YVector = FaceNormal.CrossProduct(XVector);
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < _boundary.Count; i++)
            {
                sum += _boundary[i].CrossProduct(_boundary[(i + 1) % _boundary.Count]);
            }

            Area = Math.Abs(sum.DotProduct(FaceNormal)) / 2;
        }

        public XYZ Origin { get; }
        public XYZ FaceNormal { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }

        /// <summary>The corners of the face's boundary; empty for a face given only by its plane.</summary>
        public IList<XYZ> Boundary => _boundary?.ToList() ?? new List<XYZ>();

        public override EdgeArrayArray EdgeLoops => _boundary == null
            ? base.EdgeLoops
            : new EdgeArrayArray(new[] { new EdgeArray(_boundary.Select((p, i) => new Edge(p, _boundary[(i + 1) % _boundary.Count]) { OwnerId = OwnerId })) });

        public IList<CurveLoop> GetEdgesAsCurveLoops() => _boundary == null
            ? new List<CurveLoop>()
            : new List<CurveLoop> { CurveLoop.Create(_boundary.Select((p, i) => (Curve)Line.CreateBound(p, _boundary[(i + 1) % _boundary.Count])).ToList()) };

        public override XYZ Evaluate(UV point) => Origin + XVector * point.U + YVector * point.V;

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        public UV ToUV(XYZ point)
        {
            XYZ v = point - Origin;
            return new UV(v.DotProduct(XVector), v.DotProduct(YVector));
        }

        /// <summary>True when the point of the face's plane lies inside its boundary (or on it).</summary>
        public bool ContainsPlanePoint(XYZ point)
        {
            if (_boundary == null)
            {
                return true;
            }

            for (int i = 0; i < _boundary.Count; i++)
            {
                XYZ a = _boundary[i], b = _boundary[(i + 1) % _boundary.Count];
                if ((b - a).CrossProduct(point - a).DotProduct(FaceNormal) < -1e-9)
                {
                    return false;
                }
            }

            return true;
        }

        public override IntersectionResult Project(XYZ point)
        {
            double distance = (point - Origin).DotProduct(FaceNormal);
            XYZ q = point - FaceNormal * distance;
            return ContainsPlanePoint(q) ? new IntersectionResult { XYZPoint = q, UVPoint = ToUV(q), Distance = Math.Abs(distance) } : null;
        }

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            if (curve is Line line)
            {
                double denominator = line.Direction.DotProduct(FaceNormal);
                if (Math.Abs(denominator) < 1e-12)
                {
                    return SetComparisonResult.Disjoint;
                }

                double t = (Origin - line.Origin).DotProduct(FaceNormal) / denominator;
                XYZ p = line.Evaluate(t, false);
                if (line.IsInside(t) && ContainsPlanePoint(p))
                {
                    results.Append(new IntersectionResult { XYZPoint = p, UVPoint = ToUV(p), Parameter = t });
                }
            }
            else
            {
                IList<XYZ> points = curve.Tessellate();
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    double d0 = (points[i] - Origin).DotProduct(FaceNormal), d1 = (points[i + 1] - Origin).DotProduct(FaceNormal);
                    if (d0 * d1 <= 0 && Math.Abs(d0 - d1) > 1e-12)
                    {
                        XYZ p = points[i] + (points[i + 1] - points[i]) * (d0 / (d0 - d1));
                        if (ContainsPlanePoint(p))
                        {
                            results.Append(new IntersectionResult { XYZPoint = p, UVPoint = ToUV(p), Parameter = curve.Project(p).Parameter });
                        }
                    }
                }
            }

            return results.IsEmpty ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        internal PlanarFace Transformed(Transform transform) => _boundary == null
            ? new PlanarFace(transform.OfPoint(Origin), transform.OfVector(FaceNormal), Area)
            : new PlanarFace(_boundary.Select(transform.OfPoint).ToList(), transform.OfVector(FaceNormal));
    }

    /// <summary>A face on a cylinder: its axis line and radius. UV: the angle around the axis and the distance along it.</summary>
    public class CylindricalFace : Face
    {
        public CylindricalFace(XYZ origin, XYZ axis, double radius)
        {
            Origin = origin;
            Axis = axis.Normalize();
            Radius = radius;
            Plane plane = Plane.CreateByNormalAndOrigin(Axis, origin);
            XDirection = plane.XVec;
            YDirection = plane.YVec;
        }

        public XYZ Origin { get; }
        public XYZ Axis { get; }
        public double Radius { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }

        /// <summary>The radius vectors, as Revit gives them: along X and along Y of the cylinder.</summary>
        public XYZ get_Radius(int index) => (index == 0 ? XDirection : YDirection) * Radius;

        public override XYZ Evaluate(UV point) => Origin + Axis * point.V + (XDirection * Math.Cos(point.U) + YDirection * Math.Sin(point.U)) * Radius;

        public override XYZ ComputeNormal(UV point) => XDirection * Math.Cos(point.U) + YDirection * Math.Sin(point.U);

        public override IntersectionResult Project(XYZ point)
        {
            XYZ v = point - Origin;
            double along = v.DotProduct(Axis);
            XYZ radial = v - Axis * along;
            if (radial.IsZeroLength())
            {
                radial = XDirection;
            }

            XYZ q = Origin + Axis * along + radial.Normalize() * Radius;
            double angle = Math.Atan2(radial.DotProduct(YDirection), radial.DotProduct(XDirection));
            return new IntersectionResult { XYZPoint = q, UVPoint = new UV(angle, along), Distance = q.DistanceTo(point) };
        }

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            if (curve is Line line)
            {
                XYZ d = line.Direction - Axis * line.Direction.DotProduct(Axis);
                XYZ w = line.Origin - Origin;
                w -= Axis * w.DotProduct(Axis);
                double a = d.DotProduct(d), b = 2 * d.DotProduct(w), c = w.DotProduct(w) - Radius * Radius;
                double disc = b * b - 4 * a * c;
                if (a > 1e-12 && disc >= 0)
                {
                    foreach (double t in new[] { (-b - Math.Sqrt(disc)) / (2 * a), (-b + Math.Sqrt(disc)) / (2 * a) }.Distinct())
                    {
                        if (line.IsInside(t))
                        {
                            XYZ p = line.Evaluate(t, false);
                            results.Append(new IntersectionResult { XYZPoint = p, Parameter = t, UVPoint = Project(p).UVPoint });
                        }
                    }
                }
            }

            return results.IsEmpty ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }
    }

    /// <summary>
    /// A ruled face between two curves: the point at (u, v) lies at v of the way from the first curve's point at u
    /// (normalized) to the second's.
    /// </summary>
    public class RuledFace : Face
    {
        private const int Samples = 32;

        public RuledFace(Curve first, Curve second)
        {
            First = first;
            Second = second;
        }

        public Curve First { get; }
        public Curve Second { get; }

        public Curve get_Curve(int index) => index == 0 ? First : Second;

        public override XYZ Evaluate(UV point)
        {
            XYZ a = First.Evaluate(point.U, true), b = Second.Evaluate(point.U, true);
            return a + (b - a) * point.V;
        }

        public override XYZ ComputeNormal(UV point)
        {
            const double h = 1e-4;
            XYZ du = Evaluate(new UV(Math.Min(1, point.U + h), point.V)) - Evaluate(new UV(Math.Max(0, point.U - h), point.V));
            XYZ dv = Evaluate(new UV(point.U, Math.Min(1, point.V + h))) - Evaluate(new UV(point.U, Math.Max(0, point.V - h)));
            return du.CrossProduct(dv).Normalize();
        }

        /// <summary>The closest sampled point of the face, refined on the grid around it.</summary>
        public override IntersectionResult Project(XYZ point)
        {
            UV best = new UV();
            double bestDistance = double.MaxValue;
            for (int i = 0; i <= Samples; i++)
            {
                for (int j = 0; j <= Samples; j++)
                {
                    var uv = new UV(i / (double)Samples, j / (double)Samples);
                    double d = Evaluate(uv).DistanceTo(point);
                    if (d < bestDistance)
                    {
                        bestDistance = d;
                        best = uv;
                    }
                }
            }

            XYZ q = Evaluate(best);
            return new IntersectionResult { XYZPoint = q, UVPoint = best, Distance = q.DistanceTo(point) };
        }

        /// <summary>Where the curve crosses the face, found on the face's triangles.</summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            IList<XYZ> path = curve is Line { IsBound: false } l
                ? new List<XYZ> { l.Origin - l.Direction * 1e5, l.Origin + l.Direction * 1e5 }
                : curve.Tessellate();
            for (int i = 0; i < Samples; i++)
            {
                XYZ a0 = First.Evaluate(i / (double)Samples, true), a1 = First.Evaluate((i + 1) / (double)Samples, true);
                XYZ b0 = Second.Evaluate(i / (double)Samples, true), b1 = Second.Evaluate((i + 1) / (double)Samples, true);
                foreach (XYZ[] tri in new[] { new[] { a0, a1, b1 }, new[] { a0, b1, b0 } })
                {
                    for (int k = 0; k + 1 < path.Count; k++)
                    {
                        XYZ hit = SegmentTriangle(path[k], path[k + 1], tri[0], tri[1], tri[2]);
                        if (hit != null && !results.Any(r => r.XYZPoint.IsAlmostEqualTo(hit, 1e-6)))
                        {
                            results.Append(new IntersectionResult { XYZPoint = hit });
                        }
                    }
                }
            }

            return results.IsEmpty ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        private static XYZ SegmentTriangle(XYZ p, XYZ q, XYZ a, XYZ b, XYZ c)
        {
            XYZ n = (b - a).CrossProduct(c - a);
            double dp = (p - a).DotProduct(n), dq = (q - a).DotProduct(n);
            if (dp * dq > 0 || Math.Abs(dp - dq) < 1e-15)
            {
                return null;
            }

            XYZ x = p + (q - p) * (dp / (dp - dq));
            bool Inside(XYZ s, XYZ t) => (t - s).CrossProduct(x - s).DotProduct(n) >= -1e-12;
            return Inside(a, b) && Inside(b, c) && Inside(c, a) ? x : null;
        }
    }

    public class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> _items;

        public FaceArray(IEnumerable<Face> faces)
        {
            _items = faces.ToList();
        }

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public Face get_Item(int index) => _items[index];

        public IEnumerator<Face> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Plane : GeometryObject
    {
        private Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize();
            Origin = origin;
            XVec = Math.Abs(Normal.Z) < 0.9
                ? XYZ.BasisZ.CrossProduct(Normal).Normalize()
                : (XYZ.BasisX - Normal * Normal.X).Normalize();
            YVec = Normal.CrossProduct(XVec);
        }

        private Plane(XYZ origin, XYZ xVec, XYZ yVec)
        {
            Origin = origin;
            XVec = xVec.Normalize();
            YVec = yVec.Normalize();
            Normal = XVec.CrossProduct(YVec).Normalize();
        }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => new Plane(normal, origin);

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY) => new Plane(origin, basisX, basisY);

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3) =>
            new Plane((point2 - point1).CrossProduct(point3 - point1), point1);

        public XYZ Normal { get; }
        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }

        /// <summary>The point's UV coordinates on the plane and its signed distance from it.</summary>
        public void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ v = point - Origin;
            uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
            distance = v.DotProduct(Normal);
        }
    }

    /// <summary>
    /// A solid given by its flat boundary faces, as boxes and extrusions of a polygon are. Intersection with another
    /// solid is computed for convex solids, by clipping.
    /// </summary>
    public partial class Solid : GeometryObject
    {
        private readonly List<PlanarFace> _faces;

        public Solid(IEnumerable<PlanarFace> faces)
        {
            _faces = faces.ToList();
        }

        /// <summary>The prism swept by the polygon <paramref name="profile"/> along <paramref name="direction"/>.</summary>
        public static Solid CreateExtrusion(IList<XYZ> profile, XYZ direction, double distance, Element owner = null)
        {
            XYZ d = direction.Normalize();
            List<XYZ> bottom = profile.ToList();
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < bottom.Count; i++)
            {
                sum += bottom[i].CrossProduct(bottom[(i + 1) % bottom.Count]);
            }

            if (sum.DotProduct(d) < 0)
            {
                bottom.Reverse();
            }

            List<XYZ> top = bottom.Select(p => p + d * distance).ToList();
            var faces = new List<PlanarFace>
            {
                new PlanarFace(bottom.AsEnumerable().Reverse().ToList(), d.Negate()),
                new PlanarFace(top, d)
            };
            for (int i = 0; i < bottom.Count; i++)
            {
                XYZ a = bottom[i], b = bottom[(i + 1) % bottom.Count];
                XYZ outward = (b - a).CrossProduct(d).Normalize();
                faces.Add(new PlanarFace(new List<XYZ> { a, b, b + d * distance, a + d * distance }, outward));
            }

            var solid = new Solid(faces);
            if (owner != null)
            {
                solid.SetOwner(owner.Id);
            }

            return solid;
        }

        /// <summary>The box between two opposite corners, square to the model axes.</summary>
        public static Solid CreateBox(XYZ min, XYZ max)
        {
            var profile = new List<XYZ> { min, new XYZ(max.X, min.Y, min.Z), new XYZ(max.X, max.Y, min.Z), new XYZ(min.X, max.Y, min.Z) };
            return CreateExtrusion(profile, XYZ.BasisZ, max.Z - min.Z);
        }

        public FaceArray Faces => new FaceArray(_faces);

        public EdgeArray Edges
        {
            get
            {
                var edges = new List<Edge>();
                var seen = new List<(XYZ, XYZ)>();
                foreach (PlanarFace face in _faces)
                {
                    IList<XYZ> b = face.Boundary;
                    for (int i = 0; i < b.Count; i++)
                    {
                        XYZ p = b[i], q = b[(i + 1) % b.Count];
                        if (!seen.Any(s => s.Item1.IsAlmostEqualTo(q, 1e-9) && s.Item2.IsAlmostEqualTo(p, 1e-9) || s.Item1.IsAlmostEqualTo(p, 1e-9) && s.Item2.IsAlmostEqualTo(q, 1e-9)))
                        {
                            seen.Add((p, q));
                            edges.Add(new Edge(p, q) { OwnerId = OwnerId });
                        }
                    }
                }

                return new EdgeArray(edges);
            }
        }

        public double SurfaceArea => _faces.Sum(f => f.Area);

        /// <summary>The volume, by the divergence theorem over the flat faces.</summary>
        public double Volume => Math.Abs(_faces.Sum(f => f.Area * f.Origin.DotProduct(f.FaceNormal)) / 3);

        /// <summary>The corners of the solid.</summary>
        public IList<XYZ> Vertices
        {
            get
            {
                var points = new List<XYZ>();
                foreach (XYZ p in _faces.SelectMany(f => f.Boundary))
                {
                    if (!points.Any(q => q.IsAlmostEqualTo(p, 1e-9)))
                    {
                        points.Add(p);
                    }
                }

                return points;
            }
        }

        /// <summary>The centre of mass, of the solid's tetrahedra from its first corner.</summary>
        public XYZ ComputeCentroid()
        {
            IList<XYZ> vertices = Vertices;
            if (vertices.Count == 0)
            {
                return XYZ.Zero;
            }

            XYZ apex = vertices[0];
            XYZ weighted = XYZ.Zero;
            double total = 0;
            foreach (PlanarFace face in _faces)
            {
                IList<XYZ> b = face.Boundary;
                for (int i = 1; i + 1 < b.Count; i++)
                {
                    double volume = (b[0] - apex).DotProduct((b[i] - apex).CrossProduct(b[i + 1] - apex)) / 6;
                    weighted += (apex + b[0] + b[i] + b[i + 1]) / 4 * volume;
                    total += volume;
                }
            }

            return Math.Abs(total) < 1e-12 ? vertices.Aggregate(XYZ.Zero, (s, p) => s + p) / vertices.Count : weighted / total;
        }

        public BoundingBoxXYZ GetBoundingBox()
        {
            IList<XYZ> v = Vertices;
            if (v.Count == 0)
            {
                return null;
            }

            return new BoundingBoxXYZ
            {
                Min = new XYZ(v.Min(p => p.X), v.Min(p => p.Y), v.Min(p => p.Z)),
                Max = new XYZ(v.Max(p => p.X), v.Max(p => p.Y), v.Max(p => p.Z))
            };
        }

        /// <summary>True when the point is inside the convex solid or on its boundary.</summary>
        public bool Contains(XYZ point, double tolerance = 1e-9) => _faces.All(f => (point - f.Origin).DotProduct(f.FaceNormal) <= tolerance);

        public Solid Transformed(Transform transform)
        {
            var solid = new Solid(_faces.Select(f => f.Transformed(transform)));
            solid.SetOwner(OwnerId);
            return solid;
        }

        /// <summary>The part of this convex solid inside the convex solid <paramref name="other"/>: empty when they are apart.</summary>
        public Solid Intersect(Solid other)
        {
            Solid result = other._faces.Aggregate(this, (s, cutter) => s.Clip(cutter.Origin, cutter.FaceNormal));
            result.SetOwner(OwnerId);
            return result;
        }

        /// <summary>
        /// This solid less <paramref name="other"/>, as convex pieces: for each face of the other, the part of what is
        /// left that lies outside that face. The pieces' faces make up the solid, so its volume is the sum of theirs.
        /// </summary>
        public Solid Difference(Solid other)
        {
            var faces = new List<PlanarFace>();
            Solid rest = this;
            foreach (PlanarFace cutter in other._faces)
            {
                faces.AddRange(rest.Clip(cutter.Origin, cutter.FaceNormal.Negate())._faces);
                rest = rest.Clip(cutter.Origin, cutter.FaceNormal);
            }

            var result = new Solid(faces);
            result.SetOwner(OwnerId);
            return result;
        }

        /// <summary>This solid and the part of <paramref name="other"/> outside it, as convex pieces.</summary>
        public Solid Union(Solid other)
        {
            var result = new Solid(_faces.Concat(other.Difference(this)._faces));
            result.SetOwner(OwnerId);
            return result;
        }

        /// <summary>The part of the solid behind the plane through <paramref name="origin"/> facing <paramref name="normal"/>.</summary>
        private Solid Clip(XYZ origin, XYZ normal)
        {
            var newPolygons = new List<List<XYZ>>();
            var newNormals = new List<XYZ>();
            var cutPoints = new List<XYZ>();
            foreach (PlanarFace face in _faces)
            {
                List<XYZ> clipped = ClipPolygon(face.Boundary.ToList(), origin, normal, cutPoints);
                if (clipped.Count >= 3)
                {
                    newPolygons.Add(clipped);
                    newNormals.Add(face.FaceNormal);
                }
            }

            List<XYZ> cap = OrderAround(cutPoints, normal);
            if (cap.Count >= 3 && newPolygons.Count > 0)
            {
                newPolygons.Add(cap);
                newNormals.Add(normal);
            }

            return new Solid(newPolygons.Select((p, i) => new PlanarFace(p, newNormals[i])));
        }

        internal void SetOwner(ElementId ownerId)
        {
            OwnerId = ownerId;
            foreach (PlanarFace face in _faces)
            {
                face.OwnerId = ownerId;
            }
        }

        private static List<XYZ> ClipPolygon(List<XYZ> polygon, XYZ origin, XYZ normal, List<XYZ> cutPoints)
        {
            var result = new List<XYZ>();
            for (int i = 0; i < polygon.Count; i++)
            {
                XYZ a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                double da = (a - origin).DotProduct(normal), db = (b - origin).DotProduct(normal);
                if (da <= 1e-9)
                {
                    result.Add(a);
                    if (Math.Abs(da) <= 1e-9)
                    {
                        cutPoints.Add(a);
                    }
                }

                if (da < -1e-9 && db > 1e-9 || da > 1e-9 && db < -1e-9)
                {
                    XYZ p = a + (b - a) * (da / (da - db));
                    result.Add(p);
                    cutPoints.Add(p);
                }
            }

            return Dedupe(result);
        }

        private static List<XYZ> OrderAround(List<XYZ> points, XYZ normal)
        {
            List<XYZ> unique = Dedupe(points, false);
            if (unique.Count < 3)
            {
                return unique;
            }

            XYZ centre = unique.Aggregate(XYZ.Zero, (s, p) => s + p) / unique.Count;
            Plane plane = Plane.CreateByNormalAndOrigin(normal, centre);
            return unique.OrderBy(p => Math.Atan2((p - centre).DotProduct(plane.YVec), (p - centre).DotProduct(plane.XVec))).ToList();
        }

        private static List<XYZ> Dedupe(List<XYZ> points, bool consecutive = true)
        {
            var result = new List<XYZ>();
            foreach (XYZ p in points)
            {
                if (consecutive ? result.Count == 0 || !result[result.Count - 1].IsAlmostEqualTo(p, 1e-9) : !result.Any(q => q.IsAlmostEqualTo(p, 1e-9)))
                {
                    result.Add(p);
                }
            }

            if (consecutive && result.Count > 1 && result[0].IsAlmostEqualTo(result[result.Count - 1], 1e-9))
            {
                result.RemoveAt(result.Count - 1);
            }

            return result;
        }
    }

    public enum BooleanOperationsType
    {
        Union = 0,
        Difference = 1,
        Intersect = 2
    }

    public static class BooleanOperationsUtils
    {
        /// <summary>Intersection, difference or union of two solids made of convex pieces (the second one convex).</summary>
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType type) =>
            type == BooleanOperationsType.Intersect ? solid0.Intersect(solid1)
            : type == BooleanOperationsType.Difference ? solid0.Difference(solid1)
            : solid0.Union(solid1);
    }

    public static class SolidUtils
    {
        public static Solid CreateTransformed(Solid solid, Transform transform) => solid.Transformed(transform);

        public static Solid Clone(Solid solid) => solid.Transformed(Transform.Identity);
    }

    public static class GeometryCreationUtilities
    {
        /// <summary>The extrusion of the first (outer) loop of flat straight curves.</summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDirection, double extrusionDistance) =>
            Solid.CreateExtrusion(profileLoops[0].Select(c => c.GetEndPoint(0)).ToList(), extrusionDirection, extrusionDistance);
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        public Transform Transform { get; set; } = Transform.Identity;
        public bool Enabled { get; set; } = true;
    }

    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public Outline(Outline other) : this(other.MinimumPoint, other.MaximumPoint)
        {
        }

        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }
        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        public void AddPoint(XYZ point)
        {
            MinimumPoint = new XYZ(Math.Min(MinimumPoint.X, point.X), Math.Min(MinimumPoint.Y, point.Y), Math.Min(MinimumPoint.Z, point.Z));
            MaximumPoint = new XYZ(Math.Max(MaximumPoint.X, point.X), Math.Max(MaximumPoint.Y, point.Y), Math.Max(MaximumPoint.Z, point.Z));
        }

        public bool Contains(XYZ point, double tolerance) =>
            point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance &&
            point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance &&
            point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;

        /// <summary>True when <paramref name="other"/> lies inside this outline, its faces allowed out by <paramref name="tolerance"/>.</summary>
        public bool ContainsOtherOutline(Outline other, double tolerance) =>
            Contains(other.MinimumPoint, tolerance) && Contains(other.MaximumPoint, tolerance);

        public bool Intersects(Outline other, double tolerance) =>
            MinimumPoint.X <= other.MaximumPoint.X + tolerance && other.MinimumPoint.X <= MaximumPoint.X + tolerance &&
            MinimumPoint.Y <= other.MaximumPoint.Y + tolerance && other.MinimumPoint.Y <= MaximumPoint.Y + tolerance &&
            MinimumPoint.Z <= other.MaximumPoint.Z + tolerance && other.MinimumPoint.Z <= MaximumPoint.Z + tolerance;

        public double GetDiagonalLength() => MinimumPoint.DistanceTo(MaximumPoint);
    }

    public enum ViewDetailLevel
    {
        Undefined = 0,
        Coarse = 1,
        Medium = 2,
        Fine = 3
    }

    /// <summary>What to read of an element's geometry.</summary>
    public class Options
    {
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
        public View View { get; set; }
    }

    /// <summary>The geometry objects of an element.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        public GeometryElement(IEnumerable<GeometryObject> objects)
        {
            _objects = objects.ToList();
        }

        public GeometryElement GetTransformed(Transform transform) =>
            new GeometryElement(_objects.Select(o => o is Solid s ? s.Transformed(transform) : o is Curve c ? c.CreateTransformed(transform) : o));

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The geometry of a family symbol placed by a transform.</summary>
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement _symbolGeometry;

        public GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            _symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }

        public GeometryElement GetSymbolGeometry() => _symbolGeometry;

        public GeometryElement GetInstanceGeometry() => _symbolGeometry.GetTransformed(Transform);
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

        private XYZ _point;

        public XYZ Point
        {
            get => _point;
            set
            {
                _point = value;
                PointSet?.Invoke(value);
            }
        }

        public double Rotation { get; set; }

        /// <summary>What a new point does to the element that this location belongs to.</summary>
        internal Action<XYZ> PointSet { get; set; }
    }

    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve)
        {
            Curve = curve;
        }

        private Curve _curve;

        public Curve Curve
        {
            get => _curve;
            set
            {
                _curve = value;
                CurveSet?.Invoke(value);
            }
        }

        /// <summary>What a new curve does to the element that this location belongs to.</summary>
        internal Action<Curve> CurveSet { get; set; }
    }
}

namespace Autodesk.Revit.DB
{
    public enum SolidCurveIntersectionMode
    {
        CurveSegmentsInside = 0,
        CurveSegmentsOutside = 1
    }

    public class SolidCurveIntersectionOptions
    {
        public SolidCurveIntersectionMode ResultType { get; set; } = SolidCurveIntersectionMode.CurveSegmentsInside;
    }

    /// <summary>The pieces of a curve inside (or outside) a solid.</summary>
    public class SolidCurveIntersection : IEnumerable<Curve>
    {
        private readonly List<Curve> _segments;

        internal SolidCurveIntersection(IEnumerable<Curve> segments)
        {
            _segments = segments.ToList();
        }

        public int SegmentCount => _segments.Count;

        public Curve GetCurveSegment(int index) => _segments[index];

        public IEnumerator<Curve> GetEnumerator() => _segments.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Solid
    {
        /// <summary>
        /// The parts of a line inside this convex solid (or, with CurveSegmentsOutside, outside it); a curve that is not a
        /// line is followed by its tessellation.
        /// </summary>
        public SolidCurveIntersection IntersectWithCurve(Curve curve, SolidCurveIntersectionOptions options)
        {
            IList<XYZ> points = curve is Line { IsBound: false } unbound
                ? new List<XYZ> { unbound.Origin - unbound.Direction * 1e5, unbound.Origin + unbound.Direction * 1e5 }
                : curve.Tessellate();
            var inside = new List<Curve>();
            var outside = new List<Curve>();
            for (int i = 0; i + 1 < points.Count; i++)
            {
                XYZ a = points[i], b = points[i + 1];
                double t0 = 0, t1 = 1;
                bool hit = true;
                foreach (PlanarFace f in Faces.OfType<PlanarFace>())
                {
                    double da = (a - f.Origin).DotProduct(f.FaceNormal), db = (b - f.Origin).DotProduct(f.FaceNormal);
                    if (da > 0 && db > 0)
                    {
                        hit = false;
                        break;
                    }

                    if (da > 0 || db > 0)
                    {
                        double t = da / (da - db);
                        if (da > 0)
                        {
                            t0 = Math.Max(t0, t);
                        }
                        else
                        {
                            t1 = Math.Min(t1, t);
                        }
                    }
                }

                XYZ At(double t) => a + (b - a) * t;
                if (hit && t1 - t0 > 1e-9)
                {
                    inside.Add(Line.CreateBound(At(t0), At(t1)));
                    if (t0 > 1e-9) outside.Add(Line.CreateBound(a, At(t0)));
                    if (t1 < 1 - 1e-9) outside.Add(Line.CreateBound(At(t1), b));
                }
                else
                {
                    outside.Add(Line.CreateBound(a, b));
                }
            }

            return new SolidCurveIntersection(options?.ResultType == SolidCurveIntersectionMode.CurveSegmentsOutside ? outside : inside);
        }
    }
}
