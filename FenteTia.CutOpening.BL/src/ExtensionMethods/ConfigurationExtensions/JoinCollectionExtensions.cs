/*
 * Fits one cutter's size into the list of auto-join ranges and copies a range's join settings onto
 * an insert. AddMissingItem follows the same steps as for interference ranges. It either seeds an
 * empty list, widens the closest range whose From is at most the smaller side, widens the last
 * range, or appends one. Afterwards ProcessToFromRanges runs, and its result becomes the new
 * Items.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.Linq;


namespace FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions
{
    public static class JoinCollectionExtensions
    {
        public static JoinOpeningsCollectionVM AddMissingItem(this JoinOpeningsCollectionVM joinSettingsCollection, RecDimmensionPriority rectDimPriority, IInterferenceResult pair)
        {
            if (joinSettingsCollection.Items == null)
            {
                joinSettingsCollection.Items = new ObservableCollectionWithItemChangeEvent<JoinOpeningsVM>();
            }
            List<JoinOpeningsVM> list = joinSettingsCollection.Items.ToList();

            var minSide = 0 <= (pair.Cutter.Dimensions.HeightOrOuterDiameter - pair.Cutter.Dimensions.WidthOrInnerDiameter)
                        ? pair.Cutter.Dimensions.WidthOrInnerDiameter
                        : pair.Cutter.Dimensions.HeightOrOuterDiameter;
            var maxSide = 0 > (pair.Cutter.Dimensions.HeightOrOuterDiameter - pair.Cutter.Dimensions.WidthOrInnerDiameter)
                        ? pair.Cutter.Dimensions.WidthOrInnerDiameter
                        : pair.Cutter.Dimensions.HeightOrOuterDiameter;
            if (pair.Cutter.Shape == OpeningShape.Box)
            {
                maxSide = 0 > (pair.Cutter.Dimensions.ActualHeightOrOuterDiameter - maxSide) ? maxSide : pair.Cutter.Dimensions.ActualHeightOrOuterDiameter;
            }
            // A first range ends at maxSide and carries the cutter's insulation and the
            // notification flag; its From is whatever the constructor sets.
            if (list.Count == 0)
            {
                JoinOpeningsVM record = new (pair.Cutter.Shape)
                                        {
                                                To = maxSide,
                                                ShowNotificationCircle = true,
                                                Insulation = pair.Cutter.InsulationThickness,
                                        };
                list.Add(record);
            }
            else
            {
                Dictionary<int, JoinOpeningsVM> listIds = new();
                for (int i = 0; i < list.Count; i++)
                {
                    // A range starting at zero is never a candidate, nor is one with less
                    // insulation than the cutter.
                    if (list[i] != null && !DoubleUtilities.IsDoublesEqual(list[i].From, 0))
                    {
                        if (minSide - list[i].From > 0 || DoubleUtilities.IsDoublesEqual(list[i].From - minSide, 0))
                        {
                            if (list[i].Insulation - pair.Cutter.InsulationThickness > 0 || DoubleUtilities.IsDoublesEqual(list[i].Insulation, pair.Cutter.InsulationThickness))
                            {
                                listIds.Add(i, list[i]);
                            }
                        }
                    }
                }

                if (listIds.Count > 0)
                {
                    // Ties in the gap minSide - From go to the later index.
                    int id = listIds.Aggregate((x, y) => minSide - x.Value.From < minSide - y.Value.From ? x : y).Key; //closest value to minSide
                    list[id].To = list[id].From + GlobalParametersOpenings.AdditionToOffsetM < maxSide
                                                                                             && !DoubleUtilities.IsDoublesEqual(list[id].From + GlobalParametersOpenings.AdditionToOffsetM, maxSide)
                                ? maxSide
                                : list[id].From + GlobalParametersOpenings.AdditionToOffsetM;
                    list[id].ShowNotificationCircle = true;

                    list = joinSettingsCollection.RangeItemsManager.ProcessToFromRanges(list, 0);
                }
                else
                {
                    // With no candidate, only the last range is examined; despite its name,
                    // listFirstFrom holds that last range's From.
                    double listFirstFrom = list.Last().From;
                    double listLastTo = list.Last().To;
                    // When minSide lies strictly inside the last range, that range is widened
                    // instead of adding one: with From 0.1, To 0.25, minSide 0.2 and maxSide 0.3,
                    // To becomes 0.3, while a To already past maxSide is kept.
                    if (listLastTo > minSide && listFirstFrom < minSide)
                    {
                        list.Last().To = listLastTo < maxSide || DoubleUtilities.IsDoublesEqual(listLastTo - maxSide, 0) ? maxSide : listLastTo;
                    }
                    else
                    {
                        // A new range starts at the last To when that To does not pass minSide,
                        // e.g. 0.15 against 0.2, and otherwise at minSide; e.g. a last range 0.25
                        // to 0.4 with minSide 0.2 gives From 0.2. Its To is the larger of maxSide
                        // and From + AdditionToOffsetM.
                        double recordFrom = listLastTo < minSide || DoubleUtilities.IsDoublesEqual(listLastTo - minSide, 0) ? list.Last().To : minSide;
                        JoinOpeningsVM record = new (pair.Cutter.Shape)
                                                {
                                                    ShowNotificationCircle = true,
                                                    From = recordFrom,
                                                    To = recordFrom + GlobalParametersOpenings.AdditionToOffsetM < maxSide
                                                         && !DoubleUtilities.IsDoublesEqual(recordFrom + GlobalParametersOpenings.AdditionToOffsetM, maxSide)
                                                                ? maxSide
                                                                : recordFrom + GlobalParametersOpenings.AdditionToOffsetM,
                                                    Insulation = pair.Cutter.InsulationThickness,
                                                };
                        list.Add(record);
                    }
                    list = joinSettingsCollection.RangeItemsManager.ProcessToFromRanges(list, 0);
                }
            }

            // Items gets a fresh observable collection from the processed list rather than being
            // edited in place.
            joinSettingsCollection.Items = new ObservableCollectionWithItemChangeEvent<JoinOpeningsVM>(list);

            return joinSettingsCollection;
        }

        /// <summary>
        /// Sets AutoJoin first and then the tolerance from IntersectionOffsetFeet; an exception is
        /// swallowed, so a failure on the second assignment leaves AutoJoin already changed.
        /// </summary>
        public static void AssignSettings(this JoinOpeningsVM config, IInterferenceResult pair)
        {
            try
            {
                pair.Insert.AutoJoin = config.AutoJoin;
                pair.Insert.AutoJoinInterferenceTolerance = config.IntersectionOffsetFeet;               
            }
            catch (Exception)
            {
            }
        }
    }
}
