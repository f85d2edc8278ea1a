/*
 * Sequential struct pairing a length with a pointer to native data.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace PELRIMEX.Audio.Interfaces
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct Blob
	{
		public Int32 Length;
		public IntPtr Data;
	}
}
