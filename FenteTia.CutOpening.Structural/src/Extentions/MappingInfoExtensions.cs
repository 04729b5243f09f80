using System.Collections.Generic;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;

namespace FenteTia.CutOpening.Structural.Extentions
{
    public static class MappingInfoExtensions
    {
        /// <summary>
        /// Adds to <paramref name="missingConfigs"/> each pair whose host type has no damper type mapped for its duct's
        /// profile (or when there is no mapping at all), marked as left out for a missing configuration.
        /// </summary>
        public static void CheckElementsForAvailableMapping(this MappingInfo mapping, List<ElementPair> pairs, List<ElementPair> missingConfigs)
        {
            foreach (ElementPair pair in pairs ?? new List<ElementPair>())
            {
                var doc = pair?.CuttingElement?.oElement?.Document ?? pair?.HostElement?.oElement?.Document;
                if (pair == null || mapping?.GetFamilySymbolByConfig(doc, pair.HostElement?.oElement, pair.CuttingElement?.ProfileShape ?? -1) == null)
                {
                    if (pair != null)
                    {
                        pair.ExcludeCategory = ExcludeCategory.MissingConfiguration;
                        pair.ExcludeReason = ExcludeReason.NoMappingInfo;
                    }

                    missingConfigs?.Add(pair);
                }
            }
        }
    }
}
