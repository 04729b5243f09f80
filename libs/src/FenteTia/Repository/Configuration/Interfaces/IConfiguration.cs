namespace FenteTia.Repository.Configuration.Interfaces
{
    /// <summary>A named configuration with an id.</summary>
    public interface IConfiguration
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
    }
}
