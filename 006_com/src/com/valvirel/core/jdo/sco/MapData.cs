using System;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// The entries of a map field: keys[i] maps to values[i] for i below entryCount.
	/// </summary>
	public class MapData
	{
		public Object[] keys;

		public Object[] values;

		public int entryCount;

		public MapData()
		{
		}
	}
}
