/*
 * Builds TrackedJDOGenieHashtable instances for a map field. MapData, whether passed in or read
 * from the state manager by getMapData, has its keys and values resolved from ids by
 * Utils.getObjectsById. isKeyTypePC governs the keys and isElementTypePC the values. java.util.Map
 * and IDictionary sources go to the constructor unchanged. Only the MapData path resolves ids.
 */
using com.valvirel.core.jdo.sco;


namespace OpenAccess.RT.tracked
{
  using System.Collections;
  using OpenAccess.SPI.dataobjects;
  using com.valvirel.core.common;
  using com.valvirel.core.jdo;
  using com.valvirel.core.jdo.sco;
  using com.valvirel.core.metadata;
  using java.io;
  using java.util;
	
	[com.ms.vjsharp.cor.JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOMapFactory;java/io/Serializable;")]
	public sealed class TrackedJDOGenieHashtableFactory : com.valvirel.core.jdo.sco.ValvirelSCOMapFactory, java.io.Serializable
	{
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.MapData mapData)
		{
			object[] keyData = new object[mapData.entryCount];
			// Resolves entryCount keys. The resolved arrays are then written back into the
			// caller's mapData, so the object that was passed in ends up holding the resolved
			// arrays.
			keyData = com.valvirel.core.common.Utils.getObjectsById(mapData.keys, mapData.entryCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isKeyTypePC());
			object[] valueData = new object[mapData.entryCount];
			valueData = com.valvirel.core.common.Utils.getObjectsById(mapData.values, mapData.entryCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC());
			mapData.keys = keyData;
			mapData.values = valueData;
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO result = new TrackedJDOGenieHashtable(owner, stateManager, fmd, mapData);
			return result;
		}
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
		{
			// Fetches the raw entries first, then reuses the MapData overload for id resolution.
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO result = this.createSCOHashMap(owner, pm, stateManager, fmd, this.getMapData(stateManager, fmd));
			return result;
		}
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Map map)
		{
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO result = new TrackedJDOGenieHashtable(owner, stateManager, fmd, map);
			return result;
		}
		public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.IDictionary map)
		{
			com.valvirel.core.jdo.sco.ValvirelSimpleSCO result = new TrackedJDOGenieHashtable(owner, stateManager, fmd, map);
			return result;
		}
		private com.valvirel.core.jdo.sco.MapData getMapData(com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
		{
			// Fetches the field and reads the MapEntries stored at stateFieldNo in the state for
			// the direct OID.
			com.valvirel.core.common.StatesReturned statesReturned = stateManager.fetchField((com.valvirel.core.metadata.FieldMetaData)fmd, false);
			object mapObj = statesReturned.get(statesReturned.getDirectOID()).getInternalObjectField(((com.valvirel.core.metadata.FieldMetaData)fmd).stateFieldNo);
			com.valvirel.core.common.MapEntries mapEntries = (com.valvirel.core.common.MapEntries)mapObj;
			com.valvirel.core.jdo.sco.MapData mapData = new com.valvirel.core.jdo.sco.MapData();
			// entryCount comes from the length of the keys array. The keys and values arrays are
			// assigned by reference, not copied.
			mapData.entryCount = mapEntries.keys.Length;
			mapData.keys = mapEntries.keys;
			mapData.values = mapEntries.values;
			return mapData;
		}
	}
}
