namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Which side of the cutting element an opening size setting is chosen by (DimensionsInfo.SizeBy).
/// </summary>
public enum OpeningSizeBy
{
    Height,
    Width,
}
