/*
 * Keeps a per-persistence-manager cache that maps each OID to either a bare State or a PCStateMan,
 * held through PMCacheEntry objects chained in a power-of-two bucket array. Entries hold their
 * values by strong, soft or weak reference and share one ReferenceQueue, so values the garbage
 * collector clears are queued and later unlinked by processReferenceQueueImp, which most bulk
 * operations run first. Lookups hash the OID, mask it into a bucket with indexFor and compare with
 * eq; inserts push at the bucket head, count into bl and double the table once the threshold is
 * passed. A separate TransactionalList tracks state managers touched in the active transaction,
 * and doCommit, doRollback and doRefresh walk it. setPm must be called before any method that
 * reaches the persistence manager, such as add, createCacheKey or addState.
 */
using System;
using OpenAccess.RT.weak;
using com.valvirel.core.common;
using java.lang;
using java.util;
using com.valvirel.core.metadata;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.util;

namespace com.valvirel.core.jdo {

	public sealed partial class LocalPMCache
    {

        /// <summary>
		/// The default initial capacity - MUST be a power of two.
		/// </summary>

		[JavaFlags(24)]
		public const int DEFAULT_INITIAL_CAPACITY = 16;

		/// <summary>
		/// The default load factor for a LocalPMCache.
		/// </summary>

		[JavaFlags(24)]
		public const float DEFAULT_LOAD_FACTOR = 0.75f;

		/// <summary>
		/// The load factor for the hash table.
		/// </summary>

		[JavaFlags(16)]
		public readonly float loadFactor;

		/// <summary>
		/// The next size value at which to resize (capacity*load factor).
		/// </summary>

		[JavaFlags(0)]
		public int threshold;

		/// <summary>
		/// The maximum capacity.
		/// </summary>

		[JavaFlags(24)]
		public const int MAXIMUM_CAPACITY = 1073741824;

		/// <summary>
		/// The <c>queue</c> field holds a reference to a <c>ReferenceQueue</c>.
		/// <p/> This holds the <c>Reference</c> entries that have been handed off to
		/// the garbage-collector who has noticed that the <c>State</c> within is
		/// weakly referenced.
		/// </summary>

		public ReferenceQueue queue;
        /// <summary>
        /// Persistence manager that supplies the transaction counter, activity checks and reManage;
        /// it stays null until setPm is called.
        /// </summary>
        private ValvirelPersistenceManagerImp pm;

        /// <summary>
        /// This is used to keep track of the statemanagers that are in a transaction
        /// so that the 'transient save' etc can be done (applyJdoBatch)
        /// </summary>
        private readonly TransactionalList processList;

        /// <summary>
        /// When true, a cached State is cleared before new data is merged into it, and the flag is
        /// passed on to PCStateMan.updateWith.
        /// </summary>
        private bool overWriteMode;

        /// <summary>
        /// Reference strength given to every PMCacheEntry created from now on; entries that already
        /// exist keep the strength they were created with.
        /// </summary>
        private int currentRefType;

        /// <summary>
		/// The table, resized as necessary.
		/// <p/> Length MUST Always be a power of two.
		/// </summary>

		private PMCacheEntry[] m_keyTable;

		/// <summary>
		/// The number of <c>PMCacheEntry</c>'s in this cache.
		/// </summary>

		[NonSerialized, JavaFlags(128)]
		public int bl;

		/// <summary>
		/// Bucket count taken at construction; clear() rebuilds the table at this size.
		/// </summary>
		private readonly int createdSize;

		/// <summary>
		/// Resize threshold taken at construction, restored by clear() together with createdSize.
		/// </summary>
		private readonly int createdThreshold;

		/// <summary>
		/// Constructs a new <c>LocalPMCache</c> with the default capacity (16) and
		/// the default load factor (0.75).
		/// </summary>

		public LocalPMCache()
        {
            // Every entry created by this cache is registered with this one queue, so cleared
            // references from any bucket end up here.
            queue = new ReferenceQueue();
            processList = new TransactionalList();
            // New entries default to soft references until setCurrentRefType changes this.
            currentRefType = PMCacheRefType.SOFT;
            loadFactor = 0.75f;
            // 16 buckets times 0.75 gives 12, the entry count after which the first resize
            // happens.
            createdThreshold = threshold = 12;
            {
                int initialCapacity = 16;
                if (initialCapacity < 0)
                    throw new java.lang.NegativeArraySizeException();
                // The table starts with 16 buckets, which keeps the length a power of two as
                // indexFor requires.
                m_keyTable = new PMCacheEntry[initialCapacity];
                createdSize = 16;
            }
        }

		/// <summary>
		/// Constructs a new <c>LocalPMCache</c> with the default load factor.
		/// </summary>

		/// <param name="initialCapacity">The initial LocalPMCache size.</param>

