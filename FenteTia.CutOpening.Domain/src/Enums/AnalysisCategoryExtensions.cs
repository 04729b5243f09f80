using System.Windows.Media;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimTreeCore.UI.Model;
using FenteTia.CutOpening.Mui;
using FenteTia.Wpf.Controls;
using FenteTia.Wpf.Styles;

namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// The colors of the analysis categories, as the tree and the grid show openings: new ones green, changed ones orange,
/// invalid or rejected ones red, inserted ones blue, others black.
/// </summary>
public static class AnalysisCategoryExtensions
{
    private static readonly AnalysisCategory[] New = { AnalysisCategory.NewOpening, AnalysisCategory.ImportNewOpening, AnalysisCategory.NewOpeningsRegions, AnalysisCategory.Added, AnalysisCategory.Interfering };
    private static readonly AnalysisCategory[] Changed = { AnalysisCategory.AlteredOpening, AnalysisCategory.ReinsertRequired, AnalysisCategory.ImportWithChanges, AnalysisCategory.Moved, AnalysisCategory.SleveIsMoved, AnalysisCategory.UpdateOpeningsSize, AnalysisCategory.ReviseOpeningsSize, AnalysisCategory.UpdateOpeningsLocation, AnalysisCategory.ChangedInCurrentDocuments, AnalysisCategory.InsertedInterfering };
    private static readonly AnalysisCategory[] Invalid = { AnalysisCategory.AlteredInvalidOpening, AnalysisCategory.DeletedOpening, AnalysisCategory.InvalidImportElement, AnalysisCategory.InvalidElement, AnalysisCategory.UnexpectedError, AnalysisCategory.InvalidIntersection, AnalysisCategory.InvalidConfigurationStructure, AnalysisCategory.InvalidMaybeStructure, AnalysisCategory.InsertError, AnalysisCategory.InvalidItems, AnalysisCategory.MissingConfiguration, AnalysisCategory.MissingConfigurations, AnalysisCategory.RejectedByConfiguration, AnalysisCategory.Rejected, AnalysisCategory.DimensionsRejected, AnalysisCategory.OutsideOpening, AnalysisCategory.Misaligned, AnalysisCategory.TooSmall, AnalysisCategory.WithInsert, AnalysisCategory.Corrupt, AnalysisCategory.NeedsInsert };
    private static readonly AnalysisCategory[] Inserted = { AnalysisCategory.CreatedOpening, AnalysisCategory.Created, AnalysisCategory.Inserted, AnalysisCategory.Existing, AnalysisCategory.InsertedIntersecting };

    /// <summary>The color of the category, for any element of its clash.</summary>
    public static Brush GetColorBrush(this AnalysisCategory category, IBimElement element = null)
    {
        System.Drawing.Color c = SharedResourcesExtensions.GetColor(GetKey(category));
        return new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B));
    }

    /// <summary>The legend of the opening colors.</summary>
    public static List<ColorLegendItem> GetOpeningStateColors() =>
        new List<ColorLegendItem>
        {
            new ColorLegendItem(CutOpeningMui.GetString("globalCaptionNewOpening", "New"), AnalysisCategory.NewOpening.GetColorBrush()),
            new ColorLegendItem(CutOpeningMui.GetString("globalCaptionAlteredOpening", "Changed"), AnalysisCategory.AlteredOpening.GetColorBrush()),
            new ColorLegendItem(CutOpeningMui.GetString("globalCaptionInvalidOpening", "Invalid or rejected"), AnalysisCategory.InvalidElement.GetColorBrush()),
            new ColorLegendItem(CutOpeningMui.GetString("globalCaptionInsertedOpening", "Inserted"), AnalysisCategory.Inserted.GetColorBrush())
        };

    private static GroupingBackgroundResourceKey GetKey(AnalysisCategory category) =>
        New.Contains(category) ? GroupingBackgroundResourceKey.Green
        : Changed.Contains(category) ? GroupingBackgroundResourceKey.Orange
        : Invalid.Contains(category) ? GroupingBackgroundResourceKey.Red
        : Inserted.Contains(category) ? GroupingBackgroundResourceKey.Blue
        : GroupingBackgroundResourceKey.Black;

    /// <summary>True for a crossing found and not yet given an opening.</summary>
    public static bool IsNew(this AnalysisCategory category) => category == AnalysisCategory.NewOpening;

    /// <summary>True for an imported opening that can be placed: new, changed, joined or a member of a joined one.</summary>
    public static bool IsValidImport(this AnalysisCategory category) =>
        category == AnalysisCategory.ImportWithChanges || category == AnalysisCategory.ImportNewOpening ||
        category == AnalysisCategory.ImportIsJoinedOpening || category == AnalysisCategory.ImportIsSubItemOpening;
}
