using System.IO;

namespace FenteTia.Utilities
{
    public static class FileExtensions
    {
        /// <summary>True when the path names an existing file.</summary>
        public static bool FileExists(this string path) => !string.IsNullOrWhiteSpace(path) && File.Exists(path);
    }
}
