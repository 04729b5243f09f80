/*
 * Builds the add-in's ribbon panel at Revit startup. Create resolves the ribbon tab name and
 * constructs the shared MenuBuilder with callbacks for localized text, bitmaps and the help link.
 * CreateMenuRibbon then adds items to that builder in order and builds the panel. The Pro flag in
 * GlobalParametersOpenings decides which commands and which settings stack appear. _menuBuilder
 * must be created by Create before CreateMenuRibbon runs.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;

using Autodesk.Revit.UI;

using FenteTia.Revit.MenuBuilder.Ribbon;

using FenteTia.Common.Command;
using FenteTia.CutOpening.Mui;

using FenteTia.CutOpening.Structural;

using FenteTia.CutOpening.Properties;
using FenteTia.CutOpening.Commands;

namespace FenteTia.CutOpening.Menu
{
    class CreateMenu
    {
        public static bool InitializedFromRevitStartUp = false;


        public static string Guid_PanelConfiguration = "80C614E6-847E-4588-80E3-7C234E5336D7";



        public static string Guid_buttonInsertModify = "80901CFE-7614-459E-854F-FC74ED9F9202";

        private static MenuBuilder _menuBuilder;

        public static void Create(UIControlledApplication application)
        {
            // Any exception thrown while building is caught and not rethrown, so startup carries
            // on without a complete menu.
            try
            {
                // The component's own RibbonTabName is used unless it is null or whitespace; in
                // that case the package-level value is used.
                var ribbonTabName = !string.IsNullOrWhiteSpace(CurrentPackage.Component.Parameters.GetValue("RibbonTabName")) ? 
                    CurrentPackage.Component.Parameters.GetValue("RibbonTabName") : CurrentPackage.Package.Parameters.GetValue("RibbonTabName");

                _menuBuilder = new MenuBuilder(application, 
                    Assembly.GetExecutingAssembly().Location,
                    GetLocalizedString,
                    GetLocalizedBitmap,
                    GetEHelpLink);

                CreateMenuRibbon(application, ribbonTabName, CurrentPackage.Component.Definition.Id, CurrentPackage.Component.DisplayName);
            }
            catch (Exception)
            {

            }

        }

        public static void CreateMenuRibbon(UIControlledApplication application
            , string ribbonTabName, string panelId, string panelName)
        {
            var ribbon = new CreateRibbon(_menuBuilder);
            var menu = new FenteTia.Revit.MenuBuilder.Ribbon.Menu(_menuBuilder);

            // Item order sets panel order: the openings button first; then, for Pro, a separator
            // and join/unjoin; then the settings stack; then, for Pro, smart dimensions.
            _menuBuilder.AddMenuItem(menu.CreatePushItem<cOpenings>());

            if (GlobalParametersOpenings.IsPro)
            {
                _menuBuilder.AddMenuItem(menu.CreateSeparator());
                _menuBuilder.AddMenuItem(menu.CreatePushItem<cJoinUnjoinOpenings>());
            }

            _menuBuilder.AddMenuItem(menu.CreateSeparator());
            // Pro gets the full settings stack with configuration and a settings pulldown. The
            // free edition gets the reduced stack with a direct help button.
            _menuBuilder.AddMenuItem(GlobalParametersOpenings.IsPro? ribbon.CreateSettingsAndConfigurationsStackMenuItem() 
                : ribbon.CreateSettingsAndConfigurationsStackMenuItemForFree());

            if (GlobalParametersOpenings.IsPro)
            {
                _menuBuilder.AddMenuItem(menu.CreateSeparator());
                _menuBuilder.AddMenuItem(menu.CreatePushItem<cSmartDimensions>());
            }

            _menuBuilder.BuildMenu(ribbonTabName, panelName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLocalizedString(string key)
        {
            return CutOpeningMui.GetString(key);
        }

        public static Bitmap GetLocalizedBitmap(string key)
        {
            return GetImageFromResource(key);
        }

        public static string GetEHelpLink()
        {
            return FenteTia.CutOpening.Commands.cEHelp.GetHelpURL();
        }

        private static Bitmap GetImageFromResource(string name)
        {
            // Returns null when no resource has this name, or when the resource is not a Bitmap.
            object o = Resources.ResourceManager.GetObject(name);

            if (o != null)
            {
                return o as Bitmap;
            }

            return null;
        }
    }
}
