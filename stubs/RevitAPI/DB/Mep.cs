// Stand-in for the Revit API (Autodesk.Revit.DB): MEP curves and their connectors.
namespace Autodesk.Revit.DB
{
    public enum Domain
    {
        DomainUndefined = 0,
        DomainHvac = 1,
        DomainElectrical = 2,
        DomainPiping = 3,
        DomainCableTrayConduit = 4
    }

    public enum ConnectorType
    {
        Invalid = 0,
        End = 1,
        Curve = 2,
        Physical = 3,
        Logical = 4
    }

    /// <summary>
    /// A connection point of an MEP element: its coordinate system has the origin at the point and BasisZ pointing out
    /// of the element; for a rectangular profile the width runs along BasisX and the height along BasisY.
    /// </summary>
    public class Connector
    {
        private readonly HashSet<Connector> _connected = new HashSet<Connector>();

        public Connector(Element owner, int id, Transform coordinateSystem, ConnectorProfileType shape, double width, double height, Domain domain)
        {
            Owner = owner;
            Id = id;
            CoordinateSystem = coordinateSystem;
            Shape = shape;
            Width = width;
            Height = height;
            Radius = shape == ConnectorProfileType.Round ? width / 2 : 0;
            Domain = domain;
        }

        public Element Owner { get; }
        public int Id { get; }
        public Transform CoordinateSystem { get; set; }
        public XYZ Origin => CoordinateSystem.Origin;
        public ConnectorProfileType Shape { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Radius { get; set; }
        public Domain Domain { get; }
        public ConnectorType ConnectorType { get; set; } = ConnectorType.End;
        public bool IsConnected => _connected.Count > 0;

        /// <summary>The connectors joined to this one.</summary>
        public ConnectorSet AllRefs => new ConnectorSet(_connected);

        public ConnectorManager ConnectorManager => (Owner as MEPCurve)?.ConnectorManager ?? (Owner as FamilyInstance)?.MEPModel?.ConnectorManager;

        public bool IsConnectedTo(Connector other) => _connected.Contains(other);

        /// <summary>Whether the connector is its family's primary one (the first, id 0 or 1) or its secondary one.</summary>
        public bool IsPrimary { get; set; }

        public bool IsSecondary { get; set; }

        /// <summary>The family connector's information: null for a connector of a duct, pipe or other curve.</summary>
        public MEPConnectorInfo GetMEPConnectorInfo() => Owner is FamilyInstance ? new MEPConnectorInfo(IsPrimary, IsSecondary) : null;

        public void ConnectTo(Connector other)
        {
            _connected.Add(other);
            other._connected.Add(this);
        }

        public void DisconnectFrom(Connector other)
        {
            _connected.Remove(other);
            other._connected.Remove(this);
        }
    }

    public class ConnectorSet : IEnumerable<Connector>
    {
        private readonly List<Connector> _items;

        public ConnectorSet()
        {
            _items = new List<Connector>();
        }

        public ConnectorSet(IEnumerable<Connector> connectors)
        {
            _items = connectors.ToList();
        }

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;

        public void Insert(Connector connector) => _items.Add(connector);

        internal void Clear() => _items.Clear();

        public IEnumerator<Connector> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConnectorManager
    {
        public ConnectorManager(Element owner)
        {
            Owner = owner;
        }

        public Element Owner { get; }
        public ConnectorSet Connectors { get; } = new ConnectorSet();

        /// <summary>The connectors of the owner that are not joined to another element.</summary>
        public ConnectorSet UnusedConnectors => new ConnectorSet(Connectors.Where(c => !c.IsConnected));

        public Connector Lookup(int index) => Connectors.FirstOrDefault(c => c.Id == index);
    }

    /// <summary>The MEP part of a family instance (fitting, accessory, equipment): its connectors.</summary>
    public class MEPModel
    {
        public MEPModel(Element owner)
        {
            ConnectorManager = new ConnectorManager(owner);
        }

        public ConnectorManager ConnectorManager { get; }
    }

