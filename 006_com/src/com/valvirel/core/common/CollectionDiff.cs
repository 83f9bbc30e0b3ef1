using System;

namespace com.valvirel.core.common
{
	/// <summary>
	/// The change to a collection field that is sent to the store: the values added since the
	/// collection was read, or, with status STATUS_RECREATED, the whole current contents that
	/// replace what is stored. Values of persistent elements are OIDs.
	/// </summary>
	public abstract class CollectionDiff
	{
		/// <summary>The stored contents are replaced by insertedValues.</summary>
		public const int STATUS_RECREATED = 1;

		public int status;

		public Object[] insertedValues;

		/// <summary>The field meta data the diff belongs to.</summary>
		public com.valvirel.core.metadata.FieldMetaData fmd;

		protected CollectionDiff(com.valvirel.core.metadata.FieldMetaData fmd)
		{
			this.fmd = fmd;
		}

		/// <summary>True if storing this diff changes nothing.</summary>
		public abstract bool isEmpty();
	}
}
