/*
 * Opens the add-in's help page in a browser. Start(UIApplication) initializes analytics, records a
 * command event and sends the queued events, then calls the parameterless Start to open the link.
 * GetHelpURL picks the address.
 */
using System;
using System.Text;
using Ac.Gui.Controls;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.Common.Command;
using FenteTia.CutOpening.Mui;
using FenteTia.DataAnalytics.GoogleAnalytics;

namespace FenteTia.CutOpening.Commands
{
	/// <summary>
	/// ReadOnly mode fits because the command never changes the model.
	/// </summary>
	[Transaction(TransactionMode.ReadOnly)]
	[Journaling(JournalingMode.NoCommandData)]
	public class cEHelp : ICommandStart
	{
		public UIApplication UiApp { get; set; }

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public Result Start(UIApplication UiApp)
		{
			// The event is recorded as Succeeded before the link is opened, whatever the outcome
			// of opening it.
			Core.InitializeGA(UiApp);
			//Send event
			Ga4Helper.SendCommandEventToGa(CutOpeningMui.GetString("cEHelp"), Result.Succeeded.ToString(), CommonEventParameterValue.None);
			//Send events
			Ga4Helper.SendEvents();
			return Start();
		}

		public Result Start()
		{
			HttpLinkLauncher.OpenLink(GetHelpURL());
			return Result.Succeeded;
		}

		/// <summary>
		/// Order of precedence: a non-null EHelpUrl component parameter wins, then the link for the
		/// Pro build, then the free-build link.
		/// </summary>
		public static String GetHelpURL()
		{
			if (CurrentPackage.Component.Parameters.GetValue("EHelpUrl") != null)
			{
				return (CurrentPackage.Component.Parameters.GetValue("EHelpUrl"));
			}
			else if (FenteTia.CutOpening.Structural.GlobalParametersOpenings.IsPro)
			{
				return "https://docs.vendor.example/3d-modeling-and-design/cut-opening";
			}
			else
			{
				return "http://www.vendor.example/products/tools4revit/cut-opening-free/e-help";
			}
		}
	}
}
