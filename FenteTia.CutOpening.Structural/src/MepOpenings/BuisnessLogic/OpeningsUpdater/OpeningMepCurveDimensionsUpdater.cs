/*
 * Recomputes the size of an opening from the current state of its MEP cutting element and writes
 * the new size to the existing opening element, without moving or recreating it. A standalone
 * clone pair is built from the cutting and host elements. It runs through the info filler,
 * insertion data and dimension providers, so the item's data is not changed until a size is found.
 * The results are then copied back onto the item. Undo runs are skipped. Null is returned when
 * nothing changed, the clone is excluded, the insertion data is not usable or no dimensions are
 * produced.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.Utilities;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.Collections.OpeningInsertionStatusProvider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    public class OpeningMepCurveDimensionsUpdater : IOpeningUpdateProvider
    {
        private CoBimCoreManager _coCore;
        private OpeningUpdaterFactoryArgs _args;
        private IPairChangesProvider _pairChangeProvider;

        public OpeningMepCurveDimensionsUpdater(CoBimCoreManager coCore, ConfigurationVM config, 
            OpeningUpdaterFactoryArgs args, IPairChangesProvider pairChangeProvider)
        {
            _coCore = coCore;
            _args = args;
            _pairChangeProvider = pairChangeProvider;
        }

        public IOpeningUpdateResult Provide(ElementPair item)
        {
            IOpeningUpdateResult result = null;
            // During undo this updater does nothing and returns null, even when changes were
            // reported.
            if (!_pairChangeProvider.Provide(item).IsNullOrEmptyIList() && !_args.Undo)
            {
                //create stand alone pair for calculating sizing
                var clonePair = new ElementPair(item.CuttingElement.oElement, item.CuttingElement.DocInfo,
                    item.HostElement.oElement, item.HostElement.DocInfo);
                // The clone's category is set from its cutting element and form before the info
                // filler runs.
                clonePair.CuttingElement.ElementCategory =
                    GlobalParametersOpenings.GetElementCategoryEnumByCutElement(
                        clonePair.CuttingElement, clonePair.ElementForm);

                clonePair = _coCore.BimParser.PairInfoFiller.Provide(clonePair);
                if (clonePair.Dimentions != null && item.Dimentions != null)
                {
                    // The sizing rule is carried over from the item, so the clone is sized the
                    // same way as the existing opening.
                    clonePair.Dimentions.SizeBy = item.Dimentions.SizeBy;
                }

                // The clone passes when either its category is Valid or its exclude reason is
                // NotExcluded.
                if (clonePair.ExcludeCategory == ExcludePairCategory.Valid ||
                    clonePair.ExcludeReason == ExcludeReason.NotExcluded)
                {
                    var insData = _coCore.BimParser.InsertionDataProvider.Provide(clonePair);
                    // The insertion data must be NotExcluded and have an intersection point;
                    // otherwise there is no place to size the opening at, and the result stays
                    // null.
                    if (insData != null && insData.InsertionStatus == ExcludeReason.NotExcluded && insData.IntersectionPoint != null)
                    {
                        //assign insulation thickness or other important parameters stored inside the cutting element (or several elements for fitting)
                        if (GlobalParametersOpenings.IsFittingCuttingElement(item.CuttingElement.oElement))
                        {
                            clonePair = _coCore.BimParser.FittingGeometryInformationProvider.FillFittingElementsInfo(clonePair);
                            // After the fitting info is filled, the clone is given the item's
                            // element forms again.
                            clonePair.ElementForm = item.ElementForm;
                            clonePair.CurrentElementForm = item.CurrentElementForm;
                        }

                        var dims = _coCore.BimParser.DimAndShapeProvider.Provide(new OpeningCreationData
                        {
                            InsertionData = insData,
                            Pair = clonePair
                        });

                        if (dims != null)
                        {
                            // The clone may have no inserted dimensions yet, so an empty set is
                            // created before it is filled.
                            if (clonePair.InsertedDimentions == null)
                            {
                                clonePair.InsertedDimentions = new Domain.DTO.DimensionsInfo();
                            }

                            //dimensions
                            if (dims.Shape == OpeningShape.CircleOrRectFamily)
                            {
                                // For CircleOrRectFamily the larger of H and W goes to height,
                                // outer diameter and DimOD, and the smaller goes to width; H 0.2
                                // and W 0.3 give 0.3, 0.2 and 0.3.
                                var dimensions = new List<double> { dims.H, dims.W };
                                clonePair.InsertedDimentions.HeightOrOuterDiameter = dimensions.Max(x => x);
                                clonePair.InsertedDimentions.WidthOrInnerDiameter = dimensions.Min(x => x);
                                clonePair.InsertedDimentions.DimOD = dimensions.Max(x => x);
                            }
                            else
                            {
                                clonePair.InsertedDimentions.HeightOrOuterDiameter = dims.H;
                                clonePair.InsertedDimentions.WidthOrInnerDiameter = dims.W;
                            }

                            // The new size is written onto the item's existing opening element.
                            dims.SetDimensions(item.oElement);

                            // The inserted dimensions, the sizing data and the cutting element's
                            // insulation, fitting and own dimensions are copied from the clone, so
                            // the item matches what was written to the element.
                            item.InsertedDimentions = clonePair.InsertedDimentions;
                            item.Dimentions = clonePair.Dimentions;
                            item.CuttingElement.InsulationThickness = clonePair.CuttingElement.InsulationThickness;
                            item.CuttingElement.FittingDimentions = clonePair.CuttingElement.FittingDimentions;
                            item.CuttingElement.Dimensions = clonePair.CuttingElement.Dimensions;

                            if (GlobalParametersOpenings.IsFittingCuttingElement(item.CuttingElement.oElement))
                            {
                                // Fitting cutting elements also get their initial fitting info on
                                // the item set from the clone's fitting geometry.
                                _coCore.BimParser.FittingGeometryInformationProvider.AssignInitialFittingInfoForPair(item, 
                                    clonePair.CuttingElement.FittingGeometryInfo);
                            }

                            result = new OpeningUpdateResult
                            {
                                Pair = item,
                                UpdateResult = ElementChangeTypeResult.Updated
                            };
                        }
                    }
                }
            }
            return result;
        }
    }
}
