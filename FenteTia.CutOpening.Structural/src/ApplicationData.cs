/*
 * Resolves the installed location of this add-in's component and bundles the per-session Revit
 * helpers. A static constructor loads package information, finds the installation from the
 * executing assembly's path, then finds the component by a fixed identifier, throwing on the first
 * lookup that returns null. The manager class builds a document manager first and then a parser
 * that receives the manager itself.
 */
using Ac;
using System;
using System.IO;
using System.Reflection;

namespace FenteTia.CutOpening.Structural
{
    class CurrentComponentId
    {
        /// <summary>
        /// Fixed identifier used both for the component lookup and in every failure message.
        /// </summary>
        public static string Id = "7D2BF08D-9D7B-42C9-9A32-8BD58E976203";
    }

    class CurrentPackage
    {
        public static Ac.Products.Package Package;
        public static Ac.Products.InstalledPackageBase
            InstalledPackage;
        public static Ac.Products.Component Component;

        public static string ComponentLibraryLocation;

        /// <summary>
        /// Runs once, on first access to any member; a thrown exception surfaces as
        /// TypeInitializationException and leaves the class unusable for the process.
        /// </summary>
        static CurrentPackage()
        {
            Package = Ac.Products.Package.Load();

            if (Package == null)
            {
                throw new Exception(String.Format(Mui.CutOpeningMui.GetString("messageFailedLoadInfoForSoft", ""),
                    CurrentComponentId.Id));


            }

            InstalledPackage = Ac.Products.InstalledPackageAnalizer.GetInstalledPackage(
                Package, Assembly.GetExecutingAssembly().Location);

            if (InstalledPackage == null)
            {
                throw new Exception(
                    $@"Failed to load installed product information for software '{CurrentComponentId.Id}')");
            }

            Component = Package.Components.GetComponent(CurrentComponentId.Id);

            if (Component == null)
            {
                throw new Exception(String.Format(Mui.CutOpeningMui.GetString("messageSoftNotFoundInPackage", ""),
                    CurrentComponentId.Id,
                    Package.Definition.Id));
            }

            // The component's library folder is the installation library location plus the
            // component's display name as a subfolder.
            ComponentLibraryLocation = Path.Combine(InstalledPackage.LibraryLocation,
                Component.DisplayName);
        }
    }

    public class CoBimCoreManager
    {
        public CutDocumentManager DocH { get; set; }

        public FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.CutOpeningPairParserMaster BimParser { get; set; }

        public CoBimCoreManager(Autodesk.Revit.UI.UIApplication uiApp)
        {
            DocH = new CutDocumentManager(uiApp);
            // The parser is handed this manager, so DocH is assigned before it.
            BimParser = new MepOpenings.BuisnessLogic.CutOpeningPairParserMaster(this);        
        }

        /// <summary>
        /// The flag is passed straight to CutDocumentManager; the parser is built the same way as
        /// above.
        /// </summary>
        public CoBimCoreManager(Autodesk.Revit.UI.UIApplication uiApp, bool includeCopyPastedLinInstances)
        {
            DocH = new CutDocumentManager(uiApp, includeCopyPastedLinInstances);
            BimParser = new MepOpenings.BuisnessLogic.CutOpeningPairParserMaster(this);
        }

    }

}
