using System.Windows.Controls;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates;


/// <summary>
/// Interaction logic for CommonSettingsTabView.xaml
/// </summary>
public partial class CommonSettingsTabView : UserControl
{
	public CommonSettingsTabView()
	{
		// Loads the markup layout; without this call the tab stays empty.
		InitializeComponent();
	}
}
