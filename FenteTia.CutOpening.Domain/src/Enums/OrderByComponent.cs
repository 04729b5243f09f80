namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Component of an interference pair that leads when tree rows are ordered.
/// </summary>
public enum OrderByComponent
{
    None = 0,
    Host,
    Cutter,
    Insert
}
