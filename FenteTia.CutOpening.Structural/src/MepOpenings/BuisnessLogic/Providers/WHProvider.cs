/*
 * Supplies width and height vectors for a pair's cutting element. MEP curves are tried through
 * their connectors first, then by positive direction. Non-IFC structural framing uses its side
 * vectors, and IFC elements use stored vectors; anything else gives null. A static helper flips
 * on-host vectors whose height direction points away from the pair's height vector.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Geometry;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.MepUtils;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    public class WHProvider : IWHProvider
    {
        CoBimCoreManager _docH;

        public WHProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        public MepCurveWHVectors Provide(ElementPair pair)
        {
            MepCurveWHVectors result = null;

            // For MEP curves the connector-based calculation runs first; a null result falls
            // through to the generic method below.
            if(pair.CuttingElement.oElement != null && pair.CuttingElement.oElement is MEPCurve)
            {
                result = CalculateCableTrayWhVectors(pair);
            }

            if(result == null)
            {
                if (pair.CuttingElement.oElement != null && pair.CuttingElement.oElement is MEPCurve)
                {
                    result = MepCurveWidthHeightVectors.GetMepCurveWHVectorsByPositiveDirection(pair.CuttingElement.oElement);
                }
                else if (pair.CuttingElement.IsIFCElement == false && pair.CuttingElement.oElement != null && pair.CuttingElement.ElementCategory == ElementCategory.StructuralFraming)
                {
                    // Non-IFC framing takes its side vectors, with width first and height second.
                    XYZ whDimWidthVector = null;
                    XYZ whDimHeigthVector = null;
                    pair.CuttingElement.oElement.GetSideVectors(ref whDimWidthVector, ref whDimHeigthVector);
                    result = new MepCurveWHVectors(whDimWidthVector, whDimHeigthVector);
                }
                else if(pair.CuttingElement.IsIFCElement == true && pair.CuttingElement.IFCElementData != null)
                {
                    // IFC elements reuse vectors already stored on their IFC data.
                    result = pair.CuttingElement.IFCElementData.WHVectors;
                }
            }

            return result;
        }

        /// <summary>
        /// Connectors with Id 0 and 1 define the run direction from the first to the second. The
        /// connector whose BasisZ equals that direction supplies negated BasisX and BasisY as width
        /// and height. A missing connector or match gives null.
        /// </summary>
        private static MepCurveWHVectors CalculateCableTrayWhVectors(ElementPair pair)
        {
            MepCurveWHVectors result = null;
            try
            {
                var connectors = (pair.CuttingElement?.oElement as MEPCurve)?.GetConnectors();
                if (connectors != null && connectors.Count > 0)
                {
                    Connector c1 = connectors.Find(x => x.Id == 0);
                    Connector c2 = connectors.Find(x => x.Id == 1);
                    if (c1 != null && c2 != null)
                    {
                        var cableTrayDir = c1.Origin.GetVectorOfCurveByToPositiveDirection(c2.Origin);
                        Connector horizontalC = connectors.Find(x => cableTrayDir.IsVectorsEqual(x.CoordinateSystem.BasisZ));

                        if (horizontalC != null)
                        {
                            result = new MepCurveWHVectors(horizontalC.CoordinateSystem.BasisX.Negate(), horizontalC.CoordinateSystem.BasisY.Negate());
                            result.BasisVector = cableTrayDir;
                            result.Connector = horizontalC;
                        }
                    }
                }
            }
            catch {}
            return result;
        }

        public static void CorrectWHVectorsOnHost(FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models.IOpeningInsertionData insertionData, ElementPair pair)
        {
            try
            {
                var heigthVector = pair.WHV.HeigthVector;

                Plane p = PlaneUtils.NewPlane(heigthVector, insertionData.InsertionPoint + (heigthVector * 1000), autoNormalize: true);
                if (IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineBound(insertionData.InsertionPoint, insertionData.InsertionPoint + (insertionData.HVonHost * 10000)), p, false) == null)
                {
                    insertionData.HVonHost = insertionData.HVonHost.Negate();
                    insertionData.WVonHost = insertionData.WVonHost.Negate();
                }
            }
            catch { }
        }
    }
}
