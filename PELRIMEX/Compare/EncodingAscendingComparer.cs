/*
 * Orders EncodingInfo entries by DisplayName using String.CompareTo, which is culture-sensitive.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PELRIMEX.Compare
{
    public sealed class EncodingAscendingComparer : IComparer<EncodingInfo>
    {
        public Int32 Compare(EncodingInfo x, EncodingInfo y) { return x.DisplayName.CompareTo(y.DisplayName); }
    }
}
