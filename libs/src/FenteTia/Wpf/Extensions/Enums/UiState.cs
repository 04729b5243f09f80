namespace FenteTia.Wpf.Extensions.Enums
{
    /// <summary>Whether a window takes commands (ready, also read as OK) or is busy with a long task.</summary>
    public enum UiState
    {
        Ready,
        OK = Ready,
        Busy
    }
}
