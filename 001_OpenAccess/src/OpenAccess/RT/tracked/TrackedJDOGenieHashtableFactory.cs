namespace OpenAccess.RT.tracked
{
	using System;
	using System.Collections;
	using java.io;
	
	/// <summary> Factory for java.util.Hashtable SCOs.
	/// 
	/// </summary>
	public sealed class TrackedJDOGenieHashtableFactory : com.valvirel.core.jdo.sco.ValvirelSCOMapFactory, java.io.Serializable
	{
		/// <summary>Create an SCOInstance Instance 
		/// 
		/// This method is used to create a SCO instance from data loaded from 
		/// the data store. This is usually called after being passed an instance of 
		/// MapData which contains the collections data
		/// @param owner - the collection owner 
		/// @param pm -  the PersistenceManager - used to resolve the keys and values
		/// @param stateManager - the owner's ValvirelStateManager 
		/// @param fmd - ValvirelFieldMetaData - metadata for the collection field
		/// @param mapData - the Map data
		/// @return newly created SCO collection
		/// @see MapData
		/// @see ValvirelFieldMetaData
		/// @see PersistenceCapable 
		/// </summary>
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.MapData mapData)
		{
			// The same count is used for keys and values; the two arrays are parallel, and key i
			// belongs with value i.
			int poidCount = mapData.entryCount;
			Object[] keyOriginal;
			Object[] valueOriginal;
			int length = poidCount;
			if (length < 0)
			{
				throw new java.lang.NegativeArraySizeException();
			}
			// As in the list factory, the array allocated here is replaced by the result of the
			// lookup.
			keyOriginal = new System.Object[length];
			keyOriginal = com.valvirel.core.common.Utils.getObjectsById(mapData.keys, mapData.entryCount, pm, (com.valvirel.core.metadata.FieldMetaData) fmd, fmd.isKeyTypePC());
			length = poidCount;
			if (length < 0)
			{
				throw new java.lang.NegativeArraySizeException();
			}
			valueOriginal = new System.Object[length];
			valueOriginal = com.valvirel.core.common.Utils.getObjectsById(mapData.values, mapData.entryCount, pm, (com.valvirel.core.metadata.FieldMetaData) fmd, fmd.isElementTypePC());
			// mapData is changed in place to hold the resolved objects instead of the stored
			// identifiers before the map is built from it.
			mapData.keys = keyOriginal;
			mapData.values = valueOriginal;
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO sco = new TrackedJDOGenieHashtable(owner, stateManager, fmd, mapData);
			return sco;
		}

		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
		{
			// Lazy path: the field is fetched from the store and then resolved by the same
			// overload that is used for preloaded data.
			com.valvirel.core.jdo.sco.MapData mapData = getMapData(stateManager, fmd);
			return createSCOHashMap(owner, pm, stateManager, fmd, mapData);
		}
		
		/// <summary> Create a managed SCO from an map instance.
		/// 
		/// This method is used to create a SCO instance from a called by DbSTateManager
		/// where all its arguments are used to populate the SCO instance that it returns.
		/// @param owner - the collection owner 
		/// @param pm -  the PersistenceManager - not used in this method
		/// @param stateManager - the owner's ValvirelStateManager 
		/// @param fmd - ValvirelFieldMetaData - metadata for the collection field
		/// @param map - a Java collection containing the required initial data
		/// @return newly created SCO collection
		/// @see Map
		/// @see ValvirelFieldMetaData
		/// @see PersistenceCapable 
		/// </summary>
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Map map)
		{
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO sco = new TrackedJDOGenieHashtable(owner, stateManager, fmd, map);
			return sco;
		}

		/// <summary> Create a managed SCO from a Hashtable instance.
		/// 
		/// This method is used to create a SCO instance from a called by DbSTateManager
		/// where all its arguments are used to populate the SCO instance that it returns.
		/// @param owner - the collection owner 
		/// @param pm -  the PersistenceManager - not used in this method
		/// @param stateManager - the owner's ValvirelStateManager 
		/// @param fmd - ValvirelFieldMetaData - metadata for the collection field
		/// @param map - a .NET dictionary containing the required initial data
		/// @return newly created SCO collection
		/// @see IDictionary
		/// @see ValvirelFieldMetaData
		/// @see PersistenceCapable 
		/// </summary>
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.IDictionary map)
		{
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO sco = new TrackedJDOGenieHashtable(owner, stateManager, fmd, map);
			return sco;
		}
		
		private com.valvirel.core.jdo.sco.MapData getMapData(com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
		{
			com.valvirel.core.common.StatesReturned states = stateManager.fetchField((com.valvirel.core.metadata.FieldMetaData) fmd, false);
			object stateData = states.get(states.getDirectOID()).getInternalObjectField(((com.valvirel.core.metadata.FieldMetaData) fmd).stateFieldNo);
			com.valvirel.core.common.MapEntries mapEntries = (com.valvirel.core.common.MapEntries) (stateData);
			
			com.valvirel.core.jdo.sco.MapData mapData = new com.valvirel.core.jdo.sco.MapData();
			// The entry count is taken from keys.Length, so the values array is expected to be at
			// least as long.
			mapData.entryCount = mapEntries.keys.Length;
			mapData.keys = mapEntries.keys;
			mapData.values = mapEntries.values;

			return mapData;
		}
	}
}
