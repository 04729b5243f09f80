namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Category of the cutting element an opening is made for: ducts, pipes by system, trays, framing.
/// </summary>
/// <remarks>
/// The classifier and the configuration name the same kinds differently (DuctRectangular and RectangularDuct,
/// PipeHeating and HydronicPipe, ...): such names are one value.
/// </remarks>
public enum ElementCategory
{
    /// <summary>
    /// Not set; CategoryAndShape.IsValid rejects it.
    /// </summary>
    None = 0,
    NotSet,
    Undefined,
    Unknown,
    UnknownElement,

    // Ducts, duct fittings and accessories
    Duct,
    DuctRectangular,
    DuctOval,
    Ducts,
    Ducts_Round,
    Ducts_Rectangular,
    Ducts_Oval,
    Ducts_Flex,
    FlexDuct,
    DuctFitting,
    DuctPipe,
    AccessoryDuctRound,
    AccessoryDuctRectangular,
    RoundDuctSingleLine,
    RectangularDuctSingleLine,
    RectangularDuctSingleLineInchesCustom,
    FireDamperSingleLine,
    MomentumDamperSingleLine,
    AccessPanel,

    // Pipes, by piping system
    Pipelines,
    PipeCurves,
    PipeSegments,
    PipeFitting,
    PipeCap,
    PipeAccessory,
    FlexPipe,
    PipeOther,
    PipeFireExtinguish,
    PipeRainWater,
    PipeCooling,
    PipeHeating,
    UtilityPipe,

    // Cable trays, conduits and cables
    CableTray,
    Cable_Tray,
    Cable_Tray_Rectangular,
    Conduit,
    ElectricalConduits,
    Cable,
    SingleLineCable,


    // Fabrication parts
    FabricationPART_Pipe,
    FabricationPART_Round,
    FabricationPART_Rectangular,
    FabricationPART_Trace,

    // Structural elements and MEP framing
    Beam,
    beam,
    StructuralFraming,
    Column,
    StructuralColumn,
    Floor,
    MEPLinearMetalFraming,
    MEPRoundMetalFraming,
    MEPMetalFraming,

    // Generic and other elements
    MepCurve,
    Direct,
    Generic,
    SolidObject,
    FamilyModel,
    LineBased,
    DetailComponent,
    MultiPart,
    Table,
    OtherFittingsSpecifications,
    SpecialFittingsSpecifications,
    Other,

    // Other names of the kinds above.
    DuctRound = Duct,
    RoundDuct = Duct,
    RectangularDuct = DuctRectangular,
    OvalDuct = DuctOval,
    FireProtectionPipe = PipeFireExtinguish,
    PlumbingPipe = PipeCooling,
    SanitaryPipe = PipeRainWater,
    HydronicPipe = PipeHeating,
    OtherPipe = PipeOther,
    // The pipe settings of a configuration ask for the piping systems under these names too (InsulationPipeVM).
    PipeFireProtection = PipeFireExtinguish,
    PipePlumbing = PipeCooling,
    PipeSanitary = PipeRainWater,
    PipeHydronic = PipeHeating,
    ElectricalFireAlarmDevices = PipeFireExtinguish,
    ElectricalCallPointDevices = PipeCooling,
    ElectricalSpeakerDevices = PipeRainWater,
    ElectricalLightingDevices = PipeHeating,
    ElectricalElectricalCircuits = PipeOther,
}
