namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// What the elevation of an opening is measured from.
/// </summary>
public enum CalculationSystem
{
    /// <summary>The level of the opening.</summary>
    Level,
    /// <summary>The level above the opening.</summary>
    LevelAbove,
    /// <summary>The level above the level of the host.</summary>
    LevelAboveHostLevel,
    /// <summary>The level of the inserted instance.</summary>
    InstanceLevel,
    /// <summary>A level of the linked document the host is in.</summary>
    LinkedDocumentLevel,
    /// <summary>The project origin.</summary>
    Project,
    /// <summary>The project base position.</summary>
    ProjectPosition,
    /// <summary>The project base point.</summary>
    BasePoint,
    /// <summary>The host's exterior above.</summary>
    HExtAbove,
    /// <summary>The object above the opening.</summary>
    ObjectAbove,
}
