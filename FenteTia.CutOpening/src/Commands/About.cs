/*
 * Shows the product's About information. Execute and both Start overloads end in the parameterless
 * Start, which sets the interface language, initialises the app domain with product data and the
 * help URL, restores the original culture, and passes the localized about text with the package
 * and component data to the licence manager.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

using FenteTia.Common.Command;

using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.ReadOnly), Journaling(JournalingMode.UsingCommandData)]
    public class About : Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult, ICommandStart
    {
        public UIApplication UiApp { get; set; }
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            // The passed application is not used or stored, and this path does not go through
            // Core, so no licence check runs before the About box.
            return Start();
        }

        public Result Start()
        {
            Ac.Mui.Localization.Language = FenteTia.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            FenteTia.Utilities.AppDomainUtils.ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_ProductG20, Properties.Resources.ApplicationData_SubProductG20, cEHelp.GetHelpURL());
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            var AboutText = CutOpeningMui.GetString("labelAboutText");
            Ac.Products.Licence.Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, AboutText, true);
            // Whatever the user does in the About box, the command reports success.
            return Result.Succeeded;
        }
    }
}
