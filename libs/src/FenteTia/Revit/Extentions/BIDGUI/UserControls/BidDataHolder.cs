using System.Data;
using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;

namespace FenteTia.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    /// The table of a grid control: one row per element of <see cref="AllElements"/>, the element's data in the hidden
    /// column <see cref="ElementInfoColumnName"/>, then its identity columns and the values of the selected parameters.
    /// </summary>
    public class BidDataHolder
    {
        public const string ElementInfoColumnName = "AGAElementHid";

        public static readonly string[] InfoColumns = { "Id", "Category", "Family", "Type", "Mark", "Level", "Document" };

        public DataTable DT { get; set; }

        public List<ElementInfoCS> AllElements { get; set; } = new List<ElementInfoCS>();

        /// <summary>Elements to show selected when the table is built.</summary>
        public List<ElementInfoCS> SelectedElements { get; set; } = new List<ElementInfoCS>();

        public DocumentContainer DocumentHolder { get; set; }

        public List<string> HiddenColumns { get; set; } = new List<string>();

        public List<string> AdditionalVisibleColumns { get; set; } = new List<string>();

        public List<string> ReadOnlyColumnsColumns { get; set; } = new List<string>();

        public HashSet<long> PredefinedCategories { get; set; }

        public Dictionary<string, List<string>> FormDefaultGrouping { get; set; }

        public List<ParameterInfo> FormDefaultParameters { get; set; }

        /// <summary>The parameters shown as columns: the form's default parameters unless others were chosen.</summary>
        public List<ParameterInfo> SelectedParameters { get; set; }

        /// <summary>Every parameter met on the elements of the table.</summary>
        public List<ParameterInfo> AllParameters { get; set; } = new List<ParameterInfo>();

        public List<ParameterInfo> BidDataPredefinedParameters { get; set; }

        /// <summary>Whether the grouping parameters of the bid grouping include the MEP ones.</summary>
        public bool AddBidGoupingParameters { get; set; }

        public ScheduleColorController ScheduleColorController { get; set; }

        /// <summary>Filters the elements of a row delete; null lets all through.</summary>
        public Func<ElementSet, ElementSet> FilterElementsForDelete { get; set; }

        /// <summary>Adds the caller's columns and values once the table is built.</summary>
        public Action<DataTable, Document> AddAdditionalDataForTable { get; set; }

        /// <summary>Fills the empty cells of the selected parameters' columns of every row from its element.</summary>
        public void AddMissingValues()
        {
            foreach (DataRow row in DT?.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted) ?? Enumerable.Empty<DataRow>())
            {
                Utils.BidDataUtils.AddMissingValues(SelectedParameters, row);
            }
        }

        /// <summary>
        /// Builds <see cref="DT"/> from <see cref="AllElements"/>; with <paramref name="readAllParameters"/> every
        /// parameter of the elements becomes a column, otherwise the selected ones only.
        /// </summary>
        public void BuildTable(bool readAllParameters = false, bool onlyPredefinedCategories = true)
        {
            var dt = new DataTable("BidData");
            dt.Columns.Add(ElementInfoColumnName, typeof(ElementInfoCS));
            foreach (string column in InfoColumns)
            {
                dt.Columns.Add(column, typeof(string));
            }

            SelectedParameters = SelectedParameters ?? FormDefaultParameters ?? new List<ParameterInfo>();
            IEnumerable<ElementInfoCS> elements = (AllElements ?? new List<ElementInfoCS>()).Where(e => e != null);
            if (onlyPredefinedCategories && PredefinedCategories != null && PredefinedCategories.Count > 0)
            {
                elements = elements.Where(e => e.Element?.Category == null || PredefinedCategories.Contains(e.Element.Category.Id.Value));
            }

            foreach (ElementInfoCS info in elements)
            {
                foreach (Parameter parameter in info.Element?.Parameters?.Cast<Parameter>() ?? Enumerable.Empty<Parameter>())
                {
                    var pi = new ParameterInfo(parameter, false);
                    if (!AllParameters.Any(p => p.IsEqual(pi)))
                    {
                        AllParameters.Add(pi);
                    }
                }
            }

            List<ParameterInfo> columns = readAllParameters ? AllParameters : SelectedParameters;
            foreach (ParameterInfo pi in columns.Where(p => !dt.Columns.Contains(p.Name)))
            {
                dt.Columns.Add(pi.Name, typeof(string));
            }

            foreach (ElementInfoCS info in elements)
            {
                DataRow row = dt.NewRow();
                row[ElementInfoColumnName] = info;
                row["Id"] = info.Id.ToString();
                row["Category"] = info.Category;
                row["Family"] = info.Family;
                row["Type"] = info.Type;
                row["Mark"] = info.Mark;
                row["Level"] = info.Level;
                row["Document"] = info.Document;
                Utils.BidDataUtils.AddMissingValues(columns, row);
                dt.Rows.Add(row);
            }

            DT = dt;
            AddAdditionalDataForTable?.Invoke(dt, DocumentHolder?.CurrentProjectDocument);
        }
    }

    /// <summary>Colours the cells of parameters a schedule lacks: the fields of the chosen schedule.</summary>
    public class ScheduleColorController
    {
        public List<SchedulableField> SchedulableFields { get; set; }
    }
}
