namespace FenteTia.Revit.MenuBuilder.Enums
{
    /// <summary>What a menu item becomes on the ribbon.</summary>
    public enum MenuItemKind
    {
        Push = 0,
        Separator = 1,
        Split = 2,
        Pulldown = 3,
        Stack = 4
    }
}
