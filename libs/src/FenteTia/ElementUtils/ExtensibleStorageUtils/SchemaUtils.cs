using Autodesk.Revit.DB.ExtensibleStorage;

namespace FenteTia.ElementUtils.ExtensibleStorageUtils
{
    public static class SchemaUtils
    {
        /// <summary>
        /// The schema of <paramref name="guid"/>; made when it is not registered yet, with one string field
        /// <paramref name="fieldName"/>, public to read and write.
        /// </summary>
        public static Schema GetOrCreateSchema(string schemaName, Guid guid, string fieldName, string documentation)
        {
            Schema schema = Schema.Lookup(guid);
            if (schema != null)
            {
                return schema;
            }

            var builder = new SchemaBuilder(guid);
            builder.SetSchemaName(schemaName);
            builder.SetDocumentation(documentation);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.AddSimpleField(fieldName, typeof(string)).SetDocumentation(documentation);
            return builder.Finish();
        }
    }
}
