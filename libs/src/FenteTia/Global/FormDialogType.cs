namespace FenteTia.Global
{
    /// <summary>How a window is shown: modal, modeless, or inside the tool's own window.</summary>
    public enum FormDialogType
    {
        Modal,
        Modeless,
        MineWindow
    }
}
