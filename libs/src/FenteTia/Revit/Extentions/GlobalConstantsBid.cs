namespace FenteTia.Revit.Extentions
{
    /// <summary>Names and ids shared by the element grids.</summary>
    public static class GlobalConstantsBid
    {
        /// <summary>The grouping columns every element row has (the element's identity, not parameters of it).</summary>
        public static readonly List<string> BidGroupingParameters = BIDGUI.BidDataTableBuilder.BidDataBidGroupingConstants.GetBidGroupingParameterInfos(true).Select(p => p.Name).ToList();

        /// <summary>Ids of parameters a schedule shows but cannot filter by.</summary>
        public static readonly List<long> ScheduleNoFiltersparameters = new List<long>();
    }
}
