using System.Windows.Controls;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates;


/// <summary>
/// Interaction logic for JoinOpeningTabView.xaml
/// </summary>
public partial class JoinOpeningTabView : UserControl
{
	public JoinOpeningTabView()
	{
		// Without this call the markup never loads and the tab renders blank.
		InitializeComponent();
	}

}
