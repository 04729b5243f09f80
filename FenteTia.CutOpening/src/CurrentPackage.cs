/*
 * Loads the product package, the installed package and this component's entry once, in a static
 * constructor, on first use of the class. It then derives the component's library folder from
 * them. If any lookup returns null it throws, and the runtime raises that as a
 * TypeInitializationException on every later use of the class.
 */
using System;
using Ac.Products;
using Ac.Mui.Utils;
using System.Reflection;
using System.IO;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening 
{
    internal class CurrentPackage
    {
        public static Package Package;
        public static InstalledPackageBase InstalledPackage;
        public static Component Component;
        public static string ComponentLibraryLocation;

        static CurrentPackage()
        {
            Package = Package.Load();
            if (Package == null)
            {
                throw new Exception(string.Format(CutOpeningMui.GetString("messageFailedLoadInfoForSoft"), CurrentComponentId.Id));
            }
            // The installed package is matched using the location of this executing assembly.
            InstalledPackage = InstalledPackageAnalizer.GetInstalledPackage(Package, Assembly.GetExecutingAssembly().Location);
            if (InstalledPackage == null)
            {
                throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
            }
            Component = Package.Components.GetComponent(CurrentComponentId.Id);
            if (Component == null)
            {
                throw new Exception(string.Format(CutOpeningMui.GetString("messageSoftNotFoundInPackage"), CurrentComponentId.Id, Package.Definition.Id));
            }
            // The library folder is the installed package's library location joined with the
            // component display name, for example <lib> and <name> giving <lib>\<name>.
            ComponentLibraryLocation = Path.Combine(InstalledPackage.LibraryLocation, Component.DisplayName);
        }
    }
}
