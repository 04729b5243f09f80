using System.Windows.Controls;

namespace FenteTia.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterSetUserControlFixedSize.xaml
    /// </summary>
    public partial class FilterSetUserControlFixedSize : UserControl
    {
        public FilterSetUserControlFixedSize()
        {
            // Builds the XAML layout, an empty Grid, for this fixed-size variant.
            InitializeComponent();
        }
    }
}
