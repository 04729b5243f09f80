using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

namespace FenteTia.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    public class ListViewItemSorterForDefaultIndexes : IComparer<ListViewFieldsOrderListClass>
    {
        /// <summary>
        /// Sorts rows by ascending defaultIndex to restore default order. Equal indexes compare as
        /// equal, and a null row throws.
        /// </summary>
        public int Compare(ListViewFieldsOrderListClass row1, ListViewFieldsOrderListClass row2)
        {
            return row1.defaultIndex.CompareTo(row2.defaultIndex);
        }
    }
}
