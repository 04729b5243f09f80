/*
 * Refreshes the depth of an opening paired with a cutting element once the pair's change provider
 * reports changes, and returns an Updated result or null when nothing was changed. Joined openings
 * take their depth from the boundary computed over their sub pairs. Single openings take it from
 * the revision dimensions and shape. When a single opening is now a partial-depth cutout, it is
 * deleted, inserted again through the opening creator, and the pair is rebound to the new
 * instance. Otherwise the depth moves between the pair and the computed-depth parameter of the
 * opening element, in a direction set by whether the opening is a partial-depth cutout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Utilities;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementUtils;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    public class OpeningDepthUpdater : IOpeningUpdateProvider
    {
        private CoBimCoreManager _coCore;
        private OpeningUpdaterFactoryArgs _args;
        private IPairChangesProvider _pairChangeProvider;
        private readonly ConfigurationVM _config;

        public OpeningDepthUpdater(CoBimCoreManager coCore, ConfigurationVM config,
            OpeningUpdaterFactoryArgs args, IPairChangesProvider pairChangeProvider)
        {
            _coCore = coCore;
            _args = args;
            _pairChangeProvider = pairChangeProvider;
            _config = config;
        }

        /// <summary>
        /// Returns null when no changes were detected, when the needed data or parameter is
        /// missing, when writing the parameter fails, or when re-creation fails; in that last case
        /// the pair is also marked for deletion before returning.
        /// </summary>
        public IOpeningUpdateResult Provide(ElementPair item)
        {

            IOpeningUpdateResult result = null;
            // A null or empty change list from the provider leaves the depth as it is and the
            // result null.
            if (!_pairChangeProvider.Provide(item).IsNullOrEmptyIList())
            {
                if (item.IsJoined)
                {
                    var joinedPairs = _coCore.BimParser.JoinedOpeningUpdatedInsertionDataProvider.Provide(item);
                    // Without joined data or a boundary there is no depth to use, so the result
                    // stays null.
                    if (joinedPairs != null)
                    {
                        if (joinedPairs.Boundary != null)
                        {
                            var parDepMixed = item.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameDepthComputed);
                            // The computed-depth parameter must exist and hold a double; any other
                            // storage type is skipped, so a value of the wrong kind is never read
                            // or written.
                            if (parDepMixed != null && parDepMixed.StorageType == StorageType.Double)
                            {
                                // When every sub pair is a partial-depth cutout, the depth is read
                                // from the element parameter into the pair rather than written to
                                // it. An empty sub pair list also passes All and takes this
                                // branch.
                                if (joinedPairs.Pairs.All(pair => pair.InsertedDimentions.PartialDepthCutout))
                                {
                                    item.InsertedDimentions.Depth = parDepMixed.GetParameterValueAsDoubleNotNullable();

                                    result = new OpeningUpdateResult
                                    {
                                        Pair = item,
                                        UpdateResult = ElementChangeTypeResult.Updated
                                    };
                                }
                                else
                                {
                                    // A boundary depth of zero is replaced with the deepest sub
                                    // pair before writing; for sub pair depths 0.3 and 0.5 the
                                    // boundary gets 0.5, and 0.5 is written to the parameter.
                                    if (joinedPairs.Boundary.Depth.IsDoublesEqual(0.0))
                                    {
                                        joinedPairs.Boundary.Depth =
                                            joinedPairs.Pairs.Max((ElementPair x) => x.Depth);
                                    }
                                    // A result is produced only when SetParameterValue reports
                                    // success; a failed write leaves the result null.
                                    if (parDepMixed.SetParameterValue(joinedPairs.Boundary.Depth))
                                    {
                                        result = new OpeningUpdateResult
                                        {
                                            Pair = item,
                                            UpdateResult = ElementChangeTypeResult.Updated
                                        };
                                    }

                                }
                            }
                        }
                    }
                }
                else
                {
                    // Revision data holds the dimensions and shape the opening should have now,
                    // together with the insertion data used if the opening must be rebuilt. A null
                    // value means nothing is updated.
                    var dimsForRevision = _coCore.BimParser.DimAndShapeForRevisionProvider.Provide(item);
                    if (dimsForRevision != null)
                    {
                        // A partial-depth cutout is handled by rebuilding the opening: the old
                        // element is deleted, the document regenerated, and a new opening created
                        // from the revision insertion data.
                        if (dimsForRevision.DimAndShape.PartialDepthCutout)
                        {
                            item.oElement.DeleteElement();
                            // Regeneration makes the deletion part of the document before the new
                            // opening is created.
                            _coCore.DocH.RegenerateDocument();

                            var creationData = new OpeningCreationData
                            {
                                InsertionData = dimsForRevision.InsertionData,
                                Pair = item
                            };
                            var createdPairResult = _coCore.BimParser.OpeningCreator.Provide(creationData);
                            // A missing result, instance or dimension set all count as a failed
                            // creation.
                            if (createdPairResult == null || createdPairResult.Instance == null || createdPairResult.DimAndShape == null)
                            {
                                // The old opening is already deleted and no new one was made, so
                                // the pair is marked for deletion.
                                item.PairStateType = ElementChangeType.Delete;
                                return result;
                            }

                            //dimensions
                            if (createdPairResult.DimAndShape.Shape == OpeningShape.CircleOrRectFamily)
                            {
                                // For the CircleOrRectFamily shape the larger of H and W becomes
                                // the height or outer diameter and DimOD, and the smaller becomes
                                // the width; for H 0.4 and W 0.6 that gives 0.6, 0.4 and 0.6.
                                var dims = new List<double> { createdPairResult.DimAndShape.H, createdPairResult.DimAndShape.W };
                                item.InsertedDimentions.HeightOrOuterDiameter = dims.Max(x => x);
                                item.InsertedDimentions.WidthOrInnerDiameter = dims.Min(x => x);
                                item.InsertedDimentions.DimOD = dims.Max(x => x);
                            }
                            else
                            {
                                item.InsertedDimentions.HeightOrOuterDiameter = createdPairResult.DimAndShape.H;
                                item.InsertedDimentions.WidthOrInnerDiameter = createdPairResult.DimAndShape.W;
                            }
                            item.InsertedDimentions.Depth = createdPairResult.DimAndShape.Depth;
                            item.InsertedDimentions.PartialDepthCutout = createdPairResult.DimAndShape.PartialDepthCutout;
                            // The depth is kept both in the inserted dimensions and on the pair
                            // itself.
                            item.Depth = createdPairResult.DimAndShape.Depth;


                            // The pair is rebound to the new instance before its opening info is
                            // assigned, so that info is written to the new element.
                            item.oElement = createdPairResult.Instance;
                            item.AssignOpeningInfoAfterInsertion(_coCore.DocH);
                            _coCore.DocH.RegenerateDocument();
                            // The host datum cache is cleared after regeneration, so later lookups
                            // do not use data cached before the opening was replaced.
                            _coCore.BimParser.HostDatumInfoProviderCached.ClearCache();
                            result = new OpeningUpdateResult
                            {
                                Pair = item,
                                UpdateResult = ElementChangeTypeResult.Updated
                            };
                        }
                        else
                        {
                            var parMixed =
                                item.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameDepthComputed);
                            if (parMixed != null && parMixed.StorageType == StorageType.Double)
                            {
                                // An opening inserted as a partial-depth cutout has its element
                                // parameter read back into the pair. Any other opening gets the
                                // revision depth written to its element.
                                if (item.InsertedDimentions.PartialDepthCutout)
                                {
                                    item.InsertedDimentions.Depth = parMixed.GetParameterValueAsDoubleNotNullable();

                                    result = new OpeningUpdateResult
                                    {
                                        Pair = item,
                                        UpdateResult = ElementChangeTypeResult.Updated
                                    };
                                }
                                else
                                {
                                    // As in the joined case, only a successful write produces an
                                    // Updated result.
                                    if (parMixed.SetParameterValue(dimsForRevision.DimAndShape.Depth))
                                    {
                                        result = new OpeningUpdateResult
                                        {
                                            Pair = item,
                                            UpdateResult = ElementChangeTypeResult.Updated
                                        };
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
