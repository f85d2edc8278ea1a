using System;
using System.Runtime.InteropServices;

namespace PELRIMEX.Audio.Interfaces
{
    /// <summary>
    /// Implemented by AudioEndpointVolumeCallback; the audio engine calls it.
    /// </summary>
    [ComImport, Guid("657804FA-D6AD-4496-8A60-352752AF4F89"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAudioEndpointVolumeCallback
    {
        [PreserveSig]
        int OnNotify(IntPtr NotifyData);
    }
}
