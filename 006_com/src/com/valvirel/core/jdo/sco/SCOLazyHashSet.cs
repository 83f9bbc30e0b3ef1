using System;
using java.util;
using OpenAccess.SPI.dataobjects;
using com.valvirel.core.metadata;
using com.valvirel.core.common;

namespace com.valvirel.core.jdo.sco
{
		
	/// <summary> Lazy backing set which wraps a HashSet. This is the default set
	/// implementation used by Valvirel.
	/// 
	/// The rules for ordering are:
	/// inserted values will be after anything else in the collection
	/// updated values (update not supported at this time) will be in their original position
	/// removed values are gone
	/// 
	/// </summary>
	public class SCOLazyHashSet:HashSet, ValvirelAdvancedSCO, ValvirelSCOCollection
	{
		
		// These must be transient because the appserver may serialize
		// them to store in a HTTP session.
        [NonSerialized] private PersistenceCapable owner;
        [NonSerialized] private FieldMetaData fmd;
        [NonSerialized] private ValvirelStateManager sm;
        [NonSerialized] private PersistenceContext pContext;

		// This is just a copy of the providedSetData that is constructed lazily	
        [NonSerialized] private HashSet backingSet;

        [NonSerialized] private bool cleared;
        [NonSerialized] private bool resolved;
        [NonSerialized] private CollectionData providedSetData;

		/// <summary>
		/// This may be null as we created it lazily. It is a HashSet which contains
		/// the proper equality compatible objects and should only be initialized when we need to perform
		/// semantically correct set operations like contains().
		/// 
		/// Keys of this will only every be IDBase when dealing with a valvirel PC otherwise
		/// they will be equal compatible (duh).
		/// </summary>
        [NonSerialized] private HashSet hcSet;

        [NonSerialized] private Object[] beforeData;

        public SCOLazyHashSet(PersistenceCapable owner, FieldMetaData fmd, ValvirelStateManager sm, PersistenceContext pContext)
        {
            this.owner = owner;
            this.fmd = fmd;
            this.sm = sm;
            this.pContext = pContext;
        }

        public SCOLazyHashSet(PersistenceCapable owner, FieldMetaData fmd, ValvirelStateManager stateManager, PersistenceContext pContext, Collection set)
            : this(owner, fmd, stateManager, pContext)
        {
            // A set built from an existing collection counts as already loaded and never fetches.
            resolved = true;
            backingSet = new HashSet(set);
        }

        public SCOLazyHashSet(PersistenceCapable owner, FieldMetaData fmd, ValvirelStateManager stateManager, PersistenceContext pContext, CollectionData mapData)
            : this(owner, fmd, stateManager, pContext)
        {
            this.providedSetData = mapData;
        }


        /// <summary>
        /// The field is fetched only when no data has been provided and the set was not cleared.
        /// After clear() nothing is read back from the store. backingSet always ends up non-null.
        /// </summary>
        private void fetchData(bool fieldOnly)
        {
            if ((providedSetData == null) && !cleared)
            {
                sm.fetchField(fmd, fieldOnly);
            }
            if (backingSet == null)
            {
                // Backing list is always lazy - so this normally does nothing
                backingSet = new HashSet();
            }
        }

        /// <summary>
        /// Read-only view of the local contents; empty if nothing was ever added or loaded.
        /// </summary>
        public Collection getInserted(PersistenceContext sm)
        {
            if (backingSet == null)
                return Collections.EMPTY_SET;
            else
                return Collections.unmodifiableCollection(backingSet);
        }

        /// <summary>
        /// Data supplied by the state manager is taken only once. It is ignored if data is already
        /// present or the set was cleared, so a later fetch cannot overwrite a clear.
        /// </summary>
        public void providedData(Object data)
        {
            if (!(providedSetData != null || cleared))
            {
                providedSetData = new CollectionData
                {
                    valueCount = ((Object[])data).Length,
                    values = (Object[])data
                };
            }
        }

