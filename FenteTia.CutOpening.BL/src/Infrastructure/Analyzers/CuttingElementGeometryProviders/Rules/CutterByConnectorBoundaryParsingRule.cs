/*
 * Turns an interference pair whose cutter gets its size from an analysis connector into size
 * information. Construct first looks up the cutter's UID in _cache. On a miss it asks the parsing
 * controller's SolidExtractor for connector-based bounding planes, and GetDimensions reads the
 * profile size from the same connector. A null from either step, or any exception, which is
 * logged, ends the call with an invalid result. Predicate admits only cutters whose size is
 * defined by a connector, and ClearCache empties _cache.
 */
using System;
using System.Collections.Generic;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders.Rules
{
    /// <summary>
    /// Sizes MEP elements whose profile comes from an analysis connector. Elements with a location
    /// curve get curve placement, all others get a point at the bounding-plane centre.
    /// </summary>
    public class CutterByConnectorBoundaryParsingRule : ICutterDimensionsRule
    {
        private string _uid = "0595EB06-E9C8-4F6C-8D2A-3A49070196EE";
        /// <summary>
        /// Must be assigned through MasterElementParser before Construct runs; while it is null,
        /// the first SolidExtractor access throws, and Construct logs that and returns an invalid
        /// result.
        /// </summary>
        private MasterElementParsingController _masterElementParser;
        /// <summary>
        /// Keyed by cutter UID; a hit makes Construct return the stored object without any geometry
        /// work, and only ClearCache empties it.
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

                //2) - - - Extracting bounding planes of by connector - - -
                var boundingPlanes = _masterElementParser.SolidExtractor.GetBoundingPlanesWithoutTransformByAnalysisConnector(item.Cutter);
                if (boundingPlanes == null)
                {
                    return new InvalidCutterSizeInformation();
                }

                var dimensions = GetDimensions(item.Cutter);
                if (dimensions == null)
                {
                    return new InvalidCutterSizeInformation();
                }

                //3) - - - Construction of size information object based on element type - - -
                ICutterSizeInformation result = null;
                // Elements located by a curve keep that curve as Lc, so the placement follows the
                // element's own axis; every other location falls back to a single point.
                if (item.Cutter.E.Location is LocationCurve)
                {
                    result = new CurveBasedCutterSizeInformation()
                    {
                        BoundingOutline = item.Cutter.E.GetOutline(),
                        Dimensions = dimensions,
                        Vectors = new SizeVectors((boundingPlanes.CenterW.Direction()), boundingPlanes.CenterH.Direction(), boundingPlanes.CenterL.Direction()),
                        Lc  = item.Cutter.E.GetLocationCurveCurve(),
                    };
                }
                else
                {
                    result = new PointBasedCutterSizeInformation()
                    {
                        BoundingOutline = item.Cutter.E.GetOutline(),
                        Dimensions = dimensions,
                        Vectors = new SizeVectors((boundingPlanes.CenterW.Direction()), boundingPlanes.CenterH.Direction(), boundingPlanes.CenterL.Direction()),
                        Lp = boundingPlanes.CenterL.MiddlePoint()
                    };

                }

                return result;
            }
            catch (Exception e)
            {
                Logger.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(),e,item);
            }
          
            return new InvalidCutterSizeInformation();
        }

        private DimensionsInfo GetDimensions(ICutter itemCutter)
        {
           // A null connector throws here. The exception is caught by Construct, which then
           // returns an invalid result.
           var connector = _masterElementParser.SolidExtractor.GetAnalysisConnector(itemCutter);

           // Only Round, Rectangular and Oval profiles are handled.
           switch (connector.Shape)
           {
               case ConnectorProfileType.Round:
                   {
                       // Round profile: both sides equal the diameter, so a radius of 0.25 gives
                       // 0.5 × 0.5.
                       return new DimensionsInfo(connector.Radius * 2, connector.Radius * 2, 0, DimensionsSource.Connector);
                   }
               case ConnectorProfileType.Rectangular:
               case ConnectorProfileType.Oval:
                   {
                       // Height is passed before width, the same order the other rules use, and
                       // depth stays 0.
                       return new DimensionsInfo(connector.Height, connector.Width, 0, DimensionsSource.Connector);
                   }
           }

           // Any other profile shape yields null, which Construct turns into an invalid result.
           return null;
        }

        public bool Predicate(IInterferenceResult pair)
        {
            // Predicate accepts a pair only when SizeIsDefinedByConnector holds for the cutter
            // element.
            if (pair.Cutter.E.SizeIsDefinedByConnector())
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
