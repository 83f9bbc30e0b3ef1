/*
 * Keeps a detached object's map field as a java.util.TreeMap, ordered by the comparator from the
 * field metadata, and reports changes to a state manager through makeDirty. Both public
 * constructors fill the map before they set stateManager. The initial entries therefore pass
 * through the overridden put and putAll while makeDirty still does nothing. makeTransient and
 * release drop the owner and the state manager, which stops any further reporting.
 */
namespace com.valvirel.core.jdo.sco.detached {
    using System;
    using com.ms.vjsharp.cor;
    using OpenAccess.SPI.dataobjects;

    [JavaInterfaces("2;java/io/Serializable;com/valvirel/core/jdo/sco/ValvirelSimpleSCO;")]
    public class DetachSCOTreeMap : java.util.TreeMap, java.io.Serializable, ValvirelSimpleSCO
    {
        private PersistenceCapable owner;
        private ValvirelStateManager stateManager;
        private Int32 fieldNo;
        /// <summary>
        /// A null comparator from the metadata gives TreeMap's natural key ordering.
        /// </summary>
        private DetachSCOTreeMap(PersistenceCapable owner, com.valvirel.core.common.ValvirelFieldMetaData fmd) : base(fmd.getComparator()) {
            this.owner = owner;
            this.fieldNo = fmd.getManagedFieldNo();
        }

        public DetachSCOTreeMap(PersistenceCapable owner, ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Map beforeMap) : this(owner, fmd) {
            // stateManager is still null at this point, so the makeDirty call inside putAll
            // reports nothing.
            this.putAll(beforeMap);
            this.stateManager = stateManager;
        }

        public DetachSCOTreeMap(PersistenceCapable owner, ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.MapData mapData) : this(owner, fmd) {
            Int32 entryCount = mapData.entryCount;
            Object[] keys = mapData.keys;
            Object[] values = mapData.values;
            for (Int32 i = 0; i < entryCount; i++) {
                // Pairs keys[i] with values[i] for the first entryCount slots, so both arrays must
                // hold at least that many entries.
                this.put(keys[i], values[i]);
            }

            this.stateManager = stateManager;
        }

        public OpenAccess.Reflect.Class getJavaType()
        {
            OpenAccess.Reflect.Class _tmp10 = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.TreeMap)));
            return _tmp10;
        }

        public override Object remove(Object key)
        {
            // checkModified marks the field dirty only when the returned previous value is
            // non-null, so removing an absent key changes nothing.
            Object _tmp11 = this.checkModified(base.remove(key));
            return _tmp11;
        }

        public override Object put(Object key, Object value)
        {
            // Marks the field dirty before inserting, whether or not the key was present or the
            // value differs.
            this.makeDirty();
            Object _tmp12 = base.put(key, value);
            return _tmp12;
        }

        public override void putAll(java.util.Map t)
        {
            this.makeDirty();
            base.putAll(t);
        }

        public override void clear()
        {
            Int32 size = this.size();
            base.clear();
            // The size is read before clearing, so clearing an already empty map leaves the field
            // clean.
            if ((size != 0)) {
                this.makeDirty();
            }
        }

        public Object getOwner()
        {
            return this.owner;
        }

        public void makeTransient()
        {
            this.owner = null;
            this.stateManager = null;
        }

        public void makeDirty()
        {
            if (((this.stateManager != null) && (this.owner != null))) {
                this.stateManager.makeDirty(this.owner, this.fieldNo);
            }
        }

        /// <summary>
        /// Passes obj through unchanged and uses its non-null state as the signal that something
        /// was removed.
        /// </summary>
        private Object checkModified(Object obj)
        {
            if ((obj != null)) {
                this.makeDirty();
            }

            return obj;
        }

        public void release()
        {
            this.owner = null;
            this.stateManager = null;
        }
    }
}
