/*
 * Plain code-behind for a user control: the constructor only calls InitializeComponent to build
 * the content declared in XAML.
 */
using System.Windows.Controls;

#nullable enable

namespace FenteTia.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for OrderItemsControlView.xaml
    /// </summary>
    public partial class OrderItemsControlView : UserControl
    {
        public OrderItemsControlView()
        {
            InitializeComponent();
        }
    }
}
