namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Kind of cutting element: MEP curve, fitting, framing, fabrication part, accessory, IFC import.
/// </summary>
public enum CuttingElementType
{
    /// <summary>
    /// Not set, or not resolved yet: a new cutting element starts so, CutOpeningPairParserMaster resolves the type when
    /// it finds this value, and CategoryAndShape.IsValid rejects it.
    /// </summary>
    Unknown = 0,
    Undefined = Unknown,
    None,
    CategoryNotFound,
    SupportedFittingsCutting,
    SupportedStructuralCutting,
    SupportedMepCurvesCutting,
    FittingCO,
    StructuralFramingCO,
    MepCurveCO,
    FpartPipework,
    FpartDuctwork,
    FpartContainment,
    AccessoryDuctwork,
    AccessoryPipework,
    MechanicalEquipmentFitting,
    IfcStructuralFraming,
    IfcMep,
    EquipmentCombination,
    MechanicalEquipment,
    StructuralFraming,
    Mep,
    Combined
}
