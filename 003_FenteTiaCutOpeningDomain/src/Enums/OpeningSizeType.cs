namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// How an opening is sized: computed from the cutting element and offsets, or from fixed sizes.
/// </summary>
public enum OpeningSizeType
{
    Calculated = 0,
    Computed,
    Automatic,
    ElementDimensions,
    Regular,
    Valued,
    Uniform,
    Offset,
    Revit,
    AsParameter,
    ConstDims,
    Manual,
    UserDefined,
    EnteredDimensions,
    Defined,
    Self,
    XYFixed
}
