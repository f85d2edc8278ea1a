/*
 * Orders path strings ascending by the name part that Paths.GetName extracts, compared with
 * Str.Compare.
 */
using System;
using System.Collections.Generic;
using PELRIMEX.IO;

namespace PELRIMEX.Compare
{
    public sealed class FileNameAscendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y) { return Str.Compare(Paths.GetName(x), Paths.GetName(y)); }
    }
}
