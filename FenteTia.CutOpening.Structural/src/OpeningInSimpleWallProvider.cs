/*
 * Places an opening family instance for a pair that passes the simple-wall check in the factory,
 * in the same steps as the structural-framing creation provider. It computes dimensions and shape,
 * picks the opening symbol by that shape or by the pair's current form, and places the instance.
 * It then applies the dimensions and, when requested, regenerates the document and resets the
 * instance's location. A missing input, symbol or instance yields null.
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
    internal class OpeningInSimpleWallProvider : IOpeningCreationProvider
    {
        private CoBimCoreManager _docH;
        private IValueProvider<OpeningCreationData, DimensionsAndShape> _dimAndShapeProvider;

        public OpeningInSimpleWallProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            _dimAndShapeProvider = new DimAndShapeGeneralProvider(docH);
        }
        public OpeningCreationResult Provide(OpeningCreationData creationData)
        {
            OpeningCreationResult result = null;
            if (creationData?.InsertionData != null && creationData.Pair != null)
            {
                // Das muss vor dem Finden der OpeningSymbols kommen: 
                // Die AutomaticDimensionsAndFormsRoutine (DimensionsFormsACoreDimAndShapeProvider)
                // setzt bei Bedarf OpeningShape und SurveyShape auf OpenigShape.Rectangle um
                DimensionsAndShape dimAndShape = _dimAndShapeProvider.Provide(creationData);

                // The symbol lookup needs the final shape, so it runs after the dimension
                // provider; the pair's own form is used only when no DimensionsAndShape came back.
                FamilySymbol openingSymbol = CutDocumentManager.GetOpeningSymbolByOpeningPairOrShape(_docH.DocH.Doc, creationData.Pair,
                                     dimAndShape?.Shape ?? creationData.Pair.CurrentElementForm);

                if (openingSymbol != null)
                {
                    Element instance = OpeningInserter.PlaceInstanceInstance(_docH, creationData, openingSymbol);

                    if (instance != null)
                    {
                        // Applied only when a DimensionsAndShape exists; otherwise the instance
                        // keeps the sizes it was placed with.
                        dimAndShape?.SetDimensions(instance);

                        if (creationData.SetOriginalPointAfterDimensions)
                        {
                            // Regeneration runs before the location is written, so the resized
                            // geometry is current in the model.
                            _docH.DocH.RegenerateDocument();
                            // Wichtig:
                            // Das ganze hier macht Sinn nur wenn InstanceTransform = OpeningInstanceData.SymbolGeometryTransform ist
                            // Wenn am Ende würde sich InstanceTransform zu etwas ändern, dann kommen falsche Koordinaten raus
                            StructuralColumnDatumInfo datumInfo = creationData.InsertionData.HostDatum as StructuralColumnDatumInfo;

                            // The cast targets the column datum type; for any other datum type it
                            // yields null, so the identity transform is used and the raw insertion
                            // point is written back.
                            Transform t = datumInfo?.SymbolGeometryTransform ?? Transform.Identity;
                            (instance.Location as LocationPoint).Point = t.OfPoint(creationData.InsertionData.InsertionPoint);
                        }
                        // Only the instance and dimensions are set; IsValid therefore also depends
                        // on the default values of the exclusion fields.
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
