using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using Control = System.Windows.Forms.Control;

namespace FenteTia.Revit.Extentions.BIDGUI.Utils
{
    /// <summary>
    /// Rows of a grid control's table and grid: the element data each holds (column
    /// <see cref="BidDataHolder.ElementInfoColumnName"/>), the parameter values of its element, and values written
    /// back from the grid to the table.
    /// </summary>
    public static class BidDataUtils
    {
        /// <summary>The element data a grid row shows: the row's tag, its bound item, or that of its table row; null when it has none.</summary>
        public static ElementInfoCS GetElementInfoFromDataGridRow(this DataGridViewRow row, List<ParameterInfo> parameters = null, bool readParameters = false) =>
            row?.Tag as ElementInfoCS ?? row?.DataBoundItem as ElementInfoCS ?? GetElementInfoFromDataGridRow((row?.DataBoundItem as DataRowView)?.Row);

        /// <summary>The element data a table row holds: its element column, or the first of its fields that is one; null when none is.</summary>
        public static ElementInfoCS GetElementInfoFromDataGridRow(this DataRow row, List<ParameterInfo> parameters = null, bool readParameters = false)
        {
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return null;
            }

            return row.Table.Columns.Contains(BidDataHolder.ElementInfoColumnName)
                ? row[BidDataHolder.ElementInfoColumnName] as ElementInfoCS
                : row.ItemArray.OfType<ElementInfoCS>().FirstOrDefault();
        }

        public static List<ElementInfoCS> GetGridViewRowsElementInfos(this List<DataGridViewRow> rows) =>
            rows?.Select(r => GetElementInfoFromDataGridRow(r)).Where(i => i != null).ToList() ?? new List<ElementInfoCS>();

        /// <summary>The elements of the grid's selected rows.</summary>
        public static List<Element> GetSelectedElements(DataGridView dgv) =>
            GetGridViewRowsElementInfos(DgvUtils.GetSelectedRows(dgv)).Select(i => i.Element).Where(e => e != null).ToList();

