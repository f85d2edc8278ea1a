/*
 * Wraps a native device collection as a count and an indexer. Each COM call's failing HRESULT is
 * rethrown as an exception, and each indexed read builds a new MMDevice wrapper around the
 * returned device.
 */
using System.Runtime.InteropServices;
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
	public class MMDeviceCollection
	{
		private IMMDeviceCollection _MMDeviceCollection;

		internal MMDeviceCollection(IMMDeviceCollection parent)
		{
			_MMDeviceCollection = parent;
		}

		public int Count
		{
			get
			{
				uint count;
				Marshal.ThrowExceptionForHR(_MMDeviceCollection.GetCount(out count));
				return (int) count;
			}
		}

		public MMDevice this[int index]
		{
			get
			{
				IMMDevice device;
				Marshal.ThrowExceptionForHR(_MMDeviceCollection.Item((uint) index, out device));
				return new MMDevice(device);
			}
		}
	}
}
