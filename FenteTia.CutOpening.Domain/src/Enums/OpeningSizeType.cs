namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// How an opening is sized: computed from the cutting element and offsets, from fixed sizes, or changed by hand. The
/// callers name each way in several spellings; each spelling is the same value.
/// </summary>
public enum OpeningSizeType
{
    Calculated = 0,
    Computed = Calculated,
    Automatic = Calculated,
    ElementDimensions = Calculated,
    Regular = Calculated,
    Valued = Calculated,
    Uniform = Calculated,
    Offset = Calculated,
    Revit = Calculated,
    AsParameter = 1,
    ConstDims = AsParameter,
    EnteredDimensions = AsParameter,
    Defined = AsParameter,
    Self = AsParameter,
    XYFixed = AsParameter,
    Manual = 2,
    UserDefined = Manual
}
