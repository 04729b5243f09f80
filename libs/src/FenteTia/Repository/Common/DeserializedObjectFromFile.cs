using System.IO;

namespace FenteTia.Repository.Common
{
    /// <summary>
    /// An object read from a file, with the file it was read from.
    /// </summary>
    public class DeserializedObjectFromFile<T>
    {
        public DeserializedObjectFromFile(T item, FileInfo fileInformation)
        {
            Item = item;
            FileInformation = fileInformation;
        }

        public T Item { get; }

        public FileInfo FileInformation { get; }
    }
}
