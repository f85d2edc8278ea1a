using System;
using System.Runtime.InteropServices;

namespace PELRIMEX.Audio.Interfaces
{
    /// <summary>
    /// The native PROPERTYKEY: a format ID and a property ID within it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PropertyKey
    {
        public Guid fmtid;
        public uint pid;
    }
}
