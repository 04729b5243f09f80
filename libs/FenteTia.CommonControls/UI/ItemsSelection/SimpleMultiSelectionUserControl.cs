/*
 * Code-behind for a WPF user control whose only logic loads its markup-defined layout, with CA1416
 * platform-compatibility warnings turned off.
 */
#pragma warning disable CA1416

using System.Windows;
using FenteTia.Wpf.Common;
using FenteTia.Common;


namespace FenteTia.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// Interaction logic for SimpleMultiSelectionUserControl.xaml
    /// </summary>
    public partial class SimpleMultiSelectionUserControl
    {
        public SimpleMultiSelectionUserControl()
        {
            // Builds the elements declared in markup; any code added here must follow this call to
            // use them.
            InitializeComponent();
        }
    }
}
