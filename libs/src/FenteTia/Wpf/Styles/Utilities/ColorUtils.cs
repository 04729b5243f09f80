using System.Windows.Media;

namespace FenteTia.Wpf.Styles.Utilities
{
    public static class ColorUtils
    {
        public static SolidColorBrush SolidColorBrushFromColor(Color color) => new SolidColorBrush(color);
    }
}