		public LocalPMCache(int initialCapacity) : this(initialCapacity, 0.75f)
        {
        }

        /// <summary>
        /// Returns the reference strength that createCacheKey currently uses.
        /// </summary>
        public int getCurrentRefType()
        {
            int currentRefType = this.currentRefType;
            return currentRefType;
        }
        
        /// <summary>
        /// The value is checked first, so an invalid one throws and leaves the current setting
        /// unchanged.
        /// </summary>
        public void setCurrentRefType(int currentRefType)
        {
            checkRefType(currentRefType);
            this.currentRefType = currentRefType;
        }
        
        /// <summary>
        /// Only STRONG, SOFT and WEAK are accepted; any other value throws an invalid-operation
        /// error that names it.
        /// </summary>
        public static void checkRefType(int currentRefType)
        {
            if (currentRefType!= PMCacheRefType.STRONG && 
                currentRefType!= PMCacheRefType.SOFT && 
                currentRefType!= PMCacheRefType.WEAK)
            {
                throw BindingSupportImpl.getInstance().invalidOperation("The option '"+ currentRefType + "' is not a valid choice for a PMCacheRefType.");
            }

        }

        public bool isOverWriteMode()
        {
            bool overWriteMode = this.overWriteMode;
            return overWriteMode;
        }

        public void setOverWriteMode(bool overWriteMode)
        {
            this.overWriteMode = overWriteMode;
        }

        public void setPm(ValvirelPersistenceManagerImp pm)
        {
            this.pm = pm;
        }

        

        /// <summary>
        /// Resolves an application-identity OID before hashing, so the entry is filed under the key
        /// that getAvailableOID returns. The state manager is then mapped, queued for processing
        /// and, if transactional, registered with the persistence manager. The same instance is
        /// returned.
        /// </summary>
        public PCStateMan add(PCStateMan sm)
        {
            sm.getRealOIDIfAppId();

            addSm(sm.oid.getAvailableOID(), sm);
            addForProcessing(sm);

            if(sm.isTx())
            {
                pm.addTxStateObject(sm);               
            }

            return sm;
        }

        /// <summary>
        /// Caches the state and also wraps it in a managed PCStateMan; the new manager is written
        /// to sms[0], so sms must hold at least one slot.
        /// </summary>
        public PCStateMan add(OID oid, State state, PCStateMan[] sms)
        {
            return addState(oid, state, true, sms);
        }

        /// <summary>
        /// Caches or merges the state without creating a state manager, so the sms array is never
        /// touched.
        /// </summary>
        public void addStateOnly(OID oid, State state)
        {
            addState(oid, state, false, null);
        }

        /// <summary>
        /// Each state manager may own only one entry, so a second call for the same sm throws an
        /// internal error. The new entry is stored back on the sm, registered with the shared queue
        /// and stamped with the current transaction counter.
        /// </summary>
        public PMCacheEntry createCacheKey(PCStateMan sm)
        {
            if(sm.cacheEntry!=null)
            {
                throw BindingSupportImpl.getInstance().@internal("StateManager already has a PMCacheEntry");
            }

            PMCacheEntry result;
            sm.cacheEntry = result = new PMCacheEntry(currentRefType, sm, queue, pm.getTxnCounter());

            return result;
        }

        /// <summary>
        /// Builds an unmanaged entry for a bare State, using the same reference strength, queue and
        /// counter stamp as the state-manager overload.
        /// </summary>
        public PMCacheEntry createCacheKey(OID oid, State state)
        {
            PMCacheEntry result = new PMCacheEntry(currentRefType, oid, state, queue, pm.getTxnCounter());
            return result;
        }

        /// <summary>
        /// Outside an active transaction nothing is tracked, and the sm is still returned so the
        /// call can be chained.
        /// </summary>
        public PCStateMan addForProcessing(PCStateMan sm)
        {
            if(!pm.isActive())
            {
                return sm;
            }
            processList.add(sm);
            return sm;
        }

        /// <summary>
        /// A NULL_STATE value means the datastore has no row, so this throws objectNotFound with
        /// the store class and key; this needs a non-null sm. Otherwise the sm takes the new data
        /// under the current overwrite mode and is queued for transaction processing.
        /// </summary>
        [JavaFlags(0)]
        public PCStateMan updateSm(State value, PCStateMan sm, OID key)
        {
            if(value== NULLState.NULL_STATE)
            {
                    throw BindingSupportImpl.getInstance().objectNotFound("No row for " +
                        sm.getClassMetaData().storeClass + " " + key.toSString());

            }
            if(sm!=null)
            {
                sm.updateWith(value, pm, overWriteMode);
                //process change state
                addForProcessing(sm);
            }

            return sm;
        }


        public void processReferenceQueue()
        {
            LocalPMCache localPmCache = this;
            localPmCache.processReferenceQueueImp();
        }

