using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;

namespace FenteTia.Revit.Extentions.BIDGUI.BidDataTableBuilder
{
    /// <summary>The parameters an element list can be grouped by: common ones, and those of MEP elements.</summary>
    public static class BidDataBidGroupingConstants
    {
        private static ParameterInfo Text(string name) => new ParameterInfo(name, StorageType.String) { Group = "Grouping" };

        public static List<ParameterInfo> GetBidGroupingCommonParameterInfos() =>
            new[] { "Mark", "Type Mark", "Document", "Id", "Category", "Phase", "Family", "Type", "Level" }.Select(Text).ToList();

        public static List<ParameterInfo> GetBidGroupingMechanicalParameterInfos() =>
            new[] { "System Name", "System Type", "Space Name", "Space Number", "Zone Name" }.Select(Text).ToList();

        /// <summary>The common grouping parameters, then the MEP ones when <paramref name="withMechanical"/>.</summary>
        public static List<ParameterInfo> GetBidGroupingParameterInfos(bool withMechanical) =>
            withMechanical ? GetBidGroupingCommonParameterInfos().Concat(GetBidGroupingMechanicalParameterInfos()).ToList() : GetBidGroupingCommonParameterInfos();
    }
}
