using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Change to a collection without order: the values added and the values removed.
	/// </summary>
	public class UnorderedCollectionDiff : CollectionDiff
	{
		public Object[] deletedValues;

		public UnorderedCollectionDiff(com.valvirel.core.metadata.FieldMetaData fmd) : base(fmd)
		{
		}

		public override bool isEmpty()
		{
			return status != STATUS_RECREATED && (insertedValues == null || insertedValues.Length == 0)
				&& (deletedValues == null || deletedValues.Length == 0);
		}
	}
}