        /// <summary>
        /// hcSet is built once per load. With eager elements the stored ids are turned into
        /// objects; with lazy elements the raw values are used as keys.
        /// </summary>
        private void createHashBasedProvidedSet()
        {
            if (providedSetData != null)
            {
                if (hcSet == null)
                {
                    if (!fmd.isLazyScoElements())
                    {
                        // This can happen when we fetch a lazy set, add to it, then fetch while
                        // objectFetchesAreEager=true. This will flatteten out our set.
                        //
                        // Note that we resolve all of the eager loaded
                        // keys here.
                        // NOTE: Assumes pc types here
                        Object[] arr = Utils.getObjectsById(providedSetData.values, providedSetData.values.Length, (ValvirelPMInternal)pContext, fmd, fmd.isKeyTypePC());
                        hcSet = new HashSet(arr.Length);
                        for (int i = 0; i < arr.Length; i++)
                            hcSet.add(arr[i]);
                    }
                    else
                    {
                        hcSet = new HashSet(providedSetData.valueCount);
                        for (int i = 0; i < providedSetData.valueCount; i++)
                            hcSet.add((providedSetData.values[i]));
                    }
                }
            }
        }


        /// <summary>
        /// Turns the loaded ids into objects, then adds the items already in backingSet, so
        /// elements added before the first load stay in the result. A cleared set skips this, so
        /// earlier contents are never brought back after clear().
        /// </summary>
        private void resolveImp(CollectionData md)
        {
            if (cleared)
                return;

            if (md != null)
            {
                Object[] arr = Utils.getObjectsById(md.values, md.values != null ? md.values.Length : 0, (ValvirelPMInternal)pContext, fmd, fmd.isElementTypePC(), 2);
                int sz = arr.Length;
                HashSet newSet = new HashSet(sz);
                for (int i = 0; i < sz; i++)
                    newSet.add(arr[i]);
                // We need to store away our before data for updates which need old image
                beforeData = arr;
                if (backingSet != null)
                {
                    for(var iterator = backingSet.iterator(); iterator.hasNext();)
                    {
                        newSet.add(iterator.next());
                    }
                }
                backingSet = newSet;
            }
        }

        /// <summary>
        /// Order matters: fetchData must fill providedSetData before resolveImp merges it.
        /// Afterwards the raw data and hcSet are dropped, and backingSet alone holds the whole set.
        /// </summary>
        private void resolve()
        {
            if (!resolved)
            {
                fetchData(false);
                resolveImp(providedSetData);
                resolved = true;
                providedSetData = null;
                hcSet = null;
            }
        }

        /// <summary>
        /// Without a state manager the set is detached and backingSet is used as it stands.
        /// Otherwise mustResolve loads full objects, while false only builds the
        /// equality-compatible hcSet from the raw data.
        /// </summary>
        private void checkData(bool mustResolve)
        {
            if (sm != null)
            {
                if (!resolved)
                {
                    if (mustResolve)
                        resolve();
                    else
                        createPSetWithEqualityCompatibleKeys();
                }
            }
        }

        /// <summary>
        /// Hollow a PSet fetching its Field data and ensuring its keys are raw hash compatible. This
        /// should only be used to do semantically correct equality checking/adding/removing
        /// 
        /// Fix for caching
        /// </summary>
        private void createPSetWithEqualityCompatibleKeys()
        {
            fetchData(true);
            createHashBasedProvidedSet();
        }