        /// <summary>
        /// Drains the queue until poll returns null. A reference is skipped when its owning entry
        /// no longer holds it, so an entry that has since taken a new reference is left in place.
        /// Any other owner is unlinked from the bucket computed from its mapped OID's hash.
        /// </summary>
        private void processReferenceQueueImp()
        {
            PMCacheEntryOwnerRef pmCacheEntryOwnerRef;
            while ((pmCacheEntryOwnerRef = (PMCacheEntryOwnerRef) queue.poll()) != null)
            {
                PMCacheEntry pmCacheEntry = pmCacheEntryOwnerRef.getOwner();
                if (!pmCacheEntry.hasReference(pmCacheEntryOwnerRef))
                {
                    continue;
                }
                LocalPMCache localPmCache = this;
                PMCacheEntry pmCacheEntry1 = pmCacheEntry;
                PMCacheEntry [] table = m_keyTable;
                OID key = pmCacheEntry.mappedOID;
                localPmCache.removeImp(pmCacheEntry1, table, indexFor(!(key is string) ? ((object)key).GetHashCode() : StringImpl.hashCode((string)(object)key), m_keyTable.Length));
            }
        }

        /// <summary>
        /// goes through all objects involved in a transaction and commits the changes.
        /// </summary>
        public void doCommit(bool retainValues)
        {
            // Stale entries are drained first, so the commit loop does not run over entries the
            // collector has already cleared.
            LocalPMCache localPmCache = this;
            localPmCache.processReferenceQueueImp();
            TransactionalList transactionalList1 = processList;
            Iterator iterator = processList.iterator();
            try
            {
                // The list is held read-only while the commits run, and the finally block restores
                // it even if a commit throws. In that case the list is not cleared and keeps its
                // entries.
                transactionalList1.setReadOnly(true);
                while (iterator.hasNext())
                {
                    PMCacheEntry pmCacheEntry = (PMCacheEntry) iterator.next();
                    PCStateMan pcStateMan = (PCStateMan) pmCacheEntry.get();
                    // An entry whose referent has already been collected has nothing to commit, so
                    // it is skipped.
                    if (pcStateMan != null)
                        pcStateMan.commit(pm);
                }
                processList.clear();
            }
            finally
            {
                transactionalList1.setReadOnly(false);
            }
        }

        /// <summary>
        /// Mirrors doCommit but rolls each live state manager back. The list is not made read-only
        /// while the loop runs.
        /// </summary>
        public void doRollback(bool retainValues)
        {
            LocalPMCache localPmCache = this;
            localPmCache.processReferenceQueueImp();
            Iterator iterator = processList.iterator();
            while (iterator.hasNext())
            {
                PMCacheEntry pmCacheEntry = (PMCacheEntry) iterator.next();
                PCStateMan pcStateMan = (PCStateMan) pmCacheEntry.get();
                if (pcStateMan != null)
                    pcStateMan.rollback();
            }
            processList.clear();
        }

        /// <summary>
        /// Refreshes every live tracked state manager. Unlike commit and rollback, it neither
        /// drains the queue first nor clears the process list.
        /// </summary>
        public void doRefresh(bool strict)
        {
            Iterator iterator = processList.iterator();
            while (iterator.hasNext())
            {
                PMCacheEntry pmCacheEntry = (PMCacheEntry) iterator.next();
                PCStateMan pcStateMan = (PCStateMan) pmCacheEntry.get();
                if (pcStateMan != null)
                    pcStateMan.refresh();
            }
        }

        /// <summary>
        /// Walks every chain in every bucket. Only PCStateMan values are marked for reload; entries
        /// that hold a bare State are left untouched.
        /// </summary>
        public void doMarkReloadNeeded()
        {
            LocalPMCache localPmCache = this;
            localPmCache.processReferenceQueueImp();
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            foreach (PMCacheEntry pmCacheEntry in m_keyTable)
            {
                for (PMCacheEntry pmCacheEntry2 = pmCacheEntry; pmCacheEntry2 != null; pmCacheEntry2 = pmCacheEntry2.next)
                {
                    Object o = pmCacheEntry2.get();
                    if (o != null && o is PCStateMan)
                        ((PCStateMan) o).setLoadRequiredIfNeededClearOrig();
				}
			}
		}

        /// <summary>
        /// Stamps the counter on every entry, both managed and bare. addState later passes this
        /// stamp to doRefreshPNTObjects to decide whether cached data needs a refresh.
        /// </summary>
        public void doSetTxnCounter(int counter)
        {
            LocalPMCache localPmCache = this;
            localPmCache.processReferenceQueueImp();
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            foreach (PMCacheEntry pmCacheEntry in m_keyTable)
            {
                for (PMCacheEntry pmCacheEntry2 = pmCacheEntry; pmCacheEntry2 != null; pmCacheEntry2 = pmCacheEntry2.next)
                    pmCacheEntry2.txnCounter = counter;
            }
        }

