namespace FenteTia.Repository.Configuration
{
    /// <summary>A named configuration kept as an XML file; a predefined one ships with the program.</summary>
    public interface IXmlConfiguration
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
        bool IsPedefinedConfig { get; set; }
    }
}
