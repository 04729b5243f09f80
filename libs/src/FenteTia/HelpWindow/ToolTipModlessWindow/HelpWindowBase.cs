using System.Windows;

namespace FenteTia.HelpWindow.ToolTipModlessWindow
{
    /// <summary>A help text shown beside a window.</summary>
    public class HelpItem
    {
    }

    /// <summary>
    /// A window that can show its help in a modeless window beside it; the help window follows it when it moves or
    /// changes size.
    /// </summary>
    public class HelpWindowBase : Window
    {
        /// <summary>The modeless help window shown beside this one; null while none is shown.</summary>
        public Window HelpWindow { get; set; }

        /// <summary>Puts the help window at this window's right edge, level with its top.</summary>
        protected void PlaceHelpWindow()
        {
            if (HelpWindow == null)
            {
                return;
            }

            HelpWindow.Left = Left + ActualWidth;
            HelpWindow.Top = Top;
        }
    }
}
