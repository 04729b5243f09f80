using System.IO;

namespace FenteTia.Utilities
{
    /// <summary>
    /// Null-safe file and folder checks.
    /// </summary>
    public static class InputOutputUtilities
    {
        /// <summary>True when <paramref name="path"/> names an existing file.</summary>
        public static bool FileExists(string path) => !string.IsNullOrEmpty(path) && File.Exists(path);

        /// <summary>True when none of <paramref name="paths"/> names an existing file.</summary>
        public static bool FileDoesNotExist(params string[] paths) => paths == null || paths.All(p => !FileExists(p));

        /// <summary>True when <paramref name="path"/> names an existing folder.</summary>
        public static bool DirectoryExists(string path) => !string.IsNullOrEmpty(path) && Directory.Exists(path);
    }
}
