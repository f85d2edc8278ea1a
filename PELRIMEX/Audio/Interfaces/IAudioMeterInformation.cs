using System;
using System.Runtime.InteropServices;

namespace PELRIMEX.Audio.Interfaces
{
    [ComImport, Guid("C02216F6-8C67-4B5B-9D00-D008E73E0064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAudioMeterInformation
    {
        [PreserveSig]
        int GetPeakValue(out float peak);

        [PreserveSig]
        int GetMeteringChannelCount(out int channelCount);

        /// <summary>
        /// peakValues points to a buffer of channelCount floats that the call fills.
        /// </summary>
        [PreserveSig]
        int GetChannelsPeakValues(int channelCount, IntPtr peakValues);
    }
}
