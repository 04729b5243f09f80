namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Which point of an opening its elevation is given for.
/// </summary>
public enum CalculationType
{
    Bottom,
    Top,
    Center,
    BottomElevation,
    TopElevation,
    CenterElevation,
    /// <summary>Taken from the widest group of sketch points.</summary>
    WidestGroupSketchPoints,
}
