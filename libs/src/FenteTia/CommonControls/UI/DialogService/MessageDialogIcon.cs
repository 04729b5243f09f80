namespace FenteTia.CommonControls.UI.DialogService
{
    /// <summary>The icon of a message box.</summary>
    public enum MessageDialogIcon
    {
        None,
        Information,
        Warning,
        Exclamation,
        Error
    }
}
