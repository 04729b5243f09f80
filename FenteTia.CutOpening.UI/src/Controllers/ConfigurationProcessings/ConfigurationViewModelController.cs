/*
 * Builds edited copies of a cut-opening configuration view model from interference results, using
 * ShowNotificationCircle to mark the settings nodes a user should look at.
 * MarkRejectedSettingsForElements only flags nodes. It flags common settings whose dimension check
 * rejects an item, and the insulation and interference entries whose rule demands full
 * interference while the cutter does not fully intersect. AddMissingSettingsForElements creates
 * whatever part of the insulation, interference, offset and join-openings hierarchy is absent for
 * each item's cutter, and flags each level it creates or extends. Both methods edit the object
 * returned by GetCopy and return that object rather than the argument.
 */
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Global;
using System.Collections.Generic;

namespace FenteTia.CutOpening.UI.Controllers.ConfigurationProcessings
{
    class ConfigurationViewModelController
    {
        private CoreController _coreController;

        public ConfigurationViewModelController(CoreController coreController)
        {
            _coreController = coreController;
        }

        public ConfigurationVM MarkRejectedSettingsForElements(ConfigurationVM configurationVm,
            IEnumerable<IInterferenceResult> items)
        {
            var cnf = configurationVm.GetCopy();
            foreach (var item in items)
            {
                // Common settings are chosen by the item's cutter. The dimension check result is
                // compared only against DimensionsRejected, so other categories leave the flag
                // untouched.
                var comSetting = cnf.GetCommonSettings(item.Cutter);
                // commonSettings
                var dim = comSetting.CheckDimensions(item);
                if (dim.Category == AnalysisCategory.DimensionsRejected)
                {
                    comSetting.ShowNotificationCircle = true;
                }
                // insulation
                var insulationSettings = cnf.InsulationSettings.GetInsulationSettings(item.Cutter);
                // Each step uses null-conditional access. A cutter with no insulation settings, no
                // insulation for its thickness, or no entry for its source category therefore
                // yields null interferences, and the lookup below receives null items.
                var insulation = insulationSettings?.GetApropriateInsulation(item.Cutter.InsulationThickness);
                var interferences = insulation?.GetOffsetJoinInterferenceSettingsVM(item.Cutter.SourceCategory)?.Interference;
                // A matching interference rule is chosen by the item's bounds, using the common
                // setting's RectanleDimPriority.
                var interference = item.FindAppropriateSettingByBoundings(comSetting.RectanleDimPriority, interferences?.Items);
                if (interference != null)
                {
                    // When the rule requires full interference but the cutter only partly
                    // intersects, the whole path is flagged, from common settings down to the
                    // single rule. A rule without FullInterference, or a fully intersecting
                    // cutter, flags nothing.
                    if (interference.FullInterference)
                    {
                        if (!item.Cutter.FullIntersection)
                        {
                            comSetting.ShowNotificationCircle = true;
                            insulation.ShowNotificationCircle = true;
                            interferences.ShowNotificationCircle = true;
                            interference.ShowNotificationCircle = true;
                        }
                    }
                }
            }

            return cnf;
        }
        public ConfigurationVM AddMissingSettingsForElements(ConfigurationVM configurationVm,
           IEnumerable<IInterferenceResult> items)
        {
            var cnf = configurationVm.GetCopy();
            foreach (var item in items)
            {
                var comSetting = cnf.GetCommonSettings(item.Cutter);
                // If the cutter has no insulation settings, they are added for its source category
                // and fetched again, so insulationSettings is non-null from here on.
                var insulationSettings = cnf.InsulationSettings.GetInsulationSettings(item.Cutter);
                //insulation
                if (insulationSettings == null)
                {
                    cnf.InsulationSettings.AddInsulationSettings(item.Cutter.SourceCategory);
                    insulationSettings = cnf.InsulationSettings.GetInsulationSettings(item.Cutter);
                    insulationSettings.ShowNotificationCircle = true;
                }
                // With FindOrCreate, the lookup returns either the existing insulation entry for
                // the cutter's insulation thickness or a new one, so the result is used without a
                // null check.
                var insulation = insulationSettings.GetApropriateInsulation(item.Cutter.InsulationThickness,
                    PerformAction.FindOrCreate);
                // If the insulation entry is flagged, its parent settings are flagged too. The
                // inequality test only skips the write when the parent already holds true.
                if (insulation.ShowNotificationCircle)
                {
                    if (insulation.ShowNotificationCircle != insulationSettings.ShowNotificationCircle)
                    {
                        insulationSettings.ShowNotificationCircle = true;
                    }
                }
                // The entry's ElementCat is overwritten with the cutter's source category for
                // every item, whether the entry was found or created.
                insulation.ElementCat = item.Cutter.SourceCategory;
                // Each of the following blocks creates a missing container and flags both it and
                // its parent OffsetJoinInterferenceSettings. The parent flag therefore ends up
                // true whenever any level below it was created or extended.
                if (insulation.OffsetJoinInterferenceSettings == null)
                {
                    insulation.OffsetJoinInterferenceSettings = new OffsetJoinInterferenceSettingsVM();
                    insulation.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                }
                if (insulation.OffsetJoinInterferenceSettings.Interference == null)
                {
                    insulation.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.Interference = new InterferenceCheckCollection();
                    insulation.OffsetJoinInterferenceSettings.Interference.ShowNotificationCircle = true;
                }
                var interferences = insulation.OffsetJoinInterferenceSettings.Interference.Items;
                // When no interference rule fits the item's bounds, AddMissingItem is called on
                // the collection and its return value replaces the collection. The flag is set on
                // the collection before that call.
                var interference = item.FindAppropriateSettingByBoundings(comSetting.RectanleDimPriority, interferences);
                if (interference == null)
                {
                    insulation.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.Interference.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.Interference =
                        insulation.OffsetJoinInterferenceSettings.Interference.AddMissingItem
                            (comSetting.RectanleDimPriority, item);
                }
                if (insulation.OffsetJoinInterferenceSettings.Offsets == null)
                {
                    insulation.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.Offsets = new OffsetsCollectionVM();
                    insulation.OffsetJoinInterferenceSettings.Offsets.ShowNotificationCircle = true;
                }
                // Offsets and join openings follow the same find-then-AddMissingItem pattern as
                // interferences, using the same RectanleDimPriority.
                var offsetValue = item.FindAppropriateSettingByBoundings(comSetting.RectanleDimPriority,
                    insulation.OffsetJoinInterferenceSettings.Offsets?.Items);
                if (offsetValue == null)
                {
                    insulation.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.Offsets.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.Offsets =
                        insulation.OffsetJoinInterferenceSettings.Offsets.AddMissingItem(comSetting.RectanleDimPriority, item);
                }
                if (insulation.OffsetJoinInterferenceSettings.JoinOpenings == null)
                {
                    insulation.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.JoinOpenings = new JoinOpeningsCollectionVM();
                    insulation.OffsetJoinInterferenceSettings.JoinOpenings.ShowNotificationCircle = true;
                }
                var joinOpeningValue = item.FindAppropriateSettingByBoundings(comSetting.RectanleDimPriority,
                                                                  insulation.OffsetJoinInterferenceSettings.JoinOpenings?.Items);
                if (joinOpeningValue == null)
                {
                    insulation.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.JoinOpenings.ShowNotificationCircle = true;
                    insulation.OffsetJoinInterferenceSettings.JoinOpenings =
                        insulation.OffsetJoinInterferenceSettings.JoinOpenings.AddMissingItem(comSetting.RectanleDimPriority,
                            item);
                }
                // The common settings flag is assigned rather than combined. When several items
                // share one common settings object, the last item processed decides its value, so
                // it becomes false if that item's OffsetJoinInterferenceSettings block is
                // unflagged.
                comSetting.ShowNotificationCircle = insulation.OffsetJoinInterferenceSettings.ShowNotificationCircle;
            }

            return cnf;
        }
    }
}
