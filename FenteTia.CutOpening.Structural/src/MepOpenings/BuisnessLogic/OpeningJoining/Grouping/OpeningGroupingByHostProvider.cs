/*
 * Groups openings by the GUID of their host element, ordered by GUID, and keeps only hosts with at
 * least two openings, since a lone opening has nothing to join with.
 */
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Grouping
{
    public class OpeningGroupingByHostProvider : IOpeningsGrouper, IValueProvider<List<ElementPair>, List<List<ElementPair>>>
    {
        public List<List<ElementPair>> Provide(List<ElementPair> openings)
        {
            IOrderedEnumerable<IGrouping<string, ElementPair>> openingsByHost = from op in openings
                                                                                group op by op.HostElement.GUID into openingsByHostGroup
                                                                                orderby openingsByHostGroup.Key
            select openingsByHostGroup;
            if (openingsByHost != null)
            {
                if (openingsByHost.Any((IGrouping<string, ElementPair> x) => x != null && x.Count() > 1))
                {
                    return (from x in openingsByHost
                            where x != null && x.Count() > 1
                            select x.ToList()).ToList();
                }
            }

            // Returns null rather than an empty list when no host has two or more openings, unlike
            // the host-and-offset grouper, so callers must check for null.
            return null;
        }
    }
}
