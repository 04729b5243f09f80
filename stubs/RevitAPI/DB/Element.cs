// Stand-in for the Revit API (Autodesk.Revit.DB): elements of an in-memory document, with ids, categories,
// parameters and a location.
namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1L);

        public ElementId(long id)
        {
            Value = id;
        }

        public ElementId(int id) : this((long)id)
        {
        }

        public ElementId(BuiltInCategory category) : this((long)category)
        {
        }

        public long Value { get; }
        public int IntegerValue => (int)Value;

        public bool Equals(ElementId other) => other is not null && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(ElementId other) => Value.CompareTo(other.Value);
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public override string ToString() => Value.ToString();
    }

    public class Category
    {
        public Category(BuiltInCategory builtInCategory, string name)
        {
            Id = new ElementId(builtInCategory);
            BuiltInCategory = builtInCategory;
            Name = name;
        }

        public ElementId Id { get; }
        public string Name { get; }
        public BuiltInCategory BuiltInCategory { get; }
    }

    public partial class Element
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();

        /// <summary>Creates an element and adds it to <paramref name="document"/>, which gives it its id.</summary>
        public Element(Document document, Category category = null, string name = null)
        {
            Document = document;
            Category = category;
            Name = name ?? string.Empty;
            UniqueId = Guid.NewGuid().ToString();
            Id = document?.Register(this) ?? ElementId.InvalidElementId;
        }

        public ElementId Id { get; internal set; }
        public string UniqueId { get; internal set; }
        public Document Document { get; }
        public Category Category { get; set; }
        public virtual string Name { get; set; }
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;
        public virtual Location Location { get; set; }
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public IList<Parameter> Parameters => _parameters;

        /// <summary>The id of the element's type; the invalid id for an element without one.</summary>
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The group the element is a member of, or the invalid id.</summary>
        public ElementId GroupId { get; set; } = ElementId.InvalidElementId;

        public bool Pinned { get; set; }

        /// <summary>The element's geometry as given by the model; elements that know their shape build it when empty.</summary>
        public IList<GeometryObject> Geometry { get; } = new List<GeometryObject>();

        public ElementId GetTypeId() => TypeId;

        /// <summary>Gives the element another type; the id of the element (which keeps its id).</summary>
        public virtual ElementId ChangeTypeId(ElementId typeId)
        {
            if (!(Document.GetElement(typeId) is ElementType))
            {
                throw new Exceptions.ArgumentException("The id is not the id of an element type.");
            }

            TypeId = typeId;
            return Id;
        }

        /// <summary>The element's geometry in model coordinates, its faces and edges referring to the element.</summary>
        public GeometryElement get_Geometry(Options options)
        {
            List<GeometryObject> objects = (Geometry.Count > 0 ? Geometry : BuildGeometry()).ToList();
            foreach (GeometryObject o in objects)
            {
                if (o is Solid solid)
                {
                    solid.SetOwner(Id);
                }
                else if (o is GeometryInstance instance)
                {
                    instance.OwnerId = Id;
                    foreach (Solid symbolSolid in instance.GetSymbolGeometry().OfType<Solid>())
                    {
                        symbolSolid.SetOwner(Id);
                    }
                }
                else
                {
                    o.OwnerId = Id;
                }
            }

            return objects.Count == 0 ? null : new GeometryElement(objects);
        }

        /// <summary>The box around the element's solids and curves; null for an element without geometry.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            GeometryElement geometry = get_Geometry(new Options());
            if (geometry == null)
            {
                return null;
            }

            var points = new List<XYZ>();
            foreach (GeometryObject o in geometry)
            {
                switch (o)
                {
                    case Solid s:
                        points.AddRange(s.Vertices);
                        break;
                    case Curve c:
                        points.AddRange(c.Tessellate());
                        break;
                    case GeometryInstance gi:
                        points.AddRange(gi.GetInstanceGeometry().OfType<Solid>().SelectMany(x => x.Vertices));
                        break;
                }
            }

            if (points.Count == 0)
            {
                return null;
            }

            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }

        /// <summary>The face or edge a reference to this element points at; null when it points at none.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) =>
            reference == null || reference.ElementId != Id && reference.LinkedElementId != Id ? null : reference.GeometryObject;

        /// <summary>The geometry an element of a known shape has without given geometry; none by default.</summary>
        protected virtual IEnumerable<GeometryObject> BuildGeometry() => Enumerable.Empty<GeometryObject>();

        public Parameter get_Parameter(BuiltInParameter parameter) => _parameters.FirstOrDefault(p => p.Definition.BuiltInParameter == parameter);

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        /// <summary>Adds a parameter, or gives the one of that name the element holds already.</summary>
        public Parameter AddParameter(string name, StorageType storageType, BuiltInParameter builtInParameter = BuiltInParameter.INVALID)
        {
            Parameter existing = builtInParameter != BuiltInParameter.INVALID ? get_Parameter(builtInParameter) : LookupParameter(name);
            if (existing != null)
            {
                return existing;
            }

            var parameter = new Parameter(this, new Definition(name, storageType, builtInParameter) { Id = Document?.NewParameterId() ?? new ElementId(-1L) });
            _parameters.Add(parameter);
            return parameter;
        }

        /// <summary>Gives the element a parameter of <paramref name="definition"/> holding <paramref name="value"/>.</summary>
        internal Parameter AddParameter(Definition definition, object value)
        {
            Parameter parameter = _parameters.FirstOrDefault(p => p.Definition == definition);
            if (parameter == null)
            {
                parameter = new Parameter(this, definition);
                _parameters.Add(parameter);
            }

            parameter.RawValue = value;
            return parameter;
        }

        /// <summary>Gives this element a parameter of each definition of <paramref name="other"/>'s, with its value.</summary>
        internal void CopyParametersFrom(Element other)
        {
            foreach (Parameter source in other._parameters)
            {
                Parameter target = _parameters.FirstOrDefault(p => p.Definition == source.Definition);
                if (target == null)
                {
                    target = new Parameter(this, source.Definition);
                    _parameters.Add(target);
                }

                target.IsReadOnly = source.IsReadOnly;
                target.RawValue = source.RawValue;
            }
        }
    }

    public enum StorageType
    {
        None,
        Integer,
        Double,
        String,
        ElementId
    }

    public class Definition
    {
        public Definition(string name, StorageType storageType, BuiltInParameter builtInParameter)
        {
            Name = name;
            StorageType = storageType;
            BuiltInParameter = builtInParameter;
        }

        public string Name { get; }
        public StorageType StorageType { get; }
        public BuiltInParameter BuiltInParameter { get; }

        /// <summary>The parameter id: the built-in parameter's number, or an id of the document for another parameter.</summary>
        public ElementId Id
        {
            get => BuiltInParameter != BuiltInParameter.INVALID ? new ElementId((long)BuiltInParameter) : _id;
            internal set => _id = value;
        }

        private ElementId _id = ElementId.InvalidElementId;

        /// <summary>The kind of value (spec); by default the one that fits the storage type.</summary>
        public ForgeTypeId DataType { get; set; }

        /// <summary>The group the parameter is shown in.</summary>
        public ForgeTypeId GroupTypeId { get; set; } = DB.GroupTypeId.General;

        public bool IsShared { get; set; }
        public Guid GUID { get; set; } = Guid.Empty;

        public ForgeTypeId GetDataType() => DataType ?? (StorageType switch
        {
            StorageType.String => SpecTypeId.String.Text,
            StorageType.Integer => SpecTypeId.Int.Integer,
            StorageType.Double => SpecTypeId.Number,
            _ => new ForgeTypeId()
        });

        public ForgeTypeId GetGroupTypeId() => GroupTypeId;
    }

    public class Parameter
    {
        private object _value;

        internal Parameter(Element element, Definition definition)
        {
            Element = element;
            Definition = definition;
        }

        public Element Element { get; }
        public Definition Definition { get; }
        public ElementId Id => Definition.Id;
        public bool IsShared => Definition.IsShared;
        public Guid GUID => Definition.GUID;
        public StorageType StorageType => Definition.StorageType;
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// For a parameter the host computes (read-only, such as a duct's insulation thickness): what gives its value
        /// each time it is read; null for a stored value.
        /// </summary>
        internal Func<object> Computed { get; set; }

        private object Value => Computed != null ? Computed() : _value;

        public bool HasValue => Value != null;

        /// <summary>The value as it is, for copying: a computed parameter's copy keeps the value of the moment.</summary>
        internal object RawValue { get => Value; set => _value = value; }

        public double AsDouble() => Value is double d ? d : Value is int i ? i : 0;
        public int AsInteger() => Value is int i ? i : Value is double d ? (int)d : 0;
        public string AsString() => StorageType == StorageType.String ? (string)Value : null;
        public ElementId AsElementId() => Value as ElementId ?? ElementId.InvalidElementId;

        public string AsValueString() => StorageType switch
        {
            StorageType.Double => AsDouble().ToString(System.Globalization.CultureInfo.InvariantCulture),
            StorageType.Integer => AsInteger().ToString(),
            StorageType.ElementId => AsElementId().ToString(),
            _ => AsString()
        };

        public bool Set(double value) => SetValue(StorageType.Double, value);
        public bool Set(int value) => SetValue(StorageType.Integer, value);
        public bool Set(string value) => SetValue(StorageType.String, value);
        public bool Set(ElementId value) => SetValue(StorageType.ElementId, value);

        private bool SetValue(StorageType type, object value)
        {
            if (IsReadOnly || type != StorageType)
            {
                return false;
            }

            _value = value;
            return true;
        }
    }
}
