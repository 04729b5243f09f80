using System.IO;
using System.Windows.Forms;
using FenteTia.CommonControls.Services;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    /// <summary>
    /// Shows the dialog where the user chooses where the configuration files are kept: the personal folder (the
    /// initial personal path) or a shared folder, starting at the active one; the choice is recorded through
    /// <see cref="ConfigurePathsController"/>.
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
        /// True when the user chose a usable folder (the personal one, or a shared one that exists and, for read and
        /// write access, can be written); false when the shared folder can't be used (the choice is left as it was);
        /// null when the dialog was cancelled.
        /// </summary>
        public bool? ShowDialog()
        {
            ConfigurePathsController controller = ConfigurePathsController.Create().SetInitialPersonalPath(_initialPersonalPath);
            string active = controller.GetActiveLocation();
            bool isShared = !string.Equals(active, _initialPersonalPath, StringComparison.OrdinalIgnoreCase);
            using (var form = new Form { Text = _header ?? string.Empty, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterScreen, ClientSize = new System.Drawing.Size(520, 150) })
            {
                var personal = new RadioButton { Name = "personal", Text = "Personal: " + _initialPersonalPath, Checked = !isShared, AutoSize = true, Location = new System.Drawing.Point(12, 12) };
                var shared = new RadioButton { Name = "shared", Text = "Shared:", Checked = isShared, AutoSize = true, Location = new System.Drawing.Point(12, 44) };
                var path = new TextBox { Name = "sharedPath", Text = isShared ? active : string.Empty, Location = new System.Drawing.Point(90, 42), Width = 380 };
                var browse = new Button { Text = "...", Location = new System.Drawing.Point(476, 40), Width = 32 };
                browse.Click += (s, e) =>
                {
                    using (var dialog = new FolderBrowserDialog { Description = _header ?? string.Empty, SelectedPath = path.Text })
                    {
                        if (dialog.ShowDialog(form) == DialogResult.OK)
                        {
                            path.Text = dialog.SelectedPath;
                            shared.Checked = true;
                        }
                    }
                };
                var ok = new Button { Name = "ok", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(352, 110) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(433, 110) };
                form.Controls.AddRange(new Control[] { personal, shared, path, browse, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                string location = shared.Checked ? path.Text.Trim() : _initialPersonalPath;
                try
                {
                    if (shared.Checked && !Directory.Exists(location))
                    {
                        return false;
                    }

                    if (_accessType == AccessType.ReadAndWrite)
                    {
                        Directory.CreateDirectory(location);
                        string probe = Path.Combine(location, Guid.NewGuid().ToString("N") + ".tmp");
                        File.WriteAllText(probe, string.Empty);
                        File.Delete(probe);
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
