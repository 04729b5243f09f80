using System.IO;
using FenteTia.Utilities.AppDomainUtils;

namespace FenteTia.CommonControls.Services
{
    /// <summary>
    /// Where a tool keeps its configuration files: the folder the user chose (recorded in the tool folder of the
    /// application data), or the initial personal folder while none is chosen.
    /// </summary>
    public class ConfigurePathsController
    {
        private const string LocationFileName = "ConfigurationsLocation.txt";

        private string _initialPersonalPath;

        private ConfigurePathsController()
        {
        }

        public static ConfigurePathsController Create() => new ConfigurePathsController();

        /// <summary>The folder used while the user has chosen none.</summary>
        public ConfigurePathsController SetInitialPersonalPath(string initialPersonalPath)
        {
            _initialPersonalPath = initialPersonalPath;
            return this;
        }

        /// <summary>The chosen folder, or the initial personal folder (made when missing, as the tool's own) when none is recorded.</summary>
        public string GetActiveLocation()
        {
            string file = GetLocationFile();
            if (File.Exists(file))
            {
                string location = File.ReadAllText(file).Trim();
                if (!string.IsNullOrEmpty(location))
                {
                    return location;
                }
            }

            if (!string.IsNullOrEmpty(_initialPersonalPath))
            {
                Directory.CreateDirectory(_initialPersonalPath);
            }

            return _initialPersonalPath;
        }

        /// <summary>Records <paramref name="location"/> as the chosen folder; null or empty goes back to the initial personal folder.</summary>
        public void SetActiveLocation(string location)
        {
            string file = GetLocationFile();
            if (string.IsNullOrEmpty(location) || string.Equals(location, _initialPersonalPath, StringComparison.OrdinalIgnoreCase))
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }

                return;
            }

            File.WriteAllText(file, location);
        }

        private static string GetLocationFile() => Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), LocationFileName);
    }
}
