/*
 * WPF user control; its content is declared in the paired XAML.
 */
using System.Windows.Controls;

namespace FenteTia.Revit.FramingDimensioning.UI.Views;

public partial class MeasureDetailsView : UserControl
{
   public MeasureDetailsView()
   {
      // Builds the XAML content; skipping this leaves the control empty.
      InitializeComponent();
   }
}
