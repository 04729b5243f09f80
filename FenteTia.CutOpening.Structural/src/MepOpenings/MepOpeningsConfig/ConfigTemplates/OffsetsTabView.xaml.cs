/*
 * WPF user control code-behind that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates;

public partial class OffsetsTabView : UserControl
{
	public OffsetsTabView()
	{
		InitializeComponent();
	}
}