        /// <summary>The elements of the grid's selected rows, each with the parameter of each selected cell's column it has.</summary>
        public static List<ElementAndParameterInfoList> GetSelectedElementsAndReadParameters(DataGridView dgv)
        {
            List<string> columns = dgv.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn.Name).Distinct().ToList();
            return DgvUtils.GetSelectedRows(dgv).Select(r => GetElementInfoFromDataGridRow(r)?.Element).Where(e => e != null)
                .Select(e => new ElementAndParameterInfoList(e, columns.Select(c => e.LookupParameter(c)).Where(p => p != null).Select(p => new ParameterInfo(p, true)).ToList()))
                .ToList();
        }

        /// <summary>Fills the row's empty columns of <paramref name="parameters"/> with the parameter values of the row's element.</summary>
        public static void AddMissingValues(List<ParameterInfo> parameters, DataRow row)
        {
            Element element = GetElementInfoFromDataGridRow(row)?.Element;
            if (element == null || parameters == null)
            {
                return;
            }

            foreach (ParameterInfo pi in parameters.Where(p => row.Table.Columns.Contains(p.Name) && (row[p.Name] == DBNull.Value || Convert.ToString(row[p.Name]).Length == 0)))
            {
                Parameter parameter = ParameterInfo.GetParameter(element, pi) ?? element.Document?.GetElement(element.GetTypeId())?.LookupParameter(pi.Name);
                if (parameter != null)
                {
                    row[pi.Name] = (parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString()) ?? string.Empty;
                }
            }
        }

        /// <summary>Writes <paramref name="value"/> to the table row the grid row copies (through <paramref name="newOldRows"/>, else the same element's row).</summary>
        public static void UpdateValueInDataTableAndTreeRowsCollection(DataTable dt, DataGridViewRow dgvRow, string columnName, object value, ref Dictionary<DataRow, DataRow> newOldRows)
        {
            DataRow visible = (dgvRow?.DataBoundItem as DataRowView)?.Row;
            DataRow source = null;
            if (visible != null && newOldRows != null)
            {
                newOldRows.TryGetValue(visible, out source);
            }

            if (source == null && dt != null)
            {
                ElementInfoCS info = GetElementInfoFromDataGridRow(dgvRow);
                source = info == null ? null : dt.Rows.Cast<DataRow>().FirstOrDefault(r => GetElementInfoFromDataGridRow(r) == info);
            }

            if (source != null && source.Table.Columns.Contains(columnName))
            {
                source[columnName] = value ?? DBNull.Value;
            }
        }

        /// <summary>Writes <paramref name="value"/> to the column of the table rows whose "COPseudoUID" is <paramref name="rowGuid"/>.</summary>
        public static void UpdateValueInMainTableByRowGuid(DataTable dt, string columnName, object value, string rowGuid)
        {
            if (dt == null || !dt.Columns.Contains(columnName) || !dt.Columns.Contains("COPseudoUID"))
            {
                return;
            }

            foreach (DataRow row in dt.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && Convert.ToString(r["COPseudoUID"]) == rowGuid))
            {
                row[columnName] = value ?? DBNull.Value;
            }
        }

        public static List<DataRow> FindRowsByColumnsAndValue(this DataTable dt, string columnName, object value) =>
            dt == null || !dt.Columns.Contains(columnName) ? new List<DataRow>()
                : dt.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && Equals(Convert.ToString(r[columnName]), Convert.ToString(value))).ToList();

        public static List<DataGridViewRow> FindRowsByColumnsAndValue(this DataGridView dgv, string columnName, object value) =>
            dgv == null || !dgv.Columns.Contains(columnName) ? new List<DataGridViewRow>()
                : dgv.Rows.Cast<DataGridViewRow>().Where(r => Equals(Convert.ToString(r.Cells[columnName].Value), Convert.ToString(value))).ToList();
    }

    /// <summary>An element with parameters read from it.</summary>
    public class ElementAndParameterInfoList
    {
        public ElementAndParameterInfoList(Element element, List<ParameterInfo> parameterInfoList)
        {
            Element = element;
            ParameterInfoList = parameterInfoList;
        }

        public Element Element { get; set; }

        public List<ParameterInfo> ParameterInfoList { get; set; }

        public ParameterInfo GetParameterFromList(string name, StorageType storageType) =>
            ParameterInfoList?.FirstOrDefault(p => p.Name == name && (storageType == StorageType.None || p.StorageType == storageType));
    }

    /// <summary>Selections and combo-box cells of a grid.</summary>
    public static class DgvUtils
    {
        /// <summary>The rows with a selected cell (or selected themselves), in grid order.</summary>
        public static List<DataGridViewRow> GetSelectedRows(this DataGridView dgv) =>
            dgv.Rows.Cast<DataGridViewRow>().Where(r => r.Selected || r.Cells.Cast<DataGridViewCell>().Any(c => c.Selected)).ToList();

        public static List<DataGridViewColumn> GetSelectedColumns(this DataGridView dgv) =>
            dgv.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().OrderBy(c => c.Index).ToList();

        /// <summary>Commits a combo-box choice at once.</summary>
        public static void DataGridViewComboBox_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            var dgv = (DataGridView)sender;
            if (dgv.IsCurrentCellDirty)
            {
                dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>Opens a combo box on the first click.</summary>
        public static void DataGridViewComboBox_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = (DataGridView)sender;
            dgv.BeginEdit(true);
            (dgv.EditingControl as ComboBox)?.Invoke(new Action(() => ((ComboBox)dgv.EditingControl).DroppedDown = true));
        }
    }

    public static class GuiControlUtils
    {
        /// <summary>The control of that name among <paramref name="parent"/>'s controls at any depth; null when none.</summary>
        public static Control GetControlByName(Control parent, string name) => parent?.Controls.Find(name, true).FirstOrDefault();

        /// <summary>The width, in pixels, of the widest of <paramref name="texts"/> in <paramref name="font"/>, with room for a drop-down arrow.</summary>
        public static int GetBiggestWidthFromList(List<string> texts, Graphics graphics, Font font) =>
            (texts ?? new List<string>()).Select(t => (int)Math.Ceiling(graphics.MeasureString(t ?? string.Empty, font).Width)).DefaultIfEmpty(0).Max() + SystemInformation.VerticalScrollBarWidth;
    }
}
