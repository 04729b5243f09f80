using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;
using FenteTia.Global;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;

namespace FenteTia.Revit.Extentions.BIDGUI.ElementViewController
{
    /// <summary>
    /// Shows elements in the model: the elements of the selected grid rows become the selection of the active document
    /// (the element data is read from the rows' column <c>elementColumnName</c>), and elements are shown alone in the
    /// active view, and all of them again.
    /// </summary>
    public class ElementViewControl
    {
        private readonly UcBidData _bidData;
        private readonly string _elementColumnName;
        private readonly DocumentContainer _docHolder;

        public ElementViewControl(UcBidData bidData, string elementColumnName, DocumentContainer docHolder)
        {
            _bidData = bidData;
            _elementColumnName = elementColumnName;
            _docHolder = docHolder;
        }

        public ElementViewControl(DocumentContainer docH)
        {
            _docHolder = docH;
        }

        public bool SelectInProject { get; set; } = true;

        /// <summary>How the window that uses this control is shown.</summary>
        public FormDialogType FormDialogType { get; set; }

        public void InitializeConroller()
        {
            _bidData.dataGridView.SelectionChanged += (s, e) => SelectElementsInProject(SelectInProject);
        }

        /// <summary>With <paramref name="select"/>, the active document's selection becomes the selected rows' elements of that document.</summary>
        public void SelectElementsInProject(bool select)
        {
            SelectInProject = select;
            var uiDoc = _docHolder?.ActiveUiDocument;
            if (!select || uiDoc == null || _bidData == null)
            {
                return;
            }

            var ids = _bidData.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct()
                .Select(r => (r.DataBoundItem as DataRowView)?.Row)
                .Where(r => r != null && r.Table.Columns.Contains(_elementColumnName))
                .Select(r => (r[_elementColumnName] as ElementInfoCS)?.Element)
                .Where(e => e != null && e.Document == uiDoc.Document)
                .Select(e => e.Id).ToList();
            uiDoc.Selection.SetElementIds(ids);
        }

        /// <summary>Shows only <paramref name="elements"/> in the active view, for now.</summary>
        public void InitIsolateElements(List<Element> elements) =>
            _docHolder.ActiveView?.IsolateElementsTemporary(elements.Select(e => e.Id).ToList());

        /// <summary>Ends the isolation: the active view shows every element again.</summary>
        public void UnhideHiddenElements() => _docHolder.ActiveView?.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
    }
}
