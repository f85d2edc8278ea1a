/*
 * Orders PictureInfo items by Date, ascending or descending, and falls back to Name when dates are
 * equal, so items with the same date still get a defined order.
 */
using System;
using System.Collections.Generic;

namespace PELRIMEX.Compare
{
    public sealed class PictureDateAscendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y)
        {
            // Fixed 1 and -1 results avoid subtracting dates. Only an exact tie reaches the Name
            // comparison.
            if (x.Date > y.Date) return 1;
            if (y.Date > x.Date) return -1;

            return Str.Compare(x.Name, y.Name);
        }
    }

    public sealed class PictureDateDescendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y)
        {
            if (x.Date > y.Date) return -1;
            if (y.Date > x.Date) return 1;

            // The descending variant reverses both the date test and the name tie-break. For
            // example, two pictures with equal dates named a and b sort b before a.
            return Str.Compare(y.Name, x.Name);
        }
    }

    public sealed class PictureDateTakenDescendingComparer : IComparer<PictureInfo>
    {
        public Int32 Compare(PictureInfo x, PictureInfo y)
        {
            if (x.Date > y.Date) return -1;
            if (x.Date < y.Date) return 1;

            return Str.Compare(y.Name, x.Name);
        }
    }
}
