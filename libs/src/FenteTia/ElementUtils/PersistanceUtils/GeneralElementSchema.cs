using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using FenteTia.ElementUtils.ExtensibleStorageUtils;
using FenteTia.Utilities.SerializationUtils;

namespace FenteTia.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// Data of type <typeparamref name="T"/> kept on elements in extensible storage: one entity of the schema per
    /// element, whose one string field holds the data as XML.
    /// </summary>
    public class GeneralElementSchema<T> where T : class
    {
        private readonly Guid _guid;
        private readonly string _schemaName;
        private readonly string _documentation;
        private readonly string _fieldName;

        public GeneralElementSchema(Guid guid, string schemaName, string documentation, string fieldName)
        {
            _guid = guid;
            _schemaName = schemaName;
            _documentation = documentation;
            _fieldName = fieldName;
        }

        private Schema GetSchema() => SchemaUtils.GetOrCreateSchema(_schemaName, _guid, _fieldName, _documentation);

        /// <summary>The element's data; null when it keeps none or what it keeps can't be read.</summary>
        public T GetInfo(Element element)
        {
            var entity = element?.GetEntity(GetSchema());
            if (entity == null || !entity.IsValid())
            {
                return null;
            }

            var xml = entity.Get<string>(_fieldName);
            return string.IsNullOrEmpty(xml) ? null : Serializer.DeserializeXml(xml, typeof(T), true) as T;
        }

        public bool HasInfo(Element element) => GetInfo(element) != null;

        /// <summary>Writes <paramref name="info"/> on the element, replacing what it kept.</summary>
        public void SaveInfo(Element element, T info)
        {
            var schema = GetSchema();
            var entity = new Entity(schema);
            entity.Set(_fieldName, Serializer.SerializeXml(info));
            element.SetEntity(entity);
        }
    }
}
