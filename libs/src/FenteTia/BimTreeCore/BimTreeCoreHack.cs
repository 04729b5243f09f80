namespace FenteTia.BimTreeCore
{
    /// <summary>Made once before a view that uses the element tree library's resources, so that the library is loaded.</summary>
    public class BimTreeCoreHack
    {
    }
}
