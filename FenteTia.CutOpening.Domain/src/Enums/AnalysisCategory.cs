namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Category of an interference analysis result; InterferingItemsHub orders groups by its int value.
/// </summary>
public enum AnalysisCategory
{
    /// <summary>
    /// No problem found; AnalysisResult.Valid is true only for this category.
    /// </summary>
    None = 0,
    MissingConfiguration,
    RejectedByConfiguration,
    NewOpening,
    CreatedOpening,
    AlteredOpening,
    AlteredInvalidOpening,
    ReinsertRequired,
    DeletedOpening,
    ImportWithChanges,
    ImportNewOpening,
    ImportIsJoinedOpening,
    ImportIsSubItemOpening,
    InvalidImportElement,
    InvalidElement,
    UnexpectedError,
    InvalidIntersection,
    InvalidConfigurationStructure,
    InvalidMaybeStructure,
    Opening,
    Import,
    MinElementSize,
    Parsing,
    Insertion,
    Rejected,
    Geometry,
    Revit,
    NotProcessed,
    InsertError,
    MissingSettings,
    Fixed,
    Moved,
    Added,
    InvalidItems,
    MissingConfigurations,
    NewConfig,
    SleveIsMoved,
    Configurations3Conflicts,
    NewOpeningsRegions,
    ImportRegions,
    UpdateOpeningsSize,
    ReviseOpeningsSize,
    UpdateOpeningsLocation,
    ChangedInCurrentDocuments,
    DimensionsRejected,
    All,
    OutsideOpening,
    Misaligned,
    TooSmall,
    WithInsert,
    Corrupt,
    NeedsInsert,
    Interfering,
    InsertedIntersecting,
    InsertedInterfering,
    Intersecting,
    BetweenCategory,

    // An opening found in place as inserted (AnalysisResult.CreateInserted) is what IsInserted reads: one value.
    Inserted = CreatedOpening,

    // An import request's item under the name the import reads it by (OpeningsImporter.Import): one value.
    Created = ImportNewOpening,
    Existing = ImportWithChanges,
    ReplacingImport = ImportIsSubItemOpening,
    JoiningImport = ImportIsJoinedOpening
}