        /// <summary>
        /// Once resolved, the diff is the full contents against beforeData, and after clear() they
        /// replace the stored contents. While unresolved with provided data, every original value
        /// plus every local add (as an OID for persistent elements) goes out as inserted, with
        /// status 1. A HashSet removes duplicates of items that were already stored.
        /// </summary>
        public CollectionDiff getCollectionDiff(PersistenceContext pm)
        {
            if (resolved)
            {
                // All good - we can just use the backing list
                var backingSetArr = backingSet.toArray();
                return CollectionDiffUtil.getUnorderedCollectionDiff(fmd, pm, backingSetArr, backingSetArr.Length, beforeData != null ? beforeData : null, cleared);
            }

            if (fmd.isIncludeAllDataInDiff())
            {
                // Need to resolve all of my references
                checkData(false);
            }

            if (providedSetData != null)
            {
                // Original set is really a list of Strings containing IDs. This is just a hollow
                // - it contains an list with a few inserted items.
                var cd = new UnorderedCollectionDiff(fmd);
                var allValues = new HashSet();
                // Add in all of the original values
                for (int i = 0; i < providedSetData.values.Length; i++)
                    allValues.add(providedSetData.values[i]);

                // Add in the inserted values - bear in mind that we might have duplicates which are not inserted - so we have
                // to just leave those be
                if (backingSet != null)
                {
                    var isElementPc = fmd.isElementTypePC();
                    for(var iterator = backingSet.iterator(); iterator.hasNext();)
                    {
                        allValues.add(getCompatibleKey(iterator.next(), isElementPc));
                    }
                }
                cd.insertedValues = allValues.toArray();
                cd.status = 1;
                return cd;
            }

            // No local contents: an empty current set, with the cleared flag, tells the diff
            // whether the old contents are to be removed.
            if (backingSet == null)
            {
                return CollectionDiffUtil.getUnorderedCollectionDiff(fmd, pm, Utils.EMPTY_OBJECT_ARRAY, 0, providedSetData != null ? providedSetData.values : null, cleared);
            }

            var backingSetArray = backingSet.toArray();
            return CollectionDiffUtil.getUnorderedCollectionDiff(fmd, pm, backingSetArray, backingSetArray.Length, providedSetData != null ? providedSetData.values : null, cleared);
        }

        /// <summary>
        /// Reuses the caller's array when it is long enough, so values may be longer than
        /// valueCount. Only the first valueCount entries are valid.
        /// </summary>
        public CollectionData fillCollectionData(CollectionData collectionData)
        {
            checkData(true);

            // Prepare collection data
            int sz = size();
            collectionData.valueCount = sz;
            var collectionDataValues = collectionData.values;
            object[] arr = collectionDataValues == null || collectionDataValues.Length < sz ? new Object[sz] : collectionDataValues;

            // fill collection data
            int n = 0;
            for (var iterator = backingSet.iterator(); iterator.hasNext();)
            {
                arr[n++] = iterator.next();
            }

            collectionData.values = arr;
            return collectionData;
        }

        /// <summary>
        /// Unresolved data is loaded before the links are cut, because no data can be fetched once
        /// sm is null.
        /// </summary>
        public void makeTransient()
        {
            if (providedSetData != null)
                resolve();
            this.owner = null;
            sm = null;
            hcSet = null;
            beforeData = null;
            fmd = null;
        }

        public void release()
        {
            this.owner = null;
            sm = null;
            hcSet = null;
            beforeData = null;
            fmd = null;
        }

        public void makeDirty()
        {
            if (sm != null)
                sm.makeDirty(owner, fmd.getManagedFieldNo());
        }

        public Object getOwner()
        {
            return owner;
        }

