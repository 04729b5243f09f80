/*
 * Joins openings that share a host by grouping element pairs per host and passing each group to
 * JoineryUtils until no further join succeeds. AutoJointOpeningsWithGroupingByHost chooses the
 * pairs to use, computes each pair's join outline, takes the largest intersection tolerance in a
 * group and calls JoinOpeningsByOffset. It feeds the joined results back into the group and
 * collects the new pairs for the caller. CheckIfAdditionalJoinLoopIsNeeded runs the same grouping,
 * outline and tolerance steps but only asks whether any group still has a possible join, so a
 * caller can decide whether to run another join pass.
 */
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Services;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExtensibleStorage;

using FenteTia.Utilities;

using FenteTia.Wpf.Extensions;

namespace FenteTia.CutOpening.Structural.OpeningUtils
{
    public class JoineryUtilsByConfig
    {
        /// <summary>
        /// Returns only the new pairs that joins produce, not the input pairs. Null or empty input
        /// gives an empty list; an exception ends the work and returns whatever was collected up to
        /// that point.
        /// </summary>
        public static List<ElementPair> AutoJointOpeningsWithGroupingByHost(
            JoineryType joineryType,
            CoBimCoreManager cutDocumentManager,
            List<ElementPair> elementPairs)
        {
            List<ElementPair> newElementPairs = new List<ElementPair>();
            if (!CollectionUtils.IsNullOrEmpty(elementPairs))
            {
                try
                {
                    List<ElementPair> processedElementPairs = null;

                    // In the two Auto modes only pairs whose settings enable AutoJoin take part;
                    // any other joinery type processes every pair given.
                    if (joineryType == JoineryType.Auto || joineryType == JoineryType.AutoStruct)
                    {
                        processedElementPairs = elementPairs.Where(x => x.JoinerySettings != null && x.JoinerySettings.AutoJoin).Select(x => x).ToList();
                    }
                    else
                    {
                        processedElementPairs = elementPairs;
                    }

                    if (!(CollectionUtils.IsNullOrEmptyIList(processedElementPairs)))
                    {
                        if (joineryType == JoineryType.Auto || joineryType == JoineryType.AutoStruct)
                            ProgressUtilities.SetStatus(CutOpeningMui.GetString("messageAutoJoiningOpenings"));

                        // Group join 
                        // ---------------------------
                        Dictionary<string, List<ElementPair>> joiningGroups = ElementPairUtils.GroupByHost(processedElementPairs);

                        if (!(joiningGroups.IsEmpty()))
                        {
                            foreach (KeyValuePair<string, List<ElementPair>> joiningGroup in joiningGroups)
                            {
                                // counter is not an index into the group. It advances only when a
                                // pass joins nothing, so each successful join leads to another
                                // pass over the group's updated list, and the loop ends once the
                                // failed passes reach the group's current count.
                                int counter = 0;
                                while (counter < joiningGroup.Value.Count)
                                {
                                    // This is the group's own list, not a copy; the filtered list
                                    // built below is a new list and leaves the group as it is.
                                    List<ElementPair> current_joiningGroupEntries = joiningGroup.Value;


                                    if (!(CollectionUtils.IsNullOrEmptyIList(current_joiningGroupEntries)) && current_joiningGroupEntries.Count > 1)
                                    {
                                        // Outlines are computed for every entry before filtering.
                                        // Entries whose outline stays null are dropped, and a
                                        // group needs at least two remaining entries before a join
                                        // is tried.
                                        current_joiningGroupEntries.ForEach(x => { JoineryUtils.CalculateElementPairOutlineForJoinery(x); });
                                        current_joiningGroupEntries = current_joiningGroupEntries.Where(x => x.OpeningOutlineForJoin != null).Select(x => x).ToList();

                                        if (!(CollectionUtils.IsNullOrEmptyIList(current_joiningGroupEntries)) && current_joiningGroupEntries.Count > 1)
                                        {
                                            // The tolerance is the largest
                                            // IntersectionOffsetTollerance among the entries and
                                            // their sub-pairs, starting from zero so a negative
                                            // value never wins. For example, an entry with 0.01
                                            // and a sub-pair with 0.05 give 0.05. Pairs without
                                            // settings are skipped.
                                            double toleranceTouchPoint = 0;
                                            foreach (ElementPair oElementPair in current_joiningGroupEntries)
                                            {
                                                if (oElementPair.JoinerySettings != null && toleranceTouchPoint < oElementPair.JoinerySettings.IntersectionOffsetTollerance)
                                                {
                                                    toleranceTouchPoint = oElementPair.JoinerySettings.IntersectionOffsetTollerance;
                                                }
                                                if (!(CollectionUtils.IsNullOrEmptyIList(oElementPair.SubElementPairs)))
                                                {
                                                    foreach (ElementPair oSubElementPair in oElementPair.SubElementPairs)
                                                    {
                                                        if (oSubElementPair.JoinerySettings != null && toleranceTouchPoint < oSubElementPair.JoinerySettings.IntersectionOffsetTollerance)
                                                        {
                                                            toleranceTouchPoint = oSubElementPair.JoinerySettings.IntersectionOffsetTollerance;
                                                        }
                                                    }
                                                }
                                            }

                                            // start join
                                            List<ElementPair> newPartGroupEntries = new List<ElementPair>();
                                            // newPartGroupEntries receives the pairs made by the
                                            // join. On success, the joined entries are merged into
                                            // the group's list and the new pairs into the result,
                                            // and counter stays the same so the group is tried
                                            // again.
                                            if (JoineryUtils.JoinOpeningsByOffset(cutDocumentManager, current_joiningGroupEntries, toleranceTouchPoint, ref newPartGroupEntries, joineryType))
                                            {
                                                List<ElementPair> processed_joiningGroupEntries = joiningGroup.Value;
                                                Services.ModelAnylyzerForElementPair.ModelDataAnalyzerOld.UpdateElementPairEntries(current_joiningGroupEntries, ref processed_joiningGroupEntries);
                                                Services.ModelAnylyzerForElementPair.ModelDataAnalyzerOld.UpdateElementPairEntries(newPartGroupEntries, ref newElementPairs);
                                            }
                                            else
                                            {
                                                // A failed join only counts toward ending the loop;
                                                // the group's list is left unchanged.
                                                counter = counter + 1;
                                            }
                                        }
                                        else
                                        {
                                            counter = counter + 1;
                                        }
                                    }
                                    else
                                    {
                                        counter = counter + 1;
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
            // The list gathered across all host groups, which is empty when nothing was joined.
            return newElementPairs;
        }

        /// <summary>
        /// Unlike the join method, this does not filter by AutoJoin and changes nothing except the
        /// entries' join outlines. It returns true as soon as one host group has a possible join,
        /// and false for null or empty input, for an exception, or when no group can join.
        /// </summary>
        public static bool CheckIfAdditionalJoinLoopIsNeeded(
            List<ElementPair> elementPairs)
        {
            if (!CollectionUtils.IsNullOrEmpty(elementPairs))
            {
                try
                {
                    Dictionary<string, List<ElementPair>> joiningGroups = ElementPairUtils.GroupByHost(elementPairs);

                    if (!(joiningGroups.IsEmpty()))
                    {
                        foreach (KeyValuePair<string, List<ElementPair>> joiningGroup in joiningGroups)
                        {
                            for (int counter = 0; counter < joiningGroup.Value.Count; counter++)
                            {
                                List<ElementPair> current_joiningGroupEntries = joiningGroup.Value;
                                if (!(CollectionUtils.IsNullOrEmptyIList(current_joiningGroupEntries)) && current_joiningGroupEntries.Count > 1)
                                {
                                    current_joiningGroupEntries.ForEach(x => { JoineryUtils.CalculateElementPairOutlineForJoinery(x); });
                                    current_joiningGroupEntries = current_joiningGroupEntries.Where(x => x.OpeningOutlineForJoin != null).Select(x => x).ToList();

                                    if (!(CollectionUtils.IsNullOrEmptyIList(current_joiningGroupEntries)) && current_joiningGroupEntries.Count > 1)
                                    {
                                        // The same largest-tolerance rule as in the join method,
                                        // so a group found joinable here is judged with the same
                                        // touch distance that the join would use.
                                        double toleranceTouchPoint = 0;
                                        foreach (ElementPair oElementPair in current_joiningGroupEntries)
                                        {
                                            if (oElementPair.JoinerySettings != null && toleranceTouchPoint < oElementPair.JoinerySettings.IntersectionOffsetTollerance)
                                            {
                                                toleranceTouchPoint = oElementPair.JoinerySettings.IntersectionOffsetTollerance;
                                            }
                                            if (!(CollectionUtils.IsNullOrEmptyIList(oElementPair.SubElementPairs)))
                                            {
                                                foreach (ElementPair oSubElementPair in oElementPair.SubElementPairs)
                                                {
                                                    if (oSubElementPair.JoinerySettings != null && toleranceTouchPoint < oSubElementPair.JoinerySettings.IntersectionOffsetTollerance)
                                                    {
                                                        toleranceTouchPoint = oSubElementPair.JoinerySettings.IntersectionOffsetTollerance;
                                                    }
                                                }
                                            }
                                        }
                                        // The answer from CheckIfJoinAvailable for the filtered
                                        // entries and that tolerance is the only thing that can
                                        // make the result true.
                                        if (JoineryUtils.CheckIfJoinAvailable(current_joiningGroupEntries, toleranceTouchPoint))
                                        {
                                            return true;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                catch
                { }
            }

            return false;
        }
    }
}
