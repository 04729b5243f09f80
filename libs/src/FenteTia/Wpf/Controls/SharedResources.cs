namespace FenteTia.Wpf.Controls
{
    /// <summary>
    /// The shared resources of the tools' windows (icons, templates, brushes) by key: the window that loads the theme
    /// puts them here, and code without a window of its own reads them; a key nobody put gives null.
    /// </summary>
    public static class SharedResources
    {
        private static readonly Dictionary<object, object> Resources = new Dictionary<object, object>();

        public static void SetResource(object key, object value) => Resources[key] = value;

        public static object GetResource(object key) => key != null && Resources.TryGetValue(key, out object value) ? value : null;
    }
}
