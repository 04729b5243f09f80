using System.Windows.Controls;

namespace Ac.WpfControls
{
    /// <summary>An input of a whole number.</summary>
    public class IntegerUpDown : Control
    {
    }
}
