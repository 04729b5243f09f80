/*
 * Code-behind with no logic of its own: the constructor only builds the content declared in XAML,
 * and nullable reference checks are on for the file.
 */
using System.Windows.Controls;

#nullable enable

namespace FenteTia.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for OrderItemsControlHorizontalView.xaml
    /// </summary>
    public partial class OrderItemsControlHorizontalView : UserControl
    {
        public OrderItemsControlHorizontalView()
        {
            InitializeComponent();
        }

    }
}
