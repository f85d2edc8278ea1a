/*
 * Sequential-layout struct for native volume-change notifications: event context, mute flag
 * marshalled as a 4-byte BOOL, master volume, channel count and one channel volume.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace PELRIMEX.Audio.Interfaces
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct AUDIO_VOLUME_NOTIFICATION_DATA
	{
		public Guid guidEventContext;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bMuted;
		public float fMasterVolume;
		public uint nChannels;
		public float ChannelVolume;
	}
}
