// Stand-in for the Revit API (Autodesk.Revit.DB): instances, family types and walls.
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public ElementType(Document document, Category category, string name) : base(document, category, name)
        {
        }

        /// <summary>
        /// A new type of the same kind and category named <paramref name="name"/>, with a copy of this type's parameters
        /// and geometry.
        /// </summary>
        /// <exception cref="Exceptions.ArgumentException">A type of that kind is named so already.</exception>
        public ElementType Duplicate(string name)
        {
            if (string.IsNullOrEmpty(name) || Document.Elements.OfType<ElementType>().Any(t => t.GetType() == GetType() && t.Category == Category && t.Name == name))
            {
                throw new Exceptions.ArgumentException($"The name \"{name}\" is empty or taken by another type.");
            }

            ElementType copy = NewOfSameKind(name);
            copy.CopyParametersFrom(this);
            foreach (GeometryObject geometryObject in Geometry)
            {
                copy.Geometry.Add(geometryObject);
            }

            return copy;
        }

        /// <summary>An empty type of this kind, in this document and category; the kinds the stand-in copies override it.</summary>
        protected virtual ElementType NewOfSameKind(string name) => new ElementType(Document, Category, name);
    }

    public enum FamilyPlacementType
    {
        Invalid = -1,
        OneLevelBased = 0,
        OneLevelBasedHosted = 1,
        TwoLevelsBased = 2,
        ViewBased = 3,
        WorkPlaneBased = 4,
        CurveBased = 5,
        CurveBasedDetail = 6,
        CurveDrivenStructural = 7,
        Adaptive = 8
    }

    public class Family : Element
    {
        public Family(Document document, Category category, string name) : base(document, category, name)
        {
        }

        public Category FamilyCategory => Category;
        public FamilyPlacementType FamilyPlacementType { get; set; } = FamilyPlacementType.OneLevelBased;
        public bool IsInPlace { get; set; }

        /// <summary>
        /// The names of the instance parameters that size every instance's geometry, a box of width (along the instance's
        /// X), height (along its Y) and depth (behind its face, along -Z) centred on its origin; null when the family's
        /// geometry is its types' own (the stand-in's family files, FamilyLoading).
        /// </summary>
        public string[] BoxParameters { get; set; }

        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));

        private readonly List<Tuple<Definition, object>> _instanceParameters = new List<Tuple<Definition, object>>();

        /// <summary>
        /// The stand-in's way to define an instance parameter of the family (Revit defines it in the family document):
        /// every instance placed afterwards carries it, starting at <paramref name="defaultValue"/>.
        /// </summary>
        public Definition AddInstanceParameter(string name, StorageType storageType, object defaultValue = null, BuiltInParameter builtIn = BuiltInParameter.INVALID)
        {
            Tuple<Definition, object> existing = _instanceParameters.FirstOrDefault(p => p.Item1.Name == name);
            if (existing != null)
            {
                return existing.Item1;
            }

            var definition = new Definition(name, storageType, builtIn) { Id = Document.NewParameterId() };
            _instanceParameters.Add(Tuple.Create(definition, defaultValue ?? DefaultValue(storageType)));
            return definition;
        }

        /// <summary>The instance parameters of the family with their starting values.</summary>
        internal IEnumerable<Tuple<Definition, object>> InstanceParameters => _instanceParameters;

        /// <summary>Adds an instance parameter of a given definition (a model file read back).</summary>
        internal void AddInstanceParameter(Definition definition, object defaultValue) => _instanceParameters.Add(Tuple.Create(definition, defaultValue));

        private static object DefaultValue(StorageType storageType) => storageType switch
        {
            StorageType.Double => 0.0,
            StorageType.Integer => 0,
            StorageType.String => string.Empty,
            StorageType.ElementId => ElementId.InvalidElementId,
            _ => null
        };
    }

    public class FamilySymbol : ElementType
    {
        public FamilySymbol(Family family, string name) : base(family.Document, family.Category, name)
        {
            Family = family;
        }

        public Family Family { get; }
        public string FamilyName => Family.Name;
        public bool IsActive { get; private set; }

        /// <summary>
        /// The stand-in's way to give the family's connectors (Revit has them in the family document), in the type's own
        /// coordinates: every instance placed afterwards gets them, placed by its transform.
        /// </summary>
        public IList<Connector> Connectors { get; } = new List<Connector>();

        public void Activate() => IsActive = true;

        protected override ElementType NewOfSameKind(string name) => new FamilySymbol(Family, name);
    }

    /// <summary>An element placed with its own coordinate system.</summary>
    public abstract class Instance : Element
    {
        protected Instance(Document document, Category category, string name) : base(document, category, name)
        {
        }

        public Transform Transform { get; set; } = Transform.Identity;

        public Transform GetTransform() => new Transform(Transform);
    }

    /// <summary>
    /// A placed family type. Its transform is its placement: origin at the location point, BasisX the hand orientation,
    /// BasisY the facing orientation. Its geometry is the symbol's, placed by the transform.
    /// </summary>
    public class FamilyInstance : Instance
    {
        private XYZ _point;

        public FamilyInstance(Document document, FamilySymbol symbol, XYZ location) : base(document, symbol?.Category, symbol?.Name)
        {
            Symbol = symbol;
            TypeId = symbol?.Id ?? ElementId.InvalidElementId;
            _point = location;
            Transform = Transform.CreateTranslation(location);
            foreach (Tuple<Definition, object> parameter in symbol?.Family?.InstanceParameters ?? Enumerable.Empty<Tuple<Definition, object>>())
            {
                AddParameter(parameter.Item1, parameter.Item2);
            }

            PlaceTypeConnectors();
        }

        /// <summary>Gives the instance the connectors of its type, placed by its transform; none when the type has none.</summary>
        internal void PlaceTypeConnectors()
        {
            if (Symbol == null || Symbol.Connectors.Count == 0)
            {
                return;
            }

            MEPModel = new MEPModel(this);
            foreach (Connector c in Symbol.Connectors)
            {
                MEPModel.ConnectorManager.Connectors.Insert(new Connector(this, c.Id, Transform.Multiply(c.CoordinateSystem), c.Shape, c.Width, c.Height, c.Domain)
                {
                    Radius = c.Radius,
                    ConnectorType = c.ConnectorType
                });
            }
        }

        public FamilySymbol Symbol
        {
            get => Document.GetElement(TypeId) as FamilySymbol ?? _symbol;
            set
            {
                _symbol = value;
                TypeId = value?.Id ?? ElementId.InvalidElementId;
            }
        }

        private FamilySymbol _symbol;

        /// <summary>
        /// Gives the instance another type; a type of another family gives it that family's instance parameters in place
        /// of the old family's, those of the same name keeping their values.
        /// </summary>
        public override ElementId ChangeTypeId(ElementId typeId)
        {
            Family old = Symbol?.Family;
            ElementId id = base.ChangeTypeId(typeId);
            Family family = Symbol?.Family;
            if (old != null && family != null && family != old)
            {
                var names = new HashSet<string>(family.InstanceParameters.Select(p => p.Item1.Name));
                var oldNames = new HashSet<string>(old.InstanceParameters.Select(p => p.Item1.Name));
                Parameters.Where(p => oldNames.Contains(p.Definition.Name) && !names.Contains(p.Definition.Name)).ToList().ForEach(p => Parameters.Remove(p));
                foreach (Tuple<Definition, object> parameter in family.InstanceParameters.Where(p => LookupParameter(p.Item1.Name) == null))
                {
                    AddParameter(parameter.Item1, parameter.Item2);
                }
            }

            return id;
        }

        public Element Host { get; set; }

        /// <summary>The face of the host the instance was placed on; null when not placed on a face.</summary>
        public Reference HostFace { get; set; }

        public StructuralType StructuralType { get; set; } = StructuralType.NonStructural;

        /// <summary>The connectors of an MEP family (fitting, accessory); null for other families.</summary>
        public MEPModel MEPModel { get; set; }

        public FamilyInstance SuperComponent { get; set; }

        /// <summary>The profile swept along a framing member; null for other families.</summary>
        public SweptProfile SweptProfile { get; set; }

        public SweptProfile GetSweptProfile() => SweptProfile;

        public bool HasSweptProfile() => SweptProfile != null;

        /// <summary>An extension the family is driven by (such as a steel connection); null for a plain family.</summary>
        public object ExtensionUtility { get; set; }

        public bool CanFlipFacing { get; set; } = true;
        public bool CanFlipHand { get; set; } = true;

        /// <summary>Turns the instance to face the other way: its facing orientation is reversed.</summary>
        public bool flipFacing()
        {
            if (!CanFlipFacing)
            {
                return false;
            }

            Transform t = GetTransform();
            t.BasisY = t.BasisY.Negate();
            t.BasisZ = t.BasisX.CrossProduct(t.BasisY);
            Transform = t;
            FacingFlipped = !FacingFlipped;
            return true;
        }

        /// <summary>Mirrors the instance left to right: its hand orientation is reversed.</summary>
        public bool flipHand()
        {
            if (!CanFlipHand)
            {
                return false;
            }

            Transform t = GetTransform();
            t.BasisX = t.BasisX.Negate();
            t.BasisZ = t.BasisX.CrossProduct(t.BasisY);
            Transform = t;
            HandFlipped = !HandFlipped;
            return true;
        }

        public XYZ HandOrientation => Transform.BasisX;
        public XYZ FacingOrientation => Transform.BasisY;
        public bool HandFlipped { get; set; }
        public bool FacingFlipped { get; set; }
        public bool Mirrored { get; set; }

        private LocationCurve _locationCurve;

        /// <summary>
        /// The location point follows the transform's origin; a face-based instance's point stays on its face. A curve-driven instance (a beam, a brace) is given a
        /// location curve instead: its transform then starts at the curve's start, its X along a straight curve (from
        /// start to end otherwise) and its Z as close to the model's up as that allows, so that the type's geometry lies
        /// along the curve.
        /// </summary>
        public override Location Location
        {
            get => _locationCurve ?? (Location)new LocationPoint(Transform.Origin, Math.Atan2(Transform.BasisX.Y, Transform.BasisX.X))
            {
                // Setting the point moves the instance, as in the host.
                PointSet = p => Location = new LocationPoint(p)
            };
            set
            {
                if (value is LocationCurve lc)
                {
                    _locationCurve = lc;
                    Transform = AlongCurve(lc.Curve);
                }
                else if (value is LocationPoint lp)
                {
                    Transform t = GetTransform();
                    // A face-based instance stays on its face.
                    t.Origin = (HostFace?.GeometryObject as Face)?.Project(lp.Point)?.XYZPoint ?? lp.Point;
                    Transform = t;
                }
            }
        }

        private static Transform AlongCurve(Curve curve)
        {
            XYZ start = curve.GetEndPoint(0);
            XYZ x = curve is Line line ? line.Direction : (curve.GetEndPoint(1) - start).Normalize();
            XYZ z = XYZ.BasisZ - x * XYZ.BasisZ.DotProduct(x);
            z = z.IsZeroLength() ? XYZ.BasisX - x * XYZ.BasisX.DotProduct(x) : z;
            z = z.Normalize();
            Transform t = Transform.Identity;
            t.Origin = start;
            t.BasisX = x;
            t.BasisZ = z;
            t.BasisY = z.CrossProduct(x);
            return t;
        }

        public ICollection<ElementId> GetSubComponentIds() =>
            Document.Elements.OfType<FamilyInstance>().Where(f => f.SuperComponent == this).Select(f => f.Id).ToList();

        protected override IEnumerable<GeometryObject> BuildGeometry()
        {
            if (Symbol?.Family.BoxParameters is string[] box)
            {
                double[] size = box.Select(n => LookupParameter(n)?.AsDouble() ?? 0).ToArray();
                yield return Solid.CreateBox(new XYZ(-size[0] / 2, -size[1] / 2, -size[2]), new XYZ(size[0] / 2, size[1] / 2, 0)).Transformed(GetTransform());
            }
            else if (Symbol != null && Symbol.Geometry.Count > 0)
            {
                // Each instance reads its own copy of the type's solids, so that their faces refer to this instance.
                yield return new GeometryInstance(new GeometryElement(Symbol.Geometry.Select(g => g is Solid s ? s.Transformed(Transform.Identity) : g)), GetTransform());
            }
            else if (WallInsertBox() is Solid insertBox)
            {
                yield return insertBox;
            }
        }

        /// <summary>
        /// A door or window in a wall whose type has no shape: the box of its width (along the hand orientation) and height
        /// (up from its location point), through the wall's thickness; null for other instances or without a size.
        /// </summary>
        private Solid WallInsertBox()
        {
            if (!(Host is Wall wall) || Category == null
                || Category.BuiltInCategory != BuiltInCategory.OST_Windows && Category.BuiltInCategory != BuiltInCategory.OST_Doors)
            {
                return null;
            }

            double Size(BuiltInParameter p) => (get_Parameter(p) ?? Symbol?.get_Parameter(p))?.AsDouble() ?? 0;
            double width = Size(BuiltInParameter.FAMILY_WIDTH_PARAM), height = Size(BuiltInParameter.FAMILY_HEIGHT_PARAM);
            if (width <= 0 || height <= 0)
            {
                return null;
            }

            return Solid.CreateBox(new XYZ(-width / 2, -wall.Width / 2, 0), new XYZ(width / 2, wall.Width / 2, height)).Transformed(GetTransform());
        }

        /// <summary>The instance's geometry in model coordinates: the symbol's solids placed by the transform.</summary>
        public IList<Solid> GetInstanceSolids() =>
            Symbol == null ? new List<Solid>() : Symbol.Geometry.OfType<Solid>().Select(s => s.Transformed(GetTransform())).ToList();
    }

    /// <summary>The section of a framing member, swept along its path.</summary>
    public class SweptProfile
    {
        public SweptProfile(IList<XYZ> profile)
        {
            Profile = profile.ToList();
        }

        /// <summary>The section's corners in the member's local plane.</summary>
        public IList<XYZ> Profile { get; }
    }

    /// <summary>The grid of panels and mullions of a curtain wall.</summary>
    public class CurtainGrid
    {
        public CurtainGrid(Wall wall)
        {
            Wall = wall;
        }

        public Wall Wall { get; }
    }

    public enum WallKind
    {
        Unknown = -1,
        Basic = 0,
        Curtain = 1,
        Stacked = 2
    }

    public class WallType : HostObjAttributes
    {
        public WallType(Document document, string name, WallKind kind = WallKind.Basic, double width = 0)
            : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_Walls), name)
        {
            Kind = kind;
            Width = width;
        }

        public WallKind Kind { get; }
        public double Width { get; set; }
    }

    /// <summary>
    /// A straight or arc wall along its location curve, of a width, standing <see cref="Height"/> up from the curve's
    /// elevation.
    /// </summary>
    public class Wall : HostObject
    {
        public Wall(Document document, Curve locationCurve, double width, string name = "Wall")
            : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_Walls), name)
        {
            Location = new LocationCurve(locationCurve);
            Width = width;
        }

        public double Width { get; set; }
        public double Height { get; set; } = 10;

        /// <summary>The grid of a curtain wall; null for a basic wall.</summary>
        public CurtainGrid CurtainGrid => WallType?.Kind == WallKind.Curtain ? new CurtainGrid(this) : null;
        public bool Flipped { get; set; }

        public WallType WallType
        {
            get => Document.GetElement(GetTypeId()) as WallType;
            set => TypeId = value?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>
        /// The exterior side: left of the location curve seen from above (so walls drawn clockwise face outwards), the
        /// other side when the wall is flipped.
        /// </summary>
        public XYZ Orientation
        {
            get
            {
                Curve curve = ((LocationCurve)Location).Curve;
                XYZ tangent = curve is Line line ? line.Direction : curve.ComputeDerivatives(0.5, true).BasisX.Normalize();
                XYZ left = XYZ.BasisZ.CrossProduct(tangent).Normalize();
                return Flipped ? left.Negate() : left;
            }
        }

        /// <summary>The stacked wall that this wall is a member of, or the invalid id.</summary>
        public ElementId StackedWallOwnerId { get; set; } = ElementId.InvalidElementId;
        public bool IsStackedWallMember => StackedWallOwnerId != ElementId.InvalidElementId;
        public bool IsStackedWall => Document.Elements.OfType<Wall>().Any(w => w.StackedWallOwnerId == Id);

        public IList<ElementId> GetStackedWallMemberIds() =>
            Document.Elements.OfType<Wall>().Where(w => w.StackedWallOwnerId == Id).Select(w => w.Id).ToList();

        /// <summary>
        /// A box around a straight location line, the wall's width across and its height up; for an arc wall, one such
        /// block for each of 16 equal pieces of the arc.
        /// </summary>
        protected override IEnumerable<GeometryObject> BuildGeometry()
        {
            Curve location = ((LocationCurve)Location).Curve;
            if (location is Arc arc)
            {
                const int pieces = 16;
                for (int i = 0; i < pieces; i++)
                {
                    XYZ a = arc.Evaluate(i / (double)pieces, true), b = arc.Evaluate((i + 1) / (double)pieces, true);
                    XYZ outA = (a - arc.Center).Normalize() * (Width / 2), outB = (b - arc.Center).Normalize() * (Width / 2);
                    var piece = new List<XYZ> { a - outA, b - outB, b + outB, a + outA };
                    yield return Solid.CreateExtrusion(piece, XYZ.BasisZ, Height, this);
                }

                yield break;
            }

            if (location is Line line)
            {
                XYZ d = line.Direction;
                XYZ across = d.CrossProduct(XYZ.BasisZ).Normalize();
                XYZ p0 = line.GetEndPoint(0), p1 = line.GetEndPoint(1);
                var profile = new List<XYZ>
                {
                    p0 - across * (Width / 2), p1 - across * (Width / 2), p1 + across * (Width / 2), p0 + across * (Width / 2)
                };
                yield return Solid.CreateExtrusion(profile, XYZ.BasisZ, Height, this);
            }
        }
    }
}
