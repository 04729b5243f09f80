/*
 * Picks the setting whose From..To size range contains a cut element's size and whose insulation
 * is at least the element's insulation thickness. Rectangular elements are matched on height,
 * width or both, as the priority says; every other shape is matched on its actual height or outer
 * diameter. If no range contains the size, it falls back to the qualifying setting with the
 * largest From not above the size. It returns default for a null or empty list or when nothing
 * qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

public static class AppropriateSettingSearchByBoundaries
{
    /// <summary>
    /// List order matters: the exact-range searches use FirstOrDefault, so when ranges overlap, the
    /// earliest matching setting in the list wins.
    /// </summary>
    public static T? FindAppropriateSettingByBoundings<T>(ElementPair cutElement,
        RecDimmensionPriority rectDimPriority,
        IList<T>? settings) where T : IRangeItemWithInsulation
    {
        // Stays default when the list is null or empty, since the search block below is then
        // skipped.
        T? appropriateSetting = default;
        if (settings is not null && settings.Count > 0)
        {
            // Rectangular elements return from inside this block, so only other shapes reach the
            // actual-size search further down.
            if (cutElement.ElementForm == OpeningShape.Rectangular)
            {
                // A priority value with no case here leaves the result at default, which is then
                // returned.
                switch (rectDimPriority)
                {
                    // Both height and width must lie inside [From, To], with ends counted through
                    // IsDoublesEqual. The insulation test, difference above zero or equal, means
                    // setting insulation at least the element's. Example: From 100, To 200, height
                    // 150, width 200 matches, because 200 equals To.
                    case RecDimmensionPriority.HeightAndWidth:
                        appropriateSetting = settings
                            .Where(offset =>
                            (offset.From < cutElement.Dimentions.HeightOrOuterDiameter
                             || offset.From.IsDoublesEqual(cutElement.Dimentions.HeightOrOuterDiameter))
                            && (offset.From < cutElement.Dimentions.WidthOrInnerDiameter
                                || offset.From.IsDoublesEqual(cutElement.Dimentions.WidthOrInnerDiameter))
                            && (offset.To > cutElement.Dimentions.HeightOrOuterDiameter
                                || offset.To.IsDoublesEqual(cutElement.Dimentions.HeightOrOuterDiameter))
                            && (offset.To > cutElement.Dimentions.WidthOrInnerDiameter
                                || offset.To.IsDoublesEqual(cutElement.Dimentions.WidthOrInnerDiameter))
                            && (offset.Insulation - cutElement.CuttingElement.InsulationThickness > 0
                             || offset.Insulation.IsDoublesEqual(cutElement.CuttingElement.InsulationThickness)))
                            .FirstOrDefault();

                        // Fallback with the upper bound dropped: it keeps settings whose From is
                        // at or below both dimensions, sorts by From and takes the last, which is
                        // the largest From. Example: From values 0, 100 and 300 with height 250
                        // and width 400 leave 0 and 100, so 100 is picked. OrderBy is stable, so
                        // among equal From values the later one in the list wins.
                        if (appropriateSetting is null)
                        {
                            appropriateSetting = settings.Where(offset =>
                                    (offset.From < cutElement.Dimentions.HeightOrOuterDiameter
                                     || offset.From.IsDoublesEqual(cutElement.Dimentions.HeightOrOuterDiameter))
                                    &&
                                    (offset.From < cutElement.Dimentions.WidthOrInnerDiameter
                                     || offset.From.IsDoublesEqual(cutElement.Dimentions.WidthOrInnerDiameter))
                                    && (offset.Insulation - cutElement.CuttingElement.InsulationThickness > 0
                                        || offset.Insulation.IsDoublesEqual(cutElement.CuttingElement
                                            .InsulationThickness)))
                                .OrderBy(offset => offset.From)
                                .LastOrDefault();
                        }

                        break;
                    // Same two-step search, but only the height is tested and the width is
                    // ignored.
                    case RecDimmensionPriority.Height:
                        appropriateSetting = settings
                            .Where(offset =>
                                (offset.From < cutElement.Dimentions.HeightOrOuterDiameter
                                 || offset.From.IsDoublesEqual(cutElement.Dimentions.HeightOrOuterDiameter))
                                && (offset.To > cutElement.Dimentions.HeightOrOuterDiameter
                                    || offset.To.IsDoublesEqual(cutElement.Dimentions.HeightOrOuterDiameter))
                                && (offset.Insulation - cutElement.CuttingElement.InsulationThickness > 0
                                    || offset.Insulation.IsDoublesEqual(cutElement.CuttingElement.InsulationThickness)))
                            .FirstOrDefault();

                        // The fallback keeps settings whose From is at or below the height, with
                        // enough insulation, and takes the one with the largest From.
                        if (appropriateSetting is null)
                        {
                            appropriateSetting = settings.Where(offset =>
                                    (offset.Insulation - cutElement.CuttingElement.InsulationThickness > 0
                                     || offset.Insulation.IsDoublesEqual(cutElement.CuttingElement.InsulationThickness))
                                    && (offset.From < cutElement.Dimentions.HeightOrOuterDiameter ||
                                        offset.From.IsDoublesEqual(cutElement.Dimentions.HeightOrOuterDiameter)))
                                .OrderBy(offset => offset.From)
                                .LastOrDefault();
                        }

                        break;
                    // Same two-step search on the width alone; the height plays no part.
                    case RecDimmensionPriority.Width:
                        appropriateSetting = settings
                            .Where(offset => (offset.From < cutElement.Dimentions.WidthOrInnerDiameter ||
                                              offset.From.IsDoublesEqual(cutElement.Dimentions.WidthOrInnerDiameter))
                                             && (offset.To > cutElement.Dimentions.WidthOrInnerDiameter ||
                                                 offset.To.IsDoublesEqual(cutElement.Dimentions.WidthOrInnerDiameter))
                                             && (offset.Insulation - cutElement.CuttingElement.InsulationThickness > 0
                                                 ||
                                                 offset.Insulation.IsDoublesEqual(
                                                     cutElement.CuttingElement.InsulationThickness)))
                            .FirstOrDefault();
                        // The fallback works on the width, the same way as the height fallback.
                        if (appropriateSetting is null)
                        {
                            appropriateSetting = settings.Where(offset =>
                                    (offset.Insulation - cutElement.CuttingElement.InsulationThickness > 0 ||
                                     offset.Insulation.IsDoublesEqual(cutElement.CuttingElement.InsulationThickness)) &&
                                    (offset.From < cutElement.Dimentions.WidthOrInnerDiameter ||
                                     offset.From.IsDoublesEqual(cutElement.Dimentions.WidthOrInnerDiameter)))
                                .OrderBy(offset => offset.From)
                                .LastOrDefault();
                        }

                        break;
                }

                // The result may still be default when even the fallback found no setting with
                // From at or below the size and enough insulation.
                return appropriateSetting;
            }

            // Non-rectangular shapes use ActualHeightOrOuterDiameter rather than
            // HeightOrOuterDiameter, and test the inclusive range and the insulation through the
            // IsLessOrEqual and IsMoreOrEqual helpers.
            appropriateSetting = settings.Where(interference =>
                    interference.From.IsLessOrEqual(cutElement.Dimentions.ActualHeightOrOuterDiameter) &&
                    cutElement.Dimentions.ActualHeightOrOuterDiameter.IsLessOrEqual(interference.To) &&
                    interference.Insulation.IsMoreOrEqual(cutElement.CuttingElement.InsulationThickness))
                .FirstOrDefault();
            // This is the same fallback as in the rectangular cases: the setting with the largest
            // From at or below the actual size, among those with enough insulation.
            if (appropriateSetting is null)
            {
                appropriateSetting = settings.Where(offset => (
                                                                   offset.Insulation - cutElement.CuttingElement.InsulationThickness > 0 ||
                                                                   offset.Insulation.IsDoublesEqual(cutElement.CuttingElement.InsulationThickness)
                                                               ) 
                                                              && offset.From.IsLessOrEqual(cutElement.Dimentions.ActualHeightOrOuterDiameter))
                    .OrderBy(offset => offset.From)
                    .LastOrDefault();
            }
        }

        // Reached for non-rectangular elements and for a null or empty settings list.
        return appropriateSetting;
    }
}
