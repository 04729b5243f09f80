/*
 * Code-behind for a user control whose content is declared in XAML; the constructor only builds
 * that content.
 */
using System.Windows.Controls;

namespace FenteTia.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for AddRemoveItemsControlView.xaml
    /// </summary>
    public partial class AddRemoveItemsControlView : UserControl
    {
        public AddRemoveItemsControlView()
        {
            InitializeComponent();
        }
    }
}
