using System.Windows.Forms;

namespace FenteTia.CommonControls.UI.DialogService
{
    /// <summary>
    /// Message boxes of the tools (WinForms): a message with an OK button, a yes/no question and an error message.
    /// </summary>
    public static class MessageBoxService
    {
        /// <summary>
        /// Shows <paramref name="message"/> with an OK button, or with Yes and No when <paramref name="buttons"/> names
        /// them (<paramref name="defaultResult"/> is then the preselected one); gives the button pressed.
        /// </summary>
        public static MessageDialogResult Show(string message, string caption = null,
            MessageDialogResult defaultResult = MessageDialogResult.OK, MessageDialogIcon icon = MessageDialogIcon.None,
            IWin32Window owner = null, MessageDialogResult[] buttons = null)
        {
            if (buttons != null && buttons.Contains(MessageDialogResult.Yes) && buttons.Contains(MessageDialogResult.No))
            {
                return ShowYesNo(message, caption, defaultResult, icon, owner);
            }

            MessageBox.Show(owner, message ?? string.Empty, caption ?? string.Empty, MessageBoxButtons.OK, ToIcon(icon));
            return MessageDialogResult.OK;
        }

        /// <summary>Asks <paramref name="message"/> with Yes and No; <paramref name="defaultResult"/> is the preselected button.</summary>
        public static MessageDialogResult ShowYesNo(string message, string caption = null,
            MessageDialogResult defaultResult = MessageDialogResult.Yes, MessageDialogIcon icon = MessageDialogIcon.None,
            IWin32Window owner = null)
        {
            MessageBoxDefaultButton defaultButton = defaultResult == MessageDialogResult.No ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1;
            DialogResult result = MessageBox.Show(owner, message ?? string.Empty, caption ?? string.Empty, MessageBoxButtons.YesNo, ToIcon(icon), defaultButton);
            return result == DialogResult.Yes ? MessageDialogResult.Yes : MessageDialogResult.No;
        }

        /// <summary>Shows <paramref name="message"/> as an error.</summary>
        public static MessageDialogResult ShowErrorMessage(string message, string caption = null)
        {
            return Show(message, caption, MessageDialogResult.OK, MessageDialogIcon.Error);
        }

        private static MessageBoxIcon ToIcon(MessageDialogIcon icon)
        {
            switch (icon)
            {
                case MessageDialogIcon.Information:
                    return MessageBoxIcon.Information;
                case MessageDialogIcon.Warning:
                    return MessageBoxIcon.Warning;
                case MessageDialogIcon.Exclamation:
                    return MessageBoxIcon.Exclamation;
                case MessageDialogIcon.Error:
                    return MessageBoxIcon.Error;
                default:
                    return MessageBoxIcon.None;
            }
        }
    }
}
