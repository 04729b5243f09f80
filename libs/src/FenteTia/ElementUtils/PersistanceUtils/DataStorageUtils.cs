using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace FenteTia.ElementUtils.PersistanceUtils
{
    /// <summary>Entities of a schema kept on the document's data storage elements.</summary>
    public static class DataStorageUtils
    {
        /// <summary>The data storage elements holding an entity of the schema.</summary>
        public static List<DataStorage> GetDataStorageElements(Document document, Schema schema) =>
            new FilteredElementCollector(document).OfClass(typeof(DataStorage)).Cast<DataStorage>()
                .Where(d => d.GetEntity(schema).IsValid()).ToList();

        /// <summary>The valid entities of the schema, one per data storage element that holds one.</summary>
        public static List<Entity> GetSchemaEntities(Document document, Schema schema) =>
            GetDataStorageElements(document, schema).Select(d => d.GetEntity(schema)).ToList();

        /// <summary>The first entity of the schema in the document; null when there is none.</summary>
        public static Entity GetSchemaEntity(Document document, Schema schema) => GetSchemaEntities(document, schema).FirstOrDefault();

        /// <summary>Deletes every data storage element that holds an entity of the schema.</summary>
        public static void DeleteDataStorageElementsForSchema(Document document, Schema schema)
        {
            foreach (DataStorage storage in GetDataStorageElements(document, schema))
            {
                document.Delete(storage.Id);
            }
        }
    }
}