        public void addRealOID(PCStateMan sm)
        {
            LocalPMCache localPmCache = this;
            localPmCache.reMapWithRealOID(sm);
        }

        /// <summary>
        /// Moves an entry from its temporary OID to the real one. A reference-equal mapping means
        /// there is nothing to do. If both hashes land in the same bucket, the entry is only
        /// rehashed in place. Otherwise it is unlinked from the old bucket, rehashed and pushed
        /// onto the head of the new one, and bl stays the same because it is a move.
        /// </summary>
        private void reMapWithRealOID(PCStateMan sm)
        {
            if (sm.cacheEntry.mappedOID == sm.oid.getRealOID())
                return;
            int index = indexFor(sm.cacheEntry.hash, m_keyTable.Length);
            OID oid1 = sm.oid.getRealOID();
            int newIndex = indexFor(!(oid1 is string) ? ((object)oid1).GetHashCode() : StringImpl.hashCode((string)(object)oid1), m_keyTable.Length);
            if (index == newIndex )
            {
                OID oid2 = sm.oid.getRealOID();
                sm.cacheEntry.reHash(oid2);
                // resolve is given the state manager's State whichever branch runs, so both the
                // in-place and the moving path do this step.
                oid2.resolve(sm.state);
                return;
            }
            // With no predecessor the entry is the bucket head, so the head slot must be pointed
            // past it before unlinking, or the old bucket would still reach the moved entry.
            if (sm.cacheEntry.prev == null)
            {
                m_keyTable[index] = sm.cacheEntry.next;
            }
            sm.cacheEntry.unlinkNextList();
            OID oid3 = sm.oid.getRealOID();
            sm.cacheEntry.reHash(oid3);
            oid3.resolve(sm.state);
            sm.cacheEntry.setNext(m_keyTable[newIndex]);
            m_keyTable[newIndex] = sm.cacheEntry;
        }

        /// <summary>
        /// Drains dead entries, then asks every live PCStateMan to check its own model consistency;
        /// bare State entries are skipped.
        /// </summary>
        public void checkModelConsistency()
        {
            LocalPMCache localPmCache = this;
            localPmCache.processReferenceQueueImp();
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            foreach (PMCacheEntry pmCacheEntry in m_keyTable)
            {
                PMCacheEntry pmCacheEntry1 = pmCacheEntry;
                while (pmCacheEntry1 != null)
                {
                    Object o = pmCacheEntry1.get();
                    if (o != null && o is PCStateMan)
                        ((PCStateMan) o).checkModelConsistency();
                    pmCacheEntry1 = pmCacheEntry1.next;
                }
            }
        }

