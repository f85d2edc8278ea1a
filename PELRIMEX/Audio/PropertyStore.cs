/*
 * Wraps a native property store whose entries are read by position through GetAt. GUID lookups
 * scan every position and compare only the key's format id. Every native call's failing HRESULT is
 * rethrown as an exception.
 */
using System;
using System.Runtime.InteropServices;
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
	public class PropertyStore 
	{
		private IPropertyStore _Store;

		internal PropertyStore(IPropertyStore store)
		{
			_Store = store;
		}

		/// <summary>
		/// Checks for the existence of a property in this 
		/// property store.
		/// </summary>
		/// <param name="guid">The guid of the property to be checked for.</param>
		/// <returns>True if the property exists.</returns>
		public bool Contains(Guid guid)
		{
			// Count is re-read from the store on each loop pass, and only fmtid is compared, so
			// keys that differ only in property id all match.
			for (int i = 0; i < Count; i++)
			{
				if (Get(i).fmtid == guid)
					return true;
			}
			return false;
		}

		public PropertyKey Get(int index)
		{
			PropertyKey result;
			Marshal.ThrowExceptionForHR(_Store.GetAt(index, out result));
			return result;
		}

		/// <summary>
		/// Two native calls per read: the key at index is fetched first, then the value is
		/// requested under that key.
		/// </summary>
		public PropVariant GetValue(int index)
		{
			PropVariant result;
			PropertyKey key = Get(index);
			Marshal.ThrowExceptionForHR(_Store.GetValue(ref key, out result));
			return result;
		}

		public int Count
		{
			get
			{
				int result;
				Marshal.ThrowExceptionForHR(_Store.GetCount(out result));
				return result;
			}
		}

		/// <summary>
		/// Returns the first entry whose format id equals guid, or null if none does; unlike
		/// Contains, it also fetches the value.
		/// </summary>
		public PropertyStoreProperty this[Guid guid]
		{
			get
			{
				for (int i = 0; i < Count; i++)
				{
					PropertyKey key = Get(i);
					if (key.fmtid == guid)
					{
						PropVariant result;
						Marshal.ThrowExceptionForHR(_Store.GetValue(ref key, out result));
						return new PropertyStoreProperty(key, result);
					}
				}
				return null;
			}
		}

		public PropertyStoreProperty this[int index]
		{
			get
			{
				PropVariant result;
				PropertyKey key = Get(index);
				Marshal.ThrowExceptionForHR(_Store.GetValue(ref key, out result));
				return new PropertyStoreProperty(key, result);
			}
		}

	}
}
