/*
 * Holds one list view row's state: a copy of its ListViewItem, its current and default positions,
 * and a checked flag, all set by the constructor and kept in public fields.
 */
using System.Windows.Forms;

namespace FenteTia.Revit.Extentions.Common.Controls
{
    public class ListViewFieldsOrderListClass
    {
        public ListViewItem clone;
        public int currentIndex;
        public int defaultIndex;
        public bool check;

        public ListViewFieldsOrderListClass(ListViewItem clone, int currentIndex, int defaultIndex, bool check)
        {
            this.clone = clone;
            this.currentIndex = currentIndex;
            this.defaultIndex = defaultIndex;
            this.check = check;
        }
    }
}
