using System;
using System.Collections.Generic;
using System.IO;

namespace PELRIMEX.Compare
{
    public sealed class FileInfoNameAscendingComparer : IComparer<FileInfo>
    {
        public Int32 Compare(FileInfo x, FileInfo y) { return Str.Compare(x.Name, y.Name); }
    }

    /// <summary>
    /// Swapped arguments reverse the order that FileInfoNameAscendingComparer gives.
    /// </summary>
    public sealed class FileInfoNameDescendingComparer : IComparer<FileInfo>
    {
        public Int32 Compare(FileInfo x, FileInfo y) { return Str.Compare(y.Name, x.Name); }
    }
}
