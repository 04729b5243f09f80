/*
 * Places an opening family instance for a pair that passes the structural-framing check in the
 * factory. Provide first asks the dimension-and-shape provider for size and shape. It then looks
 * up the opening symbol by that shape, or by the pair's current form when none comes back, and
 * places the instance. Finally it writes the dimensions onto the instance and, when requested,
 * moves it back to the computed insertion point. A missing input, symbol or instance yields null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Providers
{
    internal class OpeningInStructuralFramingDataProvider : IOpeningCreationProvider
    {
        private CoBimCoreManager _docH;
        private IValueProvider<OpeningCreationData, DimensionsAndShape> _dimAndShapeProvider;

        public OpeningInStructuralFramingDataProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            // Each provider builds its own DimAndShapeGeneralProvider over the same document
            // manager it keeps.
            _dimAndShapeProvider = new DimAndShapeGeneralProvider(docH);
        }
        public OpeningCreationResult Provide(OpeningCreationData creationData)
        {
            // Stays null unless every step below succeeds, so callers get either a placed instance
            // or nothing.
            OpeningCreationResult result = null;
            if(creationData?.InsertionData != null && creationData.Pair != null) 
            {
                // Das muss vor dem Finden der OpeningSymbols kommen: 
                // Die AutomaticDimensionsAndFormsRoutine (DimensionsFormsACoreDimAndShapeProvider)
                // setzt bei Bedarf OpeningShape und SurveyShape auf OpenigShape.Rectangle um
                DimensionsAndShape dimAndShape = _dimAndShapeProvider.Provide(creationData);

                // The shape from the dimension provider takes precedence; the pair's
                // CurrentElementForm is used only when no DimensionsAndShape was produced.
                FamilySymbol openingSymbol = CutDocumentManager.GetOpeningSymbolByOpeningPairOrShape(_docH.DocH.Doc, creationData.Pair,
                                     dimAndShape?.Shape ?? creationData.Pair.CurrentElementForm);

                if(openingSymbol != null)
                {
                    Element instance = OpeningInserter.PlaceInstanceInstance(_docH, creationData, openingSymbol);

                    if(instance != null)
                    {
                        // Dimensions are written before the optional point reset below, matching
                        // the order the SetOriginalPointAfterDimensions flag describes.
                        dimAndShape?.SetDimensions(instance);

                        if(creationData.SetOriginalPointAfterDimensions)
                        {
                            // Regenerates so the newly set dimensions take effect in the model
                            // before the location is overwritten.
                            _docH.DocH.RegenerateDocument();
                            // Wichtig:
                            // Das ganze hier macht Sinn nur wenn InstanceTransform = OpeningInstanceData.SymbolGeometryTransform ist
                            // Wenn am Ende würde sich InstanceTransform zu etwas ändern, dann kommen falsche Koordinaten raus
                            StructuralColumnDatumInfo datumInfo = creationData.InsertionData.HostDatum as StructuralColumnDatumInfo;
                        
                            // Only a StructuralColumnDatumInfo host datum supplies a transform;
                            // any other datum type, or a null datum, leaves the insertion point
                            // unchanged through Transform.Identity.
                            Transform t = datumInfo?.SymbolGeometryTransform ?? Transform.Identity;
                            (instance.Location as LocationPoint).Point = t.OfPoint(creationData.InsertionData.InsertionPoint);
                        }
                        // Only the instance and dimensions are filled in; the exclusion fields
                        // keep their default values.
                        result = new OpeningCreationResult()
                        {
                            Instance = instance,
                            DimAndShape = dimAndShape
                        };
                    }
                }
            }
           
            return result;
        }
    }
}
