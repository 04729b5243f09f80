using System.Diagnostics;
using Icon = System.Drawing.Icon;

namespace FenteTia.Wpf.Controls.Converters
{
    /// <summary>
    /// The icon of the host application's main window, for the add-in's own windows.
    /// </summary>
    public static class MainWindowIconProvider
    {
        /// <summary>The icon of the running host program; null when it cannot be read.</summary>
        public static Icon GetIcon()
        {
            try
            {
                string path = Process.GetCurrentProcess().MainModule?.FileName;
                return string.IsNullOrEmpty(path) ? null : Icon.ExtractAssociatedIcon(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
