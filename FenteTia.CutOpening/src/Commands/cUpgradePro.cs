/*
 * Read-only Revit command that opens the Pro upgrade page. The address comes from the package
 * component's "UpgradeProUrl" parameter, falling back to a built-in page when that parameter is
 * null.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using FenteTia.Common.Command;
using Ac.Gui.Controls;

namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.ReadOnly), Journaling(JournalingMode.NoCommandData)]
    public class cUpgradePro : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            HttpLinkLauncher.OpenLink(GetUpgradeProUrl());
            return Result.Succeeded;
        }
        /// <summary>
        /// An empty but non-null parameter value is returned unchanged; only null selects the
        /// built-in page.
        /// </summary>
        public static string GetUpgradeProUrl()
        {
            if (CurrentPackage.Component.Parameters.GetValue("UpgradeProUrl")!= null)
                return CurrentPackage.Component.Parameters.GetValue("UpgradeProUrl");
            return "http://www.vendor.example/Revit-BIM-tool/Cut-Opening-Pro.html";
        }
    }
}
