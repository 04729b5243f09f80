/*
 * Merges interference pairs whose cutting elements are MEP curves and fittings joined by
 * connectors, so that one combined pair can replace a connected run cutting the same host.
 * CombineMepElements splits the valid pairs by host element and then by source file name plus
 * linked instance GUID, and hands each group to CombinePairs. CombinePairs looks up each pair's
 * connected neighbours inside its group, grows bundles of transitively linked pairs, and turns
 * each multi-pair bundle into one pair through GenerateBundleElementPair. Failures at each level
 * are swallowed and return the pairs that level was given, so errors leave pairs uncombined rather
 * than dropped.
 */
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.MepUtils;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.MepElementCombiner
{
    public class MepCurvesAndFittingsCombiner
    {
        private CoBimCoreManager _docH;
        public MepCurvesAndFittingsCombiner(CoBimCoreManager docH)
        {
            _docH = docH;
        }
        /// <summary>
        /// Returns the input list itself when it is null or empty, when no host has more than one
        /// pair, or when an exception occurs; otherwise returns a new list built group by group.
        /// Example: P1 and P2 on host H and P3 on host K give host groups {P1,P2} and {P3}, and
        /// only the first can be merged.
        /// </summary>
        public List<ElementPair> CombineMepElements(List<ElementPair> parsingResultValidPairs)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parsingResultValidPairs))
                {
                    var pairsGroupedByHostElement = parsingResultValidPairs.GroupBy(x => x.HostElement);
                    if (pairsGroupedByHostElement.Any(x => x.Count() > 1))
                    {
                        List<ElementPair> resultBundlePairList = new List<ElementPair>();
                        foreach (var pairsGroupedByHost in pairsGroupedByHostElement)
                        {
                            // Pairs on one host are bundled only when their cutting elements share
                            // both the file name and the linked instance GUID, so elements from
                            // different links or different instances of a link never end up
                            // together.
                            var pairsGroupedByDocName = pairsGroupedByHost.ToList().GroupBy(x => x.CuttingElement.RvtFileNameWithoutExtension + "-" + x.CuttingElement.LinkedDocInstancesGUID);
                            foreach (var pairsGroupedByDoc in pairsGroupedByDocName)
                            {

                                var combinedPair = CombinePairs(pairsGroupedByDoc.ToList());
                                if (combinedPair != null)
                                {
                                    resultBundlePairList.AddRange(combinedPair);
                                }
                            }
                        }

                        return resultBundlePairList;
                    }
                }
            }
            catch
            {
            }
            return parsingResultValidPairs;
        }
        /// <summary>
        /// Leaves the group unchanged unless it has at least two pairs and at least one cutting
        /// element is a fitting, and also when no bundle ends up with more than one member.
        /// </summary>
        private List<ElementPair> CombinePairs(List<ElementPair> pairs)
        {
            try
            {
                if (pairs.Count > 1)
                {
                    if (pairs.Any(x => GlobalParametersOpenings.IsFittingCuttingElement(x.CuttingElement.oElement)))
                    {
                        List<ElementPairWithConnectedCuttingElements> pairsWithConnectedElements = new List<ElementPairWithConnectedCuttingElements>();
                        // Each pair is matched with the pairs of this same group whose cutting
                        // elements appear among its connected elements; neighbours outside the
                        // group are ignored.
                        pairs.ForEach(p => pairsWithConnectedElements.Add(new ElementPairWithConnectedCuttingElements(p, CollectConnectedElementsFromAvailable(p, pairs))));
                        List<List<ElementPair>> pairBundles = new List<List<ElementPair>>();
                        var bundledPairs = new List<ElementPair>();
                        for (int i = 0; i < pairsWithConnectedElements.Count; i++)
                        {
                            // A pair already taken into an earlier bundle does not start a new
                            // one.
                            if (!bundledPairs.Any(p => p.PairGuid == pairsWithConnectedElements[i].Pair.PairGuid))
                            {
                                var pairMain = pairsWithConnectedElements[i];
                                bundledPairs.Add(pairMain.Pair);
                                // The bundle starts as this pair plus its direct neighbours, and
                                // guids tracks its members for the overlap test below.
                                var bundle = new List<ElementPair>() { pairMain.Pair };
                                bundle.AddRange(pairMain.Connected);

                                var guids = bundle.Select(x => x.PairGuid).ToList();
                                for (int j = 0; j < pairsWithConnectedElements.Count; j++)
                                {
                                    if (i != j)
                                    {
                                        if (!bundledPairs.Any(p => p.PairGuid == pairsWithConnectedElements[j].Pair.PairGuid))
                                        {
                                            var pairSub = pairsWithConnectedElements[j];
                                            var pairSubGuids = new List<string>() { pairSub.Pair.PairGuid };
                                            pairSubGuids.AddRange(pairSub.Connected.Select(c => c.PairGuid).ToList());

                                            // Pair j joins when it or any of its own neighbours is
                                            // already a bundle member, which lets the bundle
                                            // follow connector chains beyond direct neighbours.
                                            if (guids.Any(guid => pairSubGuids.Any(guidSub => guid == guidSub)))
                                            {
                                                bundledPairs.Add(pairSub.Pair);
                                                // A pair already in the bundle as a neighbour of the
                                                // start pair is only marked as bundled, not added
                                                // twice.
                                                if (!guids.Any(guid => guid == pairSub.Pair.PairGuid))
                                                {
                                                    guids.Add(pairSub.Pair.PairGuid);
                                                    bundle.Add(pairSub.Pair);
                                                }

                                                // Setting j to -1 makes the scan restart at 0 after
                                                // the increment, because the new member may link
                                                // pairs that were checked and rejected earlier.
                                                // Example: for chain A-B-C with A connected to B,
                                                // the bundle starts as {A,B}, B is marked, and C
                                                // then matches through B, giving {A,B,C}.
                                                j = -1;
                                                continue;
                                            }
                                        }

                                    }
                                }
                                pairBundles.Add(bundle);
                            }
                        }
                        if (pairBundles.Any(bundle => bundle.Count > 1))
                        {
                            List<ElementPair> resultPairs = new List<ElementPair>();
                            foreach (var bundle in pairBundles)
                            {
                                // Single-member bundles keep their original pair unchanged.
                                if (bundle.Count > 1)
                                {
                                    var resultPairBundle = GenerateBundleElementPair(bundle);
                                    // A bundle whose combined pair could not be built keeps its
                                    // member pairs in the result.
                                    if (resultPairBundle != null)
                                    {
                                        resultPairs.Add(resultPairBundle);
                                    }
                                    else
                                    {
                                        resultPairs.AddRange(bundle);
                                    }
                                }
                                else
                                {
                                    resultPairs.Add(bundle[0]);
                                }
                            }
                            return resultPairs;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return pairs;
        }
        /// <summary>
        /// Returns the pairs from availableElements whose cutting element's UniqueId matches an
        /// element connected to this pair's cutting element, or an empty list when there are no
        /// connections or the lookup throws.
        /// </summary>
        private List<ElementPair> CollectConnectedElementsFromAvailable(ElementPair pair, List<ElementPair> availableElements)
        {
            List<ElementPair> pairsConnected = new List<ElementPair>();
            try
            {
                var connected = ConnectorUtils.GetConnectedElements(pair.CuttingElement.oElement);
                if (!CollectionUtils.IsNullOrEmptyIList(connected))
                {
                    pairsConnected = availableElements.FindAll(x => connected.Any(c => c.UniqueId == x.CuttingElement.oElement.UniqueId));
                }
            }
            catch (Exception)
            {
            }
            return pairsConnected;
        }
        /// <summary>
        /// Builds one pair for a bundle, with the host taken from the chosen member and a
        /// CombinedCuttingElement over every member's cutting element. Returns null if any step
        /// throws, which makes the caller keep the members separate.
        /// </summary>
        private ElementPair GenerateBundleElementPair(List<ElementPair> bundle)
        {
            ElementPair result = null;
            try
            {
                // The chosen member is the first whose cutting element is a fitting; if the bundle
                // has none, the next line throws and the method returns null.
                var nonFittingPair = bundle.Find(x => GlobalParametersOpenings.IsFittingCuttingElement(x.CuttingElement.oElement));
                result = new ElementPair();
                result.HostElement = nonFittingPair.HostElement;
                var bundlePair = new CombinedCuttingElement(bundle.Select(x => x.CuttingElement).ToList());
                // The combined element takes its element, document, file, category, system and
                // insulation values from the chosen member, so it reports as that fitting.
                bundlePair.oElement = nonFittingPair.CuttingElement.oElement;
                bundlePair.DocInfo = nonFittingPair.CuttingElement.DocInfo;
                bundlePair.RvtFileName = nonFittingPair.CuttingElement.RvtFileName;
                bundlePair.LinkedDocInstancesGUID = nonFittingPair.CuttingElement.LinkedDocInstancesGUID;
                bundlePair.CutCategoryName = nonFittingPair.CuttingElement.CutCategoryName;
                bundlePair.Category = nonFittingPair.CuttingElement.Category;
                bundlePair.ElementCategory = nonFittingPair.CuttingElement.ElementCategory;
                bundlePair.SystemClassification = nonFittingPair.CuttingElement.SystemClassification;
                bundlePair.SystemTypeName = nonFittingPair.CuttingElement.SystemTypeName;
                bundlePair.SystemTypeUID = nonFittingPair.CuttingElement.SystemTypeUID;
                bundlePair.SystemName = nonFittingPair.CuttingElement.SystemName;
                bundlePair.ServiceType = nonFittingPair.CuttingElement.ServiceType;
                bundlePair.InsulationThickness = nonFittingPair.CuttingElement.InsulationThickness;
                result.CuttingElement = bundlePair;

            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }
    }

    /// <summary>
    /// Holds a pair together with the pairs of its group that are its connector neighbours, as
    /// input to the bundling scan in CombinePairs.
    /// </summary>
    public class ElementPairWithConnectedCuttingElements
    {
        public ElementPair Pair { get; private set; }
        public List<ElementPair> Connected { get; set; }
        public ElementPairWithConnectedCuttingElements(ElementPair pair, List<ElementPair> connected)
        {
            Pair = pair;
            Connected = connected;
        }
    }
}
