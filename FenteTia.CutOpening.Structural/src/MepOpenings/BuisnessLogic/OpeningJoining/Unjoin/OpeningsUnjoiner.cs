/*
 * Splits joined openings back into separate openings. For each joined pair, the joined instance is
 * deleted and each sub-pair is passed through if marked Delete. Otherwise it is recalculated when
 * it still has a cutting element, inserted through the opening inserter, and updated with the
 * inserted dimensions, the new element and opening info. The joined pair is then optionally
 * cleared and marked Delete, removed from the host datum cache, and added to the result as well.
 * An optional final pass recomputes elevation, creation date, user and shape for the live results.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.ElementUtils;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using DocumentUtils = FenteTia.ElementUtils.DocumentUtils;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Unjoin
{
    public class OpeningsUnjoiner : IFactory<List<ElementPair>, List<ElementPair>>
    {
        private CoBimCoreManager _docH;
        /// <summary>
        /// Used only for sub-pairs that still have a cutting element.
        /// </summary>
        private IValueProvider<ElementPair, ElementPair> _elementPairRecalculationProvider;
        /// <summary>
        /// When null, no sub-pair is inserted, so only Delete sub-pairs and the joined pairs reach
        /// the result.
        /// </summary>
        private IValueProvider<ElementPair, OpeningCreationResult> _openingInserter;
        private bool _recalculateElevation;
        /// <summary>
        /// When true, each processed joined pair loses its element and sub-pairs and is marked
        /// Delete.
        /// </summary>
        private bool _clearSubElementsDataAndMarkAsDelete;

        public OpeningsUnjoiner(CoBimCoreManager docH, IValueProvider<ElementPair, ElementPair> elementPairRecalculationProvider,
            IValueProvider<ElementPair, OpeningCreationResult> openingInserter, bool recalculateElevation, bool clearSubElementsDataAndMarkAsDelete)
        {
            _docH = docH;
            _elementPairRecalculationProvider = elementPairRecalculationProvider;
            _openingInserter = openingInserter;
            _recalculateElevation = recalculateElevation;
            _clearSubElementsDataAndMarkAsDelete = clearSubElementsDataAndMarkAsDelete;
        }

        public List<ElementPair> Construct(List<ElementPair> selectedOpeningPairs)
        {
            List<ElementPair> result = new List<ElementPair>();
            if (!selectedOpeningPairs.IsNullOrEmptyIList())
            {
                foreach (var joinedOpeningPair in selectedOpeningPairs)
                {
                    // The joined instance is deleted and the document regenerated before any
                    // sub-opening is placed, so the new instances go into a model without it.
                    DocumentUtils.DeleteElement(joinedOpeningPair.oElement);
                    _docH.DocH.RegenerateDocument();
                    foreach (var subPair in joinedOpeningPair.SubElementPairs)
                    {
                        if (subPair.PairStateType == Enums.ElementChangeType.Delete)
                        {
                            result.Add(subPair);
                        }
                        else
                        {
                            // Starts as the sub-pair itself, so without recalculation the original
                            // sub-pair object is updated and returned.
                            ElementPair pairForInsertion = subPair;

                            if (subPair.CuttingElement.oElement != null)
                            {
                                pairForInsertion = CalculateNewerPair(subPair);
                            }
                            // A recalculated pair that lost its family and type inherits the
                            // sub-pair's value, so the inserter places the same family type.
                            if (!string.IsNullOrWhiteSpace(subPair.FamilyAndType)
                                && string.IsNullOrWhiteSpace(pairForInsertion.FamilyAndType))
                            {
                                pairForInsertion.FamilyAndType = subPair.FamilyAndType;
                            }

                            var insertionResult = _openingInserter?.Provide(pairForInsertion);
                            // A null or invalid insertion result leaves the sub-pair out of the
                            // result.
                            if (insertionResult != null && insertionResult.IsValid())
                            {
                                if (insertionResult.DimAndShape != null)
                                {
                                    // For a circle the larger side becomes the outer diameter:
                                    // H=200 and W=300 give HeightOrOuterDiameter 300,
                                    // WidthOrInnerDiameter 200 and DimOD 300.
                                    if (insertionResult.DimAndShape.Shape == Domain.Enums.OpeningShape.Circle)
                                    {
                                        List<double> diams = new List<double>() { insertionResult.DimAndShape.H, insertionResult.DimAndShape.W };
                                        pairForInsertion.InsertedDimentions.HeightOrOuterDiameter = diams.Max(x => x);
                                        pairForInsertion.InsertedDimentions.WidthOrInnerDiameter = diams.Min(x => x);
                                        pairForInsertion.InsertedDimentions.DimOD = diams.Max(x => x);
                                    }
                                    else
                                    {
                                        pairForInsertion.InsertedDimentions.HeightOrOuterDiameter = insertionResult.DimAndShape.H;
                                        pairForInsertion.InsertedDimentions.WidthOrInnerDiameter = insertionResult.DimAndShape.W;
                                    }
                                    pairForInsertion.Depth = insertionResult.DimAndShape.Depth;
                                    pairForInsertion.InsertedDimentions.Depth = insertionResult.DimAndShape.Depth;
                                    // Written on both objects because recalculation may have
                                    // returned a pair different from the sub-pair.
                                    subPair.InsertedDimentions.PartialDepthCutout = insertionResult.DimAndShape.PartialDepthCutout;
                                    pairForInsertion.InsertedDimentions.PartialDepthCutout = insertionResult.DimAndShape.PartialDepthCutout;
                                }
                                pairForInsertion.oElement = insertionResult.Instance;
                                pairForInsertion.AssignOpeningInfoAfterInsertion(_docH.DocH);
                                result.Add(pairForInsertion);
                            }
                        }
                    }
                    // With the flag off, the joined pair keeps its element reference and sub-pairs
                    // even though its instance was deleted.
                    if (_clearSubElementsDataAndMarkAsDelete)
                    {
                        joinedOpeningPair.oElement = null;
                        joinedOpeningPair.SubElementPairs = null;
                        joinedOpeningPair.PairStateType = Enums.ElementChangeType.Delete;
                    }
                    // The cached host datum entry is dropped by the host's GUID; if any link in
                    // the chain is null, nothing is removed.
                    _docH?.BimParser?.HostDatumInfoProviderCached?.RemoveItem(joinedOpeningPair?.HostElement?.
                        UniqueGuidByLinkInstance);

                    // Every joined pair is added, so the result mixes new sub-openings with the
                    // joined pairs; OpeningProcessorUnjoiner later removes the Delete entries.
                    result.Add(joinedOpeningPair);
                }
            }

            if (_recalculateElevation && !result.IsNullOrEmptyIList())
            {
                // Regenerates with a view refresh before reading elevations from the new
                // instances.
                _docH.DocH.RegenerateWithRefreshActiveView();
                foreach (var newOpening in result)
                {
                    // A failure on one opening is swallowed and the loop continues with the next.
                    try
                    {
                        // Only non-Delete pairs with a valid element id are recalculated.
                        if (newOpening != null && newOpening.PairStateType != Enums.ElementChangeType.Delete && newOpening.oElement.Id
                            != ElementId.InvalidElementId)
                        {
                            string taskName = string.Empty;
                            newOpening.CalculateElevation(_docH.DocH.UiApp, out taskName, false);
                            newOpening.AssignDateCreated(_docH.DocH.UiApp);
                            newOpening.AssignUserName(_docH.DocH.UiApp);
                            newOpening.AssignShapeValue(_docH.DocH.UiApp);
                        }
                    }
                    catch { }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the provider's recalculated pair, or the original pair if the provider throws.
        /// </summary>
        private ElementPair CalculateNewerPair(ElementPair item)
        {
            try
            {
                return _elementPairRecalculationProvider.Provide(item);
            }
            catch { }
            return item;
        }

    }
}