    /// <summary>
    /// A straight duct, pipe, cable tray or conduit along its location line, with a connector at each end (id 0 at the
    /// start, id 1 at the end). Round profiles keep the diameter as width and height.
    /// </summary>
    public abstract class MEPCurve : Element
    {
        protected MEPCurve(Document document, BuiltInCategory category, Domain domain, Line line, ConnectorProfileType shape, double width, double height, XYZ heightDirection = null)
            : base(document, document.Settings.Categories.get_Item(category), category.ToString().Replace("OST_", string.Empty))
        {
            Domain = domain;
            Shape = shape;
            ConnectorManager = new ConnectorManager(this);
            Location = new LocationCurve(line);
            HeightDirection = heightDirection;
            SetSize(width, height);
            // The section as the size readers take it: height (or outer diameter), width (or inner diameter) and wall
            // thickness (none: the stand-in's curves are sized by their outside).
            foreach ((BuiltInParameter parameter, Func<object> value) in new (BuiltInParameter, Func<object>)[]
            {
                (BuiltInParameter.MEP_SECTION_HEIGHT_OR_OUTER_DIAMETER, () => Height),
                (BuiltInParameter.MEP_SECTION_WIDTH_OR_INNER_DIAMETER, () => Width),
                (BuiltInParameter.MEP_SECTION_WALL_THICKNESS, () => 0.0)
            })
            {
                Parameter section = AddParameter(parameter.ToString(), StorageType.Double, parameter);
                section.IsReadOnly = true;
                section.Computed = value;
            }

            if (CanBeInsulated)
            {
                foreach (BuiltInParameter parameter in new[] { BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS, BuiltInParameter.RBS_CALCULATED_INSULATION_THICKNESS })
                {
                    Parameter thickness = AddParameter("Insulation Thickness", StorageType.Double, parameter);
                    thickness.IsReadOnly = true;
                    thickness.Computed = () => InsulationThickness;
                }
            }
        }

        /// <summary>Whether insulation can cover the element (ducts and pipes), which then reports its thickness.</summary>
        protected virtual bool CanBeInsulated => false;

        /// <summary>The thickness of the insulation that covers the element; 0 when none does.</summary>
        private double InsulationThickness =>
            Document.Elements.OfType<InsulationLiningBase>()
                .Where(i => i.HostElementId == Id && i.Category != null &&
                            (i.Category.BuiltInCategory == BuiltInCategory.OST_DuctInsulations || i.Category.BuiltInCategory == BuiltInCategory.OST_PipeInsulations))
                .Select(i => i.Thickness)
                .DefaultIfEmpty(0)
                .Max();

        public Domain Domain { get; }
        public ConnectorProfileType Shape { get; }
        public ConnectorManager ConnectorManager { get; }

        /// <summary>The direction of the profile's height; by default the one closest to the model's up.</summary>
        public XYZ HeightDirection { get; private set; }

        public virtual double Width { get; private set; }
        public virtual double Height { get; private set; }
        public virtual double Diameter => Shape == ConnectorProfileType.Round ? Width : 0;

        public Line Line => (Line)((LocationCurve)Location).Curve;

        /// <summary>The location line; a new curve set on it moves the end connectors with it, as in the host.</summary>
        public override Location Location
        {
            get => base.Location;
            set
            {
                base.Location = value;
                if (value is LocationCurve curve)
                {
                    curve.CurveSet = c => SetSize(Width, Height);
                }
            }
        }

        /// <summary>Sets the profile size and rebuilds the end connectors and the size parameters.</summary>
        public void SetSize(double width, double height)
        {
            Width = width;
            Height = Shape == ConnectorProfileType.Round ? width : height;
            Line line = Line;
            XYZ d = line.Direction;
            XYZ up = HeightDirection ?? XYZ.BasisZ;
            up = (up - d * up.DotProduct(d));
            if (up.IsZeroLength())
            {
                up = XYZ.BasisY - d * XYZ.BasisY.DotProduct(d);
            }

            HeightDirection = up.Normalize();
            // Connections of the old end connectors carry over to the new ones of the same id.
            var old = ConnectorManager.Connectors.ToList();
            ConnectorManager.Connectors.Clear();
            ConnectorManager.Connectors.Insert(new Connector(this, 0, Frame(line.GetEndPoint(0), d.Negate(), HeightDirection), Shape, Width, Height, Domain));
            ConnectorManager.Connectors.Insert(new Connector(this, 1, Frame(line.GetEndPoint(1), d, HeightDirection), Shape, Width, Height, Domain));
            foreach (Connector o in old)
            {
                Connector n = ConnectorManager.Lookup(o.Id);
                foreach (Connector other in o.AllRefs.ToList())
                {
                    o.DisconnectFrom(other);
                    n?.ConnectTo(other);
                }
            }

            WriteSizeParameters();
        }

