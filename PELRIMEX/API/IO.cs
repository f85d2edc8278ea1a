using System.Runtime.InteropServices;
using System.Text;

namespace PELRIMEX.API
{
    public static class IO
    {
        [DllImport("kernel32", EntryPoint = "MoveFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool MoveFileW(string from, string to);

        [DllImport("kernel32", EntryPoint = "GetVolumeInformationW", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool GetVolumeInformation(string root, StringBuilder volName, int volNameSize, out uint serial,
            out uint maxComponentLength, out uint flags, StringBuilder fsName, int fsNameSize);

        /// <summary>Renames or moves a file; false on failure.</summary>
        public static bool MoveFile(string from, string to) => MoveFileW(from, to);
    }
}
