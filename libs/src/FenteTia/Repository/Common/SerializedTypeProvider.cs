using System.IO;
using System.Xml.Serialization;

namespace FenteTia.Repository.Common
{
    /// <summary>
    /// Reads the objects kept as XML files in a folder.
    /// </summary>
    public class SerializedTypeProvider
    {
        private readonly string _folderPath;

        public SerializedTypeProvider(string folderPath)
        {
            _folderPath = folderPath;
        }

        /// <summary>
        /// Every *.xml file of the folder (and, with <paramref name="recursive"/>, of its subfolders) that reads as a
        /// <typeparamref name="T"/>, with its file; files that do not read as one are skipped. A missing folder gives an
        /// empty list.
        /// </summary>
        public List<DeserializedObjectFromFile<T>> GetObjectsAndFileInfoFromPath<T>(bool recursive)
        {
            var result = new List<DeserializedObjectFromFile<T>>();
            if (string.IsNullOrEmpty(_folderPath) || !Directory.Exists(_folderPath))
            {
                return result;
            }

            var serializer = new XmlSerializer(typeof(T));
            SearchOption option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string path in Directory.GetFiles(_folderPath, "*.xml", option).OrderBy(p => p, StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    using (var stream = File.OpenRead(path))
                    {
                        if (serializer.Deserialize(stream) is T item)
                        {
                            result.Add(new DeserializedObjectFromFile<T>(item, new FileInfo(path)));
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                    // Not a file of this type.
                }
            }

            return result;
        }
    }
}
