namespace FenteTia.CutOpening.Domain.Enums;

public static class AnalysisCategoryExtensions
{
    /// <summary>True for a crossing found and not yet given an opening.</summary>
    public static bool IsNew(this AnalysisCategory category) => category == AnalysisCategory.NewOpening;

    /// <summary>True for an imported opening that can be placed: new, changed, joined or a member of a joined one.</summary>
    public static bool IsValidImport(this AnalysisCategory category) =>
        category == AnalysisCategory.ImportWithChanges || category == AnalysisCategory.ImportNewOpening ||
        category == AnalysisCategory.ImportIsJoinedOpening || category == AnalysisCategory.ImportIsSubItemOpening;
}
