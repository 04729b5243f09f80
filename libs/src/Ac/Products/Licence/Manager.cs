using Autodesk.Revit.UI;

namespace Ac.Products.Licence
{
    /// <summary>The product information of an installed package shown to the user.</summary>
    public static class Manager
    {
        /// <summary>
        /// Shows the about box of the component <paramref name="componentId"/> of <paramref name="package"/>: its name,
        /// the package version, the installation's library and <paramref name="aboutText"/>; with
        /// <paramref name="showLicenceInfo"/>, the licence state too (the stand-in licence server grants none).
        /// </summary>
        public static void ShowAboutInfo(InstalledPackageBase installedPackage, Package package, string componentId, string aboutText, bool showLicenceInfo)
        {
            Component component = package?.Components.GetComponent(componentId);
            var dialog = new TaskDialog(component?.DisplayName ?? package?.DisplayName)
            {
                MainInstruction = $"{package?.DisplayName} {package?.Definition?.VersionMajor}.{package?.VersionMinor}.{package?.VersionBuild}",
                MainContent = aboutText,
                FooterText = (installedPackage?.LibraryLocation ?? string.Empty) + (showLicenceInfo ? Environment.NewLine + "Licence: none" : string.Empty)
            };
            dialog.Show();
        }
    }
}
