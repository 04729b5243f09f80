using System.Diagnostics;

namespace Ac.Gui.Controls
{
    /// <summary>
    /// Opens web links in the user's browser: Windows opens the address itself; elsewhere it is handed to the program the
    /// BROWSER environment variable names, else to the desktop's opener, xdg-open.
    /// </summary>
    public static class HttpLinkLauncher
    {
        /// <summary>Opens <paramref name="url"/>; a blank link opens nothing.</summary>
        public static void OpenLink(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return;
            }

            string opener = Environment.GetEnvironmentVariable("BROWSER");
            Process.Start(new ProcessStartInfo(string.IsNullOrEmpty(opener) ? "xdg-open" : opener, "\"" + url + "\"") { UseShellExecute = false });
        }
    }
}
