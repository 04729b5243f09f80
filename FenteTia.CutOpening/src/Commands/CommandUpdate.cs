/*
 * Read-only Revit command that opens the update download page. The address comes from the current
 * package component's "UpdateUrl" parameter when that is set, and otherwise from the static
 * default.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.Gui.Controls;


namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.ReadOnly), Journaling(JournalingMode.NoCommandData)]
    public class CommandUpdate : IExternalCommand
    {
        public static string UpdateUrl = "http://www.vendor.example/products/bim-solutions/cut-opening/download";
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HttpLinkLauncher.OpenLink(GetUpdateURL());
            return Result.Succeeded;
        }


        /// <summary>
        /// Only a null parameter falls back to UpdateUrl. Any other value, including an empty
        /// string, is returned as given.
        /// </summary>
        public static string GetUpdateURL()
        {
            if (CurrentPackage.Component.Parameters.GetValue("UpdateUrl") != null)
                return CurrentPackage.Component.Parameters.GetValue("UpdateUrl");
            return UpdateUrl;
        }
    }
}
