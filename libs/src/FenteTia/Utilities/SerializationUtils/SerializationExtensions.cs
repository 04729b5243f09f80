namespace FenteTia.Utilities.SerializationUtils
{
    public static class SerializationExtensions
    {
        /// <summary>
        /// Deep copy of <paramref name="item"/> made by writing it to XML and reading it back, so only what
        /// <see cref="System.Xml.Serialization.XmlSerializer"/> keeps is copied; null gives null.
        /// </summary>
        public static T CloneObjectByXmlSerialization<T>(this T item)
        {
            if (item == null)
            {
                return default;
            }

            return (T)Serializer.DeserializeXml(Serializer.SerializeXml(item), item.GetType());
        }
    }
}
