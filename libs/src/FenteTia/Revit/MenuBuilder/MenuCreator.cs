using Autodesk.Revit.UI;

namespace FenteTia.Revit.MenuBuilder
{
    /// <summary>Makes the host's panel of a <see cref="Panel"/>, on a tab of the add-in or on the Add-Ins tab.</summary>
    public static class MenuCreator
    {
        /// <summary>
        /// Makes (or finds) the panel named <see cref="Panel.Name"/> on the tab <paramref name="ribbonTabName"/> (the
        /// Add-Ins tab when none), making the tab when new, and keeps it in <see cref="Panel.CreatedPanel"/>.
        /// </summary>
        public static RibbonPanel Create(UIControlledApplication application, Panel panel, string ribbonTabName = null)
        {
            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            if (panel == null)
            {
                throw new ArgumentNullException(nameof(panel));
            }

            panel.CreatedPanel = RibbonPlacement.GetOrCreatePanel(application, ribbonTabName, panel.Name);
            return panel.CreatedPanel;
        }
    }
}
