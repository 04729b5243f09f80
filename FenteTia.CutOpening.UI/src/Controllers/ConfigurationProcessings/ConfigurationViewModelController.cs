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
    /// <summary>
    /// Produces edited configurations for the UI. Each method works on the object GetCopy returns
    /// and returns it.
    /// </summary>
    class ConfigurationViewModelController
    {
        private CoreController _coreController;

        public ConfigurationViewModelController(CoreController coreController)
        {
            _coreController = coreController;
        }

        /// <summary>
        /// Only ever sets ShowNotificationCircle to true, so a flag raised by one element is never
        /// cleared by another.
        /// </summary>
        public ConfigurationVM MarkRejectedSettingsForElements(ConfigurationVM configurationVm,
            IEnumerable<IInterferenceResult> items)
        {
            var cnf = configurationVm.GetCopy();
            foreach (var item in items)
            {
                var comSetting = cnf.GetCommonSettings(item.Cutter);
                // commonSettings
                var dim = comSetting.CheckDimensions(item);
                // A dimension rejection flags the common settings only.
                if (dim.Category == AnalysisCategory.DimensionsRejected)
                {
                    comSetting.ShowNotificationCircle = true;
                }
                // insulation
                var insultMep = cnf.InsulationSettings.GetInsulationSettings(item.Cutter);
                var insult = insultMep?.GetApropriateInsulation(item.Cutter.InsulationThickness);
                var interferences = insult?.GetOffsetJoinInterferenceSettingsVM(item.Cutter.SourceCategory)?.Interference;
                // Picks the interference entry whose bounding range fits the element, using the
                // rectangle-dimension priority from the common settings.
                var app = item.FindAppropriateSettingByBoundings(comSetting.RectanleDimPriority, interferences?.Items);
                if (app != null)
                {
                    if (app.FullInterference)
                    {
                        // The whole chain is flagged, from common settings down to the entry, so
                        // the user can trace where full interference was required but the cutter
                        // does not fully intersect.
                        if (!item.Cutter.FullIntersection)
                        {
                            comSetting.ShowNotificationCircle = true;
                            insult.ShowNotificationCircle = true;
                            interferences.ShowNotificationCircle = true;
                            app.ShowNotificationCircle = true;
                        }
                    }
                }
            }

            return cnf;
        }
        /// <summary>
        /// Fills in missing settings level by level for each element. Each level is created before
        /// the next one is looked up, and every created or extended node is flagged together with
        /// its parent.
        /// </summary>
        public ConfigurationVM AddMissingSettingsForElements(ConfigurationVM configurationVm,
           IEnumerable<IInterferenceResult> items)
        {
            var cnf = configurationVm.GetCopy();
            foreach (var item in items)
            {
                var comSetting = cnf.GetCommonSettings(item.Cutter);
                var insultMep = cnf.InsulationSettings.GetInsulationSettings(item.Cutter);
                //insulation
                if (insultMep == null)
                {
                    cnf.InsulationSettings.AddInsulationSettings(item.Cutter.SourceCategory);
                    // Looked up again to get the object that AddInsulationSettings just created.
                    insultMep = cnf.InsulationSettings.GetInsulationSettings(item.Cutter);
                    insultMep.ShowNotificationCircle = true;
                }
                // FindOrCreate asks for a thickness entry to be created when none fits the
                // cutter's insulation thickness.
                var app = insultMep.GetApropriateInsulation(item.Cutter.InsulationThickness,
                    PerformAction.FindOrCreate);
                // A flagged thickness entry also flags its parent insulation settings.
                if (app.ShowNotificationCircle)
                {
                    if (app.ShowNotificationCircle != insultMep.ShowNotificationCircle)
                    {
                        insultMep.ShowNotificationCircle = true;
                    }
                }
                // Overwritten on every pass with the cutter's source category.
                app.ElementCat = item.Cutter.SourceCategory;
                if (app.OffsetJoinInterferenceSettings == null)
                {
                    app.OffsetJoinInterferenceSettings = new OffsetJoinInterferenceSettingsVM();
                    app.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                }
                if (app.OffsetJoinInterferenceSettings.Interference == null)
                {
                    app.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.Interference = new InterferenceCheckCollection();
                    app.OffsetJoinInterferenceSettings.Interference.ShowNotificationCircle = true;
                }
                var interferences = app.OffsetJoinInterferenceSettings.Interference.Items;
                // No interference entry fits the element's bounding, so one is added for it and
                // the container is flagged.
                var el2 = item.FindAppropriateSettingByBoundings(comSetting.RectanleDimPriority, interferences);
                if (el2 == null)
                {
                    app.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.Interference.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.Interference =
                        app.OffsetJoinInterferenceSettings.Interference.AddMissingItem
                            (comSetting.RectanleDimPriority, item);
                }
                if (app.OffsetJoinInterferenceSettings.Offsets == null)
                {
                    app.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.Offsets = new OffsetsCollectionVM();
                    app.OffsetJoinInterferenceSettings.Offsets.ShowNotificationCircle = true;
                }
                var offsetValue = item.FindAppropriateSettingByBoundings(comSetting.RectanleDimPriority,
                    app.OffsetJoinInterferenceSettings.Offsets?.Items);
                if (offsetValue == null)
                {
                    app.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.Offsets.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.Offsets =
                        app.OffsetJoinInterferenceSettings.Offsets.AddMissingItem(comSetting.RectanleDimPriority, item);
                }
                if (app.OffsetJoinInterferenceSettings.JoinOpenings == null)
                {
                    app.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.JoinOpenings = new JoinOpeningsCollectionVM();
                    app.OffsetJoinInterferenceSettings.JoinOpenings.ShowNotificationCircle = true;
                }
                var joinOpeningValue = item.FindAppropriateSettingByBoundings(comSetting.RectanleDimPriority,
                                                                  app.OffsetJoinInterferenceSettings.JoinOpenings?.Items);
                if (joinOpeningValue == null)
                {
                    app.OffsetJoinInterferenceSettings.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.JoinOpenings.ShowNotificationCircle = true;
                    app.OffsetJoinInterferenceSettings.JoinOpenings =
                        app.OffsetJoinInterferenceSettings.JoinOpenings.AddMissingItem(comSetting.RectanleDimPriority,
                            item);
                }
                // This is assigned, not combined. When several elements share one common-settings
                // object, the value from the last element processed stands.
                comSetting.ShowNotificationCircle = app.OffsetJoinInterferenceSettings.ShowNotificationCircle;
            }

            return cnf;
        }
    }
}
