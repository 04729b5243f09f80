using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The dialog of a new value for grid cells: a text box holding the current cell's value; OK gives the typed
    /// text in <see cref="ReturnValueObject"/> (the caller reads it as the storage type and spec it named).
    /// </summary>
    public class FormGetValue : Form
    {
        private readonly TextBox _textBox;

        public FormGetValue(string title, DataGridViewCell cell, StorageType storageType, Units units, ForgeTypeId spec)
        {
            Text = title;
            StorageType = storageType;
            Units = units;
            Spec = spec;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            _textBox = new TextBox { Dock = DockStyle.Top, Text = System.Convert.ToString(cell?.FormattedValue ?? cell?.Value) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = ok.Height + 6 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(_textBox);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(300, _textBox.Height + buttons.Height + 12);
        }

        public StorageType StorageType { get; }

        public Units Units { get; }

        public ForgeTypeId Spec { get; }

        public object ReturnValueObject => _textBox.Text;
    }
}
