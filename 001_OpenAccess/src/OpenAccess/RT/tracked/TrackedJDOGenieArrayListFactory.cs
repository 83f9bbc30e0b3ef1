namespace OpenAccess.RT.tracked
{
	using System;
	using System.Collections;
	using java.io;
	
	/// <summary> Factory for java.util.ArrayList SCOs.
	/// 
	/// </summary>
	public sealed class TrackedJDOGenieArrayListFactory : com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory, java.io.Serializable
	{
		/// <summary>Create an SCO collection instance from
		/// saved state.
		/// </summary>
		/// <param name="owner">owner of SCO
		/// </param>
		/// <param name="pm">PersistenceManager on behalf of which this
		/// request is being created.
		/// </param>
		/// <param name="stateManager">stateManager of the instance
		/// owning the collection.
		/// </param>
		/// <param name="fmd">the persistent metadata for the query class
		/// field.
		/// </param>
		/// <param name="collectionData">Data from data store. Must not be null.<BR>
		/// Posible properties:<BR>
		/// values - The element class values for this SCO.This is the original persisted element valueCount - The number of elements<BR>
		/// isModified - True if this SCO has been modified since it was last saved.<BR>
		/// </param>
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.CollectionData collectionData)
		{
			// The negative check mirrors array allocation; a negative count from the data store
			// fails here instead of inside the lookup.
			int poidCount = collectionData.valueCount;
			Object[] original;
			int length = poidCount;
			if (length < 0)
			{
				throw new java.lang.NegativeArraySizeException();
			}
			original = new System.Object[length];
			// The array allocated above is replaced by the lookup result, so only the resolved
			// objects become the original contents.
			original = com.valvirel.core.common.Utils.getObjectsById(collectionData.values, collectionData.valueCount, pm, (com.valvirel.core.metadata.FieldMetaData) fmd, fmd.isElementTypePC());
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO sco = new TrackedJDOGenieArrayList(owner, stateManager, fmd, original);
			return sco;
		}
		
		/// <summary> Lazy fetch of the collection.</summary>
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
		{
			// Loads the field from the store now; the state for the owner's own id holds the
			// stored element data.
			com.valvirel.core.common.StatesReturned states = stateManager.fetchField((com.valvirel.core.metadata.FieldMetaData) fmd, false);
			object stateData = states.get(states.getDirectOID()).getInternalObjectField(((com.valvirel.core.metadata.FieldMetaData) fmd).stateFieldNo);
			Object[] data = (System.Object[]) stateData;
			// The fetched array's own length is used as the count, so every stored entry is
			// resolved.
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO sco = new TrackedJDOGenieArrayList(owner, stateManager, fmd, com.valvirel.core.common.Utils.getObjectsById(data, data.Length, pm, (com.valvirel.core.metadata.FieldMetaData) fmd, fmd.isElementTypePC()));
			return sco;
		}
		
		/// <summary> Create a managed SCO from a .NET collection.</summary>
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.ICollection collection)
		{
			System.Object[] array;
			// The collection's elements are copied into a fresh array before wrapping, so later
			// changes to the passed collection do not reach the tracked list.
			int length = collection.Count;
			if (length < 0)
			{
				throw new java.lang.NegativeArraySizeException();
			}
			array = new System.Object[length];
			collection.CopyTo(array, 0);
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO sco = new TrackedJDOGenieArrayList(owner, stateManager, fmd, array);
			return sco;
		}
		
		/// <summary> Create a managed SCO from an unmanaged SCO instance.</summary>
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Collection collection)
		{
			// The unmanaged collection's contents are taken as an array, and those become the
			// original data that later differences are computed against.
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO sco = new TrackedJDOGenieArrayList(owner, stateManager, fmd, (System.Object[]) collection.toArray());
			return sco;
		}
	}
}
