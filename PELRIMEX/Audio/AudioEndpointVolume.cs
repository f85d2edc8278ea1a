using System;

namespace PELRIMEX.Audio
{
    public class AudioEndpointVolume
    {
        /// <summary>
        /// Raised with each volume or mute change that AudioEndpointVolumeCallback receives.
        /// </summary>
        public event Action<AudioVolumeNotificationData> VolumeNotification;

        internal void FireNotification(AudioVolumeNotificationData data)
        {
            VolumeNotification?.Invoke(data);
        }
    }
}
