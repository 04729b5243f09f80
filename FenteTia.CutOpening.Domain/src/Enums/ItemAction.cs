namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Follow-up action an interference result requires, e.g. after it was matched by an import.
/// </summary>
public enum ItemAction
{
    /// <summary>
    /// No action required. Not referenced by name in code; it keeps the default of
    /// RequiredAction neutral, since ImportWasModified is only set on matched, modified imports.
    /// </summary>
    None = 0,
    ImportWasModified
}