        /// <summary>
        /// Merges freshly read data into the cache. If the key already maps to a live value, that
        /// value is updated in place. If the value was collected, the dead entry is dropped and a
        /// new one is inserted as if the key were absent. A NULL_STATE value for an absent key
        /// inserts nothing and returns null. Returns the new or updated PCStateMan when manage is
        /// true, and otherwise null unless the key already maps to a state manager.
        /// </summary>
        [JavaFlags(4)]
        public PCStateMan addState(OID key, State value, bool manage, PCStateMan[] addSm)
        {
            LocalPMCache localPmCache = this;
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            OID x = key;
            // String keys hash through StringImpl.hashCode and all other keys through GetHashCode,
            // the same rule used by every lookup and removal in this cache.
            int hash = (!(x is string) ? ((object)x).GetHashCode() : StringImpl.hashCode((string)(object)x));
            int index = indexFor(hash, m_keyTable.Length);
            for (PMCacheEntry entry1 = m_keyTable[index]; entry1 != null; entry1 = entry1.next)
            {
                if ((entry1.GetHashCode() == hash) && LocalPMCache.eq(key, entry1.mappedOID))
                {
                    Object o = entry1.get();
                    if (o == null)
                    {
                        // The referent is gone, so the dead entry is unlinked and the loop breaks
                        // to the insert path below, which adds a fresh entry for this key.
                        localPmCache.removeImp(entry1, m_keyTable, index);
                        break;
                    }
                    bool refreshObjects;
                    int r;
                    // A refresh happens only when the persistence manager reports that this
                    // entry's counter stamp needs refreshing and the transaction is active and
                    // optimistic; if either check fails, r stays 0.
                    if (!pm.doRefreshPNTObjects(entry1.txnCounter) || !pm.isActiveOptimistic())
                        r = 0;
                    else
                        r = 1;
                    refreshObjects = r != 0;
                    if (o is PCStateMan)
                    {
                        PCStateMan sm = (PCStateMan) o;
                        if (refreshObjects)
                        {
                            // Only persistent-nontransactional managers lose their cached fields
                            // on refresh. Every refreshed entry gets a new counter stamp, so it is
                            // not refreshed again within the same counter value.
                            if (sm.isPNonTx())
                            {
                                sm.state.clear();
                                sm.reset();
                            }
                            entry1.txnCounter = pm.getTxnCounter();
                        }
                        // An existing state manager always goes through updateSm, so a NULL_STATE
                        // value throws here instead of returning null.
                        return localPmCache.updateSm(value, sm, key);
                    }
                    State state = (State) o;
                    // For a bare cached State, a NULL_STATE value means the row is gone, so the
                    // entry is dropped.
                    if (value == NULLState.NULL_STATE)
                    {
                        localPmCache.removeImp(entry1, m_keyTable, index);
                        return null;
                    }

                    if (overWriteMode || refreshObjects)
                    {
                        state.clear();
                        if (refreshObjects)
                        {
                            ClassMetaData cmd = state.getClassMetaData();
                            if (cmd.identityType == ClassMetaData.IDENTITY_TYPE_APPLICATION)
                            {
                                // For application identity the key fields are copied back into the
                                // State that was just cleared.
                                state.copyFields(key);
                            }
                            entry1.txnCounter = pm.getTxnCounter();
                        }

                    }

                    if (manage)
                    {
                        // When managing, the new value is filled in from the old cached state and
                        // the same entry is turned into a state manager. The new manager is also
                        // returned through addSm[0].
                        value.updateNonFilled(state);
                        return entry1.upgradeToSm(addSm[0] = pm.reManage(key, value), queue);
                    }
                    // When not managing, the cached state keeps its own data and takes only the
                    // fields it was missing from value.
                    state.updateNonFilled(value);
                    return null;
                }
            }
            if (value == NULLState.NULL_STATE)
            {
                return null;
            }
            else
            {
                PCStateMan nsm = null;
                PMCacheEntry e;
                if (manage)
                    e = createCacheKey(nsm = addSm[0] = pm.reManage(key, value));
                else
                    e = createCacheKey(key, value);

                // New entries go to the bucket head. Post-increment compares the old count, so
                // with threshold 12 the 13th insertion sees 12 >= 12 and doubles the table from 16
                // to 32 buckets.
                e.setNext(m_keyTable[index]);
                m_keyTable[index] = e;
                if (bl++ >= threshold)
                    localPmCache.resize(2 * m_keyTable.Length);
                return nsm;
            }
        }

