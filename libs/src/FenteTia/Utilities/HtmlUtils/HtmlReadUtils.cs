using System.IO;
using System.Windows.Forms;

namespace FenteTia.Utilities.HtmlUtils
{
    /// <summary>
    /// Reads HTML files (e.g. clash reports) into a WinForms <see cref="HtmlDocument"/>.
    /// </summary>
    public static class HtmlReadUtils
    {
        private static readonly TimeSpan LoadTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// The document of the HTML file <paramref name="fullFilePath"/>, loaded in a browser control without running
        /// scripts; null when the file does not exist or does not load in time.
        /// </summary>
        public static HtmlDocument GetHtmlDocument(string fullFilePath)
        {
            if (string.IsNullOrEmpty(fullFilePath) || !File.Exists(fullFilePath))
            {
                return null;
            }

            var browser = new WebBrowser { ScriptErrorsSuppressed = true };
            browser.DocumentText = File.ReadAllText(fullFilePath);
            DateTime start = DateTime.Now;
            while (browser.ReadyState != WebBrowserReadyState.Complete)
            {
                if (DateTime.Now - start > LoadTimeout)
                {
                    return null;
                }

                Application.DoEvents();
            }

            return browser.Document;
        }
    }
}
