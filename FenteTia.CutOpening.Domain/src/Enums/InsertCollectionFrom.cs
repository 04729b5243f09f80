namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Scope inserted openings are collected from: whole document, active view or selection. The callers name each scope
/// in two spellings; each spelling is the same value.
/// </summary>
public enum InsertCollectionFrom
{
    All = 0,
    CurrentDocument = All,
    InView,
    CurrentDocumentInView = InView,
    InSelection,
    Selection = InSelection
}
