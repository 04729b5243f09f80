using System.Windows;

namespace FenteTia.CommonControls.LoadFamilies
{
    /// <summary>The window's handlers named in its markup: its help window follows it.</summary>
    public partial class LoadFamiliesWindow
    {
        private void TreeConfigMainWindow_OnLocationChanged(object sender, EventArgs e) => PlaceHelpWindow();

        private void TreeConfigMainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e) => PlaceHelpWindow();
    }
}
