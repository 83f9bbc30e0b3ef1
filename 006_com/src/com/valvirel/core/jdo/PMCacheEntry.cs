using OpenAccess.RT.weak;
using com.valvirel.core.common;
namespace com.valvirel.core.jdo {

    /**
     * Stores a reference to a cached object as a weakref or a strong
     * ref. A regular PCStateMan just references the sm from SmStore.
     * <p>All refs are actually a subclass of this class and implement all methods
     * needed by the cache code. This helps minimize the number of extra objects
     * that need to be created for each state manager.
     */
    public class PMCacheEntry {

        /// <summary>
        /// Records the transaction count passed in when this entry was created.
        /// </summary>
        public int txnCounter;
        //used to sort cache entries on commit into edit order
        //these are set during the recursive rel mgmt walk at pre commit
        //to define the order that objects should be processed during commit.
        //the processListBack reference is needed since this order is changed when
        //and objects are passivated
        public PMCacheEntry processListNext;
        public PMCacheEntry processListPrev;

        public PMCacheEntry() {
        }

        private object @ref;
        public int hash;
        private int type;
        //points back to the originally mapped oid since oid field in pc object
        //is allowed to be changed at runtime.
        public OID mappedOID;
        //link used to form a chain of cached objects in a hashtable bucket
        //for when there is a hash collision. Entries are always kept in reverse
        //order to what they are loaded.
        public PMCacheEntry next;
        //used to form a doubly linked list of all most recently used objs
        //the head of the list must have ref==null
        public PMCacheEntry prev;

        /**
         * Create an entry for a PCStateMan with the given pmcache type
         * (STRONG,SOFT or WEAK) and a reference queue.
         */
        public PMCacheEntry(int type, PCStateMan sm, ReferenceQueue queue, int txnCnt) {
            // Rejects an unknown type before any field is set.
            LocalPMCache.checkRefType(type);
            this.txnCounter = txnCnt;
            this.type = type;
            // When the oid has a real OID, the entry is mapped and hashed on that, so lookups by
            // either form land in the same bucket.
            if (sm.oid.getRealOID() == null) {
                this.hash = ((object) sm.oid).GetHashCode();
                mappedOID = sm.oid;
            }
            else {
                mappedOID = sm.oid.getRealOID();
                this.hash = ((object) sm.oid.getRealOID()).GetHashCode();
            }
            // 1 = STRONG holds the object directly; 2 = SOFT and 3 = WEAK wrap it in a reference
            // that links back to this entry, so a collected ref on the queue can be traced back to
            // its entry.
            switch (type) {
                case 1:
                    @ref = sm;
                    break;
                case 2:
                    @ref = new SoftCacheEntryRef(sm, queue, this);
                    break;
                case 3:
                    @ref = new WeakCacheEntryRef(sm, queue, this);
                    break;
                default:
                    throw BindingSupportImpl.getInstance().@internal("Unknown option: " + type);
            }
        }

        /**
         * Create an entry for an oid with the given pmcache type
         * (STRONG,SOFT or WEAK) and a reference queue.
         */
        public PMCacheEntry(int type, OID oid, com.valvirel.core.common.State state, ReferenceQueue queue, int txnCnt) {
            LocalPMCache.checkRefType(type);
            this.txnCounter = txnCnt;
            this.type = type;
            this.hash = ((object) oid).GetHashCode();
            mappedOID = oid;
            // Guards against a null oid. The hash call above has already dereferenced it, so a
            // null oid fails there before reaching this check.
            if (this.mappedOID == null) {
                throw BindingSupportImpl.getInstance().@internal("");
            }
            switch (type) {
                case 1:
                    @ref = state;
                    break;
                case 2:
                    @ref = new SoftCacheEntryRef(state, queue, this);
                    break;
                case 3:
                    @ref = new WeakCacheEntryRef(state, queue, this);
                    break;
                default:
                    throw BindingSupportImpl.getInstance().@internal("Unknown option: " + type);
            }
        }

        /// <summary>
        /// Detaches this entry and joins its neighbours so the rest of the process list stays
        /// connected around this entry.
        /// </summary>
        public virtual void unlinkProcessList() {
            if (processListNext != null) {
                processListNext.processListPrev = processListPrev;
            }
            if (processListPrev != null) {
                processListPrev.processListNext = processListNext;
            }
            this.processListNext = null;
            this.processListPrev = null;
        }

