/*
 * Resolves the component's library folder for a document from its display unit system and the
 * installed library location.
 */
using FenteTia.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening
{
    public class LibraryLocationCutOpening
    {
        public static string GetLibraryLocation(Document doc)
        {
            return LibraryUtilities.GetLibraryLocation(doc.DisplayUnitSystem, LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation), true);
        }
    }
}
