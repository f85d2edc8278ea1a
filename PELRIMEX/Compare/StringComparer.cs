/*
 * Ascending and descending string comparers built on Str.Compare. The descending one swaps x and
 * y, so ties and nulls follow the same rules in reverse order.
 */
using System;
using System.Collections.Generic;

namespace PELRIMEX.Compare
{
    public sealed class StringAscendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y) { return Str.Compare(x, y); }
    }

    public sealed class StringDescendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y) { return Str.Compare(y, x); }
    }
}
