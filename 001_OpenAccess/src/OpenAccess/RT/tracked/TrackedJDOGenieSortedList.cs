/*
 * Keeps a System.Collections.SortedList that also answers java.util.Map calls and reports changes
 * made through its overridden mutators to a state manager, which marks the owning persistent
 * object's field dirty. Next to the live entries it holds beforeMap, a HashMap copy of the data as
 * loaded. getMapDiff hands both to a MapDiffUtil to work out the changes, and reset makes the
 * current contents the new baseline. The constructors fill the baseline and the list before
 * stateManager is assigned, so loading does not mark the field dirty. The Java views keySet,
 * values and entrySet are snapshot arrays in a set whose iterator cannot remove and whose entries
 * cannot be set.
 */
namespace OpenAccess.RT.tracked
{
    [System.Serializable]
    [com.ms.vjsharp.cor.JavaInterfaces("3;java/util/Map;com/valvirel/core/jdo/sco/ValvirelSCOMap;OpenAccess/RT/tracked/TrackedDotnetCollection;")]
    public sealed class TrackedJDOGenieSortedList : System.Collections.SortedList, java.util.Map, com.valvirel.core.jdo.sco.ValvirelSCOMap, OpenAccess.RT.tracked.TrackedDotnetCollection
    {
        /// <summary>
        /// Wrapper for ICollection and array objects that does not support the
        /// optional method remove from Iterator
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(56)]
        public sealed class UnmodifiableICollectionWrapper : java.util.AbstractSet
        {
            /// <summary>
            /// Backing array the wrapper reads from. It is either the caller's array itself or a
            /// fresh object[] copied from a collection that is not an array.
            /// </summary>
            [com.ms.vjsharp.cor.JavaFlags(0)]
            public System.Array arr;
            [com.ms.vjsharp.cor.JavaFlags(0)]
            public UnmodifiableICollectionWrapper(System.Collections.ICollection col)
            {
                // An array, such as the Map.Entry[] from MakeICollection, is used as is. Other
                // collections, like SortedList.Keys, are copied, so the wrapper is a snapshot that
                // later list changes do not reach.
                if (col is System.Array)
                {
                    arr = (System.Array)col;
                }
                else
                {
                    int length = col.Count;
                    if (length >= 0)
                    {
                    }
                    else
                    {
                        throw new java.lang.NegativeArraySizeException();
                    }
                    arr = new object[length];
                    col.CopyTo(arr, 0);
                }
            }
            
            /// <summary>
            /// Each call returns a new ArrayIterator that starts at position 0 over the same array.
            /// </summary>
            public override java.util.Iterator iterator()
            {
                java.util.Iterator result = new UnmodifiableICollectionWrapper.ArrayIterator(arr);
                return result;
            }
            
            /// <summary>
            /// The size is the array length fixed at construction, not the live count of the source
            /// collection.
            /// </summary>
            public override int size()
            {
                int result = arr.Length;
                return result;
            }
            
            /// <summary>
            /// Wrapper für einen ArrayListIterator, der die remove-Methode wegläßt.
            /// </summary>
            [com.ms.vjsharp.cor.JavaFlags(56)]
            [com.ms.vjsharp.cor.JavaInterfaces("1;java/util/Iterator;")]
            public sealed class ArrayIterator : java.util.Iterator
            {
                /// <summary>
                /// Shared with the wrapper that created this iterator; it is read here and never
                /// written.
                /// </summary>
                [com.ms.vjsharp.cor.JavaFlags(0)]
                public System.Array arr;
                /// <summary>
                /// Index of the next element to return. It only grows, so an iterator can be used
                /// for one pass.
                /// </summary>
                [com.ms.vjsharp.cor.JavaFlags(0)]
                public int pos = 0;
                [com.ms.vjsharp.cor.JavaFlags(0)]
                public ArrayIterator(System.Array arr)
                {
                    this.arr = arr;
                }
                
                public bool hasNext()
                {
                    // True while pos is below the array length. For an empty array it is false
                    // from the start.
                    bool result = (pos < arr.Length ? 1 : 0) != 0;
                    return result;
                }
                
