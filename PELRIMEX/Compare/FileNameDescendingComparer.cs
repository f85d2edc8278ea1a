/*
 * Orders path strings descending by their name part, by swapping the arguments to Str.Compare.
 */
using System;
using System.Collections.Generic;
using PELRIMEX.IO;

namespace PELRIMEX.Compare
{
    public sealed class FileNameDescendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y) { return Str.Compare(Paths.GetName(y), Paths.GetName(x)); }
    }
}
