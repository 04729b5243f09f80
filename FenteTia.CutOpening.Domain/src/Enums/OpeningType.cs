namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Status of an opening pair (ElementPair.OpeningStatus), e.g. new, cutting, cylindrical, lintel.
/// </summary>
public enum OpeningType
{
    New = 0,
    Cutting,
    Both,
    Calculated,
    WithDimensions,
    Independent,
    Approved,
    Cylindrical,
    ByLocationLine,
    PointTypeOpening,
    Lintel,
    MepOpeningSelected
}
