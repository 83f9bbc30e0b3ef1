/*
 * Builds TrackedJDOGenieArrayList instances for a collection field from four sources: stored
 * CollectionData, a fresh fetch through the state manager, a java.util.Collection, or a .NET
 * ICollection. The first two hold ids, which Utils.getObjectsById resolves to objects, with
 * isElementTypePC telling it whether the elements are persistent. The last two pass their elements
 * through unchanged. Each overload hands the resulting array to the list constructor, which does
 * the inverse-side setup for a new owner.
 */
using com.valvirel.core.jdo.sco;


namespace OpenAccess.RT.tracked
{
  using System;
  using System.Collections;
  using OpenAccess.SPI.dataobjects;
  using com.valvirel.core.common;
  using com.valvirel.core.jdo;
  using com.valvirel.core.jdo.sco;
  using com.valvirel.core.metadata;
  using java.io;
  using java.util;

	[com.ms.vjsharp.cor.JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOCollectionFactory;java/io/Serializable;")]
	public sealed class TrackedJDOGenieArrayListFactory : com.valvirel.core.jdo.sco.ValvirelSCOCollectionFactory, java.io.Serializable
	{
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.CollectionData collectionData)
		{
			object[] data = new object[collectionData.valueCount];
			// Passes valueCount because values can be longer than the live count, since
			// fillCollectionData reuses larger arrays.
			data = com.valvirel.core.common.Utils.getObjectsById(collectionData.values, collectionData.valueCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC());
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO collection = new TrackedJDOGenieArrayList(owner, stateManager, fmd, data);
			return collection;
		}
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
		{
			// Loads the field through the state manager. It then reads the state at the direct OID
			// and takes the value stored at the field's stateFieldNo, cast to an array of ids.
			com.valvirel.core.common.StatesReturned statesReturned = stateManager.fetchField((com.valvirel.core.metadata.FieldMetaData)fmd, false);
			object arrayObj = statesReturned.get(statesReturned.getDirectOID()).getInternalObjectField(((com.valvirel.core.metadata.FieldMetaData)fmd).stateFieldNo);
			object[] idArray = (object[])arrayObj;
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO collection = new TrackedJDOGenieArrayList(owner, stateManager, fmd, com.valvirel.core.common.Utils.getObjectsById(idArray, idArray.Length, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC()));
			return collection;
		}
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Collection collection)
		{
			// The collection's toArray result is cast to object[] and used directly as the list's
			// original data.
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO collectionOut = new TrackedJDOGenieArrayList(owner, stateManager, fmd, (object[])collection.toArray());
			return collectionOut;
		}
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOCollection(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.ICollection collection)
		{
			object[] data = new object[collection.Count];
			// Copies the ICollection into a fresh array of exactly Count elements.
			collection.CopyTo(data, 0);
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO collectionOut = new TrackedJDOGenieArrayList(owner, stateManager, fmd, data);
			return collectionOut;
		}
	}
}
