/*
 * Contract for the cutting side of an interference: a BIM element that is also an interference
 * component and a sub-component of an interference result. It exposes source classification,
 * opening shape, MEP data, insulation thickness, placement and dimensions.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper
{
    public interface ICutter : IBimElement, IInterferenceComponent, ISubComponent<IInterferenceResult>
    {
        CutterDto ElementDto { get; set; }
        bool FullIntersection { get; set; }
        ElementCategory SourceCategory { get; set; }
        CuttingElementType SourceType { get; set; }
        OpeningShape Shape { get; set; }
        int ProfileShape { get; set; }
        MepSystemInformation SystemInfo { get; set; }
        double InsulationThickness { get; }
        PositionInformationDto PositionInfo { get; set; }
        DimensionsInfo Dimensions { get; set; }
        bool IsIfc { get; set; }
        bool HasElement();
    }
}
