using System.Windows;

namespace FenteTia.Common.UI
{
    /// <summary>Placing windows.</summary>
    public static class WindowStateSettingsHelper
    {
        /// <summary>Puts the window's top left corner at the mouse pointer, kept inside the screen's work area.</summary>
        public static void SetFormLocationByMouse(Window window)
        {
            System.Drawing.Point mouse = System.Windows.Forms.Control.MousePosition;
            Rect area = SystemParameters.WorkArea;
            window.Left = Math.Max(area.Left, Math.Min(mouse.X, area.Right - window.ActualWidth));
            window.Top = Math.Max(area.Top, Math.Min(mouse.Y, area.Bottom - window.ActualHeight));
        }
    }
}
