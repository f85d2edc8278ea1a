/*
 * Holds a managed copy of one endpoint volume change notification, built by
 * AudioEndpointVolumeCallback from the native struct. Its values are set once in the constructor
 * and exposed through read-only properties.
 */
using System;

namespace PELRIMEX.Audio
{
    // http://msdn.microsoft.com/en-us/library/dd370926%28VS.85%29.aspx
    public class AudioVolumeNotificationData
    {
        private Int32 _Channels;
        private Single[] _ChannelVolume;
        private Guid _EventContext;
        private Single _MasterVolume;
        private Boolean _Muted;

        public AudioVolumeNotificationData(Guid eventContext, Boolean muted, Single masterVolume, Single[] channelVolume)
        {
            this._EventContext = eventContext;
            this._Muted = muted;
            this._MasterVolume = masterVolume;
            // Channels is taken from the array length, so it always matches ChannelVolume. A null
            // array throws NullReferenceException here.
            this._Channels = channelVolume.Length;
            this._ChannelVolume = channelVolume;
        }

        public Int32 Channels
        {
            get
            {
                return _Channels;
            }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so a caller that changes its elements
        /// changes what every later reader sees.
        /// </summary>
        public Single[] ChannelVolume
        {
            get
            {
                return _ChannelVolume;
            }
        }

        public Guid EventContext
        {
            get
            {
                return _EventContext;
            }
        }

        public Single MasterVolume
        {
            get
            {
                return _MasterVolume;
            }
        }

        public Boolean Muted
        {
            get
            {
                return _Muted;
            }
        }
    }
}
