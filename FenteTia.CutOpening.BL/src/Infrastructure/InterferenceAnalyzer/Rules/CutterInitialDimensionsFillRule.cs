/*
 * Processing step that parses a pair's cutter size through the master controller's
 * CutterDimensionsParser and copies it onto the cutter as dimensions and position data. An invalid
 * parse carries its own analysis result onto the pair. Any exception is logged and turned into a
 * could-not-parse-cutting-geometry result. Every path returns the same item object it received.
 */
using System;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.LoggingUtility;
using RevitAPI = Autodesk.Revit.DB;


namespace FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules
{
    public class CutterInitialDimensionsFillRule : IInterferenceItemProcessing,
        ISetMasterElementParsingController<CutterInitialDimensionsFillRule>
    {
        private MasterElementParsingController _masterParser;

        private CutterInitialDimensionsFillRule() { }

        public static ISetMasterElementParsingController<CutterInitialDimensionsFillRule> Create() => new CutterInitialDimensionsFillRule();

        public CutterInitialDimensionsFillRule Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                ICutterSizeInformation cutterInfo = _masterParser.CutterDimensionsParser.Construct(item);

                // Tested first so that nothing is written to the cutter for an invalid parse; its
                // analysis result replaces the pair's whole AnalysisResult.
                if (cutterInfo is InvalidCutterSizeInformation invalidCutterInfo)
                {
                    item.AnalysisResult = invalidCutterInfo.AnalysisResult;
                    return item;
                }

                item.Cutter.Dimensions = cutterInfo.Dimensions;
                // Vectors and bounding outline are converted into DTOs here; if this throws,
                // Dimensions is already set on the cutter when the catch runs.
                item.Cutter.PositionInfo = new Domain.DTO.PositionInformationDto
                {
                    Vectors = SizeVectorsDto.CreateFromSizeVectors(cutterInfo.Vectors),
                    BoundingOutline = new BoundingBoxDto(cutterInfo.BoundingOutline)
                };

                // At most one of the curve or point location is filled; size information
                // implementing neither interface leaves both untouched.
                if (cutterInfo is ICurveBasedCutterSizeInformation curveBased)
                {
                    item.Cutter.PositionInfo.LocationCurve = new LinePoints(curveBased.Lc);
                }
                else if (cutterInfo is IPointBasedCutterSizeInformation pointBased)
                {
                    item.Cutter.PositionInfo.LocationPoint = new XYZPoint(pointBased.Lp);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateCouldNotParseCuttingGeometry(e.ToString());
            }
            return item;
        }
    }
}