                public object next()
                {
                    System.Array array = arr;
                    // Reads through IList so that any array type works, then advances pos. There
                    // is no bounds check here, so callers must test hasNext first.
                    object result = ((System.Collections.IList) array)[pos++];
                    return result;
                }
                
                public void remove()
                {
                    // Always throws, so a Java caller cannot remove through keySet, values or
                    // entrySet.
                    throw new java.lang.UnsupportedOperationException();
                }
                
                [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
                [com.ms.vjsharp.cor.JavaFlags(4227077)]
                public object MemberwiseClone()
                {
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
            
            [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [com.ms.vjsharp.cor.JavaFlags(4227077)]
            public override object MemberwiseClone()
            {
                object copy = com.ms.vjsharp.lang.ObjectImpl.clone(this);
                object result = base.MemberwiseClone();
                return result;
            }
        }
        
        /// <summary>
        /// Persistent object that holds this field. It is passed to the state manager when the
        /// field is marked dirty and is cleared by makeTransient.
        /// </summary>
        [System.NonSerialized()]
        [com.ms.vjsharp.cor.JavaFlags(130)]
        private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
        /// <summary>
        /// Stays null until the public constructors have filled the list, and is null again after
        /// makeTransient. makeDirty does nothing while it is null.
        /// </summary>
        [System.NonSerialized()]
        [com.ms.vjsharp.cor.JavaFlags(130)]
        private com.valvirel.core.jdo.ValvirelStateManager stateManager;
        /// <summary>
        /// Field metadata. It supplies the managed field number for makeDirty and is handed to
        /// diffUtil.
        /// </summary>
        [System.NonSerialized()]
        [com.ms.vjsharp.cor.JavaFlags(146)]
        private readonly com.valvirel.core.common.ValvirelFieldMetaData fmd;
        [System.NonSerialized()]
        [com.ms.vjsharp.cor.JavaFlags(130)]
        private com.valvirel.core.jdo.sco.MapDiffUtil diffUtil;
        /// <summary>
        /// Baseline of the data as loaded, compared with the live entries in getMapDiff. It is a
        /// HashMap, so it keeps no key order.
        /// </summary>
        [System.NonSerialized()]
        [com.ms.vjsharp.cor.JavaFlags(130)]
        private java.util.Map beforeMap;
        /// <summary>
        /// When set, getMapDiff ignores the baseline. Nothing in this class clears it again.
        /// </summary>
        [System.NonSerialized()]
        [com.ms.vjsharp.cor.JavaFlags(130)]
        private bool originalDataIsInvalid;

        /// <summary>
        /// Creates new TrackedJDOGenieSortedList
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        private TrackedJDOGenieSortedList(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.common.ValvirelFieldMetaData fmd)
        {
            // The baseline starts empty; each public constructor decides whether to fill it.
            beforeMap = new java.util.HashMap();
            originalDataIsInvalid = false;
            this.owner = owner;
            this.fmd = fmd;
            diffUtil = new com.valvirel.core.jdo.sco.MapDiffUtil(fmd);
        }
        
        /// <summary>
        /// Creates new TrackedJDOGenieSortedList
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <param name="beforeMap">
        /// a Map containing the original data, not modified
        /// in any way. The data in it is copied into this SCO.
        /// </param>
        public TrackedJDOGenieSortedList(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, java.util.Map beforeMap)
			:
            this(owner, fmd)
        {
            // For a new owner the baseline stays empty; otherwise it gets a copy of the given map.
            if (!owner.OpenAccessEnhancedIsNew())
                this.beforeMap.putAll(beforeMap);
            // putAll calls makeDirty, but stateManager is still null here, so filling the list
            // does not dirty the field. Assigning stateManager before this line would dirty it.
            putAll(beforeMap);
            this.stateManager = stateManager;
        }
        
        /// <summary>
        /// Creates new TrackedJDOGenieSortedList
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <param name="beforeMap">
        /// a Map containing the original data, not modified
        /// in any way. The data in it is copied into this SCO.
        /// </param>
        public TrackedJDOGenieSortedList(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Collections.IDictionary beforeMap)
			:
            this(owner, fmd)
        {
            // Walks the dictionary once, filling the list and, only for an owner that is not new,
            // the baseline.
            System.Collections.IDictionaryEnumerator e = beforeMap.GetEnumerator();
            while (e.MoveNext())
            {
                if (!owner.OpenAccessEnhancedIsNew())
                    this.beforeMap.put(e.Key, e.Value);

                // Writes through the base indexer, which skips this class's setter and its
                // makeDirty call.
                base[e.Key] = e.Value;
            }
            this.stateManager = stateManager;
        }
        
        /// <summary>
        /// Creates new TrackedJDOGenieSortedList
        /// </summary>
        /// <param name="owner">
        /// the persistent object our SCO belongs
        /// to.
        /// </param>
        /// <param name="stateManager">
        /// the StateManager used for this SCO
        /// </param>
        /// <param name="fmd">
        /// field meta-data
        /// </param>
        /// <param name="mapData">
        /// the data read from the database.
        /// </param>
        public TrackedJDOGenieSortedList(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, com.valvirel.core.jdo.sco.MapData mapData)
			:
            this(owner, fmd)
        {
            // Only the first entryCount slots of keys and values are read; the arrays may be
            // longer.
            int size = mapData.entryCount;
            object[] keys = mapData.keys;
            object[] values = mapData.values;
            for (int i = 0; i < size; i++)
            {
                // Unlike the other constructors, this one fills the baseline whatever the owner's
                // state. Because the baseline is a HashMap, repeated keys collapse: keys [a, a]
                // with values [1, 2] leave one entry, a→2.
                beforeMap.put(keys[i], values[i]);
            }
            // The list is filled from the baseline, not from the arrays, so it holds the same
            // deduplicated entries, sorted by key.
            putAll(beforeMap);
            this.stateManager = stateManager;
        }
        
        /// <summary>
        /// Only the setter is overridden. Reads use SortedList's getter, which yields null for a
        /// missing key.
        /// </summary>
        public override object this[object key]
        {
            set
            {
                // makeDirty runs after the write, so a write that throws, for example on a null
                // key, leaves the field clean.
                base[key] = value;
                makeDirty();
            }
            
        }
        
        public override void Add(object key, object value)
        {
            // SortedList.Add throws on a key that is already present, and then makeDirty is not
            // reached.
            base.Add(key, value);
            makeDirty();
        }
        
        public override void Clear()
        {
            // Count is read before clearing so that clearing an already empty list does not dirty
            // the field.
            int count = Count;
            base.Clear();
            if (count != 0)
            {
                makeDirty();
            }
        }
        
        public override void Remove(object key)
        {
            base.Remove(key);
            // makeDirty is called even when the key was absent and nothing was removed.
            makeDirty();
        }
        
        public override void RemoveAt(int index)
        {
            // An index out of range throws here, before anything is dirtied.
            base.RemoveAt(index);
            makeDirty();
        }
        
        public override void SetByIndex(int index, object value)
        {
            base.SetByIndex(index, value);
            makeDirty();
        }
        
        /// <summary>
        /// The Java-style members from here on forward to the SortedList members, so both APIs see
        /// the same entries.
        /// </summary>
        public int size()
        {
            int result = Count;
            return result;
        }
        
        public bool isEmpty()
        {
            int empty;
            if (Count != 0)
            {
                empty = 0;
            }
            else
            {
                empty = 1;
            }
            return empty != 0;
        }
        
        public bool containsKey(object key)
        {
            bool result = ContainsKey(key);
            return result;
        }
        
        public bool containsValue(object value)
        {
            bool result = ContainsValue(value);
            return result;
        }
        
        public object get(object key)
        {
            // Null keys are rejected up front with the Java exception; SortedList itself would
            // throw an ArgumentNullException.
            if (key == null)
            {
                throw new java.lang.NullPointerException("this Map does not support null-keys");
            }
            object result = this[key];
            return result;
        }

		public object put(object key, object value)
		{
			object previous = null;
			if (key == null)
			{
				throw new java.lang.NullPointerException("this Map does not support null-keys");
			}
			// The old value is read before the overridden setter writes and dirties. A key mapped
			// to null and a missing key both return null.
			object current = this[key];
			previous = current;
			this[key] = value;
			object result = previous;
			return result;
		}

		public object remove(object key)
		{
			object previous = null;
			if (key == null)
			{
				throw new java.lang.NullPointerException("this Map does not support null-keys");
			}
			object current = this[key];
			previous = current;
			// Goes through the overridden Remove, so the field is dirtied whether or not the key
			// existed.
			Remove(key);
			object result = previous;
			return result;
		}

		public void putAll(java.util.Map t)
		{
			// An empty source returns before anything is dirtied.
			if (t.size() == 0)
				return;

			// Dirties once, before the loop, instead of once per entry. If a null key aborts the
			// copy, the field stays dirty and the entries copied before that key remain.
			this.makeDirty();

			java.util.Map m = t;
			java.util.Iterator e = m.entrySet().iterator();
			while (e.hasNext())
			{
				java.util.Map.Entry o = (java.util.Map.Entry)e.next();
				object key = o.getKey();
				object value = o.getValue();
				if (key == null)
				{
					throw new java.lang.NullPointerException("this Map does not support null-keys");
				}

				// The base indexer avoids a makeDirty call per entry, and an existing key is
				// overwritten.
				base[key] = value;
			}
		}

        public void clear()
        {
            // Delegates to Clear, so clearing an empty map does not dirty the field.
            Clear();
        }
        
        public java.util.Set keySet()
        {
            // SortedList.Keys is not an array, so the wrapper copies it. The set shows the keys at
            // call time, in sorted order.
            java.util.Set result = new OpenAccess.RT.tracked.TrackedJDOGenieSortedList.UnmodifiableICollectionWrapper(Keys);
            return result;
        }
        
        public java.util.Collection values()
        {
            // The values are copied in key order, and duplicate values are kept.
            java.util.Collection result = new OpenAccess.RT.tracked.TrackedJDOGenieSortedList.UnmodifiableICollectionWrapper(Values);
            return result;
        }
        
        public java.util.Set entrySet()
        {
            // MakeICollection already returns a fresh array, which the wrapper uses without a
            // second copy.
            java.util.Set result = new OpenAccess.RT.tracked.TrackedJDOGenieSortedList.UnmodifiableICollectionWrapper(MakeICollection(this));
            return result;
        }
        
        /// <summary>
        /// Wrapper für einen Map.Entry
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(40)]
        [com.ms.vjsharp.cor.JavaInterfaces("1;java/util/Map+Entry;")]
        public class MapEntryImpl : java.util.Map.Entry
        {
            /// <summary>
            /// Key and value are fixed at creation; later changes to the list do not update them.
            /// </summary>
            [com.ms.vjsharp.cor.JavaFlags(0)]
            public object key = null;
            [com.ms.vjsharp.cor.JavaFlags(0)]
            public object value = null;
            [com.ms.vjsharp.cor.JavaFlags(0)]
            public MapEntryImpl(object key, object value)
            {
                this.key = key;
                this.value = value;
            }
            
            public virtual object getKey()
            {
                return key;
            }
            
            public virtual object getValue()
            {
                return value;
            }
            
            public virtual object setValue(object o)
            {
                // Always throws, so entries from entrySet cannot write back into the list.
                throw new java.lang.UnsupportedOperationException();
            }
            
            [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [com.ms.vjsharp.cor.JavaFlags(4227077)]
            public virtual object MemberwiseClone()
            {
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
        
        /// <summary>
        /// Converts the SortedList to an ICollection of Map.Entries
        /// </summary>
        /// <param name="dict">The SortedList to convert</param>
        /// <returns>An ICollection of all entries in the SortedList</returns>
        private static System.Collections.ICollection MakeICollection(System.Collections.IDictionary dict)
        {
            java.util.Map.Entry[] entries;
            {
                int length = dict.Count;
                if (length >= 0)
                {
                }
                else
                {
                    throw new java.lang.NegativeArraySizeException();
                }
                entries = new java.util.Map.Entry[length];
            }
            java.util.Map.Entry[] arr = entries;
            
            // For this list the enumerator yields ascending key order, so the array follows that
            // order, with a new MapEntryImpl in each slot.
            System.Collections.IDictionaryEnumerator e = dict.GetEnumerator();
            int i = 0;
            while (e.MoveNext())
            {
                arr[i++] = new OpenAccess.RT.tracked.TrackedJDOGenieSortedList.MapEntryImpl(e.Key, e.Value);
            }
            // An array is an ICollection, so the wrapper takes it as is.
            System.Collections.ICollection result = arr;
            return result;
        }

		/// <summary>
		/// Returns the owner of this tracked field.
		/// </summary>
		/// <returns>The owner of this tracked field</returns>
		public object getOwner()
		{
			return owner;
		}

		/// <summary>
		/// Clears the references to the owner and the state manager.
		/// </summary>
		public void makeTransient()
		{
			// Afterwards makeDirty does nothing. The entries and the baseline are kept.
			owner = null;
			stateManager = null;
		}

		/// <summary>
		/// Marks the field of the owner as dirty, if a state manager is present.
		/// </summary>
		public void makeDirty()
		{
			if (stateManager != null)
			{
				// The state manager learns only which field of which owner changed, not what
				// changed.
				stateManager.makeDirty(owner, fmd.getManagedFieldNo());
			}
		}
        
        /// <summary>
        /// Puts the values that are currently in this list into
        /// the beforeMap.
        /// </summary>
        public void reset()
        {
            // Clearing first makes keys removed from the list drop out of the baseline.
            // originalDataIsInvalid is left as it is.
            beforeMap.clear();
            beforeMap.putAll(this);
        }
        
        private object checkModified(object obj)
        {
            // Dirties only for a non-null argument and returns the argument unchanged.
            if (obj != null)
                makeDirty();
            return obj;
        }
        
        public com.valvirel.core.common.MapDiff getMapDiff(com.valvirel.core.common.PersistenceContext pm)
        {
            com.valvirel.core.common.MapDiff diff;
            if (!originalDataIsInvalid)
            {
                // Normal case: the live entries are diffed against the baseline.
                diff = diffUtil.getDiff(this, beforeMap, pm, false);
            }
            else
            {
                // With invalid original data no baseline is passed, and the result's status is set
                // to 1.
                com.valvirel.core.common.MapDiff fullDiff = diffUtil.getDiff(this, null, pm, false);
                fullDiff.status = 1;
                diff = fullDiff;
            }
            return diff;
        }
        
        public void invalidateOriginalData()
        {
            originalDataIsInvalid = true;
        }

		/// <summary>
		/// Fills the fields of a MapData object with the data from this object.
		/// </summary>
		/// <param name="mapData">the MapData to fill</param>
		/// <returns>the filled MapData</returns>
		public com.valvirel.core.jdo.sco.MapData fillMapData(com.valvirel.core.jdo.sco.MapData mapData)
		{
			int size = this.size();
			mapData.entryCount = size;
			object[] keys = mapData.keys;
			// Existing arrays are reused when they are long enough. With keys of length 10 and 3
			// entries, slots 3 to 9 keep their old contents, and entryCount 3 tells readers where
			// the data stops.
			if ((keys == null) || (keys.Length < size))
			{
				int length = size;
				if (length >= 0)
				{
				}
				else
				{
					throw new java.lang.NegativeArraySizeException();
				}
				keys = new object[length];
			}
			object[] values = mapData.values;
			if ((values == null) || (values.Length < size))
			{
				int length = size;
				if (length >= 0)
				{
				}
				else
				{
					throw new java.lang.NegativeArraySizeException();
				}
				values = new object[length];
			}

			int nextPos = 0;
			// entrySet builds a snapshot in key order, so keys and values land at matching indexes
			// in ascending key order.
			java.util.Iterator it = entrySet().iterator();
			while (it.hasNext())
			{
				java.util.Map.Entry e = (java.util.Map.Entry)it.next();
				keys[nextPos] = e.getKey();
				values[nextPos++] = e.getValue();
			}
			// Written back in case new arrays were allocated above.
			mapData.keys = keys;
			mapData.values = values;
			com.valvirel.core.jdo.sco.MapData result = mapData;
			return result;
		}

        public object MemberwiseClone()
        {
            object result = null;
            return result;
        }

		public java.util.Map getInserted(com.valvirel.core.common.PersistenceContext sm)
		{
			// Returns the live list itself, not a copy and not only the new entries.
			return this;
		}

		public void providedData(object data)
		{
		}

		public void release()
		{
			// Same as makeTransient: detaches the owner and the state manager.
			makeTransient();
		}

		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString()
		{
			string result = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return result;
		}
    }
}
