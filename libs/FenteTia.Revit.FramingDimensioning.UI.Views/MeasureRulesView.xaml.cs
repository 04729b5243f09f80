/*
 * WPF user control defined by XAML, with only a constructor here.
 */
using System.Windows.Controls;

namespace FenteTia.Revit.FramingDimensioning.UI.Views;

public partial class MeasureRulesView : UserControl
{
   public MeasureRulesView()
   {
      // Builds the declared content before the control joins a window.
      InitializeComponent();
   }
}
