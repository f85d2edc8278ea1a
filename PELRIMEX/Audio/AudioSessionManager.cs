/*
 * Wraps a COM IAudioSessionManager2 and takes a collection of its audio sessions when it is
 * constructed.
 */
using System.Runtime.InteropServices;
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
    public class AudioSessionManager
    {
        private IAudioSessionManager2 _AudioSessionManager;
        private SessionCollection _Sessions;

        internal AudioSessionManager(IAudioSessionManager2 realAudioSessionManager)
        {
            _AudioSessionManager = realAudioSessionManager;

            IAudioSessionEnumerator asEnumerator;
            // The enumerator is fetched only here, so Sessions holds what the enumerator gave at
            // construction. A failing HRESULT throws, and no manager is created.
            Marshal.ThrowExceptionForHR(_AudioSessionManager.GetSessionEnumerator(out asEnumerator));

            _Sessions = new SessionCollection(asEnumerator);
        }

        public SessionCollection Sessions
        {
            get
            {
                return _Sessions;
            }
        }
    }
}