        /// <summary>
        /// The body: the profile (width across, height along <see cref="HeightDirection"/>; a round profile as its
        /// enclosing square) swept along the line.
        /// </summary>
        protected override IEnumerable<GeometryObject> BuildGeometry()
        {
            Line line = Line;
            XYZ d = line.Direction, up = HeightDirection, across = up.CrossProduct(d).Normalize();
            XYZ p0 = line.GetEndPoint(0);
            double w = Width / 2, h = Height / 2;
            var profile = new List<XYZ>
            {
                p0 - across * w - up * h, p0 + across * w - up * h, p0 + across * w + up * h, p0 - across * w + up * h
            };
            yield return Solid.CreateExtrusion(profile, d, line.Length);
        }

        /// <summary>Writes the built-in size parameters of the element's kind.</summary>
        protected abstract void WriteSizeParameters();

        protected void SetDouble(string name, BuiltInParameter parameter, double value) => AddParameter(name, StorageType.Double, parameter).Set(value);

        /// <summary>
        /// An end connector's coordinate system: Z out of the curve, X along the profile's height (<paramref name="up"/>)
        /// and Y along its width, right-handed. The width lies along Y as the callers read it: a duct's or tray's width
        /// parameter is the size they lay along the connector's Y axis, its height the size along X.
        /// </summary>
        private static Transform Frame(XYZ origin, XYZ outward, XYZ up)
        {
            Transform t = Transform.Identity;
            t.Origin = origin;
            t.BasisZ = outward;
            t.BasisX = up;
            t.BasisY = outward.CrossProduct(up);
            return t;
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve
    {
        public Duct(Document document, Line line, ConnectorProfileType shape, double width, double height, XYZ heightDirection = null)
            : base(document, BuiltInCategory.OST_DuctCurves, Domain.DomainHvac, line, shape, width, height, heightDirection)
        {
        }

        protected override bool CanBeInsulated => true;

        protected override void WriteSizeParameters()
        {
            if (Shape == ConnectorProfileType.Round)
            {
                SetDouble("Diameter", BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, Width);
                return;
            }

            SetDouble("Width", BuiltInParameter.RBS_CURVE_WIDTH_PARAM, Width);
            SetDouble("Height", BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, Height);
        }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType
    {
        UndefinedSystemType = 0,
        Undefined = UndefinedSystemType,
        SupplyHydronic = 7,
        ReturnHydronic = 8,
        Sanitary = 16,
        Vent = 17,
        Storm = 18,
        DomesticHotWater = 19,
        DomesticColdWater = 20,
        Recirculation = 21,
        OtherPipe = 22,
        FireProtectWet = 23,
        FireProtectDry = 24,
        FireProtectPreaction = 25,
        FireProtectOther = 26,
        Fitting = 27,
        Global = 28
    }

    public class Pipe : MEPCurve
    {
        public Pipe(Document document, Line line, double diameter, double outerDiameter = 0)
            : base(document, BuiltInCategory.OST_PipeCurves, Domain.DomainPiping, line, ConnectorProfileType.Round, diameter, diameter)
        {
            if (outerDiameter > 0)
            {
                SetDouble("Outside Diameter", BuiltInParameter.RBS_PIPE_OUTER_DIAMETER, outerDiameter);
            }
        }

        protected override bool CanBeInsulated => true;

        protected override void WriteSizeParameters()
        {
            SetDouble("Diameter", BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, Width);
            Parameter outer = get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
            if (outer == null || outer.AsDouble() < Width)
            {
                SetDouble("Outside Diameter", BuiltInParameter.RBS_PIPE_OUTER_DIAMETER, Width);
            }
        }
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    public class CableTray : MEPCurve
    {
        public CableTray(Document document, Line line, double width, double height, XYZ heightDirection = null)
            : base(document, BuiltInCategory.OST_CableTray, Domain.DomainCableTrayConduit, line, ConnectorProfileType.Rectangular, width, height, heightDirection)
        {
        }

        /// <summary>The tray's "up": the direction its bottom faces away from.</summary>
        public XYZ CurveNormal => HeightDirection;

        protected override void WriteSizeParameters()
        {
            SetDouble("Width", BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM, Width);
            SetDouble("Height", BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM, Height);
        }
    }

    public class Conduit : MEPCurve
    {
        public Conduit(Document document, Line line, double diameter)
            : base(document, BuiltInCategory.OST_Conduit, Domain.DomainCableTrayConduit, line, ConnectorProfileType.Round, diameter, diameter)
        {
        }

        protected override void WriteSizeParameters()
        {
            SetDouble("Diameter(Trade Size)", BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM, Width);
        }
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A fabrication part (duct, pipe or hanger of a fabrication service): an element of a category whose geometry is
    /// the meshes it is given, with connectors.
    /// </summary>
    public class FabricationPart : Element
    {
        public FabricationPart(Document document, BuiltInCategory category, IEnumerable<Mesh> meshes)
            : base(document, document.Settings.Categories.get_Item(category), category.ToString().Replace("OST_", string.Empty))
        {
            ConnectorManager = new ConnectorManager(this);
            foreach (Mesh mesh in meshes) Geometry.Add(mesh);
        }

        public ConnectorManager ConnectorManager { get; }
    }

    /// <summary>A triangulated surface given by its vertices, three per triangle.</summary>
    public class Mesh : GeometryObject
    {
        public Mesh(IList<XYZ> vertices) => Vertices = vertices;

        public IList<XYZ> Vertices { get; }
        public int NumTriangles => Vertices.Count / 3;
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>What a family connector is to its family.</summary>
    public class MEPConnectorInfo
    {
        public MEPConnectorInfo(bool isPrimary, bool isSecondary)
        {
            IsPrimary = isPrimary;
            IsSecondary = isSecondary;
        }

        public bool IsPrimary { get; }
        public bool IsSecondary { get; }
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>Breaking an MEP curve in two at a point (MechanicalUtils/PlumbingUtils.BreakCurve).</summary>
    internal static class MepCurveBreaker
    {
        /// <summary>
        /// The curve keeps its part from its start to <paramref name="point"/>; a new curve of the same kind and size
        /// takes the rest, with the connections of the old end. Returns the new curve's id.
        /// </summary>
        internal static ElementId Break(Document document, ElementId curveId, XYZ point, Func<MEPCurve, Line, MEPCurve> makeLike)
        {
            if (!(document.GetElement(curveId) is MEPCurve curve))
            {
                throw new Exceptions.ArgumentException("The element is not an MEP curve.");
            }

            Line line = curve.Line;
            XYZ onLine = line.Project(point)?.XYZPoint ?? point;
            Connector end = curve.ConnectorManager.Lookup(1);
            var endRefs = end.AllRefs.ToList();
            endRefs.ForEach(end.DisconnectFrom);
            curve.Location = new LocationCurve(Line.CreateBound(line.GetEndPoint(0), onLine));
            curve.SetSize(curve.Width, curve.Height);
            MEPCurve part = makeLike(curve, Line.CreateBound(onLine, line.GetEndPoint(1)));
            part.LevelId = curve.LevelId;
            endRefs.ForEach(part.ConnectorManager.Lookup(1).ConnectTo);
            return part.Id;
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public static class MechanicalUtils
    {
        public static ElementId BreakCurve(Document document, ElementId ductId, XYZ point) =>
            MepCurveBreaker.Break(document, ductId, point, (c, l) => new Duct(document, l, c.Shape, c.Width, c.Height, c.HeightDirection));
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public static class PlumbingUtils
    {
        public static ElementId BreakCurve(Document document, ElementId pipeId, XYZ point) =>
            MepCurveBreaker.Break(document, pipeId, point, (c, l) => new Pipe(document, l, c.Width));
    }
}
