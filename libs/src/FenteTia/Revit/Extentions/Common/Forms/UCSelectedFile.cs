using System.Windows.Forms;

namespace FenteTia.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// A file path box with a browse button. The button raises <see cref="SelectNewFileExternalEvent"/> when it has a
    /// handler; otherwise it opens a file dialog (of <see cref="Filter"/>) and puts the chosen path in the box.
    /// </summary>
    public class UCSelectedFile : UserControl
    {
        public TextBox textBoxFilePath;
        public Button buttonSelectNewFile;

        public UCSelectedFile()
        {
            textBoxFilePath = new TextBox { Name = "textBoxFilePath", Dock = DockStyle.Fill, ReadOnly = true };
            buttonSelectNewFile = new Button { Name = "buttonSelectNewFile", Text = "...", Dock = DockStyle.Right, AutoSize = true };
            buttonSelectNewFile.Click += ButtonSelectNewFile_Click;
            Controls.Add(textBoxFilePath);
            Controls.Add(buttonSelectNewFile);
            Height = textBoxFilePath.PreferredHeight + 4;
            Dock = DockStyle.Fill;
        }

        public event EventHandler SelectNewFileExternalEvent;

        public string Filter { get; set; } = string.Empty;

        public string FilePath => textBoxFilePath.Text;

        public void SetInitialPath(string path)
        {
            textBoxFilePath.Text = path ?? string.Empty;
        }

        private void ButtonSelectNewFile_Click(object sender, EventArgs e)
        {
            if (SelectNewFileExternalEvent != null)
            {
                SelectNewFileExternalEvent(sender, e);
                return;
            }

            using (var dialog = new OpenFileDialog { Filter = Filter, FileName = textBoxFilePath.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxFilePath.Text = dialog.FileName;
                }
            }
        }
    }

    /// <summary>A family file (.rfa) path box with a browse button.</summary>
    public class UCSelectedFamily : UCSelectedFile
    {
        public UCSelectedFamily()
        {
            Filter = "Revit family|*.rfa";
        }
    }
}
