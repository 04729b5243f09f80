/*
 * Builds an AppliedConfiguration that identifies a configuration view model by copying only its
 * name and GUID.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

namespace FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions
{
    internal static class ConfigurationExtensions
    {
        public static AppliedConfiguration GetAppliedConfiguration(this ConfigurationVM config)
        {
            return new AppliedConfiguration { Name = config.ConfigurationName, Uid = config.GUID };
        }
    }
}
