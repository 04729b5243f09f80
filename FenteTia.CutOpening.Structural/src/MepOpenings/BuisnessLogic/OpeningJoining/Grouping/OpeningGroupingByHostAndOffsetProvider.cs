/*
 * Splits openings into joinable groups: pairs are first grouped by host element GUID, groups with
 * a single pair are dropped, and each remaining group gets its join outlines computed by
 * JoineryUtils. Pairs whose outline is still null are then left out, and the rest are regrouped by
 * JoineryUtils using the largest intersection offset tolerance found among the pairs and their
 * sub-pairs. Only offset groups with two or more pairs reach the result.
 */
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.OpeningUtils;
using FenteTia.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Utilities;
using System;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Grouping
{
    public class OpeningGroupingByHostAndOffsetProvider : IOpeningsGrouper, IValueProvider<List<ElementPair>, List<List<ElementPair>>>
    {
        public List<List<ElementPair>> Provide(List<ElementPair> openings)
        {
            List<List<ElementPair>> list = new List<List<ElementPair>>();
            // Host groups are ordered by GUID string, so groups come out in GUID order whatever
            // the input order.
            IOrderedEnumerable<IGrouping<string, ElementPair>> openingsByHost = from op in openings
                                                                                group op by op.HostElement.GUID into openingsByHostGroup
                                                                                orderby openingsByHostGroup.Key
                                                                                select openingsByHostGroup;
            if (openingsByHost != null)
            {
                // Example: host A with three pairs, B with one and C with two give candidate
                // groups A and C, since B's single opening has nothing to join with.
                if (openingsByHost.Any((IGrouping<string, ElementPair> x) => x != null && x.Count() > 1))
                {
                    foreach (List<ElementPair> item in (from x in openingsByHost
                                                        where x != null && x.Count() > 1
                                                        select x.ToList()).ToList())
                    {
                        // The outline must be computed before filtering, because the next step
                        // keeps only pairs whose OpeningOutlineForJoin is non-null after this
                        // call.
                        item.ForEach(delegate (ElementPair op)
                        {
                            JoineryUtils.CalculateElementPairOutlineForJoinery(op);
                        });
                        List<ElementPair> groupPairs = item.FindAll((ElementPair x) => x.OpeningOutlineForJoin != null);
                        if (!CollectionUtils.IsNullOrEmptyIList(groupPairs) && groupPairs.Count > 1)
                        {
                            // One tolerance applies to the whole host group: the largest any
                            // member or sub-member carries.
                            double biggestOffset = GetBiggestOffset(groupPairs);
                            List<List<ElementPair>> offsetGroups = JoineryUtils.GroupElementsForJoinByOffset(groupPairs, biggestOffset);
                            if (offsetGroups != null)
                            {
                                if (offsetGroups.Any((List<ElementPair> x) => x?.Count > 1))
                                {
                                    list.AddRange(offsetGroups.FindAll((List<ElementPair> x) => x?.Count > 1));
                                }
                            }
                        }
                    }
                }
            }

            // The list is empty, not null, when nothing can be joined.
            return list;
        }

        /// <summary>
        /// Returns the largest IntersectionOffsetTollerance over the pairs and their direct
        /// sub-pairs, skipping null settings. For example, 0.1 on a pair with 0.3 and 0.2 on its
        /// sub-pairs gives 0.3. No settings at all give 0.0, and because the result starts at 0.0,
        /// values at or below zero never raise it.
        /// </summary>
        private double GetBiggestOffset(List<ElementPair> groupPairs)
        {
            double result = 0.0;
            foreach (ElementPair groupPair in groupPairs)
            {
                if (groupPair.JoinerySettings != null && result < groupPair.JoinerySettings.IntersectionOffsetTollerance)
                {
                    result = groupPair.JoinerySettings.IntersectionOffsetTollerance;
                }

                if (CollectionUtils.IsNullOrEmptyIList(groupPair.SubElementPairs))
                {
                    continue;
                }

                foreach (ElementPair subElementPair in groupPair.SubElementPairs)
                {
                    if (subElementPair.JoinerySettings != null && result < subElementPair.JoinerySettings.IntersectionOffsetTollerance)
                    {
                        result = subElementPair.JoinerySettings.IntersectionOffsetTollerance;
                    }
                }
            }

            return result;
        }
    }
}
