/*
 * Orders DataGridView rows by the text in one column, chosen when the comparer is constructed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PELRIMEX.Compare
{
    public sealed class GridRowStringAscendingComparer : IComparer
    {
        private readonly Int32 ColumnIndex;
        public GridRowStringAscendingComparer(Int32 columnIndex) { ColumnIndex = columnIndex; }
        /// <summary>
        /// A cell with a null Value becomes a null string through ?., so where such rows land
        /// depends on Str.Compare. Arguments that are not rows throw InvalidCastException.
        /// </summary>
        public Int32 Compare(Object x, Object y) { return Str.Compare(((DataGridViewRow)x).Cells[ColumnIndex].Value?.ToString(), ((DataGridViewRow)y).Cells[ColumnIndex].Value?.ToString()); }
    }
}
