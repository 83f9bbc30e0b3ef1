using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Change to a list: the values inserted at insertedIndexes and the positions removed
	/// (deletedIndexes, as positions in the stored list). With STATUS_RECREATED insertedValues is
	/// the whole list in order.
	/// </summary>
	public class OrderedCollectionDiff : CollectionDiff
	{
		public int[] insertedIndexes;

		public int[] deletedIndexes;

		public OrderedCollectionDiff(com.valvirel.core.metadata.FieldMetaData fmd) : base(fmd)
		{
		}

		public override bool isEmpty()
		{
			return status != STATUS_RECREATED && (insertedValues == null || insertedValues.Length == 0)
				&& (deletedIndexes == null || deletedIndexes.Length == 0);
		}
	}
}
