using System.Windows.Forms;
using FenteTia.ElementExtentions;

namespace FenteTia.Revit.Extentions.BIDGUI.Utils
{
    public static class BidDataUtils
    {
        /// <summary>The element data a grid row shows: the row's tag, or that of its bound data item; null when it has none.</summary>
        public static ElementInfoCS GetElementInfoFromDataGridRow(DataGridViewRow row) =>
            row?.Tag as ElementInfoCS ?? row?.DataBoundItem as ElementInfoCS;

        /// <summary>The element data a table row holds: the first of its fields that is one; null when none is.</summary>
        public static ElementInfoCS GetElementInfoFromDataGridRow(System.Data.DataRow row) =>
            row?.ItemArray.OfType<ElementInfoCS>().FirstOrDefault();
    }
}
