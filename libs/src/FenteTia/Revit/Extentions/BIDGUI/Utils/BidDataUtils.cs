using System.Windows.Forms;
using FenteTia.ElementExtentions;

namespace FenteTia.Revit.Extentions.BIDGUI.Utils
{
    public static class BidDataUtils
    {
        /// <summary>The element data a grid row shows: the row's tag, or that of its bound data item; null when it has none.</summary>
        public static ElementInfoCS GetElementInfoFromDataGridRow(DataGridViewRow row) =>
            row?.Tag as ElementInfoCS ?? row?.DataBoundItem as ElementInfoCS;
    }
}
