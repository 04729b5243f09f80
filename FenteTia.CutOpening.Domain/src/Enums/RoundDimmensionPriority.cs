namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Which size of a round cutting element the opening settings look at (CommonSettingsVM.RoundDimPriority): its
/// (outer) diameter, named in two spellings that are the same value.
/// </summary>
public enum RoundDimmensionPriority
{
    Diameter,
    Outer = Diameter
}
