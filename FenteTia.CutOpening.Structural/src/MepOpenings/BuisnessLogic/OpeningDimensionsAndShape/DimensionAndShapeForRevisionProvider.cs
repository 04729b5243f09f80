/*
 * Computes and caches the dimensions, shape and insertion data for an element pair, keyed by the
 * GUIDs of the host and cutting elements. For fitting cutting elements, the pair is first
 * recalculated and filled with fitting geometry before the BimParser providers are asked for
 * insertion data and dimensions. Other pairs go straight to those providers. ClearCache must run
 * before the first Provide, because the cache dictionary is only created there.
 */
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.Models.Pair;
using System;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape
{
    /// <summary>
    /// Bundles the computed shape with the insertion data and the pair it was computed for. Setters
    /// are private, so the values are fixed at construction.
    /// </summary>
    public class DimensionAndShapeRevisionResult
    {
        public DimensionsAndShape DimAndShape { get; private set; }
        public IOpeningInsertionData InsertionData { get; private set; }
        public ElementPair Pair { get;private set; }
        public DimensionAndShapeRevisionResult(DimensionsAndShape dimAndShape, IOpeningInsertionData insertionData, ElementPair pair)
        {
            DimAndShape = dimAndShape;
            InsertionData = insertionData;
            Pair = pair;
        }
    }
    public class DimensionAndShapeForRevisionProvider
    {
        private CoBimCoreManager _coCore;
        private Dictionary<string, DimensionAndShapeRevisionResult> _cachedPairs;
        public DimensionAndShapeForRevisionProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }
        public DimensionAndShapeRevisionResult Provide(ElementPair item)
        {
            DimensionAndShapeRevisionResult returnValue = null;
            try
            {
                 // The key joins the host and cutting element GUIDs with a hyphen, so the same two
                 // elements always map to one entry.
                 var pairHash = item.HostElement.UniqueGuidByLinkInstance + "-" + item.CuttingElement.UniqueGuidByLinkInstance;
                if (_cachedPairs.ContainsKey(pairHash))
                {
                    return _cachedPairs[pairHash];
                }


                IOpeningInsertionData insertionData = null;
                DimensionsAndShape dimAndShape = null;
                ElementPair pairToReturn = item;
                // ElementForm and CurrentElementForm are copied from the incoming pair onto the
                // recalculated one. The recalculated pair is then used for insertion data and
                // dimensions, and it is the pair the result returns.
                if (GlobalParametersOpenings.IsFittingCuttingElement(item.CuttingElement.oElement))
                {
                    ElementPair pairToCalculate = _coCore.BimParser.ElementPairRecalculationProvider.Provide(item);
                    pairToCalculate = _coCore.BimParser.FittingGeometryInformationProvider.FillFittingElementsInfo(pairToCalculate);

                    pairToCalculate.ElementForm = item.ElementForm;
                    pairToCalculate.CurrentElementForm = item.CurrentElementForm;
                    pairToReturn = pairToCalculate;

                    insertionData = _coCore.BimParser.InsertionDataByPlanesCachedProvider.Provide(pairToCalculate);
                    dimAndShape = _coCore.BimParser.DimAndShapeProvider.Provide(new OpeningCreationData() { InsertionData = insertionData, Pair = pairToCalculate });
                }
                else
                {
                    insertionData = _coCore.BimParser.InsertionDataByPlanesCachedProvider.Provide(item);
                    dimAndShape = _coCore.BimParser.DimAndShapeProvider.Provide(new OpeningCreationData() { InsertionData = insertionData, Pair = item });
                }

                // Only non-null shapes are cached, so a pair whose shape came back null is
                // computed again on the next call.
                if (dimAndShape != null)
                {
                    returnValue = new DimensionAndShapeRevisionResult(dimAndShape, insertionData, pairToReturn);
                    if (!_cachedPairs.ContainsKey(pairHash))
                    {
                        _cachedPairs.Add(pairHash, returnValue);
                    }
                    else
                    {
                        _cachedPairs[pairHash] = returnValue;
                    }
                }
            }
            catch (Exception) { 
            }
            // Null when the shape is null or any step threw, including a call made before
            // ClearCache created the cache.
            return returnValue;
        }

        public void ClearCache()
        {
            _cachedPairs = new Dictionary<string, DimensionAndShapeRevisionResult>();
        }
    }
}
