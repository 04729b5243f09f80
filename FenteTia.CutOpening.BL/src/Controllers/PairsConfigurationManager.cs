/*
 * Checks whether a configuration covers a cutter/host interference item, applies that
 * configuration to a new insert on the item, and then sets auto-join on the inserts from the
 * settings of each item's whole group. The check looks up the item's settings and rejects it if
 * any of four settings sections is missing. It then defers to the common settings' dimension check
 * and finally tests for full intersection. Initialisation must run before SetAutoJoin, which
 * writes into item.Insert. Failures become an unexpected-error analysis result instead of being
 * thrown, except in SetAutoJoin, which prints them and moves on to the next item.
 */
using System;
using System.Collections.Generic;
using FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;
using FenteTia.Revit.UnitUtilities;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Controllers
{
    public class PairsConfigurationManager
    {
        /// <summary>
        /// Supplies the current project document info for new inserts and the display unit system
        /// that picks the fixed cut offset.
        /// </summary>
        DocumentContainer _docH;
        public PairsConfigurationManager(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns the first failing check in a fixed order: insulation, interference, offset and
        /// join sections present, then common dimensions, then full intersection; when every check
        /// passes, the result is the one produced by CheckDimensions.
        /// </summary>
        public AnalysisResult CheckConfigurationAvailabilityForPair(ConfigurationVM config, IInterferenceResult item)
        {
            var valid = new AnalysisResult();

            try
            {
                var currentSettings = config.GetSettings(item);

                if (currentSettings.InsulationSettings == null)
                {
                    valid.Category = AnalysisCategory.InvalidConfigurationStructure;
                    valid.Subgroup = AnalysisSubgroup.InsulationConfigIsAbsent;
                    return valid;
                }

                if (currentSettings.InterferenceSettings == null)
                {
                    valid.Category = AnalysisCategory.InvalidConfigurationStructure;
                    valid.Subgroup = AnalysisSubgroup.InterferenceConfigIsAbsent;
                    return valid;
                }

                if (currentSettings.OffsetSettings == null)
                {
                    valid.Category = AnalysisCategory.InvalidConfigurationStructure;
                    valid.Subgroup = AnalysisSubgroup.OffsetsConfigIsAbsent;
                    return valid;
                }

                if (currentSettings.JoinSettings == null)
                {
                    valid.Category = AnalysisCategory.InvalidConfigurationStructure;
                    valid.Subgroup = AnalysisSubgroup.JoinConfigIsAbsent;
                    return valid;
                }


                var commonSettings = currentSettings.CommonSettings;
                // From here the result comes from the common settings. A failing dimension check
                // is returned unchanged, and a passing one is reused as the final result unless
                // the full-intersection test below overwrites it.
                valid = commonSettings?.CheckDimensions(item);
                if (valid.Valid() == false)
                {
                    return valid;
                }

                // A partial intersection only counts when the configuration asks for full
                // interference; it is classed as InvalidMaybe, not as a configuration-structure
                // error, because all four sections were found.
                if (currentSettings.InterferenceSettings.FullInterference && item.Cutter.FullIntersection == false)
                {
                    valid.Category = AnalysisCategory.InvalidMaybeStructure;
                    valid.Subgroup = AnalysisSubgroup.NoFullIntersectionDetected;
                    return valid;
                }
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by GetSettings, is turned into an
                // unexpected-error result carrying the exception text, so the caller receives a
                // result instead of an exception.
                valid = AnalysisResult.CreateUnexpectedErrorInvalidElement(e.ToString());
            }

            return valid;
        }

        /// <summary>
        /// Mutates and returns the same item: it gets a fresh insert, the configured values and a
        /// new analysis result, or an error result if any step throws.
        /// </summary>
        public IInterferenceResult InitInsertAndAssignConfigurationValues(ConfigurationSet configArgs, IInterferenceResult item)
        {
            try
            {
                item.Insert = Insert.CreateEmpty(_docH.CurrentProjectDocumentInfo);
                // The insert is linked to the item before any settings are applied, because each
                // AssignSettings call below receives only the item.
                item.Insert.SetMaster(item);
                // A null set or main config gives null settings; every settings step is then
                // skipped, and the item keeps an empty insert with a new analysis result.
                var currentSettings = configArgs?.MainConfig?.GetSettings(item);

                // In free mode the offset settings are not used at all: a fixed cut offset is set
                // and the insert copies the cutter's shape, but join, interference and common
                // settings still apply afterwards.
                if (GlobalParametersOpenings.IsFree)
                {
                    // With an imperial display unit the offset is 25 millimetres, otherwise 1
                    // decimal inch, each converted to API internal units.
                    item.Insert.Dimensions.CutOffset = _docH.DisplayUnitSystem == DisplayUnit.IMPERIAL ? 25.0.DUT_MILLIMETERS_ToApi() : 1.0.DUT_DECIMAL_INCHES_ToApi();
                    item.Insert.Shape = item.Cutter.Shape;
                }
                else if (currentSettings != null)
                {
                    currentSettings.OffsetSettings.AssignSettings(item);
                }


                currentSettings?.JoinSettings.AssignSettings(item);
                currentSettings?.InterferenceSettings.AssignSettings(item);
                currentSettings?.CommonSettings.AssignSettings(item);

                // Reached only when every assignment succeeded; an exception skips this line, and
                // the catch stores an error result instead.
                item.AnalysisResult = AnalysisResult.CreateNew();
            }
            catch (Exception e)
            {
                item.AnalysisResult = AnalysisResult.CreateUnexpectedErrorInvalidElement(e.ToString());
            }

            return item;
        }

        /// <summary>
        /// For each item, auto-join is on if any member of its group has it enabled, and the
        /// tolerance is the largest IntersectionOffsetFeet among those members; for example,
        /// offsets 0.1 and 0.3 give 0.3. If no member enables it, the flag is false and the
        /// tolerance stays double.MinValue.
        /// </summary>
        public void SetAutoJoin(List<IInterferenceResult> items, ConfigurationSet config)
        {
            foreach (var item in items)
            {
                try
                {
                    var autoJoin = false;
                    var joinOffset = double.MinValue;
                    var allItemsInGroup = item.GetAll();
                    foreach (var it in allItemsInGroup)
                    {
                        var currentSettings = config?.MainConfig?.GetSettings(it);
                        if (currentSettings?.JoinSettings.AutoJoin == true)
                        {
                            autoJoin = true;
                            if (currentSettings.JoinSettings.IntersectionOffsetFeet.IsMoreAndNotEqual(joinOffset))
                            {
                                joinOffset = currentSettings.JoinSettings.IntersectionOffsetFeet;
                            }
                        }
                    }

                    item.Insert.AutoJoin = autoJoin;
                    item.Insert.AutoJoinInterferenceTolerance = joinOffset;
                }
                catch (Exception e)
                {
                    // A failure affects only the current item, whose auto-join values may be left
                    // unset, and the loop continues.
                    Console.WriteLine(e);
                }
            }
        }
    }
}
