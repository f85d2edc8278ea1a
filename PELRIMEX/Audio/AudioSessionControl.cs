using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
    /// <summary>
    /// One audio session, as SessionCollection hands it out.
    /// </summary>
    public class AudioSessionControl
    {
        private readonly IAudioSessionControl2 _AudioSessionControl;

        internal AudioSessionControl(IAudioSessionControl2 audioSessionControl)
        {
            _AudioSessionControl = audioSessionControl;
        }
    }
}
