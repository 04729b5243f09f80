/*
 * Works out where Cut Opening configuration files are stored and makes sure that folder exists.
 * The default folder is "Configurations" under the application data and tool folder. The path
 * controller uses that default as the personal path and reports the active location. If the active
 * folder is missing, ValidateActiveLocation shows the configure-paths dialog and returns the
 * dialog's result.
 */
using System;
using System.IO;
using FenteTia.CommonControls.Services;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryPath.View;
using FenteTia.LoggingUtility;
using FenteTia.Repository.Repositories;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig
{
    public class ConfigManagerCutOpening
    {
        public static string GetCOConfigurationsFolderPath()
        {
            try
            {
                // The controller is seeded with the default folder, but the location it reports as
                // active can differ from it.
                return ConfigurePathsController.Create().SetInitialPersonalPath(FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigManagerCutOpening.GetConfigurationsFolderPath()).GetActiveLocation();
            }
            catch
            {
            }
            // Reached only when the controller call throws, so the caller still gets the default
            // folder instead of an exception.
            return FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigManagerCutOpening.GetConfigurationsFolderPath();
        }

        public static string GetConfigurationsFolderPath() => Path.Combine(Utilities.AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "Configurations");

        /// <summary>
        /// show/hide configure paths view
        /// </summary>
        /// <returns>true if user set path correctly, otherwise false</returns>
        public static bool? InvokeConfigurePaths() =>
            new ConfigurePathsShower()
            .SetHelpUrl((string)null)
            .SetMainOuterGroupBoxHeader(Ac.Mui.Localization.GetString("labelSelectWhereToStoreCutOpeningConfigFiles", "Select where to store Cut Opening configuration files"))
            .SetInitialPersonalPath(FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigManagerCutOpening.GetConfigurationsFolderPath())
            .SetAccessMode(AccessType.ReadAndWrite)
            .ShowDialog();

        /// <summary>
        /// Check if config folder exists and open config path view if doesnt exists
        /// </summary>
        /// <returns>return false if doesn't exist or error issue</returns>
        public static bool ValidateActiveLocation()
        {
            try
            {
                if (InputOutputUtilities.DirectoryExists(GetCOConfigurationsFolderPath()))
                    return true;
                bool? nullable = InvokeConfigurePaths();
                // A null dialog result becomes false, as does an explicit false.
                return nullable.GetValueOrDefault();
            }
            catch (Exception ex)
            {
                // A failure in the path lookup, the existence check or the dialog is logged here,
                // and the method then returns false.
                Logger.WriteLine("Unexpected error during configurations active location check", ex);
            }
            return false;
        }
    }
}
