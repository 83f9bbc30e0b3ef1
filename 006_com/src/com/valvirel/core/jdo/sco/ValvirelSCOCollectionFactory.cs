using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// Creates the SCO of a collection field, from stored data, lazily, from a .NET collection
	/// or from a collection.
	/// </summary>
	[JavaInterface]
	public interface ValvirelSCOCollectionFactory
	{
		ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, ValvirelPMInternal pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, CollectionData collectionData);

		ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, ValvirelPMInternal pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd);

		ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, ValvirelPMInternal pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, System.Collections.ICollection collection);

		ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, ValvirelPMInternal pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, java.util.Collection collection);
	}
}
