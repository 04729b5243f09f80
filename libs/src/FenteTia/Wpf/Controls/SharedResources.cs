using System.Windows.Media;
using FenteTia.Wpf.Styles;

namespace FenteTia.Wpf.Controls
{
    /// <summary>
    /// The shared resources of the tools' windows (icons, templates, brushes) by key: the window that loads the theme
    /// puts them here, and code without a window of its own reads them; a theme key nobody put gives a brush of the
    /// theme's color, any other key nobody put gives null.
    /// </summary>
    public static class SharedResources
    {
        private static readonly Dictionary<object, object> Resources = new Dictionary<object, object>();

        public static void SetResource(object key, object value) => Resources[key] = value;

        public static object GetResource(object key)
        {
            if (key != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            if (key is ThemeResourceKey theme)
            {
                System.Drawing.Color c = SharedResourcesExtensions.GetColor(theme);
                return new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B));
            }

            return null;
        }
    }
}
