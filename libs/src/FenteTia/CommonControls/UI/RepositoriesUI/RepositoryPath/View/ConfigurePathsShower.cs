using System.IO;
using System.Windows.Forms;
using FenteTia.CommonControls.Services;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    /// <summary>
    /// Shows the dialog where the user chooses the folder of the configuration files, starting at the active one;
    /// the choice is recorded through <see cref="ConfigurePathsController"/>.
    /// </summary>
    public class ConfigurePathsShower
    {
        private string _helpUrl;
        private string _header;
        private string _initialPersonalPath;
        private AccessType _accessType = AccessType.Read;

        public ConfigurePathsShower SetHelpUrl(string helpUrl)
        {
            _helpUrl = helpUrl;
            return this;
        }

        /// <summary>Text shown above the folder choice.</summary>
        public ConfigurePathsShower SetMainOuterGroupBoxHeader(string header)
        {
            _header = header;
            return this;
        }

        public ConfigurePathsShower SetInitialPersonalPath(string initialPersonalPath)
        {
            _initialPersonalPath = initialPersonalPath;
            return this;
        }

        public ConfigurePathsShower SetAccessMode(AccessType accessType)
        {
            _accessType = accessType;
            return this;
        }

        /// <summary>
        /// True when the user chose a usable folder (created when missing, for read and write access); false when the
        /// folder can't be used; null when the dialog was cancelled.
        /// </summary>
        public bool? ShowDialog()
        {
            ConfigurePathsController controller = ConfigurePathsController.Create().SetInitialPersonalPath(_initialPersonalPath);
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = _header ?? string.Empty;
                dialog.SelectedPath = controller.GetActiveLocation() ?? string.Empty;
                dialog.ShowNewFolderButton = _accessType == AccessType.ReadAndWrite;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                string location = dialog.SelectedPath;
                try
                {
                    if (_accessType == AccessType.ReadAndWrite)
                    {
                        Directory.CreateDirectory(location);
                    }
                    else if (!Directory.Exists(location))
                    {
                        return false;
                    }

                    controller.SetActiveLocation(location);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
