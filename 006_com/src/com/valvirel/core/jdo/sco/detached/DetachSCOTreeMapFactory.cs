/*
 * Builds DetachSCOTreeMap instances for detached map fields, from stored map data or from an
 * existing java.util.Map, even though the methods are named createSCOHashMap. The MapData path
 * converts the keys and values before it constructs the map; the IDictionary overload throws.
 */
namespace com.valvirel.core.jdo.sco.detached {
    using System;
    using com.ms.vjsharp.cor;
    using OpenAccess.SPI.dataobjects;

    [JavaInterfaces("2;com/valvirel/core/jdo/sco/ValvirelSCOMapFactory;java/io/Serializable;")]
    public class DetachSCOTreeMapFactory : com.valvirel.core.jdo.sco.ValvirelSCOMapFactory, java.io.Serializable
    {
        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.MapData mapData) {
            // Overwrites the caller's MapData arrays in place. Keys go through
            // Utils.getObjectsById with the key-is-PC flag and values with the element-is-PC flag,
            // both limited to entryCount.
            mapData.keys = com.valvirel.core.common.Utils.getObjectsById(mapData.keys, mapData.entryCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isKeyTypePC());
            mapData.values = com.valvirel.core.common.Utils.getObjectsById(mapData.values, mapData.entryCount, pm, (com.valvirel.core.metadata.FieldMetaData)fmd, fmd.isElementTypePC());
            // The TreeMap constructor then pairs the converted keys[i] with values[i] and orders
            // the entries by the field's comparator.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO retValue = new com.valvirel.core.jdo.sco.detached.DetachSCOTreeMap(owner, stateManager, fmd, mapData);
            return retValue;
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd) {
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO retValue = null;
            return retValue;
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Map map) {
            // The constructor copies the entries of map into the new TreeMap through putAll, so
            // later changes to map do not reach it.
            com.valvirel.core.jdo.sco.ValvirelSimpleSCO retValue = new com.valvirel.core.jdo.sco.detached.DetachSCOTreeMap(owner, stateManager, fmd, map);
            return retValue;
        }

        public virtual com.valvirel.core.jdo.sco.ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner, com.valvirel.core.jdo.ValvirelPMInternal pm, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.IDictionary map) {
            // System.Collections.IDictionary input is not supported and raises an internal error
            // from the binding support.
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("");
        }

        [JavaFlags(4227076)]
        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual Object MemberwiseClone()
        {
            // ObjectImpl.clone is called before the shallow MemberwiseClone copy; ToString below
            // likewise goes through ObjectImpl.jloToString.
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            Object _tmp13 = base.MemberwiseClone();
            return _tmp13;
        }

        [JavaFlags(4227073)]
        public override String ToString()
        {
            String _tmp14 = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            return _tmp14;
        }
    }
}
