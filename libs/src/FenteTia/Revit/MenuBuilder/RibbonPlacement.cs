using Autodesk.Revit.UI;

namespace FenteTia.Revit.MenuBuilder
{
    /// <summary>Finds or makes the tab and the panel an add-in's buttons go on.</summary>
    internal static class RibbonPlacement
    {
        /// <summary>
        /// The panel <paramref name="panelName"/> of the tab <paramref name="tabName"/> (the Add-Ins tab when blank):
        /// the one there, or a new one; the tab is made when it doesn't exist, as several add-ins share a tab.
        /// </summary>
        public static RibbonPanel GetOrCreatePanel(UIControlledApplication application, string tabName, string panelName)
        {
            if (string.IsNullOrWhiteSpace(tabName))
            {
                return application.GetRibbonPanels().FirstOrDefault(p => p.Name == panelName) ?? application.CreateRibbonPanel(panelName);
            }

            try
            {
                application.CreateRibbonTab(tabName);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // The tab is there already.
            }

            return application.GetRibbonPanels(tabName).FirstOrDefault(p => p.Name == panelName) ?? application.CreateRibbonPanel(tabName, panelName);
        }
    }
}
