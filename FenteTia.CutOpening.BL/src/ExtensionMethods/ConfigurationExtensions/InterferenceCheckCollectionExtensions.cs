/*
 * Fits one cutter's size into the list of interference-check ranges and copies a range's depth
 * offset onto an insert. AddMissingItem finds the cutter's smaller and larger side. It then either
 * seeds an empty list, widens the range whose From lies closest below the smaller side, widens the
 * last range, or appends a new one. The list then passes through
 * RangeItemsManager.ProcessToFromRanges and is stored back as a new Items collection. ToList
 * copies references, so edits to list items change the same objects Items held.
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
    public static class InterferenceCheckCollectionExtensions
    {
        /// <summary>
        /// Returns the instance it was given so calls can chain; Items is never null afterwards,
        /// since it is reassigned at the end.
        /// </summary>
        public static InterferenceCheckCollection AddMissingItem(this InterferenceCheckCollection interferenceCollection, RecDimmensionPriority rectDimPriority, IInterferenceResult pair)
        {
            if (interferenceCollection.Items == null)
            {
                interferenceCollection.Items = new ObservableCollectionWithItemChangeEvent<InterferenceVM>();
            }
            List<InterferenceVM> list = interferenceCollection.Items.ToList();

            // minSide takes the smaller of HeightOrOuterDiameter and WidthOrInnerDiameter and
            // maxSide the larger: height 0.3 and width 0.2 give a difference of 0.1, which is not
            // negative, so minSide is 0.2 and maxSide 0.3; equal sides give both the same value.
            var minSide = 0 <= (pair.Cutter.Dimensions.HeightOrOuterDiameter - pair.Cutter.Dimensions.WidthOrInnerDiameter)
                        ? pair.Cutter.Dimensions.WidthOrInnerDiameter 
                        : pair.Cutter.Dimensions.HeightOrOuterDiameter;
            var maxSide = 0 > (pair.Cutter.Dimensions.HeightOrOuterDiameter - pair.Cutter.Dimensions.WidthOrInnerDiameter)
                        ? pair.Cutter.Dimensions.WidthOrInnerDiameter
                        : pair.Cutter.Dimensions.HeightOrOuterDiameter;
            // For a box, maxSide rises to ActualHeightOrOuterDiameter when that is larger, e.g.
            // 0.3 becomes 0.35; a smaller actual height leaves it unchanged.
            if (pair.Cutter.Shape == OpeningShape.Box)
            {
                maxSide = 0 > (pair.Cutter.Dimensions.ActualHeightOrOuterDiameter - maxSide) ? maxSide : pair.Cutter.Dimensions.ActualHeightOrOuterDiameter;               
            }
            if (list.Count == 0)
            {
                InterferenceVM record = new (pair.Cutter.Shape)
                                        {
                                                To = maxSide,
                                                ShowNotificationCircle = true,
                                                Insulation = pair.Cutter.InsulationThickness,
                                        };
                list.Add(record);
            }
            else
            {
                Dictionary<int, InterferenceVM> listIds = new();
                // Candidates are non-null ranges whose From is not zero, is at most minSide within
                // DoubleUtilities tolerance, and whose Insulation is at least the cutter's; keys
                // are list indexes so the pick can be edited in place.
                for (int i = 0; i < list.Count; i++)
                {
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
                    // The smallest gap minSide - From wins, so the largest From not above minSide
                    // is picked: with From 0.1 and 0.15 and minSide 0.2 the gaps are 0.1 and 0.05,
                    // so 0.15 wins; on a tie the later index wins.
                    int id = listIds.Aggregate((x, y) => minSide - x.Value.From < minSide - y.Value.From ? x : y).Key; //closest value to minSide
                    // The chosen range ends at the larger of maxSide and From + AdditionToOffsetM,
                    // replacing whatever To it had before.
                    list[id].To = list[id].From + GlobalParametersOpenings.AdditionToOffsetM < maxSide
                                                                                             && !DoubleUtilities.IsDoublesEqual(list[id].From + GlobalParametersOpenings.AdditionToOffsetM, maxSide)
                                ? maxSide
                                : list[id].From + GlobalParametersOpenings.AdditionToOffsetM;
                    list[id].ShowNotificationCircle = true;

                    list = interferenceCollection.RangeItemsManager.ProcessToFromRanges(list, 0);
                }
                else
                {
                    double listFirstFrom = list.Last().From;
                    double listLastTo = list.Last().To;
                    if (listLastTo > minSide && listFirstFrom < minSide)
                    {
                        list.Last().To = listLastTo < maxSide || DoubleUtilities.IsDoublesEqual(listLastTo - maxSide, 0) ? maxSide : listLastTo;
                    }
                    else
                    {
                        double recordFrom = listLastTo < minSide || DoubleUtilities.IsDoublesEqual(listLastTo - minSide, 0) ? list.Last().To : minSide;
                        InterferenceVM record = new (pair.Cutter.Shape)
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
                    list = interferenceCollection.RangeItemsManager.ProcessToFromRanges(list, 0);
                }                
            }

            interferenceCollection.Items = new ObservableCollectionWithItemChangeEvent<InterferenceVM>(list);

            return interferenceCollection;
        }

        /// <summary>
        /// Copies DepthOffset onto the insert's dimensions; any exception, such as from a null
        /// Insert or Dimensions, is caught and the call returns with no sign of failure.
        /// </summary>
        public static void AssignSettings(this InterferenceVM config, IInterferenceResult pair)
        {
            try
            {
                pair.Insert.Dimensions.DepthOffset = config.DepthOffset;
            }
            catch (Exception)
            {
            }
        }
    }
}
