/*
 * Opens the modeless form for inserting and modifying duct dampers, driven by damper mapping data
 * stored in the active document. Start refuses to run if the form is already open. It registers
 * the modeless task executor and reads the mapping. When the mapping has entries, it shows an
 * interference-file dialog. After the dialog is confirmed, it finds the family library path, loads
 * the dialog's model data, mapping configuration and report file into an
 * InsertModifyDampersShowManger, and shows the form. Without mapping entries it shows a message
 * and returns Failed.
 */
using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.Common.Command;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.LoggingUtility;
using FenteTia.ElementUtils;
using FenteTia.ElementExtentions;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Services;
using FenteTia.CutOpening.Mui;
using FenteTia.Revit.MenuBuilder;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.UI.WPF;
using System.IO.Compression;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.CutOpening.Structural.Forms.DamperUI;
using FenteTia.CutOpening.Commands;
using System.Windows;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.Structural.MepOpenings.Models;

namespace FenteTia.CutOpening.Commands
{
	[Transaction(TransactionMode.Manual)]
	public class cFireDampers : ICommandCopyFiles, IExternalCommandAvailability
	{
		public UIApplication UiApp { get; set; }

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public Result Start(UIApplication UiApp)
		{
			this.UiApp = UiApp;

			var core = new Core();
			core.Start(this);
			return core.Result;
		}

		public Result Start()
		{
			// Only one instance of the form is allowed: if it is already open, it is brought to
			// the front and the command returns Failed.
			if (FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron(GlobalParametersOpenings.FormNameInsertModifyDampers))
			{
				return Result.Failed;
			}
			// The executor is registered before any dialog is shown so that work from the modeless
			// form is queued under that domain name.
			TaskExecutor.SetModellesTaskExecutor(InsertModifyDampersShowManger.EnqueueTask, InsertModifyDampersShowManger.ModelessDomainName);
			MappingInfo mappingInfo = MappingPersistance.ReadDampertMappingInfoForDocument(UiApp.ActiveUIDocument.Document);
			// Both a null mapping and an empty element list lead to the message branch.
			if (mappingInfo != null && !CollectionUtils.IsNullOrEmptyIList(mappingInfo.MappingElementsInfo))
			{
				var browseInterferencemapping = new BrowseInterferenceFileWithReportDampers();
				// The dialog's edit button runs the mapping configuration of the mapping-config
				// command.
				browseInterferencemapping.EditConfigFunction = cFireDumpersMappingConfig.ConfigureDampersByMappingTypes;
				browseInterferencemapping.HelpUrl = EHelpWeb.GetHelpURL();
				browseInterferencemapping.InitModelDataAnalyzer(UiApp, mappingInfo, InsertModifyDampersShowManger.ModelessDomainName);
				if (browseInterferencemapping.ShowDialog() == true)
				{
					// The library path depends on the document's display unit system and the
					// installed library location.
					string basePath = LibraryUtilities.GetLibraryLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem, LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation), true);
					InsertModifyDampersShowManger showManager = new InsertModifyDampersShowManger(UiApp);
					if (showManager.InitFormData(basePath,
						browseInterferencemapping.ModelData,
						browseInterferencemapping.MappingConfiguration,
						browseInterferencemapping.HtmlFilePath))
					{
						// The dialog reference is dropped before the modeless form is shown and
						// kept open.
						browseInterferencemapping = null;
						return showManager.ShowInsertModifyOpeningsForm();
					}
				}
			}
			else
			{
				MessageBoxService.Show(CutOpeningMui.GetString("messageMappingElementsNotFound")
					, CutOpeningMui.GetString("commandInsertDuctAccesories")
					, MessageDialogResult.OK
					, MessageDialogIcon.Information);
				return Result.Failed;
			}
			// This is reached when the dialog is not confirmed or InitFormData returns false.
			// default(Result) is the zero value of the Revit Result enum.
			return default;
		}

		/// <summary>
		/// Always returns true, so the command is enabled whatever the document state or the
		/// selected categories.
		/// </summary>
		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			return true;
		}
	}
}
