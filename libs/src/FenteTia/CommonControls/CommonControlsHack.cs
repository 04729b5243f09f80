namespace FenteTia.CommonControls
{
    /// <summary>
    /// Made by a command before it shows a window of the common controls, so the module holding their styles and
    /// templates is loaded and its resources found.
    /// </summary>
    public class CommonControlsHack
    {
    }
}
