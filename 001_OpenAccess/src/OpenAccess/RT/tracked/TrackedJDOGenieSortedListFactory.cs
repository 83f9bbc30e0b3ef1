namespace OpenAccess.RT.tracked
{
    /// <summary>
    /// Factory for sorted-dictionary fields, building each one from loaded map data, from the field
    /// state or from a caller's map.
    /// </summary>
    [com.ms.vjsharp.cor.JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOMapFactory;java/io/Serializable;")]
    public sealed class TrackedJDOGenieSortedListFactory : com.valvirel.core.jdo.sco.ValvirelSCOMapFactory, java.io.Serializable
    {
        /// <summary>
        /// Creates and returns a new TrackedJDOGenieSortedList
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="pm">
        /// the PersistenceManager used.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <param name="mapData">
        /// SCO fields to be loaded
        /// </param>
        /// <returns>a SCO instance.</returns>
        public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.MapData mapData)
        {
            int i = mapData.entryCount;
            object[] keys, values;
            {
                int length = i;
                if (length >= 0)
                {
                }
                else
                {
                    throw new java.lang.NegativeArraySizeException();
                }
                keys = new object[length];
            }
            // Replaces the empty array just allocated; the allocation above only keeps the
            // negative-count check, so a negative entryCount throws before any lookup.
            keys = com.valvirel.core.common.Utils.getObjectsById(mapData.keys, mapData.entryCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isKeyTypePC());
            {
                int length = i;
                if (length >= 0)
                {
                }
                else
                {
                    throw new java.lang.NegativeArraySizeException();
                }
                values = new object[length];
            }
            // Values are resolved the same way as keys, by element type instead of key type, with
            // the same entry count.
            values = com.valvirel.core.common.Utils.getObjectsById(mapData.values, mapData.entryCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC());
            // The resolved objects are written back into mapData, so the caller's MapData holds
            // resolved objects afterwards, not the loaded ids.
            mapData.keys = keys;
            mapData.values = values;
            // This constructor copies every entry into the before-image, so the new instance
            // starts with an image equal to its contents.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO res = new TrackedJDOGenieSortedList(owner, stateManager, fmd, mapData);
            return res;
        }
        
        /// <summary>
        /// Creates and returns a new TrackedJDOGenieSortedList
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="pm">
        /// the PersistenceManager used.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <returns>a SCO instance.</returns>
        public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
        {
            // With no data supplied, the field is fetched through the state manager and then
            // resolved like freshly loaded data.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO res = this.createSCOHashMap(owner, pm, stateManager, fmd, getMapData(stateManager, fmd));
            return res;
        }
        
        /// <summary>
        /// Creates and returns a new TrackedJDOGenieSortedList
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="pm">
        /// the PersistenceManager used.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <param name="map">
        /// contains the beforeMap for the SCO transaction
        /// management. Or the entire map when no transaction management is
        /// used.
        /// </param>
        /// <returns>a SCO instance.</returns>
        public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Map map)
        {
            // The caller's map becomes the before-image only when the owner is not new; a new
            // owner starts with an empty image.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO res = new TrackedJDOGenieSortedList(owner, stateManager, fmd, map);
            return res;
        }
        
        /// <summary>
        /// Creates and returns a new TrackedJDOGenieSortedList
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="pm">
        /// the PersistenceManager used.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <param name="map">
        /// contains the beforeMap for the SCO transaction
        /// management. Or the entire map when no transaction management is
        /// used.
        /// </param>
        /// <returns>a SCO instance.</returns>
        public com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.IDictionary map)
        {
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO res = new TrackedJDOGenieSortedList(owner, stateManager, fmd, map);
            return res;
        }
        
        /// <summary>
        /// Get map data.
        /// </summary>
        /// <param name="stateManager">The stateManager</param>
        /// <param name="fmd">The field's meta data</param>
        /// <returns>The mapData</returns>
        private com.valvirel.core.jdo.sco.MapData getMapData(com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd)
        {
            // The fetched field state is expected to hold MapEntries; any other object fails the
            // cast below with InvalidCastException.
            com.valvirel.core.common.StatesReturned states = stateManager.fetchField((com.valvirel.core.metadata.FieldMetaData)fmd, false);
            object map = states.get(states.getDirectOID()).getInternalObjectField(((com.valvirel.core.metadata.FieldMetaData)fmd).stateFieldNo);
            com.valvirel.core.common.MapEntries col = (com.valvirel.core.common.MapEntries) map;
            com.valvirel.core.jdo.sco.MapData mapData = new com.valvirel.core.jdo.sco.MapData();
            // The entry count is taken from the keys array, so keys and values are assumed to be
            // the same length.
            mapData.entryCount = col.keys.Length;
            mapData.keys = col.keys;
            mapData.values = col.values;
            com.valvirel.core.jdo.sco.MapData res = mapData;
            return res;
        }
        
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        public object MemberwiseClone()
        {
            // The copy from the runtime clone is discarded; only the memberwise copy is returned.
            object copy = com.ms.vjsharp.lang.ObjectImpl.clone(this);
            object result = base.MemberwiseClone();
            return result;
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
            string result = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            return result;
        }
    }
}
