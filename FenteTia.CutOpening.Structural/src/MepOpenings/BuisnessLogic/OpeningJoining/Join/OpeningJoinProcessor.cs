/*
 * Merges groups of openings into single joined openings. The grouper splits the incoming pairs
 * into groups. Each group is widened with other openings on the same host that lie inside its
 * pre-join outline, and the joiner then replaces the group with one new opening. The caller's
 * allPairs list is shared state: the members of each successfully joined group are removed from
 * it, so later groups cannot pull them in again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Grouping;
using FenteTia.CutOpening.Structural.OpeningUtils;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.PreJoinOutlineSearch;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Join
{
    public class OpeningJoinProcessor : IOpeningProcessor
    {
        CoBimCoreManager _docH;
        IOpeningsGrouper _openingsGrouper;
        IPreJoinOutlineProvider _preJoinOutlineFactory;
        IOpeningsJoiner _openingsJoiner;

        public OpeningJoinProcessor(CoBimCoreManager docH, IOpeningsGrouper openingsGrouper, IPreJoinOutlineProvider preJoinOutlineFactory, IOpeningsJoiner openingsJoiner)
        {
            _docH = docH;
            _openingsGrouper = openingsGrouper;
            _preJoinOutlineFactory = preJoinOutlineFactory;
            _openingsJoiner = openingsJoiner;
        }

        /// <summary>
        /// Returns an empty list when there is no grouper or it yields no groups.
        /// </summary>
        public List<ElementPair> ProcessPairs(List<ElementPair> pairs, List<ElementPair> allPairs)
        {
            var groupedPairs = _openingsGrouper?.Provide(pairs);

            if (!groupedPairs.IsNullOrEmptyIList())
            {
                return JoinPairs(groupedPairs, allPairs);
            }
            
            return new List<ElementPair>();
        }

        List<ElementPair> JoinPairs(List<List<ElementPair>> groupedPairs, List<ElementPair> allPairs)
        {
            List<ElementPair> result = new List<ElementPair>();
            
            
            if (!groupedPairs.IsNullOrEmptyIList())
            {
                foreach (var group in groupedPairs)
                {
                    var additionalInsideOpenings = FindAdditionalInsideOpenings(group, allPairs);
                    if (!additionalInsideOpenings.IsNullOrEmptyIList())
                    {
                        // The group list itself is extended, so the joiner and the removal below
                        // both see the added openings.
                        group.AddRange(additionalInsideOpenings);
                    }
                    
                    var newOpening = _openingsJoiner.Provide(group);
                    if (newOpening != null)
                    {
                        // Removal is by GUID over the widened group. A group whose join fails
                        // stays in allPairs and adds nothing to the result.
                        allPairs.RemoveAll(x => group.Any(s => s.GUID == x.GUID));
                        result.Add(newOpening);
                    }
                }
            }
            
            return result;
        }

        List<ElementPair> FindAdditionalInsideOpenings(List<ElementPair> pairs, List<ElementPair> allPairs)
        {
            var preJoinOutline = _preJoinOutlineFactory?.Provide(pairs);

            if (preJoinOutline != null)
            {
                // Candidates are pairs not already in the group, compared by PairGuid, whose host
                // GUID equals that of the first group member's host.
                var additionalOpenings = allPairs.FindAll(
                    x => pairs.All(p => p.PairGuid != x.PairGuid) && x.HostElement.GUID == pairs[0].HostElement.GUID);

                if (!additionalOpenings.IsNullOrEmptyIList())
                {
                    // Elements are collected for the candidates before their outlines are
                    // calculated. Candidates with no outline, or whose outline the pre-join
                    // outline does not contain with the 0.03 tolerance argument, are dropped.
                    _docH.BimParser.CollectElementsForElementPairs(additionalOpenings, false);
                    additionalOpenings.ForEach(JoineryUtils.CalculateElementPairOutlineForJoinery);
                    additionalOpenings.RemoveAll(x => x.OpeningOutlineForJoin == null
                                                      || !preJoinOutline.ContainsOtherOutline(x.OpeningOutlineForJoin,
                                                          0.03));

                    return additionalOpenings;
                }
            }
            
            // Null means nothing to add, and the group is then joined as it stands.
            return null;
        }
    }
}
