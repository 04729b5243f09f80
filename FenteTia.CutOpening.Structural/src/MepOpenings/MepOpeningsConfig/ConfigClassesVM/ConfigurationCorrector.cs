/*
 * Acts as a value-provider step that calls CorrectSettingsIfNeeded on every deserialized
 * configuration, mutating each one in place, and returns the same list it was given.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Repository.Common;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    public class ConfigurationCorrector : IValueProvider<List<DeserializedObjectFromFile<ConfigurationVM>>, List<DeserializedObjectFromFile<ConfigurationVM>>>
    {
        public List<DeserializedObjectFromFile<ConfigurationVM>> Provide( List<DeserializedObjectFromFile<ConfigurationVM>> items )
        {
            // Null or empty input yields a new empty list, so callers never receive null.
            if ( !CollectionUtils.IsNullOrEmptyIList( items ) )
            {
                foreach ( var configurationFile in items )
                {
                    configurationFile.Item.CorrectSettingsIfNeeded();
                }

                return items;
            }
            return new List<DeserializedObjectFromFile<ConfigurationVM>>();
        }
    }
}
