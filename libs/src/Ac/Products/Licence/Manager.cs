using System.Drawing;
using System.Windows.Forms;

namespace Ac.Products.Licence
{
    /// <summary>The product information of an installed package shown to the user.</summary>
    public static class Manager
    {
        /// <summary>
        /// Shows the about box (a WinForms dialog, closed by its OK button) of the component <paramref name="componentId"/>
        /// of <paramref name="package"/>: its name, the package version, the installation's library and
        /// <paramref name="aboutText"/>; with <paramref name="showLicenceInfo"/>, the licence state too (the stand-in
        /// licence server grants none).
        /// </summary>
        public static void ShowAboutInfo(InstalledPackageBase installedPackage, Package package, string componentId, string aboutText, bool showLicenceInfo)
        {
            Component component = package?.Components.GetComponent(componentId);
            var lines = new List<string>
            {
                $"{package?.DisplayName} {package?.Definition?.VersionMajor}.{package?.VersionMinor}.{package?.VersionBuild}",
                aboutText,
                installedPackage?.LibraryLocation ?? string.Empty,
            };
            if (showLicenceInfo)
            {
                lines.Add("Licence: none");
            }

            using (var form = new Form { Text = component?.DisplayName ?? package?.DisplayName, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
            {
                var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
                foreach (string line in lines)
                {
                    panel.Controls.Add(new Label { Text = line, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(0, 0, 0, 8) });
                }

                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                panel.Controls.Add(ok);
                form.Controls.Add(panel);
                form.AcceptButton = ok;
                form.CancelButton = ok;
                form.ShowDialog();
            }
        }
    }
}
