using System.Windows.Controls;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates;

/// <summary>
/// Interaction logic for MainSettingsTabView.xaml
/// </summary>
public partial class MainSettingsTabView : UserControl
{
	public MainSettingsTabView()
	{
		// Keep first in the constructor; markup-declared controls exist only afterwards.
		InitializeComponent();
	}
}
