using System.Windows.Controls;

namespace FenteTia.CutOpening.UI.Views
{
    /// <summary>
    /// Interaction logic for ColorLegendView.xaml
    /// </summary>
    public partial class ColorLegendView : UserControl
    {
        public ColorLegendView()
        {
            // Loads the XAML layout; named elements are null until this call.
            this.InitializeComponent();
        }
    }
}
