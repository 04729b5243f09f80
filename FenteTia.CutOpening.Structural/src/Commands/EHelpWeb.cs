namespace FenteTia.CutOpening.Structural.Commands
{
    using Ac.Gui.Controls;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    /// <summary>
    /// Written for the build (absent from the first commit; FenteTia.CutOpening's cEHelp is its copy there): opens the help page,
    /// the component's "EHelpUrl" when its package names one, else the edition's.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Journaling(JournalingMode.NoCommandData)]
    public class EHelpWeb : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HttpLinkLauncher.OpenLink(GetHelpURL());
            return Result.Succeeded;
        }

        public static string GetHelpURL()
        {
            string url = CurrentPackage.Component?.Parameters.GetValue("EHelpUrl");
            if (url != null)
            {
                return url;
            }

            return GlobalParametersOpenings.IsPro
                ? "https://docs.vendor.example/3d-modeling-and-design/cut-opening"
                : "http://www.vendor.example/products/tools4revit/cut-opening-free/e-help";
        }
    }
}
