using System.Windows.Controls;

namespace FenteTia.CutOpening.UI.Views
{
    /// <summary>
    /// Interaction logic for NavigationTreeView.xaml
    /// </summary>
    public partial class NavigationTreeView : UserControl
    {
        public NavigationTreeView()
        {
            // Builds the tree control from XAML; named elements are null before this call.
            this.InitializeComponent();
        }
    }
}
