/*
 * Builds tracked sorted-map field values for a persistent owner from one of four sources: stored
 * map data, a fetch through the state manager, a Java map or a .NET dictionary. Stored data first
 * has its keys and values resolved with Utils.getObjectsById, using the field metadata to say
 * whether keys and values are persistent types. The resolved arrays are written back into the
 * caller's MapData before the map is built from it. The fetch overload reads the field's stored
 * entries and then takes the same path, while the map and dictionary overloads pass the source
 * straight to the constructor and ignore pm.
 */
using System;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.common;
using com.valvirel.core.metadata;
using java.util;
using System.Collections;
using OpenAccess.SPI.dataobjects;
namespace OpenAccess.RT.tracked
{

    [com.ms.vjsharp.cor.JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOMapFactory;java/io/Serializable;")]
    public sealed class TrackedJDOGenieSortedListFactory : ValvirelSCOMapFactory, java.io.Serializable
    {
        /// <summary>
        /// Mutates mapData: its keys and values are replaced by the resolved arrays, which the list
        /// then loads into both its snapshot and its live entries.
        /// </summary>
        public  ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner,
                                        com.valvirel.core.jdo.ValvirelPMInternal     pm,
                                        com.valvirel.core.jdo.ValvirelStateManager   stateManager,
                                        ValvirelFieldMetaData             fmd,
                                        MapData                          mapData)
        {
            int    count = mapData.entryCount;
            object[]     keys;
            {
                int length = count;
                if (length < 0) throw new java.lang.NegativeArraySizeException();
                keys = new object[length];
            }
            // Resolution reads only the first entryCount slots. The key flag comes from
            // isKeyTypePC and the value flag from isElementTypePC.
            keys = com.valvirel.core.common.Utils.getObjectsById(mapData.keys, mapData.entryCount, pm,
                                                                (FieldMetaData)fmd, fmd.isKeyTypePC());
            object[]     values;
            {
                int length = count;
                if (length < 0) throw new java.lang.NegativeArraySizeException();
                values = new object[length];
            }
            values = com.valvirel.core.common.Utils.getObjectsById(mapData.values,
                                                                  mapData.entryCount,
                                                                  pm, (FieldMetaData)fmd,
                                                                  fmd.isElementTypePC());
            mapData.keys = keys;
            mapData.values = values;
            return (ValvirelSimpleSCO)new TrackedJDOGenieSortedList(owner, stateManager, fmd, mapData);
        }

        public  ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner,
                                        com.valvirel.core.jdo.ValvirelPMInternal     pm,
                                        com.valvirel.core.jdo.ValvirelStateManager   stateManager,
                                        ValvirelFieldMetaData             fmd)
        {
            // Loads the stored entries first, so this overload needs stateManager to be able to
            // fetch the field.
            return createSCOHashMap(owner, pm, stateManager, fmd, getMapData(stateManager, fmd));
        }

        public  ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner,
                                        com.valvirel.core.jdo.ValvirelPMInternal     pm,
                                        com.valvirel.core.jdo.ValvirelStateManager   stateManager,
                                        ValvirelFieldMetaData             fmd,
                                        java.util.Map map)
        {
            // The given map becomes both the snapshot source, unless the owner is new, and the
            // initial live contents.
            return new TrackedJDOGenieSortedList(owner, stateManager, fmd, map);
        }

        public  ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner,
                                        com.valvirel.core.jdo.ValvirelPMInternal     pm,
                                        com.valvirel.core.jdo.ValvirelStateManager   stateManager,
                                  ValvirelFieldMetaData             fmd,
                            System.Collections.IDictionary map)
        {
            return new TrackedJDOGenieSortedList(owner, stateManager, fmd, map);
        }

        private MapData getMapData(com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd)
        {
            // Fetches the field, takes the state for the direct OID and reads the slot at
            // stateFieldNo, which must hold MapEntries. entryCount comes from the key array's
            // length, and the arrays are shared with that state rather than copied.
            StatesReturned    states = stateManager.fetchField((FieldMetaData)fmd, false);
            object          field = states.get(states.getDirectOID()).getInternalObjectField(((FieldMetaData)fmd).stateFieldNo);
            MapEntries ms = (MapEntries)field;
            MapData result = new MapData();
            result.entryCount = ms.keys.Length;
            result.keys = ms.keys;
            result.values = ms.values;
            return result;
        }

        [com.ms.vjsharp.cor.JavaFlags(4227076)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override String ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
	} 

}
