// Stand-in for the update check against the maker's update service, which cannot be reached here.
namespace FenteTia.Revit.Extentions.AppVerCheckUtils
{
    /// <summary>
    /// Stand-in of the update check against the maker's update service, which cannot be reached here: no build is
    /// ever reported out of date and the update address is left as it is.
    /// </summary>
    public static class VersionCheck
    {
        public static bool IsUpdateRequiredForCurrentBuild(string appShortName, ref string updateUrl, string packageId, int versionMinor, int versionMajor, int versionBuild)
        {
            return false;
        }

        /// <summary>The text of the update button: "Update" and the package's name when it has more than one component.</summary>
        public static string GetUpdateFunctionName(int componentsCount, string packageDisplayName)
        {
            string update = Ac.Mui.Localization.GetString("commandUpdate", "Update");
            return componentsCount > 1 ? update + " " + packageDisplayName : update;
        }
    }
}
