namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Whether an interference result is a single opening or an opening joined from several.
/// </summary>
public enum ItemState
{
    Opening = 0,
    Joined,
    Manual,

    /// <summary>
    /// Auto-joined group, the spelling CompleteRecalculationUpdater checks.
    /// </summary>
    Jointed
}
