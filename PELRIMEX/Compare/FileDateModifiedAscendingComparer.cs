using System;
using System.Collections.Generic;
using System.IO;

namespace PELRIMEX.Compare
{
    /// <summary>
    /// Orders paths by the last write time of their files, oldest first; equal times fall
    /// through to the path.
    /// </summary>
    public sealed class FileDateModifiedAscendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y)
        {
            DateTime dateX = File.GetLastWriteTime(x);
            DateTime dateY = File.GetLastWriteTime(y);
            if (dateX > dateY) return 1;
            if (dateY > dateX) return -1;

            return Str.Compare(x, y);
        }
    }

    /// <summary>
    /// Newest first; ties use the reversed path order.
    /// </summary>
    public sealed class FileDateModifiedDescendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y) { return new FileDateModifiedAscendingComparer().Compare(y, x); }
    }

    /// <summary>
    /// As FileDateModifiedAscendingComparer, on UTC times, so the hour repeated when clocks go
    /// back keeps its real order.
    /// </summary>
    public sealed class FileDateModifiedUtcAscendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y)
        {
            DateTime dateX = File.GetLastWriteTimeUtc(x);
            DateTime dateY = File.GetLastWriteTimeUtc(y);
            if (dateX > dateY) return 1;
            if (dateY > dateX) return -1;

            return Str.Compare(x, y);
        }
    }

    public sealed class FileDateModifiedUtcDescendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y) { return new FileDateModifiedUtcAscendingComparer().Compare(y, x); }
    }
}