        /// <summary>
        /// Turns the set back into the raw, unresolved form after a save, and clears the cleared
        /// flag in every branch.
        /// </summary>
        public void reset()
        {
            // Resolved: the contents become the new provided data. Persistent elements are stored
            // as internal OIDs, so every such element must have a state manager.
            if (resolved)
            {
                // We can't reset my backingSet because it is actually an array wrapper - so we detach - constructing a new providedSetData from our data
                providedSetData = new CollectionData
                {
                    values = backingSet.toArray(),
                };

                providedSetData.valueCount = providedSetData.values.Length;

                if (fmd.isElementTypePC())
                {
                    for (int i = 0; i < providedSetData.values.Length; i++)
                    {
                        // Assumed to be a valvirel pc and not null
                        providedSetData.values[i] = pContext.getInternalOID((PersistenceCapable)providedSetData.values[i]);
                    }
                }

                beforeData = null;
                hcSet = null;
                backingSet = null;
                resolved = false;
            }
            else if (providedSetData != null && backingSet != null && !backingSet.isEmpty())
            {
                // Both sets are not empty - we need to smoosh them together into the original set
                var coll = providedSetData;
                var tmpHc = new HashSet(coll.values.Length);
                var sz = coll.valueCount;
                for (int i = 0; i < sz; i++)
                    tmpHc.add(coll.values[i]);

                // Asssumption - our list can never contain null items
                // We might already contain some of our new items from the backing list - so ensure equality compatible keys to prevent
                // dupes
                var isElementPc = fmd.isElementTypePC();
                for (var iterator = backingSet.iterator(); iterator.hasNext();)
                {
                    tmpHc.add(getCompatibleKey(iterator.next(), isElementPc));
                }

                // Clear out our backingSet
                this.backingSet = null;

                // We have to glom these together into an array - serialized form is always backend compatible array
                coll.valueCount = tmpHc.size();
                coll.values = new Object[coll.valueCount];
                int n = 0;
                for (var iterator = tmpHc.iterator(); iterator.hasNext();)
                {
                    coll.values[n++] = iterator.next();
                }

                providedSetData = coll;
                hcSet = null; // unlink full hc set - we need to change all of our keys
            }
            else
            {
                // After clear() only local adds are left, so they alone form the new provided
                // data. With none, the provided data is empty, and it is non-null so no refetch
                // happens.
                if (cleared)
                {
                    // All we have is a backingSet containing whatever new items there are
                    if (backingSet != null)
                    {
                        var coll = providedSetData = new CollectionData();
                        coll.valueCount = backingSet.size();
                        var isElementPc = fmd.isElementTypePC();
                        int n = 0;
                        coll.values = new Object[coll.valueCount];
                        for (var iterator = backingSet.iterator(); iterator.hasNext();)
                        {
                            coll.values[n++] = getCompatibleKey(iterator.next(), isElementPc);
                        }
                    }
                    else
                    {
                        // Empty - we never had our data - just a CLEAR operation
                        providedSetData = new CollectionData();
                    }
                }
            }
            cleared = false;
        }

        /**
         * Use this to get a key which if appropriate can be used to compare items in
         * our set.
         */
        private Object getCompatibleKey(Object key, bool isPcType)
        {
            // Persistent objects are compared by OID so they match the raw ids in the stored data.
            // Other values, and values already OIDs, are returned as they are.
            if (!isPcType)
                // Not a pc type - so it IS equality compatible
                return key;
            else if (key is OID)
                // If its already an ID then it doesn't need conversion
                return key;
            else if (key is PersistenceCapable)
            {
                // Potential dangling ref - convert it to its OID for serialized form
                return getInternalOID((PersistenceCapable)key);
            }
            else
                // Again - we'll assume equality compatibility is OK
                return key;
        }

        /// <summary>
        /// Null when the object has no state manager in this context.
        /// </summary>
        private OID getInternalOID(PersistenceCapable pc)
        {
            // ** NON TEA/EE ONLY **
            ValvirelStateManager vsm = pContext.getValvirelStateManager(pc);
            if (vsm != null)
            {
                return vsm.getOID();
            }
            else
                return null;

        }

        /// <summary>
        /// An object with no state manager, or with a new OID, has never been stored.
        /// </summary>
        private bool isNew(PersistenceCapable key)
        {
            ValvirelStateManager vsm = pContext.getValvirelStateManager(key);
            if (vsm == null)
                return true;
            return vsm.getOID().isNew();
        }

