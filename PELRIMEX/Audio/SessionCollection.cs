/*
 * Wraps a native audio session enumerator as a count and an indexer. Each indexed read calls
 * GetSession and wraps the returned control in a new AudioSessionControl. A failing HRESULT is
 * thrown as an exception.
 */
using System.Runtime.InteropServices;
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
	public class SessionCollection
	{
		private IAudioSessionEnumerator _AudioSessionEnumerator;

		internal SessionCollection(IAudioSessionEnumerator realEnumerator)
		{
			_AudioSessionEnumerator = realEnumerator;
		}

		public int Count
		{
			get
			{
				int result;
				Marshal.ThrowExceptionForHR(_AudioSessionEnumerator.GetCount(out result));
				return result;
			}
		}


		/// <summary>
		/// No range check is done here, so an out-of-range index is left to the native call.
		/// </summary>
		public AudioSessionControl this[int index]
		{
			get
			{
				IAudioSessionControl2 realSessionControl;
				Marshal.ThrowExceptionForHR(_AudioSessionEnumerator.GetSession(index, out realSessionControl));
				return new AudioSessionControl(realSessionControl);
			}
		}
	}
}
