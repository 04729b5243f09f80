/*
 * Shows the add-in's About information from a read-only Revit command. It sets the interface
 * language, initializes the application domain with product data and a help URL, and restores the
 * thread culture. It then passes a localized HTML text to the licence manager's about display and
 * reports success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.CutOpening.Structural.Properties;
using FenteTia.CutOpening.Mui;
using Ac.Mui;
using Ac.Mui.Utils;
using Ac.AppApi;
using Ac.Products;

namespace FenteTia.CutOpening.Structural.Commands
{
    [Transaction(TransactionMode.ReadOnly)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class About : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The language is resolved first because InitAppDomain takes it as its first argument.
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

            ConfigAppDomain.InitAppDomain(Localization.Language,
                Resources.ApplicationData_ProductG20,
                Resources.ApplicationData_SubProductG20,
                EHelpWeb.GetHelpURL());

            Culture.ResetCurrentCultureToOriginal();

            string htmlStr = CutOpeningMui.GetString("labelAboutText");

            Ac.Products.Licence.Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, htmlStr, true);            
           
            return Result.Succeeded;
        }
    }
}
