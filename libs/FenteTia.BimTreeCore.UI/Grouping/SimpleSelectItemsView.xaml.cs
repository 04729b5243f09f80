/*
 * User control that runs the WPF preloader and then builds its XAML content, with no other
 * code-behind logic.
 */
using System.Windows.Controls;
using FenteTia.Common.ExtensionMethods;

namespace FenteTia.BimTreeCore.UI.Grouping
{
    /// <summary>
    /// Interaction logic for SimpleSelectItemsView.xaml
    /// </summary>
    public partial class SimpleSelectItemsView : UserControl
    {
        public SimpleSelectItemsView()
        {
            Wpf.Preload.Preloader.Load();
            InitializeComponent();

        }
    }
}
