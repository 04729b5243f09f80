/*
 * Status bar user control code-behind; its constructor only builds the content declared in XAML.
 */
using System.Windows.Controls;



namespace FenteTia.CutOpening.UI.Views
{
    /// <summary>
    /// Interaction logic for StatusBarUserControl.xaml
    /// </summary>
    public partial class StatusBarUserControl : UserControl
    {

        public StatusBarUserControl()
        {
            this.InitializeComponent();
        }
    }
}
