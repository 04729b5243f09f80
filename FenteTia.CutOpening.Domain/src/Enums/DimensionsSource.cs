namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Where the dimensions of a cutting element were read from (DimensionsInfo.Source).
/// </summary>
public enum DimensionsSource
{
    Parameters = 0,
    Parsed,
    Connector,
    SolidGeometry,
    BoundingBoxOfCuttingElement,
    BBxyz,
    BeamParameters,
    FittingRecognition,
    Device,
    MepInsertion,
    TransfromCalculationByCuttingElement,
    From2DTransitCadFile,
    FromIfcFitting,
    FromIfcStructure,
    Approximate
}
