using System.Windows.Controls;

namespace FenteTia.Wpf.Styles.CustomTemplates.LayoutTemplate
{
    /// <summary>The outer grid of a tool window (the style's layout root).</summary>
    public class MainGrid : Grid
    {
    }
}

namespace FenteTia.Wpf.Styles.CustomTemplates.IconButtons
{
    /// <summary>A browse button (shows "...").</summary>
    public class BrowseIconButton : Button
    {
        public BrowseIconButton()
        {
            Content = "...";
            MinWidth = 30;
        }
    }
}
