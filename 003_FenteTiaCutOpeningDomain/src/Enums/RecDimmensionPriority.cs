namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Which side of a rectangular cutting element the opening settings look at (CommonSettingsVM.RectanleDimPriority).
/// </summary>
public enum RecDimmensionPriority
{
    Height,
    Width,
    HeightWidth,
    HeightAndWidth,
    LargestSide,
    /// <summary>The width or inner diameter.</summary>
    Inner,
    /// <summary>The height or outer diameter.</summary>
    Outer,
    /// <summary>Both sizes.</summary>
    Both,
}
