namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    /// <summary>What the tool does in the chosen configurations folder.</summary>
    public enum AccessType
    {
        /// <summary>Only reads the configuration files.</summary>
        Read,
        /// <summary>Reads and writes them: the folder must be writable.</summary>
        ReadAndWrite
    }
}
