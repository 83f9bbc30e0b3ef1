using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Change to a map: insertedKeys with their values in insertedValues (new or changed
	/// entries) and deletedKeys. With STATUS_RECREATED the inserted entries are the whole map.
	/// </summary>
	public class MapDiff : CollectionDiff
	{
		public Object[] insertedKeys;

		public Object[] deletedKeys;

		public MapDiff(com.valvirel.core.metadata.FieldMetaData fmd) : base(fmd)
		{
		}

		public override bool isEmpty()
		{
			return status != STATUS_RECREATED && (insertedKeys == null || insertedKeys.Length == 0)
				&& (deletedKeys == null || deletedKeys.Length == 0);
		}
	}
}
