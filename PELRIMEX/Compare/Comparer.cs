/*
 * Acts as a single access point for the program's sort comparers, both ascending and descending,
 * over strings, file paths and names, file dates, encodings and grid rows. Each property getter
 * builds a new comparer on every read, so callers never share an instance. GridRowStrAsc is a
 * method rather than a property because its comparer needs a column index.
 */
namespace PELRIMEX.Compare
{
    public static class Comparer
    {
        public static StringAscendingComparer StrAsc { get { return new StringAscendingComparer(); } }
        public static StringDescendingComparer StrDesc { get { return new StringDescendingComparer(); } }

        public static FileDateModifiedAscendingComparer FileDateModifiedAsc { get { return new FileDateModifiedAscendingComparer(); } }
        public static FileDateModifiedDescendingComparer FileDateModifiedDesc { get { return new FileDateModifiedDescendingComparer(); } }

        public static FileDateModifiedUtcAscendingComparer FileDateModifiedUtcAsc { get { return new FileDateModifiedUtcAscendingComparer(); } }
        public static FileDateModifiedUtcDescendingComparer FileDateModifiedUtcDesc { get { return new FileDateModifiedUtcDescendingComparer(); } }

        public static FileNameAscendingComparer FileNameAsc { get { return new FileNameAscendingComparer(); } }
        public static FileNameDescendingComparer FileNameDesc { get { return new FileNameDescendingComparer(); } }

        public static FileInfoNameAscendingComparer FileInfoNameAsc { get { return new FileInfoNameAscendingComparer(); } }
        public static FileInfoNameDescendingComparer FileInfoNameDesc { get { return new FileInfoNameDescendingComparer(); } }

        public static FileInfoPathAscendingComparer FileInfoPathAsc { get { return new FileInfoPathAscendingComparer(); } }

        public static FilePathAscendingComparer FilePathAsc { get { return new FilePathAscendingComparer(); } }

        public static DirPathAscendingComparer DirPathAsc { get { return new DirPathAscendingComparer(); } }

        public static EncodingAscendingComparer EncodingAsc { get { return new EncodingAscendingComparer(); } }

        /// <summary>
        /// The column index is stored as given and used only when rows are compared, so an invalid
        /// index fails during sorting, not here.
        /// </summary>
        public static GridRowStringAscendingComparer GridRowStrAsc(int columnIndex) { return new GridRowStringAscendingComparer(columnIndex); }
    }
}
