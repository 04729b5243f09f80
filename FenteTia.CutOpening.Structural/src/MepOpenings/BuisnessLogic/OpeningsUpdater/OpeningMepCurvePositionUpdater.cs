/*
 * Moves an opening to follow its MEP cutting element when any change provider reports changes. The
 * pair is recalculated, the old opening is deleted inside a sub transaction, new insertion data is
 * computed, and a new opening is created from it. The new location point and dimensions are then
 * applied to the pair's element. When no intersection is found for the location line, or creation
 * fails, the sub transaction is committed and the pair is marked for deletion. Any other insertion
 * outcome rolls the sub transaction back and returns null.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.Utilities;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.Collections.OpeningInsertionStatusProvider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    public class OpeningMepCurvePositionUpdater : IOpeningUpdateProvider
    {
        private CoBimCoreManager _coCore;
        private OpeningUpdaterFactoryArgs _args;
        private List<IPairChangesProvider> _changeProviders;
        private readonly ConfigurationVM _config;

        public OpeningMepCurvePositionUpdater(CoBimCoreManager coCore, ConfigurationVM config, 
            OpeningUpdaterFactoryArgs args, List<IPairChangesProvider> changeProviders)
        {
            _coCore = coCore;
            _args = args;
            _changeProviders = changeProviders;
            _config = config;
        }

        public IOpeningUpdateResult Provide(ElementPair item)
        {
            IOpeningUpdateResult result = null;
            // Any stops at the first provider that reports changes.
            if (_changeProviders.Any(x => !x.Provide(item).IsNullOrEmptyIList()))
            {
                // The refreshed pair is the one used for insertion data and creation; item remains
                // the pair that is returned.
                var refreshed = _coCore.BimParser.ElementPairRecalculationProvider.Provide(item);
                //update doc in order to use insertionph which already is used from document
                if (refreshed.ExcludeCategory == ExcludePairCategory.Valid ||
                    refreshed.ExcludeReason == ExcludeReason.NotExcluded)
                {
                    // Deleting inside a sub transaction lets the deletion be rolled back when the
                    // insertion data is unusable.
                    _coCore.DocH.StartSubTransaction();
                    DocumentUtils.DeleteElement(_coCore.DocH.Doc, item.oElement);
                    // Regeneration makes the deletion part of the document before the insertion
                    // data is computed.
                    _coCore.DocH.RegenerateDocument();

                    var insData = _coCore.BimParser.InsertionDataProvider.Provide(refreshed);
                    if (insData != null && insData.IsValid())
                    {
                        var createdPair = _coCore.BimParser.OpeningCreator.Provide(new OpeningCreationData
                        {
                            Pair = refreshed,
                            InsertionData = insData
                        });

                        // A null or invalid created pair goes to the else branch, which keeps the
                        // deletion and marks the pair for deletion.
                        if (createdPair != null && createdPair.IsValid())
                        {
                            // The new location point is read before the sub transaction is
                            // committed.
                            var newLocPoint = createdPair.Instance.GetLocationPointPoint();
                            _coCore.DocH.CommitSubTransaction(true, false);

                            var itemLoc = item.oElement.GetLocationPoint();
                            // Assigning Point on the item's location moves its element to the new
                            // location.
                            itemLoc.Point = newLocPoint;

                            // The pair takes the recalculated cutting element data.
                            item.CuttingElement = refreshed.CuttingElement;

                            if (createdPair.DimAndShape != null)
                            {
                                //dimensions
                                if (createdPair.DimAndShape.Shape == OpeningShape.CircleOrRectFamily)
                                {
                                    // For CircleOrRectFamily the larger of H and W goes to height,
                                    // outer diameter and DimOD, and the smaller goes to width; H
                                    // 0.5 and W 0.25 give 0.5, 0.25 and 0.5.
                                    var dimensions = new List<double> { createdPair.DimAndShape.H, createdPair.DimAndShape.W };
                                    item.InsertedDimentions.HeightOrOuterDiameter = dimensions.Max(x => x);
                                    item.InsertedDimentions.WidthOrInnerDiameter = dimensions.Min(x => x);
                                    item.InsertedDimentions.DimOD = dimensions.Max(x => x);
                                }
                                else
                                {
                                    item.InsertedDimentions.HeightOrOuterDiameter = createdPair.DimAndShape.H;
                                    item.InsertedDimentions.WidthOrInnerDiameter = createdPair.DimAndShape.W;
                                }

                                item.Depth = createdPair.DimAndShape.Depth;
                                // The dimensions are written onto the item's element after the
                                // pair's fields have been set.
                                createdPair.DimAndShape.SetDimensions(item.oElement);
                            }

                            item.AssignOpeningInfoAfterInsertion(_coCore.DocH);
                        }
                        else
                        {
                            _coCore.DocH.CommitSubTransaction(true, false);
                            item.PairStateType = ElementChangeType.Delete;
                        }
                    }
                    else if (insData != null && insData.InsertionStatus == ExcludeReason.IntersectionNotFoundForLocationLine)
                    {
                        // With no intersection for the location line the deletion is committed and
                        // the pair is marked for deletion.
                        _coCore.DocH.CommitSubTransaction(true, false);
                        item.PairStateType = ElementChangeType.Delete;
                    }
                    else
                    {
                        // Any other insertion data brings the deleted original back, and nothing is updated.
                        _coCore.DocH.RollBackSubTransaction(false);
                        return result;
                    }

                    // Both the moved outcome and the deletion-marked outcome return Updated;
                    // PairStateType tells them apart.
                    result = new OpeningUpdateResult
                    {
                        Pair = item,
                        UpdateResult = ElementChangeTypeResult.Updated
                    };
                }
            }

            return result;
        }
    }
}
