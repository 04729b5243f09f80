/*
 * Describes the add-in's commands as a dockable menu rather than a ribbon.
 * CreateDocableAplicationMenus sets the localization language, then fills groups in order:
 * Create/Modify, a Configuration group only in the Pro edition, and Help. Each item is built from
 * the command type's full name, a localized label, the executing assembly's location and an
 * optional 16x16 icon. Renaming or moving a command class therefore changes the entry. Deriving
 * from MarshalByRefObject lets the launcher be called across application domains by reference.
 */
using System;
using System.Reflection;

using Autodesk.Revit.UI;

using FenteTia.Common.Command;

using FenteTia.Utilities.AppDomainUtils;
using Ac.AppApi.Controllers.Interfaces;
using Ac.AppApi.Models.Menu;
using FenteTia.CutOpening.Commands;

using FenteTia.CutOpening.Mui;

using FenteTia.CutOpening.Properties;


namespace FenteTia.CutOpening.Menu
{
    [Serializable]
    public class DocableAppLauncher: MarshalByRefObject, IDocableMenuCreator
    {
        public DocableAppLauncher()
        {

        }

        public DocableMenu CreateDocableAplicationMenus(UIApplication uiApp)
        {

            // The language is set before any GetString call, so every label below comes out in the
            // configured language, defaulting to "en".
            Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            var location = Assembly.GetExecutingAssembly().Location;
            var menu = new DocableMenu();

            #region Create/Modify
            var groupCreateModify = new DocableMenuGroup();

            groupCreateModify.Definition.Text = CutOpeningMui.GetString("labelCreateModify", "Create/Modify");

            // Command labels use the class name as the resource key, for example "cOpenings" for
            // cOpenings.
            var btnOpenings = new DockableMenuItem(typeof(cOpenings).FullName,
                CutOpeningMui.GetString("cOpenings"),
                location, typeof(cOpenings).FullName, null);
            groupCreateModify.MenuItems.Add(btnOpenings);

            var btnDeleteAllOpenings = new DockableMenuItem(typeof(cDeleteAllOpenings).FullName,
               CutOpeningMui.GetString("cDeleteAllOpenings"),
               location, typeof(cDeleteAllOpenings).FullName, null);
            groupCreateModify.MenuItems.Add(btnDeleteAllOpenings);

            // The free edition gets only openings and delete-all in this group. Pro adds
            // join/unjoin, fire dampers and structural openings to the same group.
            if (Structural.GlobalParametersOpenings.IsPro)
            {
                var btnJoinUnjoinOpenings = new DockableMenuItem(typeof(cJoinUnjoinOpenings).FullName,
                CutOpeningMui.GetString("cJoinUnjoinOpenings"),
                location, typeof(cJoinUnjoinOpenings).FullName, null);

                groupCreateModify.MenuItems.Add(btnJoinUnjoinOpenings);

                var btnFireDamper = new DockableMenuItem(typeof(cFireDampers).FullName,
                CutOpeningMui.GetString("cFireDampers"),
                location, typeof(cFireDampers).FullName, null);

                groupCreateModify.MenuItems.Add(btnFireDamper);

                var btnStructuralOpenings = new DockableMenuItem(typeof(cStructuralOpenings).FullName,
                CutOpeningMui.GetString("cStructuralOpenings"),
                location, typeof(cStructuralOpenings).FullName, null);
                groupCreateModify.MenuItems.Add(btnStructuralOpenings);
            }

            // This group is added in both editions; in the free edition it holds two items.
            menu.MenuGroups.Add(groupCreateModify);
            #endregion

            #region Configuration
            // The whole Configuration group, smart dimensions included, exists only in Pro. The
            // free menu therefore has just two groups: Create/Modify and Help.
            if (Structural.GlobalParametersOpenings.IsPro)
            {
                var groupConfigurations = new DocableMenuGroup();

                groupConfigurations.Definition.Text = CutOpeningMui.GetString("labelConfiguration", "Configuration");

                var btnOpeningsConfigs = new DockableMenuItem(typeof(cOpeningsConfiguration).FullName,
                    CutOpeningMui.GetString("cOpeningsConfiguration"), location
                    , typeof(cOpeningsConfiguration).FullName, null);

                groupConfigurations.MenuItems.Add(btnOpeningsConfigs);

                var btnFireDamperMappingConfig = new DockableMenuItem(typeof(cFireDumpersMappingConfig).FullName,
                    CutOpeningMui.GetString("cFireDumpersMappingConfig"), location
                   , typeof(cFireDumpersMappingConfig).FullName, null);

                groupConfigurations.MenuItems.Add(btnFireDamperMappingConfig);

                var btnStructuralOpeningConfig = new DockableMenuItem(typeof(cStructuralOpeningsConfig).FullName,
                    CutOpeningMui.GetString("cStructuralOpeningsConfig"), location
                   , typeof(cStructuralOpeningsConfig).FullName, null);

                groupConfigurations.MenuItems.Add(btnStructuralOpeningConfig);

                // Smart dimensions is the only Configuration item given an icon and a long
                // description, the latter taken from the commandSmartDimensionsToolTip key.
                var btnSmartDimensions = new DockableMenuItem(typeof(cSmartDimensions).FullName,
                    CutOpeningMui.GetString("cSmartDimensions"), location
                    , typeof(cSmartDimensions).FullName, Resources.icon_16x16_SmartDimensions);

                btnSmartDimensions.LongDescription = CutOpeningMui.GetString("commandSmartDimensionsToolTip");

                groupConfigurations.MenuItems.Add(btnSmartDimensions);

                menu.MenuGroups.Add(groupConfigurations);
            }
            #endregion

            #region Help
            // Help labels use the commandHelp and commandAbout keys rather than class names. Both
            // items carry their own 16x16 icons.
            var btnhelp = new DockableMenuItem(typeof(cEHelp).FullName, CutOpeningMui.GetString("commandHelp"), location, typeof(cEHelp).FullName, Resources.icon_16x16_Help);
            var btnAbout = new DockableMenuItem(typeof(About).FullName, CutOpeningMui.GetString("commandAbout"), location, typeof(About).FullName, Resources.icon_16x16_about1);

            var groupHelp = new DocableMenuGroup();
            groupHelp.Definition.Text = CutOpeningMui.GetString("labelHelp", "Help");
            groupHelp.MenuItems.Add(btnhelp);
            groupHelp.MenuItems.Add(btnAbout);
            menu.MenuGroups.Add(groupHelp);
            #endregion


            return menu;
        }
    }
}
