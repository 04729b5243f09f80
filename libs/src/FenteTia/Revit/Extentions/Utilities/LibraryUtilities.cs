using System.IO;
using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Utilities
{
    /// <summary>
    /// Folders of an add-in's content library (families, configurations): the library holds one folder per unit
    /// system, "Metric" and "Imperial".
    /// </summary>
    public static class LibraryUtilities
    {
        public const string MetricFolderName = "Metric";
        public const string ImperialFolderName = "Imperial";

        /// <summary>The full path of the installed library folder <paramref name="componentLibraryLocation"/>; null when none is given.</summary>
        public static string GetInstalledLibraryLocation(string componentLibraryLocation)
        {
            return string.IsNullOrWhiteSpace(componentLibraryLocation) ? null : Path.GetFullPath(componentLibraryLocation);
        }

        /// <summary>
        /// The folder of the library <paramref name="libraryLocation"/> for the unit system <paramref name="displayUnit"/>
        /// ("Imperial" for imperial display, "Metric" otherwise). With <paramref name="checkExists"/>, a library without
        /// that folder gives the library folder itself.
        /// </summary>
        public static string GetLibraryLocation(DisplayUnit displayUnit, string libraryLocation, bool checkExists = false)
        {
            if (libraryLocation == null)
            {
                return null;
            }

            string location = Path.Combine(libraryLocation, displayUnit == DisplayUnit.IMPERIAL ? ImperialFolderName : MetricFolderName);
            return checkExists && !Directory.Exists(location) && Directory.Exists(libraryLocation) ? libraryLocation : location;
        }
    }
}
