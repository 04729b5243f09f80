using System.Windows.Controls;

namespace FenteTia.CutOpening.UI.Views.BimProperties
{
    /// <summary>
    /// Interaction logic for PropertiesViewCo.xaml
    /// </summary>
    public partial class PropertiesViewCo : UserControl
    {
    }
}