        /// <summary>
        /// Unlinks e from bucket i and decrements bl through clearCE. If the bucket is empty or
        /// does not contain e, nothing changes and bl stays the same.
        /// </summary>
        void removeImp(PMCacheEntry e, PMCacheEntry[] table, int i)
        {
            LocalPMCache localPmCache = this;
            if (table[i] == null)
                return;
            if (table[i] == e)
            {
                // A head entry is replaced by its successor before clearCE, so the bucket slot
                // never points at the removed entry.
                table[i] = e.next;
                localPmCache.clearCE(e);
            }
            else
            {
                for (PMCacheEntry pmCacheEntry = table[i].next; pmCacheEntry != null; pmCacheEntry = pmCacheEntry.next)
                {
                    if (pmCacheEntry == e)
                    {
                        localPmCache.clearCE(e);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlinks the entry from its neighbours, clears its referent and lowers the entry count by
        /// one.
        /// </summary>
        private void clearCE(PMCacheEntry e)
        {
            e.unlinkNextList();
            e.clear();
            --bl;
        }

        /// <summary>
        /// Maps a state manager under its available OID. A live entry for the same key that holds a
        /// different object is an internal error. If it holds the same object, nothing is inserted
        /// and value is returned. A collected entry for the key is removed first and then replaced.
        /// </summary>
        public PCStateMan addSm(OID key, PCStateMan value)
        {
            LocalPMCache localPmCache = this;
            key = key.getAvailableOID();
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            OID x = key;
            int hash = (!(x is string) ? ((object)x).GetHashCode() : StringImpl.hashCode((string)(object)x));
            int index = indexFor(hash, m_keyTable.Length);
            for (PMCacheEntry entry1 = m_keyTable[index]; entry1 != null; entry1 = entry1.next)
            {
                if (entry1.hash == hash && LocalPMCache.eq(key, entry1.mappedOID))
                {
                    Object o = entry1.get();
                    if (o != null)
                    {
                        if (o != null && o != value)
                            throw BindingSupportImpl.getInstance().@internal("Inconsistent mapping for id '" + key.toPkString() + "'");
                        return value;
                    }
                    localPmCache.remove(entry1);
                    break;
                }
            }
            // An entry the state manager already owns is reused, so its cacheEntry link stays
            // valid after remapping.
            PMCacheEntry entry2 = value.cacheEntry;
            if (entry2 == null)
                entry2 = localPmCache.createCacheKey(value);
            entry2.setNext(m_keyTable[index]);
            m_keyTable[index] = entry2;
            // Same growth rule as in addState: the old count is compared before it is incremented.
            if (bl++ >= threshold)
                localPmCache.resize(2 * m_keyTable.Length);
            return value;
        }

        /// <summary>
        /// This sets the <c>InterceptDfgFieldAccess</c> flag in all the PCStateMan.<br/>
        /// This is just a hack so that the old version can be compared with the current
        /// version in the PM.com.valvirel.core.jdo.ValvirelPersistenceManager.getObjectById(Object, boolean)
        /// </summary>
        /// <param name="on">The value to change the interceptDfgFieldAccess flag.</param>

        public void setInterceptDfgFieldAccess(bool on)
        {
            // Drains dead entries, then pushes the flag to every live PCStateMan in the table.
            LocalPMCache localPmCache = this;
            localPmCache.processReferenceQueueImp();
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            foreach (PMCacheEntry pmCacheEntry in m_keyTable)
            {
                for (PMCacheEntry pmCacheEntry2 = pmCacheEntry; pmCacheEntry2 != null; pmCacheEntry2 = pmCacheEntry2.next)
                {
                    Object o = pmCacheEntry2.get();
                    if (o != null && o is PCStateMan)
                        ((PCStateMan) o).setInterceptDfgFieldAccess(on);
                }
            }
        }

        /// <summary>
        /// Evicts every live state manager first and drains the reference queue afterwards, so
        /// references cleared during eviction are removed in the same call.
        /// </summary>
        public void evict()
        {
            LocalPMCache localPmCache = this;
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            foreach (PMCacheEntry pmCacheEntry in m_keyTable)
            {
                for (PMCacheEntry pmCacheEntry2 = pmCacheEntry; pmCacheEntry2 != null; pmCacheEntry2 = pmCacheEntry2.next)
                {
                    Object o = pmCacheEntry2.get();
                    if (o != null && o is PCStateMan)
                        ((PCStateMan) o).evict();
                }
            }
            localPmCache.processReferenceQueueImp();
        }

        /// <summary>
        /// Returns the State itself for bare entries and the state manager's state for managed
        /// ones; a missing or collected entry gives null.
        /// </summary>
        public State getStateByOID(OID oid)
        {
            LocalPMCache localPmCache = this;
            Object valueByOid = localPmCache.getValueByOid(oid);
            if (valueByOid == null)
                return null;
            if (valueByOid is PCStateMan)
                return ((PCStateMan) valueByOid).state;
            return (State) valueByOid;
        }

        /// <summary>
        /// A collected entry counts as absent, and getValueByOid removes it while checking.
        /// </summary>
        public bool contains(OID oid)
        {
            LocalPMCache localPmCache = this;
            int found;
            if (localPmCache.getValueByOid(oid) == null)
                found = 0;
            else
                found = 1;
            return found != 0;
        }

        /// <summary>
        /// Looks the key up by its available OID and removes a collected entry. A bare State is
        /// upgraded to a managed PCStateMan only when manage is true; otherwise null is returned
        /// even though the key is cached.
        /// </summary>
        public PCStateMan getByOID(OID oid, bool manage)
        {
            LocalPMCache localPmCache = this;
            PMCacheEntry pmCacheEntry = localPmCache.getByOID(oid.getAvailableOID());
            if (pmCacheEntry == null)
                return null;
            Object o = pmCacheEntry.get();
            if (o == null)
            {
                localPmCache.remove(pmCacheEntry);
                return null;
            }
            if (o is PCStateMan)
                return (PCStateMan) o;
            if (!manage)
                return null;
            return pmCacheEntry.upgradeToSm(pm.reManage(oid, (State) o), queue);
        }

        /// <summary>
        /// Uses the OID exactly as given, without getAvailableOID, and always upgrades a bare State
        /// to a state manager.
        /// </summary>
        public PCStateMan getByNewObjectOID(NewObjectOID oid)
        {
            LocalPMCache localPmCache = this;
            PMCacheEntry pmCacheEntry = localPmCache.getByOID(oid);
            if (pmCacheEntry == null)
                return null;
            Object o = pmCacheEntry.get();
            if (o == null)
            {
                localPmCache.remove(pmCacheEntry);
                return null;
            }
            if (o is PCStateMan)
                return (PCStateMan) o;
            return pmCacheEntry.upgradeToSm(pm.reManage(oid, (State) o), queue);
        }

        private Object getValueByOid(OID oid)
        {
            LocalPMCache localPmCache = this;
            PMCacheEntry pmCacheEntry = localPmCache.getByOID(oid.getAvailableOID());
            if (pmCacheEntry == null)
                return null;
            Object o = pmCacheEntry.get();
            if (o == null)
            {
                localPmCache.remove(pmCacheEntry);
                return null;
            }
            return o;
        }
        
        /// <summary>
        /// Plain lookup that returns the first entry with an equal hash and OID, even if its
        /// referent has been collected. Callers check get() and remove dead entries themselves.
        /// </summary>
        private PMCacheEntry getByOID(OID oid)
        {
            OID x = oid;
            int hash = (!(x is string) ? ((object)x).GetHashCode() : StringImpl.hashCode((string)(object)x));
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            for (PMCacheEntry pmCacheEntry = m_keyTable[indexFor(hash, m_keyTable.Length)]; pmCacheEntry != null; pmCacheEntry = pmCacheEntry.next)
            {
                if (pmCacheEntry.hash == hash && LocalPMCache.eq(oid, pmCacheEntry.mappedOID))
                    return pmCacheEntry;
            }
            return null;
        }

        /// <summary>
        /// Resets every entry and cuts its next and prev links, then empties the process list and
        /// starts over with a new table at the size and threshold the cache was created with.
        /// </summary>
        public void clear()
        {
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            foreach (PMCacheEntry entry1 in m_keyTable)
            {
                PMCacheEntry next;
                for (PMCacheEntry pmCacheEntry = entry1; pmCacheEntry != null; pmCacheEntry = next)
                {
                    next = pmCacheEntry.next;
                    pmCacheEntry.reset();
                    pmCacheEntry.next = null;
                    pmCacheEntry.prev = null;
                }
            }
            processList.clear();
            bl = 0;
            {
                int capacity = createdSize;
                if (capacity < 0)
                    throw new java.lang.NegativeArraySizeException();
                this.m_keyTable = new PMCacheEntry[capacity];
                threshold = createdThreshold;
            }
        }

        /// <summary>
        /// The list is searched for the sm's cache entry, not for the sm itself.
        /// </summary>
        public bool inProcessList(PCStateMan sm)
        {
            LocalPMCache localPmCache = this;
            bool result = localPmCache.processList.contains(sm.cacheEntry);
            return result;
        }


        public void remove(PCStateMan sm)
        {
            LocalPMCache localPmCache = this;
            localPmCache.remove(sm.cacheEntry);
        }

        /// <summary>
        /// Removes every entry in ce's bucket whose OID equals ce's mapped OID, not only ce itself.
        /// </summary>
        private void remove(PMCacheEntry ce)
        {
            LocalPMCache localPmCache = this;
            OID x = ce.mappedOID;
            int hash = (!(x is string) ? ((object)x).GetHashCode() : StringImpl.hashCode((string)(object)x));
            int newIndex = indexFor(hash, m_keyTable.Length);
            for (PMCacheEntry e = m_keyTable[newIndex]; e != null; e = e.next)
            {
                if (e.hash == hash && LocalPMCache.eq(ce.mappedOID, e.mappedOID))
                    localPmCache.removeImp(e, m_keyTable, newIndex);
            }
        }

        /// <summary>
        /// Throws if any entry sits in a bucket other than the one its OID hashes to, or if the
        /// number of chained entries differs from bl. It always returns null when both checks pass.
        /// </summary>
        private Set[] validate()
        {
            int j = 0;
            PMCacheEntry [] m_KeyTable = this.m_keyTable;
            for (int i = 0; i < m_KeyTable.Length; ++i)
            {
                for (PMCacheEntry e = m_KeyTable[i]; e != null; e = e.next)
                {
                    OID x = e.mappedOID;
                    int newIndex = indexFor(!(x is string) ? ((object)x).GetHashCode() : StringImpl.hashCode((string)(object)x), m_keyTable.Length);
                    if (newIndex != i)
                        throw BindingSupportImpl.getInstance().@internal("The entry is not at the correct pos");
                    ++j;
                }
            }
            if (j != bl)
                throw BindingSupportImpl.getInstance().@internal("The counted size == " + j + " but size is " + bl);
            return null;
        }

        /// <summary>
        /// Writes each non-empty bucket index followed by its chained entries to standard output.
        /// </summary>
        public void dump()
        {
            java.lang.System.@out.println("\n\n\nLocalPMCache.dump: START");
            PMCacheEntry [] m_KeyTable = this.m_keyTable;
            for (int i = 0; i < m_KeyTable.Length; ++i)
            {
                PMCacheEntry entry = m_KeyTable[i];
                bool firstInBucket = true;
                for (; entry != null; entry = entry.next)
                {
                    if (firstInBucket)
                    {
                        java.lang.System.@out.println("j = " + i);
                        firstInBucket = false;
                    }
                    java.lang.System.@out.println("e = " + entry);
                }
            }
            java.lang.System.@out.println("LocalPMCache.dump: END \n\n\n");

        }

        /// <summary>
        /// Rehashes the contents of this LocalPMCache into a new array with a larger capacity.
        /// <p/> Called when size is approximately &gt; capacity * load factor.
        /// </summary>
        /// <param name="newCapacity">The new capacity, MUST be a power of two, and
        /// greater than the current capacity.
        /// </param>

        private void resize(int newCapacity)
        {
            LocalPMCache localPmCache = this;
            PMCacheEntry [] m_keyTable = this.m_keyTable;
            int capacity = m_keyTable.Length;
            if (capacity == MAXIMUM_CAPACITY)
            {
                threshold = int.MaxValue;
            }
            else
            {
                PMCacheEntry [] newTable;
                int size = newCapacity;
                if (size < 0)
                    throw new java.lang.NegativeArraySizeException();
                newTable = new PMCacheEntry[size];
                localPmCache.transfer(newTable);
                this.m_keyTable = newTable;
                threshold = Utilities.floatToInt(newCapacity * loadFactor);
            }
        }

        /// <summary>
        /// Moves every chain into newTable and recounts bl from the entries it moves. Collected
        /// entries at the front of a chain are cleared and dropped, and are not counted. From the
        /// first live entry onward, every entry is moved and counted, including later ones whose
        /// referents are gone.
        /// </summary>
        private void transfer(PMCacheEntry[] newTable)
        {
            PMCacheEntry [] src = m_keyTable;
            int newCapacity = newTable.Length;
            bl = 0;
            for (int j = 0; j < src.Length; ++j)
            {
                PMCacheEntry e = src[j];
                if (e != null)
                {
                    for (;;)
                    {
                        if (e == null)
                            break;
                        if (e.get() == null)
                        {
                            e.clear();
                            e = e.next;
                        }
                        else
                            break;
                    }
                    if (e == null)
                        continue;
                    src[j] = null;
                    do
                    {
                        ++bl;
                        PMCacheEntry next = e.next;
                        // Each entry keeps its stored hash, so only the mask changes: hash 37 goes
                        // to bucket 5 with 16 buckets and to bucket 5 with 32, while hash 21 goes
                        // to 5 and then to 21.
                        int i = indexFor(e.hash, newCapacity);
                        e.unlinkNextList(); //override the next list
                        e.setNext(newTable[i]);
                        newTable[i] = e;
                        e = next;
                    } while (e != null);
                }
            }
        }

        /// <summary>
        /// Test if x and y are equal
        /// </summary>
        /// <param name="x">The first <c>OID</c>.</param>
        /// <param name="y">The second <c>OID</c>.</param>
        /// <returns><c>true</c> iff x and y are equal.</returns>
        [JavaFlags(8)]
        public static bool eq(OID x, OID y)
        {
            // A reference-equal match skips the Equals call; otherwise x.Equals(y) decides.
            int equal;
            if (x == y)
                equal = 1;
            else if (x.Equals(y))
                equal = 1;
            else
                equal = 0;
            return equal != 0;
        }

        /// <summary>
        /// Returns an index for hash such that it's made within the table-bounds.
        /// </summary>
        /// <param name="h">The hashcode value to be remainderized.</param>
        /// <param name="length">The table length.</param>
        /// <returns>The remainderized index made in the table bounds.</returns>
        [JavaFlags(8)]
        public static int indexFor(int h, int length)
        {
            // Masking with length - 1 acts as a modulo only because the length is a power of two,
            // and it always gives a non-negative index: -1 & 15 = 15, 37 & 15 = 5.
            return h & (length - 1);
        }

        /// <summary>
        /// Return the number of key-value mappings in this
        /// <c>LocalPMCache</c>.
        /// </summary>
        /// <returns>The amount of key-value mappings in this table.</returns>
        public int size()
        {
            // The count includes entries whose referents were collected but have not yet been
            // drained from the queue.
            return bl;
        }

        /// <throws>CloneNotSupportedException</throws> 
        /// <summary>
        /// Returns a shallow copy of this <c>LocalPMCache</c>. (The keys and
        /// values themselves are not cloned.)
        /// <p/> NOTE that we make a shallow clone meaning the entire weak
        /// reference 'lists' are of course not cloned, as this would not
        /// work with the garbage collector working.
        /// </summary>
        /// <returns>The copy.</returns>

        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [JavaFlags(4227076)]
        public new Object MemberwiseClone()
        {
            // Only a shallow copy is made: the copy shares the bucket array, the queue and the
            // process list with the original.
            ObjectImpl.clone(this);
            Object base2 = base.MemberwiseClone();
            return base2;
        }

        /// <returns>A string representation for this <c>LocalPMCache</c>.</returns>

        [JavaFlags(4227073)]
        public override String ToString()
        {
            String returnString = ObjectImpl.jloToString(this);
            return returnString;
        }

    }
}
