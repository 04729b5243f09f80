// Stand-in for the Revit API (Autodesk.Revit.DB.ExtensibleStorage): schemas kept for the session, entities kept on
// elements by schema GUID.
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel
    {
        Public = 1,
        Vendor = 2,
        Application = 3
    }

    /// <summary>A field of a schema: its name and the type of value it holds.</summary>
    public class Field
    {
        internal Field(Schema schema, string name, Type valueType, string documentation)
        {
            Schema = schema;
            FieldName = name;
            ValueType = valueType;
            Documentation = documentation;
        }

        public Schema Schema { get; }
        public string FieldName { get; }
        public Type ValueType { get; }
        public string Documentation { get; }
    }

    public class FieldBuilder
    {
        internal FieldBuilder(string name, Type valueType)
        {
            Name = name;
            ValueType = valueType;
        }

        internal string Name { get; }
        internal Type ValueType { get; }
        internal string Documentation { get; private set; }

        public FieldBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation;
            return this;
        }
    }

    /// <summary>A registered schema. Schemas live for the session, like Revit's, and are found again by GUID.</summary>
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Registered = new Dictionary<Guid, Schema>();
        private readonly List<Field> _fields = new List<Field>();

        internal Schema(SchemaBuilder builder)
        {
            GUID = builder.Guid;
            SchemaName = builder.Name;
            Documentation = builder.Documentation;
            VendorId = builder.VendorId;
            ReadAccessLevel = builder.ReadAccess;
            WriteAccessLevel = builder.WriteAccess;
            foreach (FieldBuilder f in builder.Fields)
            {
                _fields.Add(new Field(this, f.Name, f.ValueType, f.Documentation));
            }
        }

        public Guid GUID { get; }
        public string SchemaName { get; }
        public string Documentation { get; }
        public string VendorId { get; }
        public AccessLevel ReadAccessLevel { get; }
        public AccessLevel WriteAccessLevel { get; }

        public static Schema Lookup(Guid guid)
        {
            lock (Registered)
            {
                return Registered.TryGetValue(guid, out Schema schema) ? schema : null;
            }
        }

        public static IList<Schema> ListSchemas()
        {
            lock (Registered)
            {
                return Registered.Values.ToList();
            }
        }

        public Field GetField(string name) => _fields.FirstOrDefault(f => f.FieldName == name);

        public IList<Field> ListFields() => _fields.ToList();

        internal static Schema Register(SchemaBuilder builder)
        {
            lock (Registered)
            {
                if (Registered.ContainsKey(builder.Guid))
                {
                    throw new Exceptions.ArgumentException("A schema with this GUID already exists.");
                }

                var schema = new Schema(builder);
                Registered.Add(schema.GUID, schema);
                return schema;
            }
        }
    }

    public class SchemaBuilder
    {
        private bool _finished;

        public SchemaBuilder(Guid guid)
        {
            Guid = guid;
        }

        internal Guid Guid { get; }
        internal string Name { get; private set; }
        internal string Documentation { get; private set; }
        internal string VendorId { get; private set; }
        internal AccessLevel ReadAccess { get; private set; } = AccessLevel.Public;
        internal AccessLevel WriteAccess { get; private set; } = AccessLevel.Public;
        internal List<FieldBuilder> Fields { get; } = new List<FieldBuilder>();

        public SchemaBuilder SetSchemaName(string name)
        {
            Name = name;
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId)
        {
            VendorId = vendorId;
            return this;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel level)
        {
            ReadAccess = level;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel level)
        {
            WriteAccess = level;
            return this;
        }

        public FieldBuilder AddSimpleField(string name, Type valueType)
        {
            var field = new FieldBuilder(name, valueType);
            Fields.Add(field);
            return field;
        }

        public bool Ready() => !_finished && !string.IsNullOrEmpty(Name);

        public Schema Finish()
        {
            _finished = true;
            return Schema.Register(this);
        }
    }

    /// <summary>The values of one schema's fields, as read from or written to an element.</summary>
    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema;
        }

        public Entity(Guid schemaGuid) : this(Schema.Lookup(schemaGuid))
        {
        }

        internal Entity(Entity source)
        {
            Schema = source.Schema;
            foreach (KeyValuePair<string, object> pair in source._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        public Schema Schema { get; }
        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;

        /// <summary>The values set, by field name (model files write and read them).</summary>
        internal IDictionary<string, object> Values => _values;

        public bool IsValid() => Schema != null;

        public FieldType Get<FieldType>(string fieldName) => Get<FieldType>(RequireField(fieldName));

        public FieldType Get<FieldType>(Field field)
        {
            RequireField(field.FieldName);
            return _values.TryGetValue(field.FieldName, out object value) && value is FieldType typed ? typed : default;
        }

        public void Set<FieldType>(string fieldName, FieldType value) => Set(RequireField(fieldName), value);

        public void Set<FieldType>(Field field, FieldType value)
        {
            Field own = RequireField(field.FieldName);
            if (!own.ValueType.IsAssignableFrom(typeof(FieldType)))
            {
                throw new Exceptions.ArgumentException($"The field '{own.FieldName}' holds {own.ValueType.Name}, not {typeof(FieldType).Name}.");
            }

            _values[own.FieldName] = value;
        }

        public void Clear(string fieldName) => _values.Remove(RequireField(fieldName).FieldName);

        private Field RequireField(string fieldName)
        {
            Field field = Schema?.GetField(fieldName);
            if (field == null)
            {
                throw new Exceptions.ArgumentException($"The schema has no field '{fieldName}'.");
            }

            return field;
        }
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>An element that exists only to hold extensible storage in the document.</summary>
    public class DataStorage : Element
    {
        public DataStorage(Document document) : base(document, null, "Data Storage")
        {
        }

        public static DataStorage Create(Document document) => new DataStorage(document);
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        private readonly Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();

        /// <summary>A copy of the entity of <paramref name="schema"/> kept on the element; an invalid entity if none.</summary>
        public Entity GetEntity(Schema schema) =>
            schema != null && _entities.TryGetValue(schema.GUID, out Entity entity) ? new Entity(entity) : new Entity();

        public void SetEntity(Entity entity)
        {
            if (entity?.Schema == null)
            {
                throw new Exceptions.ArgumentException("The entity has no schema.");
            }

            _entities[entity.SchemaGUID] = new Entity(entity);
        }

        public bool DeleteEntity(Schema schema) => schema != null && _entities.Remove(schema.GUID);

        public IList<Guid> GetEntitySchemaGuids() => _entities.Keys.ToList();

        /// <summary>The entities kept on the element, as stored (model files write and read them).</summary>
        internal IDictionary<Guid, Entity> Entities => _entities;
    }
}
