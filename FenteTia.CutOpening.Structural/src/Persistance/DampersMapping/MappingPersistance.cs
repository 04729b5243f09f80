using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using FenteTia.ElementUtils.ExtensibleStorageUtils;
using FenteTia.ElementUtils.PersistanceUtils;
using FenteTia.Utilities.SerializationUtils;

namespace FenteTia.CutOpening.Structural.Persistance.DampersMapping
{
    /// <summary>
    /// Keeps the damper mapping of a document in its extensible storage: one data storage element whose entity of
    /// the mapping schema holds the mapping as XML (as <see cref="Models.Collections.DampersCollection"/> keeps the dampers).
    /// </summary>
    public static class MappingPersistance
    {
        public static string Schema_Name = "CutOpeningDampersMappingSchema";
        public static string FieldName = "CutOpeningDampersMappingField";
        public static string Schema_Documentation = "Schema for the mapping of fire damper types to host element types";
        public static string Schema_GUID = "9E89322F-C339-44B9-BBD0-B0707D8A2B96";

        public static Schema GetOrCreateSchema() => SchemaUtils.GetOrCreateSchema(Schema_Name, new Guid(Schema_GUID), FieldName, Schema_Documentation);

        /// <summary>The mapping stored in <paramref name="doc"/>; null when it has none or it cannot be read.</summary>
        public static MappingInfo ReadDampertMappingInfoForDocument(Document doc)
        {
            try
            {
                Entity entity = DataStorageUtils.GetSchemaEntity(doc, GetOrCreateSchema());
                if (entity == null || !entity.IsValid())
                {
                    return null;
                }

                return Serializer.DeserializeXml(entity.Get<string>(FieldName), typeof(MappingInfo), true) as MappingInfo;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>Stores <paramref name="mappingInfo"/> in <paramref name="doc"/>, in place of the mapping it held; needs an open transaction.</summary>
        public static void WriteElementPairCollectionForDocument(Document doc, MappingInfo mappingInfo)
        {
            Schema schema = GetOrCreateSchema();
            DataStorage storage = DataStorageUtils.GetDataStorageElements(doc, schema).FirstOrDefault() ?? DataStorage.Create(doc);
            var entity = new Entity(schema);
            entity.Set<string>(FieldName, Serializer.SerializeXml(mappingInfo));
            storage.SetEntity(entity);
        }
    }
}
