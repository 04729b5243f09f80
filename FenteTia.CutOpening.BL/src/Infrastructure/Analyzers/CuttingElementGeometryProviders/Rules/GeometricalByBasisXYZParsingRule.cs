/*
 * Sizes any cutter that IsSupportedCuttingElementPossibleIfcImport accepts by measuring bounding
 * planes in an orientation frame. Family instances use their hand and facing directions with the
 * cross product as the normal, and every other element uses world X, Z and Y. CreateBoundingPlanes
 * takes that frame, the lengths of its centre H and W lines become the height and width, and the
 * midpoint of its centre L line becomes the point placement. A hit in _cache is returned first,
 * while null planes or any logged exception yield an invalid result.
 */
using System;
using System.Collections.Generic;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions.DoubleExtensionMethods;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders.Rules
{
    /// <summary>
    /// The general fallback. It builds bounding planes in the instance's hand/facing frame, or in
    /// the world X/Z/Y frame for elements that are not family instances.
    /// </summary>
    public class GeometricalByBasisXYZParsingRule : ICutterDimensionsRule
    {
        private string _uid = "3B5F28DA-96BD-4E25-B12B-5914BD015864";
        private MasterElementParsingController _masterElementParser;
        /// <summary>
        /// Keyed by cutter UID; Construct returns a stored entry before building any frame, and
        /// only ClearCache empties it.
        /// </summary>
        private Dictionary<string, ICutterSizeInformation> _cache = new Dictionary<string, ICutterSizeInformation>();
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
                //1) - - - Check if this pair is recalculated - - -
                if (_cache.ContainsKey(item.Cutter.UID))
                {
                    return _cache[item.Cutter.UID];
                }

                // These world axes are the default frame: X runs left to right, Z bottom to top,
                // and Y is the normal. The frame is kept whenever the element is not a
                // FamilyInstance.
                var basisX = XYZ.BasisX;
                var basisZ = XYZ.BasisZ;
                var normalN = XYZ.BasisY;


                if (item.Cutter.E is FamilyInstance instance)
                {
                    // The hand direction replaces world X as the left-to-right axis.
                    basisX = instance.HandOrientation;
                    // Facing becomes "bottom to top" and the normal is facing × hand, which
                    // matches the world default because BasisZ × BasisX = BasisY.
                    basisZ = instance.FacingOrientation;
                    normalN = instance.FacingOrientation.CrossProduct(instance.HandOrientation).Normalize();
                }

                var boundingPlanes = BoundingPlanesUtils.CreateBoundingPlanes(item.Cutter.E, new FrameVectorBase()
                {
                    LeftToRight = basisX,
                    BottomToTop = basisZ,
                    Normal = normalN
                });

                // A null set of planes means nothing could be measured, so the result is invalid
                // rather than zero-sized.
                if (boundingPlanes == null)
                {
                    return new InvalidCutterSizeInformation();
                }

                var pointBasedCutter = new PointBasedCutterSizeInformation()
                {
                    BoundingOutline = item.Cutter.E.GetOutline(),
                    Dimensions = new DimensionsInfo(boundingPlanes.CenterH.ApproximateLength,
                        boundingPlanes.CenterW.ApproximateLength, 0, DimensionsSource.BBxyz),
                    Vectors =
                        new SizeVectors(basisX, basisZ, normalN),
                    Lp  = boundingPlanes.CenterL.MiddlePoint()
                };

                return pointBasedCutter;
            }
            catch (Exception e)
            {
                Logger.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(),e,item);
            }
          
            return new InvalidCutterSizeInformation();
        }

        public bool Predicate(IInterferenceResult pair)
        {
            // Predicate accepts a pair only when IsSupportedCuttingElementPossibleIfcImport holds
            // for the cutter element.
            if (pair.Cutter.E.IsSupportedCuttingElementPossibleIfcImport())
            {
                return true;
            }

            return false;
        }

        public void ClearCache()
        {
            _cache.Clear();
        }
    }
}
