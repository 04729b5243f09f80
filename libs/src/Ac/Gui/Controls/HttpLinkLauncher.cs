using System.Diagnostics;

namespace Ac.Gui.Controls
{
    /// <summary>Opens web links in the user's browser.</summary>
    public static class HttpLinkLauncher
    {
        /// <summary>Opens <paramref name="url"/>; a blank link opens nothing.</summary>
        public static void OpenLink(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
