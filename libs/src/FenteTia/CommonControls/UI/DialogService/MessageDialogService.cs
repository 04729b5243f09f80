namespace FenteTia.CommonControls.UI.DialogService
{
    /// <summary>Shows messages to the user and gives the button pressed; an image (a WPF image source) may go with them.</summary>
    public interface IMessageDialogService
    {
        /// <summary>
        /// Shows <paramref name="message"/> under <paramref name="title"/>, asking yes or no when <paramref name="buttons"/>
        /// is <see cref="MessageDialogResult.Yes"/> or <see cref="MessageDialogResult.No"/>, else with an OK button.
        /// </summary>
        MessageDialogResult ShowMessage(string title, string message, MessageDialogResult buttons, MessageDialogIcon icon, object image = null);

        /// <summary>Shows <paramref name="message"/> with an OK button, as information unless <paramref name="kind"/> says otherwise.</summary>
        MessageDialogResult ShowOkDialog(string title, string message, MessageDialogResult kind, object image = null);
    }

    /// <summary>The messages as message boxes; the box shows no image.</summary>
    public class MessageDialogService : IMessageDialogService
    {
        public MessageDialogResult ShowMessage(string title, string message, MessageDialogResult buttons, MessageDialogIcon icon, object image = null) =>
            buttons == MessageDialogResult.Yes || buttons == MessageDialogResult.No
                ? MessageBoxService.ShowYesNo(message, title, buttons, icon)
                : MessageBoxService.Show(message, title, MessageDialogResult.OK, icon);

        public MessageDialogResult ShowOkDialog(string title, string message, MessageDialogResult kind, object image = null) =>
            MessageBoxService.Show(message, title, MessageDialogResult.OK, MessageDialogIcon.Information);
    }
}
