namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Which side of a rectangular cutting element the opening settings look at (CommonSettingsVM.RectanleDimPriority):
/// the height (or outer diameter), the width (or inner diameter), or both. The callers name each in several
/// spellings; each spelling is the same value.
/// </summary>
public enum RecDimmensionPriority
{
    Height,
    Outer = Height,
    Width,
    Inner = Width,
    HeightWidth,
    HeightAndWidth = HeightWidth,
    LargestSide = HeightWidth,
    Both = HeightWidth
}
