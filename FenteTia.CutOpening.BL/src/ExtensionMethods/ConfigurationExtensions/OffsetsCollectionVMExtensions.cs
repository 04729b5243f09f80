/*
 * Fits one cutter's size into the list of offset ranges, following the same steps used for
 * interference and join ranges. The smaller and larger cutter side decide whether the list is
 * seeded, an existing range is widened, or a new range is appended. New offset ranges also take
 * the cutter's insulation as their cut offset. The edited list goes through
 * RangeItemsManager.ProcessToFromRanges and replaces Items.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.ObservableCollections;
using System.Collections.Generic;
using System.Linq;


namespace FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions
{
    public static class OffsetsCollectionVMExtensions
    {
        public static OffsetsCollectionVM AddMissingItem(this OffsetsCollectionVM offsetsCollection, RecDimmensionPriority rectDimPriority, IInterferenceResult pair)
        {
            if (offsetsCollection.Items == null)
            {
                offsetsCollection.Items = new ObservableCollectionWithItemChangeEvent<OffsetsVM>();
            }
            List<OffsetsVM> list = offsetsCollection.Items.ToList();

            // minSide is the smaller of the two cross-section values and maxSide the larger; equal
            // values give both the same number.
            var minSide = 0 <= (pair.Cutter.Dimensions.HeightOrOuterDiameter - pair.Cutter.Dimensions.WidthOrInnerDiameter)
                        ? pair.Cutter.Dimensions.WidthOrInnerDiameter
                        : pair.Cutter.Dimensions.HeightOrOuterDiameter;
            var maxSide = 0 > (pair.Cutter.Dimensions.HeightOrOuterDiameter - pair.Cutter.Dimensions.WidthOrInnerDiameter)
                        ? pair.Cutter.Dimensions.WidthOrInnerDiameter
                        : pair.Cutter.Dimensions.HeightOrOuterDiameter;
            // Only boxes consider ActualHeightOrOuterDiameter, and it can only raise maxSide,
            // never lower it.
            if (pair.Cutter.Shape == OpeningShape.Box)
            {
                maxSide = 0 > (pair.Cutter.Dimensions.ActualHeightOrOuterDiameter - maxSide) ? maxSide : pair.Cutter.Dimensions.ActualHeightOrOuterDiameter;
            }
            if (list.Count == 0)
            {
                // The seed range ends at maxSide, and CutOffset starts equal to the cutter's
                // insulation thickness; the opening dimension values are not set on this path.
                OffsetsVM record = new (pair.Cutter.Shape)
                                   {
                                           To = maxSide,
                                           ShowNotificationCircle = true,
                                           Insulation = pair.Cutter.InsulationThickness,
                                           CutOffset = pair.Cutter.InsulationThickness,
                                   };
                list.Add(record);
            }
            else
            {
                Dictionary<int, OffsetsVM> listIds = new();
                for (int i = 0; i < list.Count; i++)
                {
                    // Candidate test: non-null, From not zero, From at most minSide, Insulation at
                    // least the cutter's.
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
                    int id = listIds.Aggregate((x, y) => minSide - x.Value.From < minSide - y.Value.From ? x : y).Key; //closest value to minSide
                    // The closest candidate's To becomes maxSide when From + AdditionToOffsetM
                    // falls short of it, otherwise From + AdditionToOffsetM, so it always reaches
                    // at least maxSide.
                    list[id].To = list[id].From + GlobalParametersOpenings.AdditionToOffsetM < maxSide
                                                                                             && !DoubleUtilities.IsDoublesEqual(list[id].From + GlobalParametersOpenings.AdditionToOffsetM, maxSide)
                                ? maxSide
                                : list[id].From + GlobalParametersOpenings.AdditionToOffsetM;
                    list[id].ShowNotificationCircle = true;

                    // Both branches store ProcessToFromRanges' result, not the locally edited
                    // list.
                    list = offsetsCollection.RangeItemsManager.ProcessToFromRanges(list, 0);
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
                        // The new range continues from the last To when that To is at or below
                        // minSide, and otherwise begins at minSide.
                        double recordFrom = listLastTo < minSide || DoubleUtilities.IsDoublesEqual(listLastTo - minSide, 0) ? list.Last().To : minSide;
                        // Unlike the seed range, an appended range also records the cutter's
                        // dimensions: OpeningDiameterConst and OpeningHeightConst both take
                        // ActualHeightOrOuterDiameter and OpeningWidthConst takes
                        // WidthOrInnerDiameter.
                        OffsetsVM record = new (pair.Cutter.Shape)
                                           {
                                                   ShowNotificationCircle = true,
                                                   From = recordFrom,
                                                   To = recordFrom + GlobalParametersOpenings.AdditionToOffsetM < maxSide
                                                        && !DoubleUtilities.IsDoublesEqual(recordFrom + GlobalParametersOpenings.AdditionToOffsetM, maxSide)
                                                               ? maxSide
                                                               : recordFrom + GlobalParametersOpenings.AdditionToOffsetM,
                                                   Insulation = pair.Cutter.InsulationThickness,
                                                   CutOffset = pair.Cutter.InsulationThickness,
                                                   OpeningDiameterConst = pair.Cutter.Dimensions.ActualHeightOrOuterDiameter,
                                                   OpeningWidthConst = pair.Cutter.Dimensions.WidthOrInnerDiameter,
                                                   OpeningHeightConst = pair.Cutter.Dimensions.ActualHeightOrOuterDiameter,
                                           };
                        list.Add(record);
                    }
                    list = offsetsCollection.RangeItemsManager.ProcessToFromRanges(list, 0);
                }
            }

            // A new observable collection is built, so bindings see a replaced Items rather than
            // item-by-item changes.
            offsetsCollection.Items = new ObservableCollectionWithItemChangeEvent<OffsetsVM>(list);

            return offsetsCollection;
        }
    }
}
