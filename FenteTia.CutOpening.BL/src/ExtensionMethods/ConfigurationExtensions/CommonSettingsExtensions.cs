/*
 * Checks a clash pair against the common settings and copies those settings onto its opening
 * insert. CheckDimensions compares the cutter's dimensions with the configured minimum for its
 * shape and flags the pair as below minimum element size. AssignSettings sets the insert's marking
 * and elevation system according to the insert's shape. Both catch every exception:
 * CheckDimensions turns it into an error result, and AssignSettings discards it.
 */
using System;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions
{
    public static class CommonSettingsExtensions
    {
        public static AnalysisResult CheckDimensions(this CommonSettingsVM config, IInterferenceResult pair)
        {
            var result = new AnalysisResult();

            try
            {
                bool needToSkip = false;

                switch (pair.Cutter.Shape)
                {
                    case OpeningShape.Rectangle:
                    {
                        // A minimum equal to zero under IsDoublesEqual switches the rectangular
                        // check off, so needToSkip stays false. With MinWidthHeight 50, Inner
                        // priority and a width of 40, 40 < 50 marks the pair for skipping.
                        if (!config.MinWidthHeight.IsDoublesEqual(0))
                        {
                            switch (config.RectanleDimPriority)
                            {
                                case RecDimmensionPriority.Inner:
                                    needToSkip = pair.Cutter.Dimensions.WidthOrInnerDiameter < config.MinWidthHeight;
                                    break;
                                case RecDimmensionPriority.Outer:
                                    needToSkip = pair.Cutter.Dimensions.HeightOrOuterDiameter < config.MinWidthHeight;
                                    break;
                                // Both skips when either side is too small: height 80 and width 30
                                // against a minimum of 50 skips, because 30 < 50.
                                case RecDimmensionPriority.Both:
                                    needToSkip =
                                        pair.Cutter.Dimensions.HeightOrOuterDiameter < config.MinWidthHeight ||
                                        pair.Cutter.Dimensions.WidthOrInnerDiameter < config.MinWidthHeight;
                                    break;
                            }
                        }

                        break;
                    }

                    // Every shape other than Rectangle follows the round rules. Only the Outer
                    // priority is handled, so any other RoundDimPriority value leaves needToSkip
                    // false.
                    default:
                    {
                        if (!config.MinDiameter.IsDoublesEqual(0))
                        {
                            switch (config.RoundDimPriority)
                            {
                                case RoundDimmensionPriority.Outer:
                                    needToSkip = pair.Cutter.Dimensions.HeightOrOuterDiameter < config.MinDiameter;
                                    break;
                            }
                        }

                        break;
                    }
                }

                // An acceptable size returns the default AnalysisResult. Only the skip case sets
                // the MinElementSize category and subgroup.
                if (needToSkip)
                {
                    result.Category = AnalysisCategory.MinElementSize;
                    result.Subgroup = AnalysisSubgroup.MinElementSize;
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a null Cutter or Dimensions, replaces the result with an
                // unexpected-error result that carries the exception text.
                result = AnalysisResult.CreateUnexpectedErrorInvalidElement(e.ToString());
            }

            return result;
        }

        public static void AssignSettings(this CommonSettingsVM config, IInterferenceResult pair)
        {
            try
            {
                // Shapes other than Round and Rectangle are left untouched. Because exceptions are
                // swallowed, a failure after Marking is set leaves the marking changed but not the
                // elevation system.
                switch (pair.Insert.Shape)
                {
                    case OpeningShape.Round:
                        pair.Insert.Marking = config.MarkRound;
                        pair.Insert.ElevationInfo.ElevationSystem = config.ElevationRoundCalculationSystem;
                        
                        break;
                    case OpeningShape.Rectangle:
                        pair.Insert.Marking = config.MarkRectangle;
                        pair.Insert.ElevationInfo.ElevationSystem = config.ElevationCalculationSystem;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
