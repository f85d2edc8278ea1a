/*
 * Wraps a native simple-volume interface as two read/write properties, master volume and mute, and
 * rethrows failed HRESULTs as exceptions.
 */
using System;
using System.Runtime.InteropServices;
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
	public class SimpleAudioVolume
	{
		private ISimpleAudioVolume _SimpleAudioVolume;

		internal SimpleAudioVolume(ISimpleAudioVolume realSimpleVolume)
		{
			_SimpleAudioVolume = realSimpleVolume;
		}

		/// <summary>
		/// The value is passed through as given, with no clamping here.
		/// </summary>
		public float MasterVolume
		{
			get
			{
				float result;
				Marshal.ThrowExceptionForHR(_SimpleAudioVolume.GetMasterVolume(out result));
				return result;
			}

			set
			{
				// Each setter passes a freshly made default Guid by ref as the event context of
				// the change.
				Guid g = new Guid();
				Marshal.ThrowExceptionForHR(_SimpleAudioVolume.SetMasterVolume(value, ref g));
			}
		}

		public bool Mute
		{
			get
			{
				bool result;
				Marshal.ThrowExceptionForHR(_SimpleAudioVolume.GetMute(out result));
				return result;
			}

			set
			{
				Guid g = new Guid();
				Marshal.ThrowExceptionForHR(_SimpleAudioVolume.SetMute(value, ref g));
			}
		}
	}
}
