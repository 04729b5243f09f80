namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Kind of cutting element: MEP curve, fitting, framing, fabrication part, accessory, IFC import.
/// </summary>
public enum CuttingElementType
{
    /// <summary>
    /// Not set; CategoryAndShape.IsValid rejects it.
    /// </summary>
    Undefined = 0,
    None,

    /// <summary>
    /// Not resolved yet; CutOpeningPairParserMaster resolves the type when it finds this value.
    /// </summary>
    Unknown,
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
