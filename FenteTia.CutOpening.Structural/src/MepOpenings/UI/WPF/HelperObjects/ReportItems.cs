using System.Collections.Generic;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Revit.Extentions.Common.Enums;

namespace FenteTia.CutOpening.Structural.MepOpenings.UI.WPF.HelperObjects
{
    /// <summary>The pairs of the interference report left out for one exclusion category, by reason; shown by the category's text.</summary>
    public class ReportCategory
    {
        public ReportCategory(ExcludeCategory category)
        {
            Category = category;
        }

        public ExcludeCategory Category { get; }

        public List<ReportReason> CategoryItems { get; set; } = new List<ReportReason>();

        public override string ToString() => Category.GetDescription();
    }

    /// <summary>The pairs left out for one reason, by the category of their cutting element.</summary>
    public class ReportReason
    {
        public ReportReason(ExcludeReason reason)
        {
            Reason = reason;
        }

        public ExcludeReason Reason { get; set; }

        public List<ExcludeItem> ExcludedItems { get; set; } = new List<ExcludeItem>();
    }

    /// <summary>The pairs left out for a reason whose cutting elements are of one category.</summary>
    public class ExcludeItem
    {
        public ExcludeItem(string categoryName)
        {
            CategoryName = categoryName;
        }

        public string CategoryName { get; }

        public ExcludeReason Reason { get; set; }

        public List<ElementPair> Items { get; set; } = new List<ElementPair>();
    }
}
