using System.Windows;

namespace FenteTia.Revit.FramingDimensioning.UI.Views
{
    /// <summary>The Smart Dimensions window, made of the Measure* views over its view model.</summary>
    public partial class SmartDimensionsWindow : Window
    {
        public SmartDimensionsWindow()
        {
            InitializeComponent();
        }
    }
}
