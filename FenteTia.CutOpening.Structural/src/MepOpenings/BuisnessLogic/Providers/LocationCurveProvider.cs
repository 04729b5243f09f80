/*
 * Chooses a location curve by the kind of cutting element. IFC elements use their location points,
 * falling back to cached insert data. Fittings use a dummy curve from the fitting geometry info,
 * or one built from hand orientation. Other elements go to CutDocumentManager. Any exception
 * yields null.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.FittingsInfoProviders;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing;
using FenteTia.Geometry;
using FenteTia.MepUtils;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    public class LocationCurveProvider : ILocationCurveProvider
    {
        CoBimCoreManager _coCore;

        public LocationCurveProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }

        public Curve Provide(ElementPairAndCuttingElement item)
        {
            Curve result = null;
            try
            {
                if (item.Ce.IsIFCElement)
                {
                    // The element's own location points are tried first; cached insert data is
                    // consulted only when they give null.
                    result = item.Ce.IFCElementData.LocationPoints.ToLinePositiveZ();

                    if (result == null)
                    {
                        FenteTia.Revit.Extentions.Common.StorageClasses.InsertElementData insertData =
                            _coCore.BimParser.IfcInsertElementDataCachedProvider.Provide(item);
                        if (insertData != null)
                        {
                            result = insertData.LocationPoints.ToLinePositiveZ();
                        }
                    }
                }
                else if (GlobalParametersOpenings.IsFittingCuttingElement(item.Ce.oElement))
                {
                    // Fitting geometry is looked up by the element together with its document
                    // info.
                    FittingGeometryInfo fittingGeometry 
                        = _coCore.BimParser.FittingGeometryInformationProvider.Provide(
                            ElementAndDocInstance.Create(item.Ce.oElement, item.Ce.DocInfo));
                    if(fittingGeometry != null)
                    {
                        result = fittingGeometry.DummyLocationCurve;
                    }
                    else
                    {
                        // Used only when no fitting geometry info is available.
                        result = (item.Ce.oElement as FamilyInstance).GetFittingDummyLocationCurveByHandOrientationAndLocationPoint();
                    }
                }
                else
                {
                    // Non-IFC, non-fitting elements take the element's own location curve.
                    result = CutDocumentManager.GetLocationCurveCurve(item.Ce.oElement);
                }
            }
            catch (System.Exception) { }
            return result;
        }
    }
}
