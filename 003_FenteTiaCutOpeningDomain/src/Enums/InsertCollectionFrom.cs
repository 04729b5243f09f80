namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Scope inserted openings are collected from: whole document, active view or selection.
/// </summary>
public enum InsertCollectionFrom
{
    All = 0,
    InView,
    InSelection,
    CurrentDocument,
    CurrentDocumentInView,
    Selection
}
