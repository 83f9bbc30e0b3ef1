using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// The stored entries of a map field as read from the store: keys[i] maps to values[i].
	/// Persistent keys and values are OIDs.
	/// </summary>
	public class MapEntries
	{
		public Object[] keys;

		public Object[] values;

		public MapEntries()
		{
		}

		public MapEntries(Object[] keys, Object[] values)
		{
			this.keys = keys;
			this.values = values;
		}
	}
}
