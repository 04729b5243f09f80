/*
 * Code-behind for a WPF user control that adds no logic beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates;

/// <summary>
/// Interaction logic for DimmensionsAndElevationsSettingsTemplateView.xaml
/// </summary>
public partial class DimmensionsAndElevationsSettingsTemplateView : UserControl
{
	public DimmensionsAndElevationsSettingsTemplateView()
	{
		// Builds the element tree declared in the XAML.
		InitializeComponent();
	}
}
