/*
 * Reads per-channel peak meter values from a COM IAudioMeterInformation.
 */
using System;
using System.Runtime.InteropServices;
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
    public class AudioMeterInformationChannels
    {
        private IAudioMeterInformation _AudioMeterInformation;

        internal AudioMeterInformationChannels(IAudioMeterInformation parent)
        {
            _AudioMeterInformation = parent;
        }

        public Int32 Count
        {
            get
            {
                Int32 ret;
                Marshal.ThrowExceptionForHR(_AudioMeterInformation.GetMeteringChannelCount(out ret));
                return ret;
            }
        }

        public Single this[Int32 index]
        {
            get
            {
                // Each read of the indexer queries the channel count and fetches the peaks of all
                // channels into a new array, then returns one of them. The array is pinned so the
                // native call can write straight into it. The handle is freed in finally even when
                // the call throws.
                Single[] peakValues = new Single[Count];
                GCHandle pinnedArray = GCHandle.Alloc(peakValues, GCHandleType.Pinned);
                try { Marshal.ThrowExceptionForHR(_AudioMeterInformation.GetChannelsPeakValues(peakValues.Length, pinnedArray.AddrOfPinnedObject())); }
                finally { pinnedArray.Free(); }

                // An out-of-range index throws only after the native call has already run.
                return peakValues[index];
            }
        }
    }
}
