namespace FenteTia.Revit.Extentions.Common.PublicData
{
    public static class InputOutputUtilities
    {
        /// <summary>True when the path names an existing file; false for an empty path.</summary>
        public static bool FileExists(string path) => !string.IsNullOrWhiteSpace(path) && System.IO.File.Exists(path);
    }
}
