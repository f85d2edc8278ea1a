/*
 * Orders PictureInfo items by Type, then by Name, ascending or descending.
 */
using System;
using System.Collections.Generic;

namespace PELRIMEX.Compare
{
    public sealed class PictureTypeAscendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y)
        {
            // Type is compared with String.Compare using Str.Case as the comparison setting. Only
            // an exact tie under that setting falls through to Name.
            Int32 compare = String.Compare(x.Type, y.Type, Str.Case);
            if (compare != 0) return compare;

            return Str.Compare(x.Name, y.Name);
        }
    }

    public sealed class PictureTypeDescendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y)
        {
            // The descending form swaps x and y in both comparisons, so the type order and the
            // name tie-break are both reversed.
            Int32 compare = String.Compare(y.Type, x.Type, Str.Case);
            if (compare != 0) return compare;

            return Str.Compare(y.Name, x.Name);
        }
    }
}
