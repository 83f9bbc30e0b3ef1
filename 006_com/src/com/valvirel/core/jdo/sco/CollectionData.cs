using System;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// The elements of a collection field: values[0..valueCount) (OIDs for persistent
	/// elements when read from the store).
	/// </summary>
	public class CollectionData
	{
		public Object[] values;

		public int valueCount;

		public CollectionData()
		{
		}
	}
}
