namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Which size of a round cutting element the opening settings look at (CommonSettingsVM.RoundDimPriority).
/// </summary>
public enum RoundDimmensionPriority
{
    Diameter,
    /// <summary>The outer diameter.</summary>
    Outer,
}
