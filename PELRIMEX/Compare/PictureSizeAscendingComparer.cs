/*
 * Orders PictureInfo items by Size, ascending or descending, with Name as the tie-break.
 */
using System;
using System.Collections.Generic;

namespace PELRIMEX.Compare
{
    public sealed class PictureSizeAscendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y)
        {
            // Fixed 1 and -1 results avoid subtracting sizes. For example, sizes 100 and 200 give
            // 1 then -1 in this order, and equal sizes fall through to Name.
            if (x.Size > y.Size) return 1;
            if (y.Size > x.Size) return -1;

            return Str.Compare(x.Name, y.Name);
        }
    }

    public sealed class PictureSizeDescendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y)
        {
            if (x.Size > y.Size) return -1;
            if (y.Size > x.Size) return 1;

            return Str.Compare(y.Name, x.Name);
        }
    }
}
