/*
 * WPF user control with no code of its own beyond loading the XAML.
 */
using System.Windows.Controls;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates
{
	/// <summary>
	/// Interaction logic for InterferenceTabView.xaml
	/// </summary>
	public partial class InterferenceTabView : UserControl
	{
		public InterferenceTabView()
		{
			// Parses the XAML and connects its named elements.
			InitializeComponent();
		}


	}
}
