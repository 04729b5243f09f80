using System.Xml.Serialization;

namespace FenteTia.Revit.Extentions.Utilities
{
    public static class Serializer
    {
        /// <summary>The object as XML text, by <see cref="XmlSerializer"/> of its runtime type.</summary>
        public static string SerializeXml(object value)
        {
            var serializer = new XmlSerializer(value.GetType());
            using (var writer = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
