using System.Windows.Controls;

namespace FenteTia.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterSetUserControl.xaml
    /// </summary>
    public partial class FilterSetUserControl : UserControl
    {
        public FilterSetUserControl()
        {
            // Builds the visual tree from the XAML, which holds only an empty Grid.
            InitializeComponent();
        }
    }
}
