using System.IO;

namespace Ac.Products
{
    /// <summary>
    /// An installed package: its name and the folder of its content library (families and configuration files).
    /// </summary>
    public class InstalledPackageBase
    {
        /// <summary>Name of the library folder inside the installation folder.</summary>
        public const string LibraryFolderName = "Library";

        public string Name { get; set; }

        public string LibraryLocation { get; set; }
    }

    /// <summary>
    /// Finds the installation of a package from the location of one of its assemblies.
    /// </summary>
    public static class InstalledPackageAnalizer
    {
        /// <summary>
        /// The installation of <paramref name="package"/> holding the assembly at <paramref name="assemblyLocation"/>:
        /// installed in the folder of the assembly, with its library in the <see cref="InstalledPackageBase.LibraryFolderName"/>
        /// folder there; null for a missing package or location.
        /// </summary>
        public static InstalledPackageBase GetInstalledPackage(Package package, string assemblyLocation)
        {
            if (package == null || string.IsNullOrEmpty(assemblyLocation))
            {
                return null;
            }

            string installLocation = Path.GetDirectoryName(Path.GetFullPath(assemblyLocation));
            return new InstalledPackageBase
            {
                Name = package.DisplayName ?? package.Definition?.Name,
                LibraryLocation = Path.Combine(installLocation, InstalledPackageBase.LibraryFolderName),
            };
        }
    }
}
