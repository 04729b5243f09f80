/*
 * Holds the element pairs from one parsing pass, sorted into one valid list and seven failure
 * lists. AnyNonValid reports whether any failure list has entries, while AnyConfigNonValid checks
 * only the missing-config and excluded-by-config lists. AddNonValid merges another result's
 * failure lists into this one and skips any incoming pair that matches a pair already held.
 * ValidPairs is never merged.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.Models
{
    /// <summary>
    /// Used to store the found elements
    /// </summary>
    public class PairsParsingResult
    {
        public List<ElementPair> ValidPairs { get; set; } = new List<ElementPair>();
        public List<ElementPair> MissingConfigs { get; set; } = new List<ElementPair>();
        public List<ElementPair> ExcludedByConfig { get; set; } = new List<ElementPair>();
        public List<ElementPair> ElementsWithError { get; set; } = new List<ElementPair>();
        public List<ElementPair> NotFoundElements { get; set; } = new List<ElementPair>();
        public List<ElementPair> NotSupportedElements { get; set; } = new List<ElementPair>();
        public List<ElementPair> NotSupportedIntersection { get; set; } = new List<ElementPair>();
        public List<ElementPair> IntersectionNotFound { get; set; } = new List<ElementPair>();
        public bool AnyValid => !CollectionUtils.IsNullOrEmptyIList(ValidPairs);
        public bool AnyNonValid => !CollectionUtils.IsNullOrEmptyIList(MissingConfigs) || !CollectionUtils.IsNullOrEmptyIList(ExcludedByConfig) || !CollectionUtils.IsNullOrEmptyIList(ElementsWithError) || !CollectionUtils.IsNullOrEmptyIList(NotFoundElements) || !CollectionUtils.IsNullOrEmptyIList(NotSupportedElements) || !CollectionUtils.IsNullOrEmptyIList(NotSupportedIntersection) || !CollectionUtils.IsNullOrEmptyIList(IntersectionNotFound);
        /// <summary>
        /// A pair that errored or was not found does not count here, so this can be false while
        /// AnyNonValid is true.
        /// </summary>
        public bool AnyConfigNonValid => !CollectionUtils.IsNullOrEmptyIList(MissingConfigs) || !CollectionUtils.IsNullOrEmptyIList(ExcludedByConfig);

        /// <summary>
        /// For each list, FindAll builds the filtered set before AddRange runs, so incoming pairs
        /// are checked only against the pairs held before the call. Two matching pairs in the same
        /// incoming list are therefore both added. The check is x.IsEqualOrSubOpening(p), where x
        /// is the incoming pair and p is one already held. For example, if this result holds A and
        /// the argument holds A and B, only B is appended.
        /// </summary>
        public void AddNonValid(PairsParsingResult parsingInsertionDataResult)
        {
            MissingConfigs.AddRange(parsingInsertionDataResult.MissingConfigs.FindAll(x =>
                !MissingConfigs.Any(p => x.IsEqualOrSubOpening(p))));

            ExcludedByConfig.AddRange(parsingInsertionDataResult.ExcludedByConfig.FindAll(x =>
                !ExcludedByConfig.Any(p => x.IsEqualOrSubOpening(p))));

            ElementsWithError.AddRange(parsingInsertionDataResult.ElementsWithError.FindAll(x =>
                !ElementsWithError.Any(p => x.IsEqualOrSubOpening(p))));

            NotFoundElements.AddRange(parsingInsertionDataResult.NotFoundElements.FindAll(x =>
                !NotFoundElements.Any(p => x.IsEqualOrSubOpening(p))));

            NotSupportedElements.AddRange(parsingInsertionDataResult.NotSupportedElements.FindAll(x =>
                !NotSupportedElements.Any(p => x.IsEqualOrSubOpening(p))));

            NotSupportedIntersection.AddRange(parsingInsertionDataResult.NotSupportedIntersection.FindAll(x =>
                !NotSupportedIntersection.Any(p => x.IsEqualOrSubOpening(p))));

            IntersectionNotFound.AddRange(parsingInsertionDataResult.IntersectionNotFound.FindAll(x =>
                !IntersectionNotFound.Any(p => x.IsEqualOrSubOpening(p))));
        }

    }
}
