/*
 * Code-behind for a WPF user control whose constructor only builds the content declared in its
 * XAML markup.
 */
using System.Windows.Controls;

namespace FenteTia.CutOpening.UI.Views.InterferenceCategories
{
    /// <summary>
    /// Interaction logic for CategoriesSelectionView.xaml
    /// </summary>
    public partial class CategoriesSelectionView : UserControl
    {
        public CategoriesSelectionView()
        {
            this.InitializeComponent();
        }
    }
}
