using System.Drawing;
using System.Windows.Forms;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.Structural.Commands
{
    /// <summary>
    /// Dialog shown when Revit can't cut an opening: the message in <see cref="labelErrorMessage"/>, an OK button
    /// (DialogResult.OK: ask again at the next failure) and an Ignore button (DialogResult.Ignore: skip such messages
    /// for the rest of the run).
    /// </summary>
    public class ErrorHandlingMessage : Form
    {
        public Label labelErrorMessage;
        private readonly Button _buttonOk;
        private readonly Button _buttonIgnore;

        public ErrorHandlingMessage()
        {
            Text = CutOpeningMui.GetString("globalCaptionError", "Error");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 160);

            labelErrorMessage = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(396, 100),
                AutoSize = false
            };

            _buttonOk = new Button
            {
                Text = CutOpeningMui.GetString("buttonOk", "OK"),
                DialogResult = DialogResult.OK,
                Location = new Point(228, 122),
                Size = new Size(85, 26)
            };

            _buttonIgnore = new Button
            {
                Text = CutOpeningMui.GetString("buttonIgnore", "Ignore"),
                DialogResult = DialogResult.Ignore,
                Location = new Point(323, 122),
                Size = new Size(85, 26)
            };

            Controls.Add(labelErrorMessage);
            Controls.Add(_buttonOk);
            Controls.Add(_buttonIgnore);
            AcceptButton = _buttonOk;
            CancelButton = _buttonOk;
        }
    }
}
