namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Whether an interference result is a single opening or an opening joined from several.
/// </summary>
public enum ItemState
{
    Opening = 0,

    /// <summary>
    /// Auto-joined group; Jointed is the spelling CompleteRecalculationUpdater checks.
    /// </summary>
    Joined,
    Jointed = Joined,
    Manual
}
