/*
 * WPF user control whose layout lives entirely in its XAML markup.
 */
using System.Windows.Controls;

namespace FenteTia.Revit.FramingDimensioning.UI.Views;

public partial class MeasureRuleDetailsView : UserControl
{
   public MeasureRuleDetailsView()
   {
      // Loads the XAML markup and connects any named elements to fields.
      InitializeComponent();
   }
}
