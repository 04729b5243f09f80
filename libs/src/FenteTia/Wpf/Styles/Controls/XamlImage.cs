using System.Windows.Controls;

namespace FenteTia.Wpf.Styles.Controls
{
    /// <summary>An image drawn by its template, the XAML drawing bound to it.</summary>
    public class XamlImage : Control
    {
    }
}
