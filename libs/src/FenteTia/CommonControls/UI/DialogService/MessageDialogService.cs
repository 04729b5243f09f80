namespace FenteTia.CommonControls.UI.DialogService
{
    /// <summary>Shows messages to the user from view models and controllers.</summary>
    public interface IMessageDialogService
    {
        /// <summary>A message with an OK button; <paramref name="result"/> names the kind of message.</summary>
        MessageDialogResult ShowOkDialog(string title, string message, MessageDialogResult result, object image = null);

        /// <summary>A message with the button <paramref name="buttons"/> and the icon given.</summary>
        MessageDialogResult ShowMessage(string title, string message, MessageDialogResult buttons, MessageDialogIcon icon, object image = null);
    }

    /// <summary>The message boxes of <see cref="MessageBoxService"/>.</summary>
    public class MessageDialogService : IMessageDialogService
    {
        public MessageDialogResult ShowOkDialog(string title, string message, MessageDialogResult result, object image = null) =>
            MessageBoxService.Show(message, title);

        public MessageDialogResult ShowMessage(string title, string message, MessageDialogResult buttons, MessageDialogIcon icon, object image = null) =>
            MessageBoxService.Show(message, title, buttons, icon, null,
                buttons == MessageDialogResult.Yes || buttons == MessageDialogResult.No ? new[] { MessageDialogResult.Yes, MessageDialogResult.No } : null);
    }
}
