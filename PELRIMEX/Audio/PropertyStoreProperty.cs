/*
 * Read-only pairing of a property key with its variant value, as handed out by PropertyStore;
 * Value returns the variant's Value on every read.
 */
using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
	public class PropertyStoreProperty
	{
		private PropertyKey _PropertyKey;
		private PropVariant _PropValue;

		internal PropertyStoreProperty(PropertyKey key, PropVariant value)
		{
			_PropertyKey = key;
			_PropValue = value;
		}

		public PropertyKey Key
		{
			get { return _PropertyKey; }
		}

		public object Value
		{
			get { return _PropValue.Value; }
		}
	}
}
