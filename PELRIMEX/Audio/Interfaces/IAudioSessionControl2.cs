using System.Runtime.InteropServices;

namespace PELRIMEX.Audio.Interfaces
{
    /// <summary>
    /// Held only as a handle by AudioSessionControl; none of its methods is called, so no slot is
    /// declared.
    /// </summary>
    [ComImport, Guid("BFB7FF88-7239-4FC9-8FA2-07C950BE9C6D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAudioSessionControl2
    {
    }
}
