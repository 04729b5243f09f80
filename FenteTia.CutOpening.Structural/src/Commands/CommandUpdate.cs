namespace FenteTia.CutOpening.Structural.Commands
{
    using Ac.Gui.Controls;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    /// <summary>
    /// Written for the build (absent from the first commit; FenteTia.CutOpening holds its copy): opens the download page of the
    /// update, the component's "UpdateUrl" when its package names one, else the one the version check gave.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly), Journaling(JournalingMode.NoCommandData)]
    public class CommandUpdate : IExternalCommand
    {
        public static string UpdateUrl = "http://www.vendor.example/products/bim-solutions/cut-opening/download";

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HttpLinkLauncher.OpenLink(CurrentPackage.Component?.Parameters.GetValue("UpdateUrl") ?? UpdateUrl);
            return Result.Succeeded;
        }
    }
}
