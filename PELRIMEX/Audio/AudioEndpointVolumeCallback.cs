/*
 * Receives endpoint volume change notifications from Windows Core Audio as a COM callback and
 * passes them to the AudioEndpointVolume that owns it. OnNotify copies the fixed part of the
 * native notification struct. It then reads the variable-length per-channel volume array that
 * follows in native memory, and hands a managed AudioVolumeNotificationData to the parent's
 * FireNotification.
 */
using System;
using System.Runtime.InteropServices;
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
    // http://msdn.microsoft.com/en-us/library/dd316539%28VS.85%29.aspx
    internal class AudioEndpointVolumeCallback : IAudioEndpointVolumeCallback
    {
        private readonly AudioEndpointVolume _Parent;

        internal AudioEndpointVolumeCallback(AudioEndpointVolume parent)
        {
            _Parent = parent;
        }

        #region IAudioEndpointVolumeCallback Members

        /// <summary>
        /// PreserveSig makes the returned Int32 the raw HRESULT, so returning 0 (S_OK) tells Core
        /// Audio the notification was handled.
        /// </summary>
        [PreserveSig]
        public Int32 OnNotify(IntPtr NotifyData)
        {
            AUDIO_VOLUME_NOTIFICATION_DATA notificationData = (AUDIO_VOLUME_NOTIFICATION_DATA)Marshal.PtrToStructure(NotifyData, typeof(AUDIO_VOLUME_NOTIFICATION_DATA));

            // The size of AUDIO_VOLUME_NOTIFICATION_DATA is always 24, so we can't rely on Marshal.SizeOf. http://www.daniweb.com/forums/thread63482.html
            IntPtr dwChannelVolumeOffset = Marshal.OffsetOf(typeof(AUDIO_VOLUME_NOTIFICATION_DATA), "ChannelVolume");

            // The channel volumes start at the ChannelVolume field's offset and run for nChannels
            // floats, so the pointer is moved by hand. For example, with 2 channels it reads
            // floats at that offset and at offset + 4.
            IntPtr pChannelVolume = new IntPtr(NotifyData.ToInt64() + dwChannelVolumeOffset.ToInt64());
            float[] channelvolume = new float[notificationData.nChannels];
            for (int i = 0; i < notificationData.nChannels; i++)
            {
                channelvolume[i] = (float)Marshal.PtrToStructure(pChannelVolume, typeof(float));
                pChannelVolume = new IntPtr(pChannelVolume.ToInt64() + sizeof(float));
            }

            AudioVolumeNotificationData data = new AudioVolumeNotificationData(notificationData.guidEventContext, notificationData.bMuted, notificationData.fMasterVolume, channelvolume);
            _Parent.FireNotification(data);

            return 0;
        }

        #endregion
    }
}
