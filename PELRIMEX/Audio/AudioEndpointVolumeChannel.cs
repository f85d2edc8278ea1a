/*
 * Wraps per-channel volume control of an audio endpoint. AudioEndpointVolumeChannels asks the COM
 * IAudioEndpointVolume for its channel count once, at construction, and builds one
 * AudioEndpointVolumeChannel per index. Each channel object then reads and writes its own level
 * through that same shared interface. Marshal.ThrowExceptionForHR turns any failing HRESULT into
 * an exception.
 */
using System;
using System.Runtime.InteropServices;
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
    public class AudioEndpointVolumeChannel
    {
        private IAudioEndpointVolume _AudioEndpointVolume;
        private UInt32 _Channel;

        internal AudioEndpointVolumeChannel(IAudioEndpointVolume parent, Int32 channel)
        {
            _Channel = (UInt32)channel;
            _AudioEndpointVolume = parent;
        }

        /// <summary>
        /// Core Audio expresses this level in decibels, while VolumeLevelScalar uses the normalized
        /// 0.0 to 1.0 range.
        /// </summary>
        public Single VolumeLevel
        {
            get
            {
                Single ret;
                Marshal.ThrowExceptionForHR(_AudioEndpointVolume.GetChannelVolumeLevel(_Channel, out ret));
                return ret;
            }
            set
            {
                // Guid.Empty is passed as the event context, so notifications raised by this
                // change carry an empty EventContext.
                Marshal.ThrowExceptionForHR(_AudioEndpointVolume.SetChannelVolumeLevel(_Channel, value, Guid.Empty));
            }
        }

        public Single VolumeLevelScalar
        {
            get
            {
                Single ret;
                Marshal.ThrowExceptionForHR(_AudioEndpointVolume.GetChannelVolumeLevelScalar(_Channel, out ret));
                return ret;
            }
            set
            {
                Marshal.ThrowExceptionForHR(_AudioEndpointVolume.SetChannelVolumeLevelScalar(_Channel, value, Guid.Empty));
            }
        }
    }

    public class AudioEndpointVolumeChannels
    {
        private IAudioEndpointVolume _AudioEndPointVolume;
        private AudioEndpointVolumeChannel[] _Channels;

        internal AudioEndpointVolumeChannels(IAudioEndpointVolume parent)
        {
            _AudioEndPointVolume = parent;
            // Count asks the device again on every read, but the array is sized from this single
            // reading. If the live count later changes, the indexer still serves only the channels
            // captured here.
            Int32 count = Count;
            _Channels = new AudioEndpointVolumeChannel[count];
            for (Int32 n = 0; n < count; n++)
            {
                _Channels[n] = new AudioEndpointVolumeChannel(_AudioEndPointVolume, n);
            }
        }

        public Int32 Count
        {
            get
            {
                Int32 ret;
                Marshal.ThrowExceptionForHR(_AudioEndPointVolume.GetChannelCount(out ret));
                return ret;
            }
        }

        public AudioEndpointVolumeChannel this[Int32 index]
        {
            get
            {
                // The index is not checked here, so a value outside 0 to Count-1 throws
                // IndexOutOfRangeException from the array.
                return _Channels[index];
            }
        }
    }
}
