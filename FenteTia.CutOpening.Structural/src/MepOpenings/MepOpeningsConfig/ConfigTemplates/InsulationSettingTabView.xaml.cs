/*
 * WPF user control whose constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates;


/// <summary>
/// Interaction logic for InsulationSettingTabView.xaml
/// </summary>
public partial class InsulationSettingTabView : UserControl
{
	public InsulationSettingTabView()
	{
		// Named XAML elements are null until this call runs.
		InitializeComponent();
	}

}
