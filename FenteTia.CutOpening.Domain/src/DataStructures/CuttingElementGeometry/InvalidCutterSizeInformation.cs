/*
 * Marks cutter size data as unusable: each instance starts with an invalid-element,
 * unparsable-geometry analysis result.
 */
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;

namespace FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry
{
    public class InvalidCutterSizeInformation : CutterSizeInformationBase
    {
        public AnalysisResult AnalysisResult { get; set; } = AnalysisResult.CreateInvalidCutterDimensions();
    }
}
