namespace FenteTia.ElementExtentions.StorageClasses.CNC.DataClasses
{
    /// <summary>A machining command.</summary>
    public enum CncCommand
    {
    }
}
