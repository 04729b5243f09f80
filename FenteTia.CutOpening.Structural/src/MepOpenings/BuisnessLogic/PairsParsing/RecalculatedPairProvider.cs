/*
 * Rebuilds an element pair from the same cutting and host elements and refills it through the
 * shared pair info filler, so its geometry is computed afresh. Settings chosen for the input pair,
 * such as shape, offsets, marking, elevation and fixed opening sizes, are then copied back onto
 * it. If anything throws, the input pair is returned unchanged.
 */
using Autodesk.Revit.DB;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing {
    public class RecalculatedPairProvider : IRecalculatedPairProvider, IValueProvider<ElementPair, ElementPair> {
        private CoBimCoreManager _coCore;

        public RecalculatedPairProvider(CoBimCoreManager coCore,
            IValueProvider<ElementPair, ElementPair> pairInfoFiller) {
            _coCore = coCore;
        }

        public ElementPair Provide(ElementPair item) {
            try {
                // The new pair is built from elements and document info only, so every other value
                // starts fresh.
                var pair = new ElementPair(item.CuttingElement.oElement, item.CuttingElement.DocInfo,
                    item.HostElement.oElement,
                    item.HostElement.DocInfo);
                pair.CuttingElement.ElementCategory = GlobalParametersOpenings.GetElementCategoryEnumByCutElement(pair.CuttingElement, pair.ElementForm);                    
                pair = _coCore.BimParser.PairInfoFiller.Provide(pair);
                // The shape computed by the filler is overwritten with the input pair's shapes, so
                // a shape set on the original survives recalculation.
                pair.ElementForm = item.ElementForm;
                pair.CurrentElementForm = item.CurrentElementForm;
                // For fittings, the stored initial fitting info is applied, and its adjusted
                // dimensions replace the dimensions the filler computed.
                if (item.CuttingElement.FittingGeometryInfo != null) {
                    _coCore.BimParser.FittingGeometryInformationProvider.AssignInitialFittingInfoForPair(pair,
                        item.CuttingElement.FittingGeometryInfo);
                    pair.Dimentions = item.CuttingElement.FittingGeometryInfo.AdjustedDimensions;
                }
                // SizeBy is copied only when both pairs have dimensions; otherwise the new pair
                // keeps its own.
                if (pair.Dimentions != null && item.Dimentions != null) {
                    pair.Dimentions.SizeBy = item.Dimentions.SizeBy;
                }

                pair.CutOffset = item.CutOffset;
                pair.AdditionalBottomCutOffset = item.AdditionalBottomCutOffset;
                pair.AdditionalTopCutOffset = item.AdditionalTopCutOffset;
                pair.DepthOffset = item.DepthOffset;
                pair.MarkingValue = item.MarkingValue;
                pair.ProcessedByConfigName = item.ProcessedByConfigName;
                pair.CuttingElement.ExportParameters = item.CuttingElement.ExportParameters;
                pair.CuttingElement.ParametersForCopy = item.CuttingElement.ParametersForCopy;
                pair.CuttingElement.CutCategoryName = item.CuttingElement.CutCategoryName;

                pair.ElevationSystem = item.ElevationSystem;
                pair.ElevationPosition = item.ElevationPosition;

                pair.OpeningDimensionsType = item.OpeningDimensionsType;
                pair.OpeningDiameterConst = item.OpeningDiameterConst;
                pair.OpeningHeightConst = item.OpeningHeightConst;
                pair.OpeningWidthConst = item.OpeningWidthConst;

                return pair;
            }
            catch { }

            return item;
        }
    }
}
