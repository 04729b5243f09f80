namespace FenteTia.BimTreeCore.Persistance
{
    /// <summary>Saved display settings of the element tree: grouping and columns.</summary>
    public class BimTreeSettings
    {
    }
}
