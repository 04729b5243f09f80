/*
 * Helpers for ElementPair objects, each of which ties a host element to a cutting element. They
 * map curves, vectors and points from the cutting element's document into the host's, merge the
 * MEP system and elevation data of sub-pairs into a joined pair, and regroup pairs into nested
 * dictionaries by host GUID, then category, then insulation thickness, with each stage consuming
 * the previous stage's output. Other methods turn pairs into ElementInfoCS entries for export,
 * walk and compare trees of joined pairs (matching pairs read from XML against pairs from the
 * model), merge export parameters, rotate an opening instance to its width or height vector, and
 * detect IFC cutting elements. Several methods write straight into the pairs they receive. Many
 * catch every exception and then return an empty, partial, null or false result, or simply do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenteTia.Common;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.DimensionsInfoProviders;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions.Common.StorageClasses;
using FenteTia.Revit.Extentions.IFC;
using FenteTia.Utilities;
using FenteTia.Utilities.Comparers;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using FenteTia.Wpf.Extensions;

namespace FenteTia.CutOpening.Structural.Models.Pair
{
    /// <summary>
    /// Holds no state of its own; every method works only on the pairs, dictionaries and elements
    /// passed in, and many mutate those pairs in place.
    /// </summary>
    public static class ElementPairUtils
    {
        
        /// <summary>
        /// Maps a curve from the cutting element's document into the host element's document in two
        /// steps. The cutting element's link transform first takes it into the main document, then
        /// the inverse of the host's link transform takes it into the host link. The steps must run
        /// in this order, because the inverse host transform expects main-document coordinates. If
        /// neither element is linked, the result is an untransformed copy of lc.
        /// </summary>
        public static Curve GetTransformeLcToHostCoordinates(ElementPair item, Curve lc)
        {
            // Working on a clone means the caller's curve is never the object returned, even when
            // no transform applies.
            var transformedLc = lc.Clone();
            if (item.CuttingElement.DocInfo?.LinkDocInst != null)
            {
                transformedLc = transformedLc.CreateTransformed(item.CuttingElement.DocInfo.LinkDocInst.GetTransform());
            }
            if (item.HostElement.DocInfo?.LinkDocInst != null)
            {
                transformedLc = transformedLc.CreateTransformed(item.HostElement.DocInfo.LinkDocInst.GetTransform().Inverse);
            }

            return transformedLc;
        }

        /// <summary>
        /// Returns a copy of lc with no transform applied; the pair argument does not take part in
        /// the result.
        /// </summary>
        public static Curve GetLcClone(ElementPair item, Curve lc)
        {
            return lc.Clone();
        }

        /// <summary>
        /// Same two-step mapping as the curve version, but for a direction vector through the
        /// DocInfo helpers: into the main document when the cutting element is linked, then into
        /// the host's link instance when the host is linked. A fresh XYZ is built first, so with no
        /// links the result is an equal copy of the input.
        /// </summary>
        public static XYZ GetTransformeHostCoordinates(ElementPair item, XYZ vector)
        {
            var transformedVector = new XYZ(vector.X, vector.Y, vector.Z);
            if (item.CuttingElement.DocInfo?.LinkDocInst != null)
            {
                transformedVector = item.CuttingElement.DocInfo.OfVectorInMainDocument(transformedVector);
            }
            if (item.HostElement.DocInfo?.LinkDocInst != null)
            {
                transformedVector = item.HostElement.DocInfo.OfVectorInInstance(transformedVector);
            }

            return transformedVector;
        }

        /// <summary>
        /// Point counterpart of the vector mapping, keeping the same order: cutting element's link
        /// to main document first, then main document to host link.
        /// </summary>
        public static XYZ GetPointTransformedHostCoordinates(ElementPair item, XYZ p)
        {
            var transformedPoint = new XYZ(p.X, p.Y, p.Z);
            if (item.CuttingElement.DocInfo?.LinkDocInst != null)
            {
                transformedPoint = item.CuttingElement.DocInfo.OfPointInMainDocument(transformedPoint, false);
            }
            if (item.HostElement.DocInfo?.LinkDocInst != null)
            {
                transformedPoint = item.HostElement.DocInfo.OfPointInInstance(transformedPoint);
            }

            return transformedPoint;
        }

        /// <summary>
        /// Merges the MEP system data of the given sub-pairs into elPair's cutting element, one
        /// property at a time: system name, system type name and system classification. For each
        /// property, distinct non-blank values are collected with exact, case-sensitive matching,
        /// sorted with the alphanumeric comparer and joined with ", ". Sub-pairs without a cutting
        /// element are skipped. Example: sub-pairs named "B", "A", "B" plus one blank name give "A,
        /// B".
        /// </summary>
        public static void CollectMepSystemsData(this List<ElementPair> openingPairs, ElementPair elPair)
        {
            List<string> systemNames = new List<string>();
            foreach (var subP in openingPairs)
            {
                if (subP.CuttingElement != null && !string.IsNullOrWhiteSpace(subP.CuttingElement.SystemName) &&
                    !systemNames.Any(x => x == subP.CuttingElement.SystemName))
                    systemNames.Add(subP.CuttingElement.SystemName);
            }

            // Overwrites only when at least one value was found, so a property that is blank on
            // every sub-pair keeps elPair's current value; elPair.CuttingElement must then be
            // non-null.
            if (!CollectionUtils.IsNullOrEmptyIList(systemNames))
            {
                systemNames.Sort(new AlphanumComparatorFast<string>(false));
                elPair.CuttingElement.SystemName = string.Join(", ", systemNames);
            }

            var systemTypes = new List<string>();
            foreach (var subP in openingPairs)
            {
                if (subP.CuttingElement != null && !string.IsNullOrWhiteSpace(subP.CuttingElement.SystemTypeName) &&
                    !systemTypes.Any(x => x == subP.CuttingElement.SystemTypeName))
                    systemTypes.Add(subP.CuttingElement.SystemTypeName);
            }

            if (!CollectionUtils.IsNullOrEmptyIList(systemTypes))
            {
                systemTypes.Sort(new AlphanumComparatorFast<string>(false));
                elPair.CuttingElement.SystemTypeName = string.Join(", ", systemTypes);
            }

            var systemClassifications = new List<string>();
            foreach (var subP in openingPairs)
            {
                if (subP.CuttingElement != null && !string.IsNullOrWhiteSpace(subP.CuttingElement.SystemClassification) &&
                    !systemClassifications.Any(x => x == subP.CuttingElement.SystemClassification))
                    systemClassifications.Add(subP.CuttingElement.SystemClassification);
            }

            if (!CollectionUtils.IsNullOrEmptyIList(systemClassifications))
            {
                systemClassifications.Sort(new AlphanumComparatorFast<string>(false));
                elPair.CuttingElement.SystemClassification = string.Join(", ", systemClassifications);
            }
        }

        /// <summary>
        /// Picks the elevation position and system for a joined pair from its sub-pairs. A round
        /// sub-pair wins outright and supplies both values. Otherwise the most frequent combination
        /// of position and system among the sub-pairs is used. A null elPair or an empty list
        /// leaves everything unchanged, and any exception is swallowed.
        /// </summary>
        public static void DefineElevetionCalculationSystemAndTypeBySubPairs(this ElementPair elPair, List<ElementPair> openingPairs)
        {
            try
            {
                if (elPair != null && !CollectionUtils.IsNullOrEmptyIList(openingPairs))
                {
                    if (openingPairs.Any(x => x.CurrentElementForm == OpeningShape.Round))
                    {
                        // Find returns the first round sub-pair in list order, so with several
                        // round sub-pairs only the earliest one counts.
                        ElementPair roundOpening = openingPairs.Find(x => x.CurrentElementForm == OpeningShape.Round);
                        elPair.ElevationPosition = roundOpening.ElevationPosition;
                        elPair.ElevationSystem = roundOpening.ElevationSystem;
                        return;
                    }

                    // OrderBy is stable, so groups with equal counts keep first-appearance order
                    // and Last() takes the one whose first member appears latest. Example: A, B,
                    // A, B gives groups A(2) and B(2), and B is chosen; A, A, B orders as B(1),
                    // A(2), and A is chosen.
                    var grouping = openingPairs
                        .GroupBy(op => new { op.ElevationPosition, op.ElevationSystem })
                        .OrderBy(openingsByElevetionCalc => openingsByElevetionCalc.Count());

                    elPair.ElevationPosition = grouping.Last().Key.ElevationPosition;
                    elPair.ElevationSystem = grouping.Last().Key.ElevationSystem;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// First grouping stage: buckets pairs by the host element's GUID, ordered by GUID string,
        /// into a host-key-to-pair-list dictionary. Returns null, not an empty dictionary, when the
        /// input is empty, when elementPairs, a pair or a pair's HostElement is null, or when a
        /// host GUID is null, because ToDictionary rejects a null key. Callers must handle a null
        /// result.
        /// </summary>
        public static Dictionary<string, List<ElementPair>> GroupByHost(List<ElementPair> elementPairs)
        {
            Dictionary<string, List<ElementPair>> groupedPairsByHost = null;
            try
            {
                var openingsGroupedByHosts = elementPairs
                    .GroupBy(op => op.HostElement.GUID)
                    .OrderBy(openingsByHostGroup => openingsByHostGroup.Key);
                // Count() forces the deferred GroupBy and OrderBy to run here, inside the try, so
                // failures from null pairs or hosts are caught before the dictionary is built.
                if (openingsGroupedByHosts != null && openingsGroupedByHosts.Count() > 0)
                {
                    //first grouping - by host
                    groupedPairsByHost = openingsGroupedByHosts.ToDictionary(x => x.Key, y => y.ToList());

                }
            }
            catch
            {
            }

            return groupedPairsByHost;
        }

        /// <summary>
        /// Second grouping stage: turns the host dictionary from GroupByHost into cutting element
        /// category, then host GUID, then pairs. Pairs without a cutting element are dropped, and
        /// one host can appear under several categories when its pairs differ. An exception such as
        /// a null pair ends the walk and returns what was filled so far. Null or empty input gives
        /// an empty dictionary.
        /// </summary>
        public static Dictionary<ElementCategory, Dictionary<string, List<ElementPair>>> GroupByElementCategory(Dictionary<string, List<ElementPair>> groupedPairsByHost)
        {
            var groupedByCategoryAndHost = new Dictionary<ElementCategory, Dictionary<string, List<ElementPair>>>();
            try
            {
                if (groupedPairsByHost != null && groupedPairsByHost.Count > 0)
                {
                    foreach (var groupedByHost in groupedPairsByHost)
                    {
                        if (groupedByHost.Value != null)
                        {
                            foreach (var pair in groupedByHost.Value)
                            {
                                if (pair.CuttingElement != null)
                                {
                                    var category = pair.CuttingElement.ElementCategory;

                                    if (!groupedByCategoryAndHost.ContainsKey(pair.CuttingElement.ElementCategory))
                                        groupedByCategoryAndHost.Add(pair.CuttingElement.ElementCategory,
                                                           new Dictionary<string, List<ElementPair>>());

                                    if (!groupedByCategoryAndHost[category].ContainsKey(groupedByHost.Key))
                                        groupedByCategoryAndHost[category].Add(groupedByHost.Key, new List<ElementPair>());

                                    groupedByCategoryAndHost[category][groupedByHost.Key].Add(pair);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return groupedByCategoryAndHost;
        }

        /// <summary>
        /// Same second-stage regrouping as GroupByElementCategory, but keyed by the cutting
        /// element's CategoryInfo, so which pairs share a bucket depends on CategoryInfo's own
        /// equality and hashing.
        /// </summary>
        public static Dictionary<CategoryInfo, Dictionary<string, List<ElementPair>>> GroupByCategory(Dictionary<string, List<ElementPair>> groupedPairsByHost)
        {
            var groupedByCategoryAndHost = new Dictionary<CategoryInfo, Dictionary<string, List<ElementPair>>>();
            try
            {
                if (groupedPairsByHost != null && groupedPairsByHost.Count > 0)
                {
                    foreach (var groupedByHost in groupedPairsByHost)
                    {
                        if (groupedByHost.Value != null)
                        {
                            foreach (var pair in groupedByHost.Value)
                            {
                                if (pair.CuttingElement != null)
                                {
                                    var category = pair.CuttingElement.Category;

                                    if (!groupedByCategoryAndHost.ContainsKey(pair.CuttingElement.Category))
                                        groupedByCategoryAndHost.Add(pair.CuttingElement.Category,
                                                           new Dictionary<string, List<ElementPair>>());

                                    if (!groupedByCategoryAndHost[category].ContainsKey(groupedByHost.Key))
                                        groupedByCategoryAndHost[category].Add(groupedByHost.Key, new List<ElementPair>());

                                    groupedByCategoryAndHost[category][groupedByHost.Key].Add(pair);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return groupedByCategoryAndHost;
        }

        /// <summary>
        /// Third grouping stage over the category-host dictionary: adds an outer level keyed by
        /// each pair's configured insulation thickness. Keys are matched with
        /// DoubleUtilities.IsDoublesEqual rather than exact equality, so thicknesses within its
        /// tolerance share one bucket keyed by the first value seen. Pairs without a cutting
        /// element are skipped, and an exception stops the walk and returns the partial result.
        /// </summary>
        public static Dictionary<double, Dictionary<ElementCategory, Dictionary<string, List<ElementPair>>>> GroupByInsulationThincnessElementCategoryAndHost(
            Dictionary<ElementCategory, Dictionary<string, List<ElementPair>>> groupedByElementCatgoryAndHost)
        {
            var groupedByInsulationTincnessCategoryHost = new Dictionary<double, Dictionary<ElementCategory, Dictionary<string, List<ElementPair>>>>();
            try
            {
                if (groupedByElementCatgoryAndHost != null && groupedByElementCatgoryAndHost.Count > 0)
                {
                    foreach (var groupedByCategory in groupedByElementCatgoryAndHost)
                    {
                        if (groupedByCategory.Value != null)
                        {
                            foreach (var pairsByHost in groupedByCategory.Value)
                            {
                                if (pairsByHost.Value != null)
                                {
                                    foreach (var pair in pairsByHost.Value)
                                    {
                                        if (pair.CuttingElement != null)
                                        {

                                            // A zero thickness is replaced by the smallest
                                            // thickness in the same host list that is above zero
                                            // and not equal to it within tolerance, so uninsulated
                                            // pairs join the nearest insulated bucket of their
                                            // host. Example: a host list with 0, 50 and 25 puts
                                            // the zero pair under 25, giving bucket 25 with two
                                            // pairs and bucket 50 with one. If every pair in the
                                            // list is zero, they stay under 0.
                                            var insulationThickness = pair.JoinerySettings.InsulationThicknessByConfig;
                                            //prevent to create new dict for elemnt with empty iss
                                            if (DoubleUtilities.IsDoublesEqual(insulationThickness, 0) && pairsByHost.Value.Any(x => x != null && x.JoinerySettings.InsulationThicknessByConfig > insulationThickness))
                                            {
                                                insulationThickness = pairsByHost.Value
                                                    .Where(x => x != null && x.JoinerySettings.InsulationThicknessByConfig > insulationThickness && !DoubleUtilities.IsDoublesEqual(insulationThickness, x.JoinerySettings.InsulationThicknessByConfig))
                                                    .Select(x => x.JoinerySettings.InsulationThicknessByConfig)
                                                    .OrderBy(x => x)
                                                    .FirstOrDefault();
                                            }

                                            // A new bucket is added only when no existing key is
                                            // within tolerance of the thickness, so near-equal
                                            // doubles do not create duplicate keys.
                                            if (!groupedByInsulationTincnessCategoryHost.Keys.Any(x => DoubleUtilities.IsDoublesEqual(x, insulationThickness)))
                                                groupedByInsulationTincnessCategoryHost.Add(insulationThickness, new Dictionary<ElementCategory, Dictionary<string, List<ElementPair>>>());

                                            // The existing key is found by scanning with the
                                            // tolerance test, because a direct dictionary lookup
                                            // would need the exact key.
                                            foreach (var item in groupedByInsulationTincnessCategoryHost)
                                            {
                                                if (DoubleUtilities.IsDoublesEqual(item.Key, insulationThickness))
                                                {
                                                    // The existence checks use the outer category key,
                                                    // while the insert uses the pair's own
                                                    // ElementCategory. These agree when the input came
                                                    // from GroupByElementCategory, which keyed each pair
                                                    // by that same value.
                                                    if (!item.Value.ContainsKey(groupedByCategory.Key))
                                                        item.Value.Add(pair.CuttingElement.ElementCategory, new Dictionary<string, List<ElementPair>>());

                                                    if (!item.Value[groupedByCategory.Key].ContainsKey(pairsByHost.Key))
                                                        item.Value[groupedByCategory.Key].Add(pairsByHost.Key, new List<ElementPair>());

                                                    item.Value[groupedByCategory.Key][pairsByHost.Key].Add(pair);
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return groupedByInsulationTincnessCategoryHost;
        }

        /// <summary>
        /// CategoryInfo-keyed twin of the overload above, with the same zero-thickness folding,
        /// tolerance matching and partial result on exceptions; its input is the output of
        /// GroupByCategory.
        /// </summary>
        public static Dictionary<double, Dictionary<CategoryInfo, Dictionary<string, List<ElementPair>>>> GroupByInsulationThincnessElementCategoryAndHost(
            Dictionary<CategoryInfo, Dictionary<string, List<ElementPair>>> groupedByElementCatgoryAndHost)
        {
            var groupedByInsulationTincnessCategoryHost = new Dictionary<double, Dictionary<CategoryInfo, Dictionary<string, List<ElementPair>>>>();
            try
            {
                if (groupedByElementCatgoryAndHost != null && groupedByElementCatgoryAndHost.Count > 0)
                {
                    foreach (var groupedByCategory in groupedByElementCatgoryAndHost)
                    {
                        if (groupedByCategory.Value != null)
                        {
                            foreach (var pairsByHost in groupedByCategory.Value)
                            {
                                if (pairsByHost.Value != null)
                                {
                                    foreach (var pair in pairsByHost.Value)
                                    {
                                        if (pair.CuttingElement != null)
                                        {

                                            var insulationThickness = pair.JoinerySettings.InsulationThicknessByConfig;
                                            //prevent to create new dict for elemnt with empty iss
                                            if (DoubleUtilities.IsDoublesEqual(insulationThickness, 0) && pairsByHost.Value.Any(x => x != null && x.JoinerySettings.InsulationThicknessByConfig > insulationThickness))
                                            {
                                                insulationThickness = pairsByHost.Value
                                                    .Where(x => x != null && x.JoinerySettings.InsulationThicknessByConfig > insulationThickness && !DoubleUtilities.IsDoublesEqual(insulationThickness, x.JoinerySettings.InsulationThicknessByConfig))
                                                    .Select(x => x.JoinerySettings.InsulationThicknessByConfig)
                                                    .OrderBy(x => x)
                                                    .FirstOrDefault();
                                            }

                                            if (!groupedByInsulationTincnessCategoryHost.Keys.Any(x => DoubleUtilities.IsDoublesEqual(x, insulationThickness)))
                                                groupedByInsulationTincnessCategoryHost.Add(insulationThickness, new Dictionary<CategoryInfo, Dictionary<string, List<ElementPair>>>());

                                            foreach (var item in groupedByInsulationTincnessCategoryHost)
                                            {
                                                if (DoubleUtilities.IsDoublesEqual(item.Key, insulationThickness))
                                                {
                                                    // As in the other overload, the insert key
                                                    // pair.CuttingElement.Category matches
                                                    // groupedByCategory.Key when the input was built by
                                                    // GroupByCategory.
                                                    if (!item.Value.ContainsKey(groupedByCategory.Key))
                                                        item.Value.Add(pair.CuttingElement.Category, new Dictionary<string, List<ElementPair>>());

                                                    if (!item.Value[groupedByCategory.Key].ContainsKey(pairsByHost.Key))
                                                        item.Value[groupedByCategory.Key].Add(pairsByHost.Key, new List<ElementPair>());

                                                    item.Value[groupedByCategory.Key][pairsByHost.Key].Add(pair);
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return groupedByInsulationTincnessCategoryHost;
        }


        #region Export XML details


        /// <summary>
        /// Converts <see cref="ElementPair"/> collection to <see cref="ElementInfoCS"/> collection.
        /// </summary>
        /// <param name="elementPairs">The element pairs.</param>
        /// <param name="currentDoc">The current document.</param>
        /// <returns></returns>
        public static List<ElementInfoCS> ConvertElementPairsToElementInfoCSList(this List<ElementPair> elementPairs,
            Document currentDoc)
        {
            // For each non-null pair, the host entry is appended before the cutting entry, so the
            // list runs host, cutting, host, cutting where both sides exist. Entries whose element
            // is linked relative to currentDoc are flagged ReadOnly. Each conversion and each link
            // check has its own try, so a failure drops, or leaves unflagged, only that entry.
            // Null or empty input returns an empty list.
            List<ElementInfoCS> integratedElementsList = new List<ElementInfoCS>();
            try
            {
                if (!CollectionUtils.IsNullOrEmpty(elementPairs))
                {
                    foreach (var currentPair in elementPairs)
                    {
                        if (currentPair != null)
                        {
                            #region ElementHost

                            if (currentPair.HostElement != null)
                            {
                                try
                                {
                                    ElementInfoCS oElementInfoCShost = GetPairsHostElementInfo(currentPair);
                                    if (oElementInfoCShost != null)
                                    {
                                        try
                                        {
                                            // A null currentDoc or an entry without a Revit
                                            // element skips the link check, and ReadOnly is left
                                            // as Init set it.
                                            if (currentDoc != null && oElementInfoCShost.Element != null &&
                                                DocumentUtils.IsElementLinked(oElementInfoCShost.Element, currentDoc))
                                            {
                                                oElementInfoCShost.ReadOnly = true;
                                            }
                                        }
                                        catch { }

                                        integratedElementsList.Add(oElementInfoCShost);
                                    }
                                }
                                catch
                                {
                                }
                            }

                            #endregion ElementHost

                            #region ElementOpening

                            if (currentPair.CuttingElement != null)
                            {
                                try
                                {
                                    var oElementInfoCScutting = GetPairsCuttingElementInfo(currentPair);
                                    if (oElementInfoCScutting != null)
                                    {
                                        try
                                        {
                                            if (currentDoc != null && oElementInfoCScutting.Element != null &&
                                                DocumentUtils.IsElementLinked(oElementInfoCScutting.Element, currentDoc))
                                            {
                                                oElementInfoCScutting.ReadOnly = true;
                                            }
                                        }
                                        catch { }

                                        integratedElementsList.Add(oElementInfoCScutting);
                                    }
                                }
                                catch
                                {
                                }
                            }

                            #endregion ElementOpening
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return integratedElementsList;
        }

        /// <summary>
        /// Converts <see cref="ElementPair"/> host element to <see cref="ElementInfoCS"/>.
        /// </summary>
        /// <param name="pair">The pair.</param>
        /// <returns></returns>
        public static ElementInfoCS GetPairsHostElementInfo(this ElementPair pair)
        {
            // The pair itself must be non-null, since this check sits outside the try. When the
            // host has no Revit element, Init is skipped and an entry is still returned, carrying
            // only the pair and the host element. Only an exception inside the try gives null.
            if (pair.HostElement != null)
            {
                try
                {
                    var oElementInfoCShost = new ElementInfoCS();
                    if (pair.HostElement.oElement != null)
                    {
                        oElementInfoCShost.Init(pair.HostElement.oElement, null, true);
                    }
                    oElementInfoCShost.AdditionalData = pair;
                    oElementInfoCShost.AdditionalElement = pair.HostElement;
                    return oElementInfoCShost;
                }
                catch
                {
                    //ignored
                }
            }

            return null;
        }

        /// <summary>
        /// Converts <see cref="ElementPair"/> cutting element to <see cref="ElementInfoCS"/>.
        /// </summary>
        /// <param name="pair">The pair.</param>
        /// <returns></returns>
        public static ElementInfoCS GetPairsCuttingElementInfo(this ElementPair pair)
        {
            // Initialises from the pair's own element when it has one, and falls back to the
            // cutting element's element otherwise; AdditionalElement is the cutting element in
            // both cases. As with the host version, an entry is returned even when neither element
            // exists, and a null pair throws to the caller.
            if (pair.CuttingElement != null)
            {
                try
                {
                    var oElementInfoCS = new ElementInfoCS();
                    if (pair.oElement != null)
                    {
                        oElementInfoCS.Init(pair.oElement, null, true);
                    }
                    else if (pair.CuttingElement.oElement != null)
                    {
                        oElementInfoCS.Init(pair.CuttingElement.oElement, null, true);
                    }
                    oElementInfoCS.AdditionalData = pair;
                    oElementInfoCS.AdditionalElement = pair.CuttingElement;
                    return oElementInfoCS;
                }
                catch
                {
                    //ignored
                }
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Determines whether pair is joined.
        /// </summary>
        /// <param name="elPair">The opening pair.</param>
        /// <returns>
        ///   <c>true</c> if opening is joined; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsOpeningJoined(ElementPair elPair)
        {
            try
            {
                // A pair counts as joined when it has at least one sub-pair; a null pair gives
                // false through the caught exception.
                return !CollectionUtils.IsNullOrEmpty(elPair.SubElementPairs);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Gets the lowest level openings.
        /// </summary>
        /// <param name="elementPair">The opening pair.</param>
        /// <returns>List of openings.</returns>
        public static List<ElementPair> GetLowestLevelOpenings(ElementPair elementPair)
        {
            // Flattens a joined pair tree into its leaves in depth-first order. Example: P with
            // sub-pairs A (holding A1 and A2) and B yields A1, A2, B; a pair with no sub-pairs
            // yields a list with just itself. An exception partway keeps the leaves gathered so
            // far.
            var result = new List<ElementPair>();
            try
            {
                GetLowestLevel(elementPair, ref result);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Gets the lowest level of openings.
        /// </summary>
        /// <param name="elementPair">The opening pair.</param>
        /// <param name="lowestLevelOpenings">The list of lowest-level openings.</param>
        public static void GetLowestLevel(ElementPair elementPair, ref List<ElementPair> lowestLevelOpenings)
        {
            // Recursion stops at pairs without sub-pairs. IsOpeningJoined returns false for null,
            // so a null pair or null sub-pair is added to the list as a null leaf.
            if (IsOpeningJoined(elementPair))
            {
                foreach (var currPair in elementPair.SubElementPairs)
                {
                    GetLowestLevel(currPair, ref lowestLevelOpenings);
                }
            }
            else
            {
                lowestLevelOpenings.Add(elementPair);
            }
        }

        /// <summary>
        /// Determines whether the pair from XML is equals to pair from selected.
        /// </summary>
        /// <param name="xmlOpening">The pair from XML.</param>
        /// <param name="rvtOpening">The pair from selected.</param>
        /// <returns>
        ///   <c>true</c> if pairs are equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEqual(this ElementPair xmlOpening, ElementPair rvtOpening)
        {
            try
            {
                if (xmlOpening != null && rvtOpening != null)
                {
                    // When both cutting elements are combined, their own Equals plus the hosts'
                    // Equals decide the result and no other check runs. If only one side is
                    // combined, the general checks below apply.
                    if (xmlOpening.CuttingElement is CombinedCuttingElement &&
                        rvtOpening.CuttingElement is CombinedCuttingElement)
                        return xmlOpening.CuttingElement.Equals(rvtOpening.CuttingElement) &&
                               xmlOpening.HostElement.Equals(rvtOpening.HostElement);

                    // When category and host id match, matching GUIDs decide equality.
                    // The IFC branch below is tried whenever that check does not succeed.
                    if (xmlOpening.CuttingElement.Category.Name == rvtOpening.CuttingElement.Category.Name &&
                        xmlOpening.HostElement.Id == rvtOpening.HostElement.Id)
                    {
                        // GUIDs are lowered with null propagation, so two null GUIDs compare as
                        // equal here.
                        if (xmlOpening.CuttingElement.GUID?.ToLower() == rvtOpening.CuttingElement.GUID?.ToLower() &&
                               xmlOpening.HostElement.GUID?.ToLower() == rvtOpening.HostElement.GUID?.ToLower())
                            return true;
                    }
                    // The IFC GUIDs are compared case-sensitively, unlike the GUID check above,
                    // and only the XML side's IsIFCElement flag is consulted. A null cutting or
                    // host element on either side throws, which the catch turns into false.
                    if (xmlOpening.CuttingElement.IsIFCElement && !string.IsNullOrWhiteSpace(xmlOpening.CuttingElement.IfcGuid) &&
                        xmlOpening.CuttingElement.IfcGuid == rvtOpening.CuttingElement.IfcGuid &&
                        xmlOpening.HostElement.Id == rvtOpening.HostElement.Id)
                    {
                        //in case cutting element is ifc oopening isnt checked for their guids - they are generated at some point
                        //but it is possible to determine only elements guids not opening guids
                        //in this case just check its ifc guids
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Determines whether the pair from XML is equals or contains it as sub opening to pair from selected.
        /// </summary>
        /// <param name="xmlOpening">The pair from XML.</param>
        /// <param name="rvtOpening">The pair from selected.</param>
        /// <returns>
        ///   <c>true</c> if is equals or contains it as sub opening; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEqualOrSubOpening(this ElementPair xmlOpening, ElementPair rvtOpening)
        {
            // Returns true when xml matches rvt or any descendant of rvt, or when a sub-pair of
            // xml matches rvt or one of its descendants. The xml side's sub-pairs are searched
            // only when rvt itself has sub-pairs, so a leaf rvt is compared only with the xml pair
            // itself.
            try
            {
                if (IsEqual(xmlOpening, rvtOpening))
                {
                    return true;
                }

                // check inner openings
                if (rvtOpening.SubElementPairs != null && rvtOpening.SubElementPairs.Count > 0)
                {
                    foreach (var rvtSubOpening in rvtOpening.SubElementPairs)
                    {
                        if (IsEqualOrSubOpening(xmlOpening, rvtSubOpening))
                        {
                            return true;
                        }
                    }

                    // Each xml sub-pair is tested against the whole rvt pair, which again descends
                    // through all of rvt's sub-pairs.
                    if (!CollectionUtils.IsNullOrEmptyIList(xmlOpening.SubElementPairs))
                    {
                        foreach (var xmlSubOpening in xmlOpening.SubElementPairs)
                        {
                            if (IsEqualOrSubOpening(xmlSubOpening, rvtOpening))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Corrects the rotation for specified opening .
        /// </summary>
        /// <param name="oElementPair">The opening pair.</param>
        public static void CorrectRotationForOpeningIfNeeded(ElementPair oElementPair)
        {
            // Rotates the pair's family instance in place so that its hand orientation lines up
            // with the negated width vector or, when no width vector is set, its facing
            // orientation with the negated height vector. The axis passes through the instance's
            // location point along facing × hand. The rotation modifies the document, so it needs
            // an open transaction. Any failure, including an element that is not a point-located
            // family instance, is swallowed and leaves the element unrotated; with neither vector
            // set, nothing happens.
            try
            {
                //correct rotation if width or height vector is setted only
                if (oElementPair.WidthVector != null || oElementPair.HeightVector != null)
                {
                    var oFamilyInstance = oElementPair.oElement as FamilyInstance;

                    var point = (oFamilyInstance.Location as LocationPoint).Point;
                    var handVector = oFamilyInstance.HandOrientation;

                    var facingVector = oFamilyInstance.FacingOrientation;
                    // Example: facing (0,1,0) and hand (1,0,0) give the normal (0,0,-1).
                    var normalVector = facingVector.CrossProduct(handVector);

                    // A second point three internal units along the normal gives the bound axis
                    // line a non-zero length.
                    var upwardVector = normalVector * 3 + point;
                    try
                    {
                        PlaneUtils.NewPlane(normalVector.Normalize(), point);
                    }
                    catch
                    {
                    }
                    var angle = 0D;
                    //if width vector was changed take the angle by it
                    var rotationCalculationsDone = false;
                    if (oElementPair.WidthVector != null)
                    {
                        if (!rotationCalculationsDone)
                        {
                            // Width takes precedence over height. Continuing the example, a width
                            // vector (0,1,0) is negated to (0,-1,0), and AngleOnPlaneTo from
                            // (1,0,0) about (0,0,-1) returns π/2. Rotating by π/2 about the axis
                            // pointing along (0,0,-1) then turns the hand onto (0,-1,0).
                            angle = handVector.AngleOnPlaneTo(oElementPair.WidthVector.GetXYZ().Normalize().Negate(), normalVector);
                            rotationCalculationsDone = true;
                        }
                    }
                    //else apply the angle by height vector
                    else if (oElementPair.HeightVector != null)
                    {
                        if (!rotationCalculationsDone)
                        {
                            angle = facingVector.AngleOnPlaneTo(oElementPair.HeightVector.GetXYZ().Normalize().Negate(), normalVector);
                            rotationCalculationsDone = true;
                        }
                    }

                    var axe = LineUtils.NewLineBound(point, upwardVector);
                    ElementTransformUtils.RotateElement(oFamilyInstance.Document, oFamilyInstance.Id, axe, angle);

                    // Regenerate updates the document so that later reads of the instance's
                    // location and orientation see the rotation.
                    oFamilyInstance.Document.Regenerate();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the common export parameters.
        /// </summary>
        /// <param name="pairs">The pairs.</param>
        /// <returns></returns>
        public static List<ParameterInfo> GetCommonExportParameters(this List<ElementPair> pairs)
        {
            // Merges the cutting elements' export parameters by name into one list of
            // ParameterInfo copies, keeping the first pair's value. Parameters present on only
            // some pairs are still included. When a later pair has a different value, string and
            // untyped parameters get the CutOpeningMui "globalCaptionVarious" caption, and every
            // other storage type is blanked to an empty string. Example: Mark "A" then "B" yields
            // the caption, and a third pair with "A" keeps it, since "A" differs from the caption.
            var commonParameters = new List<ParameterInfo>();
            try
            {
                if (!CollectionUtils.IsNullOrEmpty(pairs))
                {
                    foreach (var op in pairs)
                    {
                        if (op != null && op.CuttingElement != null && !CollectionUtils.IsNullOrEmpty(op.CuttingElement.ExportParameters))
                        {

                            foreach (var pi in op.CuttingElement.ExportParameters)
                            {
                                if (pi != null)
                                {
                                    var piName = ParameterInfo.GetParameterInfoName(pi);

                                    if (!commonParameters.Any(x => x.Name == piName))
                                    {
                                        var newPi = new ParameterInfo();
                                        pi.ClonePi(newPi);
                                        commonParameters.Add(newPi);
                                    }
                                    else
                                    {
                                        var existingPi = commonParameters.Find(x => x.Name == piName);
                                        if (existingPi != null && existingPi.Value != pi.Value)
                                        {
                                            switch (existingPi.StorageType)
                                            {
                                                case StorageType.None:
                                                case StorageType.String:
                                                    existingPi.Value = CutOpeningMui.GetString("globalCaptionVarious", "");
                                                    break;
                                                default:
                                                    existingPi.Value = string.Empty;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return commonParameters;
        }

        /// <summary>
        /// Determines whether element is ifc element and calculates its dimentions as needed.
        /// </summary>
        /// <param name="el">The element.</param>
        /// <param name="oElementPair">The revit opening.</param>
        /// <returns>True if dimension (width and height) should be updated by user.</returns>
        public static bool IsElementIFCElement(Element el, ElementPair oElementPair)
        {
            // Classifies el as an IFC cutting element and writes the outcome into the pair's
            // cutting element, which must exist. MEP instances, and structural framing that has an
            // extension utility or a swept profile, are never treated as IFC. An element with an
            // IFC_GUID parameter that is a family instance or direct shape in a predefined cutting
            // category becomes IFC only if IFC insert data can be read. In that case its data, IFC
            // GUID and element id are stored and false is returned.
            var shouldUpdateDimentions = false;

            try
            {
                if (MepSystemUtils.IsMepInstance(el))
                {
                    oElementPair.CuttingElement.IsIFCElement = false;
                    oElementPair.CuttingElement.IFCElementData = null;
                    return false;
                }

                if (GlobalParametersOpenings.PredefinedStructuralFramingCategoriesCutting.Contains(el.Category.Id.IntOrLong()))
                {
                    var fa = el as FamilyInstance;
                    if (fa != null)
                    {
                        if (fa.ExtensionUtility != null)
                        {
                            oElementPair.CuttingElement.IsIFCElement = false;
                            oElementPair.CuttingElement.IFCElementData = null;
                            return false;
                        }
                        if (fa.GetSweptProfile() != null)
                        {
                            oElementPair.CuttingElement.IsIFCElement = false;
                            oElementPair.CuttingElement.IFCElementData = null;
                            return false;
                        }
                    }
                }

                if (ParameterUtilsAc.GetParameter(el, BuiltInParameter.IFC_GUID) != null)
                {
                    if (el is FamilyInstance || el is DirectShape)
                    {
                        if (GlobalParametersOpenings.PredefinedCategoriesCutting.Contains(el.Category.Id.IntOrLong()))
                        {
                            var category = (BuiltInCategory)el.Category.Id.IntOrLong();
                            var insertEl =
                                        IfcGeometry
                                            .GetInsertElementData(el, category, false, true);
                            if (insertEl != null)
                            {
                                oElementPair.CuttingElement.IsIFCElement = true;
                                oElementPair.CuttingElement.IFCElementData = insertEl;
                                oElementPair.CuttingElement.IfcGuid = ParameterUtilsAc.GetParameterValueString(el, BuiltInParameter.IFC_GUID);
                                oElementPair.CuttingElement.Id = el.Id.IntOrLong();
                                return shouldUpdateDimentions;
                            }
                            // Without insert data, the result becomes true and control falls
                            // through to clear the IFC flags below, so the pair is treated as
                            // non-IFC while its dimensions are flagged.
                            shouldUpdateDimentions = true;
                        }
                    }
                }

                oElementPair.CuttingElement.IsIFCElement = false;
                oElementPair.CuttingElement.IFCElementData = null;
            }
            catch
            {
            }

            // After an exception, any flags already written remain, and the result is true only if
            // it was set before the failure.
            return shouldUpdateDimentions;
        }

        /// <summary>
        /// Fills the insulation thickness.
        /// </summary>
        /// <param name="elementPair">The pair.</param>
        /// <param name="oElement">The element.</param>
        public static void FillInsulationThicness(this ElementPair elementPair, Element oElement)
        {
            // Overwrites any earlier thickness with what MepCurveUtils reports for oElement;
            // elementPair.CuttingElement must be non-null.
            elementPair.CuttingElement.InsulationThickness = MepCurveUtils.GetInsullationThickness(oElement);
        }

        /// <summary>
        /// Fills the insulation thickness.
        /// </summary>
        /// <param name="cuttingElement">The pair.</param>
        /// <param name="oElement">The element.</param>
        public static void FillInsulationThicness(this CuttingElement cuttingElement, Element oElement)
        {
            // Same as the pair overload, applied directly to a cutting element.
            cuttingElement.InsulationThickness = MepCurveUtils.GetInsullationThickness(oElement);
        }

        /// <summary>
        /// Fills dimentions and element form.
        /// </summary>
        /// <param name="oElementPair">The opening pair.</param>
        public static void FillDimmensionsAndElementForm(this ElementPair oElementPair)
        {
            // Sets the pair's dimensions and opening shape from one of two sources. A regular
            // element uses the dimensions provider and the MEP curve shape; an IFC element uses
            // its stored insert data. In both cases CurrentElementForm is reset to the detected
            // ElementForm, replacing any earlier value. An IFC pair needs IFCElementData set, as
            // IsElementIFCElement fills it, or the call throws.
            DimensionsInfoProvider dimentionsInfoProvider = new DimensionsInfoProvider(null);
            if (!oElementPair.CuttingElement.IsIFCElement)
            {
                oElementPair.Dimentions = dimentionsInfoProvider.GetDimmensions(oElementPair.CuttingElement);
                oElementPair.ElementForm = GlobalParametersOpenings.GetMepCurveOpeningShape(oElementPair.CuttingElement.oElement);
                oElementPair.CurrentElementForm = oElementPair.ElementForm;
            }
            else
            {
                // Any IFC shape other than Round is treated as Rectangular.
                oElementPair.ElementForm = oElementPair.CuttingElement.IFCElementData.Shape == Shape.Round
                                        ? OpeningShape.Round
                                        : OpeningShape.Rectangular;
                oElementPair.CurrentElementForm = oElementPair.ElementForm;
                oElementPair.Dimentions = dimentionsInfoProvider.InitDimentions(oElementPair.CuttingElement.IFCElementData);
            }
        }

        /// <summary>
        /// Updates the elements pair entries.
        /// </summary>
        /// <param name="elementPairs">The element pairs.</param>
        /// <param name="existingPairs">The existing pairs.</param>
        public static void UpdateElementPairEntries(List<ElementPair> elementPairs, ref List<ElementPair> existingPairs)
        {
            // Merges a batch of changed pairs into existingPairs, matching by PairGuid without
            // regard to case. A null existingPairs simply becomes the incoming list itself, not a
            // copy, and an empty or null batch changes nothing. Pairs marked Delete are removed,
            // pairs with state None replace the entry with the same GUID or are appended, and
            // pairs in any other state are ignored. Batch order matters, because each pair works
            // on the list as the previous ones left it.
            if (!CollectionUtils.IsNullOrEmpty(elementPairs))
            {
                if (existingPairs == null)
                {
                    existingPairs = elementPairs;
                    return;
                }

                foreach (var pair in elementPairs)
                {
                    // PairGuid must be non-null on both sides, since ToLower is called without
                    // null checks and no exception is caught here.
                    if (pair.PairStateType == ElementChangeType.Delete)
                        existingPairs.RemoveAll(x => x.PairGuid.ToLower() == pair.PairGuid.ToLower());
                    else if (pair.PairStateType == ElementChangeType.None)
                    {
                        var pairIndex = existingPairs.FindIndex(x => x.PairGuid.ToLower() == pair.PairGuid.ToLower());
                        if (pairIndex > -1)
                        {
                            existingPairs[pairIndex] = pair;
                        }
                        else
                        {
                            existingPairs.Add(pair);
                        }
                        // A joined pair absorbs its parts: any existing entry that IsEqual matches
                        // to one of its sub-pairs is removed, so the parts are not listed beside
                        // the pair that contains them.
                        if (!CollectionUtils.IsNullOrEmpty(pair.SubElementPairs))
                        {
                            existingPairs.RemoveAll(x => pair.SubElementPairs.Any(subP => IsEqual(x, subP)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the pairs for their integrity after transaction commit.
        /// </summary>
        /// <param name="elementPairsForCheck">The element pairs for check.</param>
        /// <param name="markAsAdd">if element should be markead as added.</param>
        /// <returns>
        /// Ids of elements that are built correctly.
        /// </returns>
        public static List<ElementPair> CheckPairsForInvalidAfterTransactionCommit(List<ElementPair> elementPairsForCheck, bool markAsAdd = false)
        {
            // The returned list holds the pairs themselves: those marked Delete and those whose
            // element has a valid id. With markAsAdd, a non-Delete pair without an element is
            // re-marked Add. A pair whose element exists but carries the invalid id is neither
            // returned nor re-marked. Null pairs are skipped.
            var ids = new List<ElementPair>();

            if (!CollectionUtils.IsNullOrEmptyIList(elementPairsForCheck))
            {
                foreach (var pair in elementPairsForCheck)
                {
                    try
                    {
                        if (pair != null)
                        {
                            if (pair.PairStateType == ElementChangeType.Delete || (pair.oElement != null && pair.oElement.Id != ElementId.InvalidElementId))
                            {
                                ids.Add(pair);
                                continue;
                            }

                        }
                        if (markAsAdd)
                        {
                            if (pair?.oElement == null)
                            {
                                if (pair != null && pair.PairStateType != ElementChangeType.Delete)
                                {
                                    pair.PairStateType = ElementChangeType.Add;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // If reading the pair's element throws, the pair is handled like one
                        // without an element and is re-marked Add under the same conditions.
                        if (markAsAdd && pair != null && pair.PairStateType != ElementChangeType.Delete)
                        {
                            pair.PairStateType = ElementChangeType.Add;
                        }
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Determines whether the specified element is ifc element.
        /// </summary>
        /// <param name="e">The element.</param>
        /// <returns>
        ///   <c>true</c> if the specified element is ifc element; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsIfcElement(this Element e)
        {
            // Uses the same exclusions as IsElementIFCElement but a lighter test. A family
            // instance or direct shape counts as IFC when its IFC_GUID value is non-blank, and a
            // direct shape also counts when it merely has the IFC_GUID parameter, even a blank
            // one. There is no category check or insert-data lookup, nothing is written, and
            // failures give false.
            try
            {
                if (MepSystemUtils.IsMepInstance(e))
                {
                    return false;
                }

                if (GlobalParametersOpenings.PredefinedStructuralFramingCategoriesCutting.Contains(e.Category.Id.IntOrLong()))
                {
                    var fa = e as FamilyInstance;
                    if (fa != null)
                    {
                        if (fa.ExtensionUtility != null)
                        {
                            return false;
                        }

                        if (fa.GetSweptProfile() != null)
                        {
                            return false;
                        }
                    }
                }
                if ((e is FamilyInstance || e is DirectShape) && !string.IsNullOrWhiteSpace(ParameterUtilsAc.GetParameterValueString(e, BuiltInParameter.IFC_GUID)))
                {
                    return true;
                }
                else if ((e is DirectShape) && ParameterUtilsAc.GetParameter(e, BuiltInParameter.IFC_GUID) != null)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Sets is if element property for its pair.
        /// </summary>
        /// <param name="pair">The pair..</param>
        public static void SetIsIfcElement(ElementPair pair)
        {
            try
            {
                // Refreshes the cutting element's IFC GUID and IFC flag from its Revit element.
                // Insert data is cleared when the element is not IFC and kept as is when it is. A
                // pair without a cutting element or Revit element is left untouched.
                if (pair?.CuttingElement?.oElement != null)
                {
                    // The IFC GUID is stored even for elements that are then judged non-IFC.
                    pair.CuttingElement.IfcGuid = ParameterUtilsAc.GetParameterValueString(pair?.CuttingElement?.oElement, BuiltInParameter.IFC_GUID);
                    pair.CuttingElement.IsIFCElement = IsIfcElement(pair?.CuttingElement?.oElement);

                    if (!pair.CuttingElement.IsIFCElement)
                    {
                        pair.CuttingElement.IsIFCElement = false;
                        pair.CuttingElement.IFCElementData = null;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
