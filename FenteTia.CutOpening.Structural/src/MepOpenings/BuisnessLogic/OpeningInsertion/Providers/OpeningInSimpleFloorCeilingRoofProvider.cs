/*
 * Creates an opening in a simple floor, ceiling or roof. The general dimension provider gives size
 * and shape, the shape picks the opening family symbol, and OpeningInserter.PlaceInstanceInstance
 * places it on the host. After the dimensions are applied, an instance placed by the face-edge
 * fallback is moved back to the insertion point. Null is returned when the data, the symbol or the
 * placement is missing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Providers
{
    internal class OpeningInSimpleFloorCeilingRoofProvider : IOpeningCreationProvider
    {
        private IValueProvider<OpeningCreationData, DimensionsAndShape> _dimAndShapeProvider;

        private CoBimCoreManager _docH;

        public OpeningInSimpleFloorCeilingRoofProvider(CoBimCoreManager docH)
        {
            _docH = docH;

            _dimAndShapeProvider = new DimAndShapeGeneralProvider(docH);
        }

        public OpeningCreationResult Provide(OpeningCreationData creationData)
        {
            OpeningCreationResult openingCreationResult = null;

            if (creationData?.InsertionData != null && creationData.Pair != null)
            {
                DimensionsAndShape dimAndShape = _dimAndShapeProvider.Provide(creationData);

                // A missing dimension result, or one without a shape, falls back to the pair's
                // current element form for the symbol.
                var symbol = CutDocumentManager.GetOpeningSymbolByOpeningPairOrShape(_docH.DocH.Doc, 
                    creationData.Pair, 
                    dimAndShape?.Shape ?? creationData.Pair.CurrentElementForm);

                if (symbol != null)
                {
                    Element instance =
                        OpeningInserter.PlaceInstanceInstance(_docH, creationData, symbol);

                    if (instance != null)
                    {
                        dimAndShape?.SetDimensions(instance);

                        // True only when PlaceInstanceInstance re-placed the instance at a
                        // face-edge point. Regenerating after sizing and then resetting the
                        // location point puts the opening back at the insertion point, mapped
                        // through the column symbol transform or identity.
                        if (creationData.SetOriginalPointAfterDimensions)
                        {
                            _docH.DocH.RegenerateDocument();
                            var transform = (creationData.InsertionData.HostDatum as StructuralColumnDatumInfo)?.SymbolGeometryTransform ?? Transform.Identity;
                            (instance.Location as LocationPoint).Point = transform.OfPoint(creationData.InsertionData.InsertionPoint);
                        }

                        openingCreationResult = new OpeningCreationResult() { Instance = instance, DimAndShape = dimAndShape };
                    }
                }
            }

            return openingCreationResult;
        }
    }
}
