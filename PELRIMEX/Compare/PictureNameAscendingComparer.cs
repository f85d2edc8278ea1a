/*
 * Orders PictureInfo items by Name through Str.Compare. The descending form swaps the arguments,
 * so its order is the exact reverse.
 */
using System;
using System.Collections.Generic;

namespace PELRIMEX.Compare
{
    public sealed class PictureNameAscendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y) { return Str.Compare(x.Name, y.Name); }
    }

    public sealed class PictureNameDescendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y) { return Str.Compare(y.Name, x.Name); }
    }
}