        /// <summary>
        /// Only checkData(false) runs here, so size can be found without loading objects. While
        /// unresolved, stored items sit in hcSet and local adds in backingSet, and the two counts
        /// are added together.
        /// </summary>
        public override int size()
        {
            checkData(false);
            if (backingSet == null)
                return 0;
            if (hcSet != null)
                return hcSet.size() + backingSet.size();
            return backingSet.size();
        }

        public override Iterator iterator()
        {
            checkData(true);
            return new DelegateIter(backingSet.iterator(), this);
        }

        public override bool isEmpty()
        {
            return size() == 0;
        }

        public override bool contains(Object o)
        {
            checkData(true);
            return backingSet.contains(o);
        }

        /// <summary>
        /// Called from iterators when they mutate - we always use these rules for collections
        /// whose order does not matter
        /// 
        /// 1) If already present - we still mark as dirty and store the
        /// ID in a values to refresh later.
        /// 
        /// 2) If not present in a backing list - we append to our providedSetData... We do not check
        /// existance at that level...
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool add(Object o)
        {
            // Adding a persistent element that is new needs no load, since it cannot already be in
            // the stored data. Any other add builds hcSet first so duplicates can be detected.
            makeDirty();
            if (owner != null)
            {
                if (!fmd.isElementTypePC() || !isNew((PersistenceCapable)o))
                    checkData(false);
            }
            if (backingSet == null)
                backingSet = new HashSet();
            var added = backingSet.add(o);
            // An element already in backingSet but also found in hcSet is removed from hcSet, so
            // size() does not count it twice. The lookup uses an OID when elements are eager and
            // the object when lazy.
            if (!added && hcSet != null)
            {
                // The object has already been added to our HC set so we have to
                // remove the old copy - as we are mutating the object - so our comparison
                // characteristics have usually changed
                if (fmd.isElementTypePC())
                {
                    if (fmd.isLazyScoElements())
                    {
                        added = hcSet.remove(o);
                    }
                    else
                    {
                        var id = getInternalOID((PersistenceCapable)o);
                        if (id != null)
                            added = hcSet.remove(id);
                    }
                }
                else
                    added = hcSet.remove(o);
            }
            return added;
        }

        /// <summary>
        /// The result is true if at least one add changed the set.
        /// </summary>
        public override bool addAll(Collection c)
        {
            bool haveChanged = false;
            for(var iterator = c.iterator(); iterator.hasNext();)
            {
                if (add(iterator.next()))
                {
                    haveChanged = true;
                }
            }
            if (haveChanged)
            {
                makeDirty();
                return true;
            }
            return false;
        }

        public override bool remove(Object o)
        {
            checkData(true);
            if (backingSet.remove(o))
            {
                makeDirty();
                return true;
            }
            return false;
        }

        public override bool removeAll(Collection c)
        {
            checkData(true);
            if (backingSet.removeAll(c))
            {
                makeDirty();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops all loaded and local data. The cleared flag keeps fetchData from reloading, and it
        /// makes the next diff remove the stored contents.
        /// </summary>
        public override void clear()
        {
            makeDirty();
            backingSet = new HashSet();
            beforeData = null;
            cleared = true;
            hcSet = null;
            providedSetData = null;
        }

        public override Object[] toArray()
        {
            checkData(true);
            return backingSet.toArray();
        }

        public override Object[] toArray(Object[] a)
        {
            checkData(true);
            return backingSet.toArray(a);
        }

        public override bool containsAll(Collection c)
        {
            checkData(true);
            return backingSet.containsAll(c);
        }

        public override bool retainAll(Collection c)
        {
            checkData(true);
            if (backingSet.retainAll(c))
            {
                makeDirty();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serialization writes a plain, fully loaded HashSet, because the fields that link to the
        /// store are not serialized.
        /// </summary>
        private Object writeReplace()
        {
            checkData(true);
            return backingSet;
        }

        public override System.String ToString()
        {
            checkData(true);
            return backingSet.ToString();
        }
    }
}
