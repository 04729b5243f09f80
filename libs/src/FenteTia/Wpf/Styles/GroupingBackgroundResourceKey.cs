namespace FenteTia.Wpf.Styles
{
    /// <summary>
    /// Keys of the background colors used to mark groups of rows or tree nodes.
    /// </summary>
    public enum GroupingBackgroundResourceKey
    {
        Black,
        Red,
        Green,
        Orange,
        Blue,
    }
}
