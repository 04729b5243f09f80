namespace FenteTia.Revit.Extentions.Utilities
{
    public static class Serializer
    {
        /// <summary>The object as XML text (see <see cref="FenteTia.Utilities.SerializationUtils.Serializer.SerializeXml"/>).</summary>
        public static string SerializeXml(object value) => FenteTia.Utilities.SerializationUtils.Serializer.SerializeXml(value);
    }
}
