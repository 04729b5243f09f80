/*
 * WPF user control built from its XAML, with no code-behind logic.
 */
using System.Windows.Controls;

namespace FenteTia.Revit.FramingDimensioning.UI.Views;

public partial class MeasureDetailsSectionView : UserControl
{
   public MeasureDetailsSectionView()
   {
      // Builds the control's visual tree from the XAML definition.
      InitializeComponent();
   }
}
