/*
 * Revit entry point for the add-in: at startup it restores the original UI culture and sets the
 * localization language from the app-domain config, with "en" as the default. It then marks the
 * menu as started from Revit and builds the ribbon. Shutdown does nothing.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

using FenteTia.Utilities.AppDomainUtils;

using FenteTia.CutOpening.Menu;


namespace FenteTia.CutOpening.Applications
{
    [Transaction(TransactionMode.Manual)]
    public class StartUp:IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");


            CreateMenu.InitializedFromRevitStartUp = true;

            CreateMenu.Create(application);


            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }        
    }
}
