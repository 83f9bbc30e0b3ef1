/*
 * Creates tracked generic dictionaries for persistent map fields. The first overload resolves
 * stored keys and values with Utils.getObjectsById, and the second fetches the field's state
 * before resolving it. The other two pass an existing Java Map or .NET IDictionary unchanged. All
 * four end in make, which picks the closed TrackedJDOGenieGenericIDict type from the field
 * metadata and calls its constructor by reflection.
 */
using System;

using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.metadata;

using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.tracked
{
	public sealed class TrackedJDOGenieGenericIDictFactory: ValvirelSCOMapFactory, java.io.Serializable
	{
		/// <summary>
		/// Replaces mapData's key and value arrays with the resolved objects, passing whether the
		/// key type and element type are persistent, and then hands the same MapData to make.
		/// </summary>
		public ValvirelSimpleSCO createSCOHashMap (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, MapData mapData)
		{
			int n = mapData.entryCount;
			object [] keys = new object[n];
			keys = Utils.getObjectsById (mapData.keys, mapData.entryCount, pm, (FieldMetaData)fmd, fmd.isKeyTypePC ());

			object [] values = new object[n];
			values = Utils.getObjectsById (mapData.values, mapData.entryCount, pm, (FieldMetaData)fmd, fmd.isElementTypePC ());

			mapData.keys = keys;
			mapData.values = values;
			return make (owner, stateManager, fmd, mapData);
		}
		public ValvirelSimpleSCO createSCOHashMap (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd)
		{
			// Fetches the field's stored state through the state manager before reading the
			// entries out of the returned state.
			StatesReturned sr = stateManager.fetchField ((FieldMetaData)fmd, false);
			MapData mapdata = new MapData();
			// The fetched state holds the stored entries as MapEntries; keys are taken as they are,
			// values are resolved from their own array, and entryCount is the key array length.
			MapEntries entries = (MapEntries)(sr.get (sr.getDirectOID ())).getInternalObjectField (((FieldMetaData)fmd).stateFieldNo);
			mapdata.keys = entries.keys;
			mapdata.values = Utils.getObjectsById (entries.values, mapdata.keys.Length, pm, (FieldMetaData)fmd, fmd.isElementTypePC ());
			mapdata.entryCount = mapdata.keys.Length;
			return make (owner, stateManager, fmd, mapdata);
		}
		public ValvirelSimpleSCO createSCOHashMap (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, java.util.Map map)
		{
			return make (owner, stateManager, fmd, map);		
		}
		public ValvirelSimpleSCO createSCOHashMap (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, System.Collections.IDictionary map)
		{
			return make (owner, stateManager, fmd, map);		
		}

		/// <summary>
		/// The key and element types come from the field metadata. The six-type signature matches
		/// the dictionary's public constructor, whose origData parameter is typed object, so
		/// MapData, Map and IDictionary all fit it.
		/// </summary>
		private ValvirelSimpleSCO make (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, object origData)
		{
			Type keytype = fmd.getKeyType ().ToType ();
			Type eltype = fmd.getElementType ().ToType ();
			Type dictype = typeof (TrackedJDOGenieGenericIDict<,>);
			Type instype;
			instype = (Type)(dictype.MakeGenericType (new Type [] {keytype, eltype}));
			Type [] tparams = {typeof (PersistenceCapable), typeof (com.valvirel.core.jdo.ValvirelStateManager), typeof (ValvirelFieldMetaData), typeof (object), typeof (Type), typeof (Type)}; 
			object [] param = { owner, stateManager, fmd, origData, keytype, eltype };
			ValvirelSimpleSCO o = (ValvirelSimpleSCO)instype.GetConstructor (tparams).Invoke (param);
			return o;
		}
	}
}
