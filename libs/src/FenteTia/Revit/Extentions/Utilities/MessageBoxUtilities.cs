using System.Windows.Forms;

namespace FenteTia.Revit.Extentions.Utilities
{
    public static class MessageBoxUtilities
    {
        /// <summary>
        /// Shows a message with an OK button, titled with the running add-in's name; with <paramref name="topMost"/> it
        /// stays above the host's windows. The text also goes to the trace.
        /// </summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool topMost = false, bool showInTaskbar = false)
        {
            System.Diagnostics.Trace.WriteLine(message);
            string caption = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "FenteTia";
            if (topMost || showInTaskbar)
            {
                using (var owner = new Form { TopMost = topMost, ShowInTaskbar = showInTaskbar })
                {
                    return MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, icon);
                }
            }

            return MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
        }
    }
}
