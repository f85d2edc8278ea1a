using System;

namespace PELRIMEX.Compare
{
    /// <summary>
    /// What the Picture* comparers sort by.
    /// </summary>
    public class PictureInfo
    {
        public String Name { get; set; }
        public DateTime Date { get; set; }
        public Int64 Size { get; set; }
        public String Type { get; set; }
    }
}
