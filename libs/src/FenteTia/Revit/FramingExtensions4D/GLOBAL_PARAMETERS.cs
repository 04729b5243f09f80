namespace FenteTia.Revit.FramingExtensions4D
{
    /// <summary>Names shared by the framing tools.</summary>
    public static class GLOBAL_PARAMETERS
    {
        /// <summary>The folder of the Smart Dimensions configurations (and their backups) inside a configurations folder.</summary>
        public const string SDIM_CONFS_FOLDER_NAME = "SmartDimensions";
    }
}
