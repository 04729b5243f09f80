/*
 * Resolves, for one interference pair, the settings from a configuration that apply to its cutter.
 * A cutter whose source category is MepCurve gets new default view models, each given an empty
 * parent collection. Any other cutter gets common settings chosen for the cutter, then an
 * insulation entry chosen by the cutter's insulation thickness. From that entry's
 * offset/join/interference settings, the interference, offset and join items are chosen by the
 * cutter's bounds, and each found item is linked back to the collection it came from.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Wpf.Extensions;

namespace FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions
{
    /// <summary>
    /// Holds the settings chosen for one pair. InsulationSettings, InterferenceSettings,
    /// OffsetSettings and JoinSettings stay null when no matching entry is found.
    /// </summary>
    public class CutOpeningPairCurrentSettings
    {
        public CommonSettingsVM CommonSettings { get; set; }
        public IInsulation InsulationSettings { get; set; }
        public InterferenceVM InterferenceSettings { get; set; }
        public JoinOpeningsVM JoinSettings { get; set; }
        public OffsetsVM OffsetSettings { get; set; }
    }

    public static class ConfigurationVmExtensions
    {
        public static CutOpeningPairCurrentSettings GetSettings(this ConfigurationVM config, IInterferenceResult pair)
        {
            var result = new CutOpeningPairCurrentSettings();

            // MepCurve cutters skip the configuration entirely, and each view model gets a new
            // empty ParentCollection instead of null.
            if (pair.Cutter.SourceCategory == Domain.Enums.ElementCategory.MepCurve)
            {
                result.CommonSettings = new CommonSettingsVM();
                result.InsulationSettings = new InsulationDummyVm();

                result.InterferenceSettings = new InterferenceVM
                {
                    ParentCollection = new InterferenceCheckCollection()
                };
                
                result.OffsetSettings = new OffsetsVM
                {
                    ParentCollection = new OffsetsCollectionVM()
                };
                
                result.JoinSettings = new JoinOpeningsVM
                {
                    ParentCollection = new JoinOpeningsCollectionVM()
                };

                return result;
            }

            result.CommonSettings = config.GetCommonSettings(pair.Cutter);

            var curInsulations = config.InsulationSettings.GetInsulationSettings(pair.Cutter);

            // The entries GetInsulationSettings returns for this cutter are narrowed to one by the
            // cutter's insulation thickness. The result may be null, and the check below guards
            // for that.
            result.InsulationSettings = curInsulations.GetApropriateInsulation(pair.Cutter.InsulationThickness);

            if (result.InsulationSettings != null)
            {
                // The chosen insulation entry is tagged with the cutter's source category.
                result.InsulationSettings.ElementCat = pair.Cutter.SourceCategory;

                if (result.InsulationSettings.OffsetJoinInterferenceSettings != null)
                {
                    // All three lookups use the rectangle dimension priority from CommonSettings,
                    // so CommonSettings must be non-null here. A missing collection passes a null
                    // item list through the ?. operator.
                    result.InterferenceSettings = SettingSearchByBoundaries.FindAppropriateSettingByBoundings(pair,
                        result.CommonSettings.RectanleDimPriority,
                        result.InsulationSettings.OffsetJoinInterferenceSettings.Interference?.Items);

                    if (result.InterferenceSettings != null)
                    {
                        // The found item is pointed at the collection it was taken from, replacing
                        // any ParentCollection it had before.
                        result.InterferenceSettings.ParentCollection =
                            result.InsulationSettings.OffsetJoinInterferenceSettings.Interference;
                    }

                    result.OffsetSettings = SettingSearchByBoundaries.FindAppropriateSettingByBoundings(pair,
                        result.CommonSettings.RectanleDimPriority,
                        result.InsulationSettings.OffsetJoinInterferenceSettings.Offsets?.Items);

                    if (result.OffsetSettings != null)
                    {
                        result.OffsetSettings.ParentCollection =
                            result.InsulationSettings.OffsetJoinInterferenceSettings.Offsets;
                    }

                    result.JoinSettings = SettingSearchByBoundaries.FindAppropriateSettingByBoundings(pair,
                        result.CommonSettings.RectanleDimPriority,
                        result.InsulationSettings.OffsetJoinInterferenceSettings.JoinOpenings?.Items);

                    if (result.JoinSettings != null)
                    {
                        result.JoinSettings.ParentCollection =
                            result.InsulationSettings.OffsetJoinInterferenceSettings.JoinOpenings;
                    }
                }
            }

            

            // Without a matching insulation entry or its offset/join/interference settings, the
            // result carries only CommonSettings and possibly InsulationSettings.
            return result;
        }
    }
}
