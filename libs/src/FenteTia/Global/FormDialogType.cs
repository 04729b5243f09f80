namespace FenteTia.Global
{
    /// <summary>
    /// How a tool window is shown: as a dialog (<see cref="Normal"/> and <see cref="Modal"/> both name it), modeless
    /// beside the host, or as a window of the host's own (<see cref="MineWindow"/>).
    /// </summary>
    public enum FormDialogType
    {
        Normal,
        Modal,
        Modeless,
        MineWindow
    }
}