        /**
         * Unlink this entry from the doubly linked list 'next' and 'prev' references.
         * Used when an instance is deleted.
         */
        public virtual void unlinkNextList() {
            // Splices neighbours together so the list stays connected once this entry is removed.
            if (prev != null) {
                prev.next = next;
            }
            if (next != null) {
                next.prev = prev;
            }
            next = null;
            prev = null;
        }

        /**
         * Change back to an sm type of entry. Make sure that this is in a hash
         * chain before calling this.
         */
        public virtual PCStateMan upgradeToSm(PCStateMan sm, ReferenceQueue queue) {
            // The state manager is pointed back at this entry before the ref changes, so the link
            // is in place once the new ref is set.
            sm.cacheEntry = this;
            switch (type) {
                case 1:
                    @ref = sm;
                    break;
                case 2:
                    ((Reference) @ref).clear();
                    @ref = new SoftCacheEntryRef(sm, queue, this);
                    break;
                case 3:
                    ((Reference) @ref).clear();
                    @ref = new WeakCacheEntryRef(sm, queue, this);
                    break;
                default:
                    throw BindingSupportImpl.getInstance().@internal("Unknown option: " + type);
            }
            return sm;
        }

        /**
         * Set the next chained hash reference.
         */
        public virtual void setNext(PMCacheEntry nextEntry) {
            // Only sets the back link on the new next; the old next's prev is left as it was.
            this.next = nextEntry;
            if (next != null) {
                next.prev = this;
            }
        }

        public override int GetHashCode() {
            return hash;
        }

        /**
         * Rehash after changing oid.
         */
        public virtual void reHash(OID newOID) {
            // Both must change together, otherwise GetHashCode and the mapped oid disagree and the
            // entry is lost in its bucket.
            mappedOID = newOID;
            this.hash = ((object) newOID).GetHashCode();
        }

        /**
         * Get the ref (weak or strong) or null if WEAK and not available.
         */
        public virtual object @get() {
            // Soft and weak refs may return null once the object has been collected; strong refs
            // never do unless the entry was cleared.
            if (@ref is Reference) {
                return ((Reference) @ref).@get();
            }
            else {
                return @ref;
            }
        }

        /**
         * Does this entry have the given reference?
         */
        public virtual bool hasReference(object obj) {
            // Identity test against the stored ref itself, which for soft/weak is the wrapper, not
            // the target.
            return obj == @ref;
        }

        /**
         * Clear this ref and remove the object if it is a soft/weak ref.
         */
        public virtual void clear() {
            if (@ref is Reference) {
                ((Reference) @ref).clear();
            }
            @ref = null;
        }

        /**
         * Clear this ref and prepare for reuse from a pool (except that the
         * entry is not actually pooled - the cache could change  in the future).
         */
        public virtual void reset() {
            // The entry is fully detached from both chains and from its object.
            clear();
            this.next = null;
            this.prev = null;
            this.processListNext = null;
            this.processListPrev = null;
        }

        public override string ToString() {
            return ("CacheEntryBase@" + java.lang.System.identityHashCode(this)) + " oid  " + (mappedOID != null ? mappedOID.toStringImp() : "null");
        }

        /**
         * Called when the ref type changes between STRONG, SOFT and WEAK to
         * reflect the new ref type.
         * <p>WARNING: When switching from soft/weak to strong cause the ref
         * to be strong as well since the object may have been dereferenced
         * and garbage collected. You should use a soft/weak iterator to see
         * what needs to be changed to avoid the hit on going to soft/weak/strong
         * refs.
         */
        public virtual void changeToRefType(ReferenceQueue queue, int newType) {
            // No change to the same type, so an existing soft/weak ref is not replaced.
            LocalPMCache.checkRefType(newType);
            if (type == newType) {
                return ;
            }
            // The object is read before clearing. If a soft/weak target was already collected, obj
            // is null and the new ref, even a strong one, holds null.
            object obj = @get();
            clear();
            type = newType;
            switch (newType) {
                case 1:
                    @ref = obj;
                    break;
                case 2:
                    @ref = new SoftCacheEntryRef(obj, queue, this);
                    break;
                case 3:
                    @ref = new WeakCacheEntryRef(obj, queue, this);
                    break;
                default:
                    throw BindingSupportImpl.getInstance().@internal("Unknown option: " + type);
            }
        }
    }
}
