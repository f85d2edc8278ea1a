/*
 * Sorts directory path strings in ascending order, leaving all comparison rules to
 * Paths.CompareDirs.
 */
using System;
using System.Collections.Generic;
using PELRIMEX.IO;

namespace PELRIMEX.Compare
{
    public sealed class DirPathAscendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y) { return Paths.CompareDirs(x, y); }
    }
}
