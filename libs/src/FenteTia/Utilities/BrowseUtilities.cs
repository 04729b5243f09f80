using System.IO;
using System.Windows.Forms;

namespace FenteTia.Utilities
{
    /// <summary>
    /// File choice dialogs.
    /// </summary>
    public static class BrowseUtilities
    {
        /// <summary>
        /// Lets the user choose a file of <paramref name="filter"/> (a dialog filter such as "TXT files (*.txt)|*.txt"),
        /// starting in the folder of <paramref name="initialPath"/>; gives the chosen path, or
        /// <paramref name="initialPath"/> when the dialog is cancelled.
        /// </summary>
        public static string BrowseForFilePath(string initialPath, string filter)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = filter ?? string.Empty;
                dialog.CheckFileExists = true;
                if (!string.IsNullOrEmpty(initialPath))
                {
                    string folder = Path.GetDirectoryName(initialPath);
                    if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                    {
                        dialog.InitialDirectory = folder;
                    }

                    dialog.FileName = Path.GetFileName(initialPath);
                }

                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : initialPath;
            }
        }
    }
}
