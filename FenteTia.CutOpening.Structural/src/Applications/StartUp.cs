/*
 * Revit add-in entry point: at startup it restores the original culture, picks the UI language and
 * then builds the menu, while shutdown does nothing and reports success.
 */
using Autodesk.Revit.Attributes;

using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural.Menu;

using Ac.Mui;
using Ac.Mui.Utils;
using FenteTia.Utilities.AppDomainUtils;

namespace FenteTia.CutOpening.Structural.Applications
{
	[Transaction(TransactionMode.Manual)]
	public class StartUp :  IExternalApplication
	{
		public Result OnStartup(UIControlledApplication application)
		{
			Culture.ResetCurrentCultureToOriginal();

			Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

			// The flag is set before CreateMenu.Create runs, so that call can read it.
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
