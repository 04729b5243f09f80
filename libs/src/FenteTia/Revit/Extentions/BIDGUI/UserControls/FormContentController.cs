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

        /// <summary>The fields chosen last, else the form's default grouping.</summary>
        public List<string> GetSelectedGroupFields() =>
            _selected ?? _bidData.BidDataHolder?.FormDefaultGrouping?.Values.SelectMany(v => v).Distinct().ToList() ?? new List<string>();

        private List<string> _selected;

        /// <summary>
        /// A dialog of the table's columns (and <paramref name="additionalFields"/>), the current grouping checked; OK
        /// makes the checked ones, in list order, the grouping. True on OK.
        /// </summary>
        public bool InvokeGroupingSelection(string title, List<BidDataFormInfoPersistance.Field> additionalFields, bool withSchedules)
        {
            List<string> current = GetSelectedGroupFields();
            var names = current.Concat(_bidData.BidDataHolder?.DT?.Columns.Cast<System.Data.DataColumn>().Where(c => c.DataType == typeof(string)).Select(c => c.ColumnName) ?? Enumerable.Empty<string>())
                .Concat(additionalFields?.Select(f => f.Name) ?? Enumerable.Empty<string>()).Distinct().ToList();
            using (var form = new System.Windows.Forms.Form { Text = title, StartPosition = System.Windows.Forms.FormStartPosition.CenterParent })
            {
                var list = new System.Windows.Forms.CheckedListBox { Dock = System.Windows.Forms.DockStyle.Fill, CheckOnClick = true };
                names.ForEach(n => list.Items.Add(n, current.Contains(n)));
                var ok = new System.Windows.Forms.Button { Text = "OK", Dock = System.Windows.Forms.DockStyle.Bottom, DialogResult = System.Windows.Forms.DialogResult.OK };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                _selected = list.CheckedItems.Cast<string>().ToList();
                return true;
            }
        }
    }
}
