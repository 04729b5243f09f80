/*
 * Selects, from a list of range settings, the one whose range fits an interference's cutter size.
 * A setting fits when its upper bound is at least the cutter size, and the first fitting one in
 * list order wins, so list order decides between several fits. When none fits, the setting with
 * the greatest upper bound that the cutter exceeds is taken instead; the exceeding test depends on
 * the rectangular dimension priority. Non-rectangular cutters are compared by width only.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

namespace FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions
{
    public static class SettingSearchByBoundaries
    {
        /// <summary>
        /// A null or empty settings list returns default(T). For example, with settings ordered
        /// 100, 200, 300 and a 150 by 120 rectangular cutter, 100 fails on width, while 200 covers
        /// both sides and is returned.
        /// </summary>
        public static T FindAppropriateSettingByBoundings<T>(this IInterferenceResult cutElementCo, RecDimmensionPriority rectDimPriority,  IList<T> settings) where T : IRangeItemWithInsulation
        {
            var selectetConfig = default(T);

            if (settings is { Count: > 0 })
            {
                if (cutElementCo.Cutter.Shape == OpeningShape.Rectanguler)
                {
                    switch (rectDimPriority)
                    {
                        case RecDimmensionPriority.Width:
                        {
                            //найти ближайший снизу, если нет, то берем макс по высоте, если и его нет - ставим дефолт
                            selectetConfig = settings
                                .Where(i => cutElementCo.Cutter.Dimensions.Width <= i.UpperRangeValue && cutElementCo.Cutter.Dimensions.Height <= i.UpperRangeValue).FirstOrDefault();
                            if (selectetConfig != null) break;
                            // This is the fallback for Width priority. For a 350 by 120 cutter, no
                            // setting covers the width, all three bounds are at most 350, and
                            // ordering by bound then taking the last returns 300.
                            selectetConfig = settings.Where(i => cutElementCo.Cutter.Dimensions.Width >= i.UpperRangeValue)
                                .OrderBy(i =>
                                    i.UpperRangeValue).LastOrDefault();
                            break;
                        }
                        case RecDimmensionPriority.Height:
                        {

                            selectetConfig = settings
                                .Where(i => cutElementCo.Cutter.Dimensions.Width <= i.UpperRangeValue && cutElementCo.Cutter.Dimensions.Height <= i.UpperRangeValue).FirstOrDefault();
                            if (selectetConfig != null) break;
                            // The same fallback as for Width, but tested against the height.
                            selectetConfig = settings.Where(i => cutElementCo.Cutter.Dimensions.Height >= i.UpperRangeValue)
                                .OrderBy(i =>
                                    i.UpperRangeValue).LastOrDefault();
                            break;
                        }
                        case RecDimmensionPriority.LargestSide:
                        {
                            selectetConfig = settings
                                .Where(i => cutElementCo.Cutter.Dimensions.Width <= i.UpperRangeValue && cutElementCo.Cutter.Dimensions.Height <= i.UpperRangeValue).FirstOrDefault();
                            if (selectetConfig != null) break;
                            // Here a setting qualifies when either side exceeds its bound.
                            selectetConfig = settings.Where(i => cutElementCo.Cutter.Dimensions.Width > i.UpperRangeValue || cutElementCo.Cutter.Dimensions.Height > i.UpperRangeValue)
                                .OrderBy(i =>
                                    i.UpperRangeValue).LastOrDefault();
                            break;
                        }
                    }

                    
                }
                else
                {
                    //find the closest config by diameter
                    selectetConfig = settings.Where(i=>cutElementCo.Cutter.Dimensions.Width<=i.UpperRangeValue).FirstOrDefault();
                    
                    // The fallback for round cutters takes the largest bound that the diameter
                    // exceeds.
                    if(selectetConfig==null)
                        selectetConfig = settings.Where(i => cutElementCo.Cutter.Dimensions.Width > i.UpperRangeValue)
                            .OrderBy(i => i.UpperRangeValue).LastOrDefault();
                }



            }

            return selectetConfig;
        }
    }
}
