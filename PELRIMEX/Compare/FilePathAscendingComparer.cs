using System;
using System.Collections.Generic;
using System.IO;

namespace PELRIMEX.Compare
{
    /// <summary>
    /// Orders by the whole path text, where FileNameAscendingComparer looks at the name only.
    /// </summary>
    public sealed class FilePathAscendingComparer : IComparer<String>
    {
        public Int32 Compare(String x, String y) { return Str.Compare(x, y); }
    }

    public sealed class FileInfoPathAscendingComparer : IComparer<FileInfo>
    {
        public Int32 Compare(FileInfo x, FileInfo y) { return Str.Compare(x.FullName, y.FullName); }
    }
}
