namespace FenteTia.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    /// What a grid control shows: its grouping fields (the form's default grouping, all its groups in order) and the
    /// files named for the parameter and grouping choices of the grid.
    /// </summary>
    public class FormContentController
    {
        private readonly UcBidData _bidData;

        public FormContentController(UcBidData bidData)
        {
            _bidData = bidData;
        }

        public string ParametersFile { get; private set; }

        public string GroupingFile { get; private set; }

        public void Load(string parametersFile, string groupingFile)
        {
            ParametersFile = parametersFile;
            GroupingFile = groupingFile;
        }

        public List<string> GetSelectedGroupFields() =>
            _bidData.BidDataHolder?.FormDefaultGrouping?.Values.SelectMany(v => v).Distinct().ToList() ?? new List<string>();
    }
}
