/*
 * Builds the dockable menu for the structural openings tool as a DocableMenu of up to three
 * groups. Each item is built from a command type's full name, given twice, plus a localized label,
 * this assembly's location and an optional image. The first group always holds three create/modify
 * commands and gains four more when GlobalParametersOpenings.IsPro is true. The configuration
 * group exists only in that mode, and the help group is always added last. Groups appear in the
 * order they are added, so the order of the MenuGroups.Add calls sets the order the caller
 * receives.
 */
using System;
using System.Reflection;
using Ac.AppApi.Controllers.Interfaces;
using Ac.AppApi.Models.Menu;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Commands;
using Openings = FenteTia.CutOpening.Structural.Properties.Resources;
using FenteTia.CutOpening.Structural.Properties;
using FenteTia.Utilities.AppDomainUtils;

namespace FenteTia.CutOpening.Structural.Menu
{
	[Serializable]
	public class DocableAppLauncher : MarshalByRefObject, IDocableMenuCreator
	{
		#region IDocableMenuCreator Members

		public DocableMenu CreateDocableAplicationMenus(UIApplication uiApp)
		{
			// Set before any label is looked up, so the lookups below run with the chosen
			// language.
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

			// Shared by every item, so each one points at a command class in this same assembly
			// file.
			string path = Assembly.GetExecutingAssembly().Location;

			//---------------------------------
			//	Grupo 1 -> Principales
			//---------------------------------

			DocableMenu menuAsistente = new DocableMenu();
			DocableMenuGroup g1 = new DocableMenuGroup();
			g1.Definition.Text = CutOpeningMui.GetString("labelCreateModify", "Create/Modify");

			// Unlike the other items, this label comes from Ac.Mui.Localization rather than
			// CutOpeningMui, and it is looked up without a second argument.
			DockableMenuItem item11 = new DockableMenuItem(typeof(CommandReadElements).FullName, Ac.Mui.Localization.GetString("commandReadElements"), path, typeof(CommandReadElements). FullName, null);
			g1.MenuItems.Add(item11);

			DockableMenuItem item3 = new DockableMenuItem(typeof(CommandInsertModifyOpenings). FullName, CutOpeningMui.GetString("cOpenings", ""), path, typeof(CommandInsertModifyOpenings). FullName, null);
			g1.MenuItems.Add(item3);

			DockableMenuItem item4 = new DockableMenuItem(typeof(CommandDeleteAllOpenings). FullName, CutOpeningMui.GetString("cDeleteAllOpenings", ""), path, typeof(CommandDeleteAllOpenings). FullName, null);
			g1.MenuItems.Add(item4);

			// Without Pro, the first group ends with the three items above. With Pro, these four
			// follow them in this order, giving seven.
			if (GlobalParametersOpenings.IsPro)
			{
				DockableMenuItem item6 = new DockableMenuItem(typeof(commandMepOpeningsRevision).FullName, CutOpeningMui.GetString("commandMepOpeningsRevision", ""), path, typeof(commandMepOpeningsRevision).FullName, null);
				g1.MenuItems.Add(item6);

				DockableMenuItem item7 = new DockableMenuItem(typeof(CommandJoinUnjoinOpenings). FullName, CutOpeningMui.GetString("cJoinUnjoinOpenings", ""), path, typeof(CommandJoinUnjoinOpenings). FullName, null);
				g1.MenuItems.Add(item7);

				DockableMenuItem item8 = new DockableMenuItem(typeof(CommandInsertUpdateFireDampers). FullName, CutOpeningMui.GetString("cFireDampers", ""), path, typeof(CommandInsertUpdateFireDampers). FullName, null);
				g1.MenuItems.Add(item8);

				DockableMenuItem item9= new DockableMenuItem(typeof(commandInsertUpdateStructuralOpenings). FullName, CutOpeningMui.GetString("cStructuralOpenings", ""), path, typeof(commandInsertUpdateStructuralOpenings). FullName, null);
				g1.MenuItems.Add(item9);			
			}
			//---------------------------------
			//	Creando la lista principal
			//---------------------------------

			menuAsistente.MenuGroups.Add(g1);

			//---------------------------------
			//	Grupo de Configuración
			//---------------------------------

			if (GlobalParametersOpenings.IsPro)
			{
				// Built and added only in Pro mode. Because it is added after g1 and before g3, it
				// sits between the main and help groups.
				DocableMenuGroup g2 = new DocableMenuGroup();
				g2.Definition.Text = CutOpeningMui.GetString("labelConfiguration", "Configuration");

				DockableMenuItem item1 = new DockableMenuItem(typeof(CommandConfiguration).FullName, CutOpeningMui.GetString("cOpeningsConfiguration", ""), path, typeof(CommandConfiguration).FullName, null);
				g2.MenuItems.Add(item1);

				DockableMenuItem item2 = new DockableMenuItem(typeof(CommandMapTypesToDuctAccesories). FullName, CutOpeningMui.GetString("cFireDumpersMappingConfig", ""), path, typeof(CommandMapTypesToDuctAccesories). FullName, null);
				g2.MenuItems.Add(item2);

				DockableMenuItem item5 = new DockableMenuItem(typeof(CommandStructuralOpeningsConfig). FullName, CutOpeningMui.GetString("cStructuralOpeningsConfig", ""), path, typeof(CommandStructuralOpeningsConfig). FullName, null);
				g2.MenuItems.Add(item5);

				// The only configuration item given an image, and its LongDescription is filled in
				// before it is added to the group.
				DockableMenuItem item10 = new DockableMenuItem(typeof(CommandSmartDimensions).FullName, CutOpeningMui.GetString("cSmartDimensions", ""), path, typeof(CommandSmartDimensions).FullName, Resources.icon_16x16_SmartDimensions);
				item10.LongDescription = CutOpeningMui.GetString("commandSmartDimensionsToolTip", "");
				g2.MenuItems.Add(item10);

				menuAsistente.MenuGroups.Add(g2);
			}

			//---------------------------------
			//	Grupo de Ayuda
			//---------------------------------

			DockableMenuItem item12 = new DockableMenuItem(typeof(EHelpWeb).FullName, CutOpeningMui.GetString("commandHelp", ""), path, typeof(EHelpWeb).FullName, Openings.icon_16x16_Help);
			DockableMenuItem item13 = new DockableMenuItem(typeof(About).FullName, CutOpeningMui.GetString("commandAbout", ""), path, typeof(About).FullName, Openings.icon_16x16_about1);

			// The help group's two items are created first. The group is then always added last,
			// whatever IsPro is.
			DocableMenuGroup g3 = new DocableMenuGroup();
			g3.Definition.Text = CutOpeningMui.GetString("labelHelp", "Help");
			g3.MenuItems.Add(item12);
			g3.MenuItems.Add(item13);
			menuAsistente.MenuGroups.Add(g3);

			// For example, with IsPro false this holds two groups, the main one with three items
			// and help with two; with IsPro true it holds three groups with seven, four and two
			// items.
			return menuAsistente;
		}

		#endregion
	}
}
