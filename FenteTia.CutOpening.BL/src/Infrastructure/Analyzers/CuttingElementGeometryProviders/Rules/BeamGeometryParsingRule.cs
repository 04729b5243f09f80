/*
 * Builds curve-based size information for framing elements. Construct first asks its
 * AdditionalRule for a result and goes on only if that result is non-null; the result is not used
 * any further. It then takes width and height vectors from the element and derives a basis vector
 * from them. It builds bounding planes from that frame and combines the location curve, the
 * outline, the dimensions from GetDimensions and the size vectors. Any failure is logged and gives
 * InvalidCutterSizeInformation.
 */
using System;
using System.Collections.Generic;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.LoggingUtility;
using FenteTia.Revit.Extentions.InsertElements;
using FenteTia.Utilities.Extensions.DoubleExtensionMethods;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MepCurveWHVectors = FenteTia.Revit.Extentions.InsertElements.InsertElements.MepCurveWHVectors;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders.Rules
{
    public class BeamGeometryParsingRule : ICutterDimensionsRule
    {
        private string _uid = "4F65E91D-4D49-4001-B171-F4AA26D1CF87";
        private MasterElementParsingController _masterElementParser;
        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        public MasterElementParsingController MasterElementParser
        {
            get { return _masterElementParser; }
            set { _masterElementParser = value; }
        }
        public ICutterDimensionsRule AdditionalRule { get; set; }

        public ICutterSizeInformation Construct(IInterferenceResult item)
        {
            try
            {
                //1) - - - Checking whether this cutter is handled by another rule (mep oriented etc.) - - -
                var additionalInformation  = AdditionalRule.Construct(item);
                if (additionalInformation != null)
                {
                    //2) - - - Calculation of cutter vectors based on flexible beam nature - - -
                    var whVectors = CalculateWhVectors(item.Cutter.E);
                    if (whVectors != null)
                    {
                         var cutter = item.Cutter.E;
                         var lc = cutter.GetLocationCurveCurve();
                         // The basis vector runs left to right, height runs bottom to top, and
                         // width serves as the plane normal. The planes' center line replaces the
                         // location curve when the element has none, and Placement records which
                         // was used (Curve or Bounds).
                         var boundPlanes = BoundingPlanesUtils.CreateBoundingPlanes(item.Cutter.E, new FrameVectorBase()
                         {
                             LeftToRight = whVectors.BasisVector,
                             BottomToTop = whVectors.HeigthVector,
                             Normal = whVectors.WidthVector
                         });

                         /*--------------------------------------- CurweBasedDimension --------------------------------------*/
                         var cutterInformation = new CurveBasedCutterSizeInformation()
                        {
                            Lc  = lc ?? boundPlanes.CenterL,
                            Placement = (lc!=null) ? PlacementType.Curve : PlacementType.Bounds,
                            BoundingOutline = cutter.GetOutline(),
                            Dimensions = GetDimensions(item.Cutter),
                            Vectors = whVectors.GetSizeVectors(),
                        };


                        return cutterInformation;
                    }
                   
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(),e,item);
            }

            // Reached on an exception, on a null AdditionalRule result, or when the side vectors
            // could not be computed.
            return new InvalidCutterSizeInformation();
        }

        public bool Predicate(IInterferenceResult pair)
        {
            if (pair.Cutter.E.IsFramingElementCo())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when any step throws, for instance when widthVector is still null at the
        /// cross product.
        /// </summary>
        private MepCurveWHVectors CalculateWhVectors(Element e)
        {
            MepCurveWHVectors result = null;

            try
            {
                //Calculation of cutter vectors based on flexible beam nature
                XYZ widthVector = null;
                XYZ heightVector  = null;

                e.GetSideVectors(ref widthVector, ref heightVector);
                // Example: width (1,0,0) and height (0,0,1) give the cross product (0,-1,0),
                // already of unit length, as the basis vector.
                var normal = widthVector.CrossProduct(heightVector).Normalize()  ;

                result = new MepCurveWHVectors(widthVector, heightVector)
                {
                    BasisVector = normal
                };

            }
            catch (Exception ex)
            {
                Logger.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(),ex,e);
            }

            return result;
        }

        /// <summary>
        /// Returns null when the element or its E is null, or when an exception occurs. Otherwise
        /// depth is always 0 and the source is BeamParameters, even when the sizes come from the
        /// solid.
        /// </summary>
        public DimensionsInfo GetDimensions(IBimElement cuttingElement)
        {
            DimensionsInfo result = null;
            try
            {
                if (cuttingElement?.E != null)
                {
                    double? height = default(double?);
                    double? width = default(double?);
                    height  = cuttingElement.E.GetH();
                    width = cuttingElement.E.GetB();
                    // GetValueOrDefault turns null into 0, so a missing size and a zero size both
                    // trigger the fallback to the solid.
                    if (height.GetValueOrDefault().IsDoubleEqual(0) ||
                        width.GetValueOrDefault().IsDoubleEqual(0) )
                    {
                        double ipurWidth = 0;
                        double ipurHeight = 0;

                        cuttingElement.E.GetBeamWHbySolid(ref ipurWidth, ref ipurHeight);

                        // Both solid sizes must be non-zero, or the parameter values are kept
                        // unchanged, zero or null included. Example: GetH gives 0.5, GetB gives
                        // null, and the solid gives width 0.3 and height 0.6, so height becomes
                        // 0.6 and width 0.3.
                        if (!ipurWidth.IsDoubleEqual(0) && !ipurHeight.IsDoubleEqual(0))
                        {
                            height  = ipurHeight;
                            width = ipurWidth;
                        }
                    }

                    result = new DimensionsInfo(height, width, 0, DimensionsSource.BeamParameters);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), e, cuttingElement);
            }
           

            return result;
        }

        /// <summary>
        /// This rule holds no cached state, so there is nothing to clear.
        /// </summary>
        public void ClearCache()
        {
            
        }
    }
}
