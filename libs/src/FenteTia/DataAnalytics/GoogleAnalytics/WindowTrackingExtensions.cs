// Stand-in for the usage analytics: window tracking is attached, and nothing is sent.
using System.Windows;

namespace FenteTia.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// Stand-in of the usage analytics: tracking of a window is attached, and nothing is sent.
    /// </summary>
    public static class WindowTrackingExtensions
    {
        public static void AttachGATrakcingToWindow(this Window window)
        {
        }
    }
}
