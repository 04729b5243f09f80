using System.Windows;
using System.Windows.Media;
using FenteTia.Wpf.Styles;

namespace FenteTia.Wpf.Controls
{
    /// <summary>The shared theme resources for WPF: brushes of the theme colors, and resources by name.</summary>
    public static class SharedResources
    {
        /// <summary>A brush of the color of <paramref name="key"/>.</summary>
        public static Brush GetResource(ThemeResourceKey key)
        {
            System.Drawing.Color c = SharedResourcesExtensions.GetColor(key);
            return new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B));
        }

        /// <summary>The resource of that name in the application's resources; null when there is none.</summary>
        public static object GetResource(string key) => Application.Current?.TryFindResource(key);
    }
}
