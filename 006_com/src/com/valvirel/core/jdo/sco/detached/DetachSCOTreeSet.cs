/*
 * Keeps a detached object's set field as a java.util.TreeSet sorted by the field's comparator. It
 * rejects null elements and reports successful changes to a state manager. The constructor loads
 * the original data through base.add, so loading never marks the field dirty. The public mutators
 * run the base operation and call makeDirty only when the set actually changed; clear is the
 * exception and always marks the field. Iteration is handed to SCOIterator together with the state
 * manager, the owner and the field number.
 */
namespace com.valvirel.core.jdo.sco.detached {
    using System;
    using com.ms.vjsharp.cor;
    using OpenAccess.SPI.dataobjects;

    [JavaInterfaces("2;java/io/Serializable;com/valvirel/core/jdo/sco/ValvirelSimpleSCO;")]
    public class DetachSCOTreeSet : java.util.TreeSet, java.io.Serializable, ValvirelSimpleSCO
    {
        private PersistenceCapable owner;
        private ValvirelStateManager stateManager;
        private Int32 fieldNo;
        public DetachSCOTreeSet(PersistenceCapable owner, ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, Object[] originalData) : base(fmd.getComparator()) {
            this.owner = owner;
            this.stateManager = stateManager;
            this.fieldNo = fmd.getManagedFieldNo();
            Int32 size = ((originalData != null) ? ((Int32)originalData.Length) : 0);
            // The owner's state decides how original data is treated. For an owner that is not
            // new, loading stops at the first null and drops the elements after it. For a new
            // owner, a null element throws. Example: [a, null, b] loads only a for an existing
            // owner and fails for a new one.
            if (!owner.OpenAccessEnhancedIsNew()) {
                for (Int32 i = 0; i < size; i++) {
                    Object o = originalData[i];
                    if ((o == null)) {
                        break;
                    }

                    base.add(o);
                }
            } else {
                for (Int32 i = 0; i < size; i++) {
                    Object o = originalData[i];
                    if ((o == null)) {
                        throw this.createNPE();
                    }

                    base.add(o);
                }
            }
        }

        private java.lang.RuntimeException createNPE()
        {
            // The exception is returned rather than thrown, so call sites write throw
            // this.createNPE().
            java.lang.RuntimeException _tmp15 = com.valvirel.core.common.BindingSupportImpl.getInstance().nullElement("Null element not allowed.");
            return _tmp15;
        }

        public override Boolean add(Object o)
        {
            if ((o == null)) {
                // Null is rejected before the base call, matching the constructor's rule for new
                // owners.
                throw this.createNPE();
            }

            Boolean retVal = base.add(o);
            // A duplicate makes TreeSet.add return false and leaves the field clean.
            if (retVal) {
                this.makeDirty();
            }

            return retVal;
        }

        public override Boolean remove(Object o)
        {
            Boolean retVal = base.remove(o);
            if (retVal) {
                this.makeDirty();
            }

            return retVal;
        }

        public override void clear()
        {
            base.clear();
            // Marks the field dirty even if the set was already empty.
            this.makeDirty();
        }

        public override Boolean retainAll(java.util.Collection c)
        {
            if (base.retainAll(c)) {
                this.makeDirty();
                return true;
            } else {
                return false;
            }
        }

        public override Boolean removeAll(java.util.Collection c)
        {
            if (base.removeAll(c)) {
                this.makeDirty();
                return true;
            } else {
                return false;
            }
        }

        public override Boolean addAll(java.util.Collection c)
        {
            if (base.addAll(c)) {
                this.makeDirty();
                return true;
            } else {
                return false;
            }
        }

        public override java.util.Iterator iterator()
        {
            // The iterator receives the current state manager and owner; after makeTransient both
            // are null.
            java.util.Iterator retVal = new SCOIterator(base.iterator(), this.stateManager, this.owner, this.fieldNo);
            return retVal;
        }

        public void makeDirty()
        {
            if (((this.stateManager != null) && (this.owner != null))) {
                this.stateManager.makeDirty(this.owner, this.fieldNo);
            }
        }

        public void makeTransient()
        {
            this.owner = null;
            this.stateManager = null;
        }

        public void release()
        {
            this.makeTransient();
        }
    }
}
