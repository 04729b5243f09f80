/*
 * WPF user control whose visible content comes from its paired XAML markup.
 */
using System.Windows.Controls;

namespace FenteTia.Revit.FramingDimensioning.UI.Views;

public partial class MeasureConfigurationSelectionView : UserControl
{
   public MeasureConfigurationSelectionView()
   {
      // Loads that markup; named child elements stay null until this runs.
      InitializeComponent();
   }
}
