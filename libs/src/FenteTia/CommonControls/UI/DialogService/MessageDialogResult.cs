namespace FenteTia.CommonControls.UI.DialogService
{
    /// <summary>
    /// The button a message box offers and the one the user pressed. Ok and Okay are other spellings of OK.
    /// </summary>
    public enum MessageDialogResult
    {
        None,
        OK,
        Ok = OK,
        Okay = OK,
        Yes,
        No,
        Information
    }
}
