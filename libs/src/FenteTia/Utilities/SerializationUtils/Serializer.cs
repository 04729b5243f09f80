using System.IO;
using System.Xml.Serialization;

namespace FenteTia.Utilities.SerializationUtils
{
    /// <summary>
    /// XML text of objects with <see cref="XmlSerializer"/>, as kept in extensible storage and configuration files.
    /// </summary>
    public static class Serializer
    {
        /// <summary>XML text of <paramref name="item"/>; null for null.</summary>
        public static string SerializeXml(object item)
        {
            if (item == null)
            {
                return null;
            }

            var serializer = new XmlSerializer(item.GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, item);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Object of <paramref name="type"/> read from the XML text <paramref name="xml"/>. With
        /// <paramref name="returnNullOnError"/> a text that cannot be read gives null instead of an exception.
        /// </summary>
        public static object DeserializeXml(string xml, Type type, bool returnNullOnError = false)
        {
            try
            {
                var serializer = new XmlSerializer(type);
                using (var reader = new StringReader(xml))
                {
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception) when (returnNullOnError)
            {
                return null;
            }
        }
    }
}
