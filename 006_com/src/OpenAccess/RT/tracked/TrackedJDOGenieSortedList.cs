/*
 * Keeps a sorted key-value map for one field of a persistent owner and reports each change to the
 * owner's state manager. Each mutator calls the base SortedList and then makeDirty. makeDirty does
 * nothing until a state manager is attached, so the constructors load entries before assigning
 * stateManager. A separate beforeMap snapshot holds the loaded contents: getMapDiff compares the
 * live map with it, reset replaces it with the current contents, and invalidateOriginalData makes
 * the diff ignore it. fillMapData copies the entries out in key order, and the Java-style views
 * return read-only array snapshots that later changes do not reach.
 */
using System;
using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.jdo;
using java.util;
using System.Collections;
using OpenAccess.SPI.dataobjects;
using java;

namespace OpenAccess.RT.tracked
{
    // Instrumented version of java.util.Map
    [Serializable]
    [com.ms.vjsharp.cor.JavaInterfaces("3;java/util/Map;com/valvirel/core/jdo/sco/ValvirelSCOMap;OpenAccess/RT/tracked/TrackedDotnetCollection;")]
	public sealed class TrackedJDOGenieSortedList : System.Collections.SortedList, java.util.Map, ValvirelSCOMap, TrackedDotnetCollection
	{
		/// <summary>
		/// Persistent object that owns this field; it is passed to makeDirty and cleared by
		/// makeTransient.
		/// </summary>
		[NonSerialized]
        [com.ms.vjsharp.cor.JavaFlags(130)]
		private PersistenceCapable       owner;
		/// <summary>
		/// Target of dirty notifications; while it is null, makeDirty does nothing.
		/// </summary>
		[NonSerialized]
        [com.ms.vjsharp.cor.JavaFlags(130)]
		private ValvirelStateManager      stateManager;
		/// <summary>
		/// Metadata of the owning field; it supplies the managed field number for makeDirty and
		/// configures diffUtil.
		/// </summary>
		[NonSerialized]
        [com.ms.vjsharp.cor.JavaFlags(146)]
		private readonly ValvirelFieldMetaData  fmd;
		[NonSerialized]
        [com.ms.vjsharp.cor.JavaFlags(130)]
		private MapDiffUtil              diffUtil;
		/// <summary>
		/// Contents as loaded, kept apart from the live entries so getMapDiff can compare the two.
		/// It stays empty for an owner that is new when the map is built from a Java map or
		/// dictionary.
		/// </summary>
		[NonSerialized]
        [com.ms.vjsharp.cor.JavaFlags(130)]
		private java.util.Map                    beforeMap;
        /// <summary>
        /// Once set, getMapDiff diffs against null instead of beforeMap; nothing in this class sets
        /// it back to false, not even reset.
        /// </summary>
        [NonSerialized]
        [com.ms.vjsharp.cor.JavaFlags(130)]
		private bool         originalDataIsInvalid;

		/// <summary>
		/// Shared setup for the public constructors; it leaves stateManager null so the entries
		/// they load do not mark the owner dirty.
		/// </summary>
		private TrackedJDOGenieSortedList(PersistenceCapable     owner,
                                          ValvirelFieldMetaData fmd)
		{
			this.beforeMap = new java.util.HashMap();
			this.originalDataIsInvalid = false;
			this.owner   = owner;
			this.fmd     = fmd;
			this.diffUtil = new MapDiffUtil(fmd);
		}

		public TrackedJDOGenieSortedList(PersistenceCapable     owner,
                                         ValvirelStateManager    stateManager,
                                         ValvirelFieldMetaData   fmd,
                                         java.util.Map          beforeMap) : this(owner, fmd)
		{
			// The snapshot is taken only for an owner that is not new, so a new owner keeps an
			// empty beforeMap while the live map still receives every entry.
			if (!owner.OpenAccessEnhancedIsNew())
			{
				this.beforeMap.putAll(beforeMap);
			}
			// putAll calls makeDirty here, but stateManager is still null, so loading does not
			// flag the field. putAll also throws on a null key.
			putAll(beforeMap);
			this.stateManager       = stateManager;
		}

		public TrackedJDOGenieSortedList(PersistenceCapable owner, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, System.Collections.IDictionary beforeMap) : this(owner, fmd)
		{
			// Same flow as the Java map constructor, but it writes through base[...], so the
			// overriding indexer and its makeDirty call are skipped for each entry.
			System.Collections.IDictionaryEnumerator enm = beforeMap.GetEnumerator();
			 
			while(enm.MoveNext())
			{
				if( ! owner.OpenAccessEnhancedIsNew() )
					this.beforeMap.put(enm.Key, enm.Value);

				base[enm.Key] = enm.Value;
			}
			this.stateManager = stateManager;
		}

		public TrackedJDOGenieSortedList(PersistenceCapable     owner,
                                         ValvirelStateManager    stateManager,
                                         ValvirelFieldMetaData   fmd,
                                         MapData                mapData) : this(owner, fmd)
		{
			// Only the first entryCount slots are read, so the arrays may be longer than the data.
			// Unlike the other constructors, this one fills beforeMap whatever the owner's state.
			int      count  = mapData.entryCount;
			object[] keys   = mapData.keys;
			object[] values = mapData.values;

			for(int i = 0 ; i < count ; i++)
				beforeMap.put(keys[i], values[i]);

			putAll(beforeMap);
			this.stateManager = stateManager;
		}

		/// <summary>
		/// Every set marks the field dirty, even one that stores the value already present.
		/// </summary>
		public override Object this[Object key] 
		{
			set 
			{
				base[key] = value;
				makeDirty();
			}
		}

		public override void Add(Object key, Object value) 
		{
			base.Add(key, value);
			makeDirty();
		}

		public override void Clear() 
		{
			// Count is taken before clearing so that clearing an empty map does not mark the field
			// dirty.
			int c = this.Count;
			base.Clear();
			if (c != 0)
			{
				makeDirty();
			}
		}

		public override void Remove(Object key) 
		{
			// Marks the field dirty even when the key was absent and nothing changed.
			base.Remove(key);
			makeDirty();
		}

		public override void RemoveAt(int index) 
		{
			base.RemoveAt(index);
			makeDirty();
		}

		public override void SetByIndex(int index, Object value) 
		{
			base.SetByIndex(index, value);
			makeDirty();
		}

		public override int size()
		{
			return base.Count;
		}

		public override bool isEmpty()
		{
			return base.Count == 0;
		}

		public override bool containsKey(Object key)
		{
			return base.ContainsKey(key);
		}

		public override bool containsValue(Object value)
		{
			return base.ContainsValue(value);
		}

		public override Object get(Object key)
		{
			// Null keys are rejected with a Java NullPointerException before the SortedList
			// indexer sees them.
			if(key == null)
				throw new java.lang.NullPointerException("this Map does not support null-keys");
			return base[key];
		}

		public override Object remove(Object key)
		{
			if(key == null)
				throw new java.lang.NullPointerException("this Map does not support null-keys");
			// A missing key yields null from the base indexer, so remove returns null and still
			// marks the field dirty through Remove.
			Object obj = base[key];
			Remove(key);
			return obj;
		}

		public override void putAll(java.util.Map t)
		{
			// An empty source returns before makeDirty, so putAll of nothing leaves the field
			// clean.
			if (t.size() == 0)
				return;

			makeDirty();
			java.util.Iterator i = t.entrySet().iterator();
			while (i.hasNext()) 
			{
				java.util.Map.Entry me = (java.util.Map.Entry)i.next();
				// A null key throws after earlier entries were already stored and the field was
				// flagged dirty. Entries go through base[...], so makeDirty runs once for the
				// whole call.
				if(me.getKey() == null)
					throw new java.lang.NullPointerException("this Map does not support null-keys");
				base[me.getKey()] = me.getValue();
			}
		}

		public override void clear()
		{
			Clear();
		}

		public override Set keySet() 
		{
			// Keys, values and entries are copied into arrays at call time, so the returned sets
			// do not follow later changes and reject removal through their iterators.
			return new UnmodifiableICollectionWrapper(this.Keys);
		}

		public override Collection values()
		{
			return new UnmodifiableICollectionWrapper(this.Values);
		}

		public override Set entrySet()
		{
			return new UnmodifiableICollectionWrapper(MakeICollection(this));
		}

		/// <summary>
		/// Builds one MapEntryImpl per entry in the dictionary's enumeration order, which for this
		/// SortedList is ascending key order. The result is an array, so the wrapper uses it
		/// without copying.
		/// </summary>
		private static System.Collections.ICollection MakeICollection(System.Collections.IDictionary dict)
		{
			int      size = dict.Count;
			java.util.Map.Entry[] ent;

			{
				int length = size;
				if (length < 0) throw new java.lang.NegativeArraySizeException();
				ent = new java.util.Map.Entry[length];
			}
			System.Collections.IDictionaryEnumerator de  = dict.GetEnumerator();
			int               cnt =  0;
			while (de.MoveNext())
				ent[cnt++] = new MapEntryImpl(de.Key, de.Value);
			return ent;
		}

		public override object getOwner()
		{
			return owner;
		}

		public override void makeTransient()
		{
			// Afterwards, mutations still change the entries but no longer notify anyone, because
			// makeDirty finds stateManager null.
			owner        = null;
			stateManager = null;
		}

		public override void makeDirty()
		{
			// Reports the owner and the field's managed number.
			if (stateManager != null)
				stateManager.makeDirty(owner, fmd.getManagedFieldNo());
		}

		public override void reset()
		{
			// Makes the current contents the new baseline, so the next getMapDiff compares against
			// them.
			beforeMap.clear();
			beforeMap.putAll((java.util.Map)this);
		}

		private Object checkModified(Object obj)
		{
			if (obj != null)
				makeDirty();
			return obj;
		}

		public override MapDiff getMapDiff(PersistenceContext pm) 
		{			
			MapDiff result;
			
			// When the original data has been invalidated, the diff is taken against null and its
			// status is set to 1.
			if(!this.originalDataIsInvalid)
				result = diffUtil.getDiff(this, beforeMap, pm, false);
			else {
				result = diffUtil.getDiff(this, null, pm, false);
				result.status = 1;
			}
			return result;
		}

		public override void invalidateOriginalData() 
		{
			this.originalDataIsInvalid = true;
		}

		public override MapData fillMapData(MapData mapData) 
		{
			// Reuses the caller's arrays when they are long enough, and otherwise allocates new
			// ones of exactly size. Example: with keys of length 10 and 4 entries, keys is reused,
			// slots 0 to 3 are filled and slots 4 to 9 are left untouched, with entryCount set to
			// 4 marking the valid part.
			int size = this.size();
			mapData.entryCount = size;
			object[] keys = mapData.keys;
			
			object[] resKeys;
			if(keys == null || keys.Length < size)
			{
				{
					int length = size;
					if (length < 0) throw new java.lang.NegativeArraySizeException();
					resKeys = new object[length];
				}
			}
			else
				resKeys = keys;
			
			object[] vals = mapData.values;
			object[] resVals;
			if(vals == null || vals.Length < size)
			{
				{
					int length = size;
					if (length < 0) throw new java.lang.NegativeArraySizeException();
					resVals = new object[length];
				}
			}
			else
				resVals = vals;
			int i = 0;
			
			// Walks the entry snapshot, so keys and values land in ascending key order at matching
			// indexes.
			java.util.Iterator it = this.entrySet().iterator();
			while(it.hasNext()) 
			{
				Map.Entry me = (Map.Entry)it.next();

				resKeys[i]   = me.getKey();
				resVals[i++] = me.getValue();
			}
			
			mapData.keys   = resKeys;
			mapData.values = resVals;
			
			return mapData;
		}

		public override object MemberwiseClone() 
		{
			object tST;
			tST = null;
			 
			return tST;
		}

		public override Map getInserted(PersistenceContext sm)
		{
			// Returns the live map itself rather than a copy.
			return this;
		}

		public override void providedData(Object data)
		{
		}

		public override void release()
		{
			makeTransient();
		}

		[com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}

		/// <summary>
		/// Read-only Set over a fixed array; its size and iteration never change after
		/// construction.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(56)]
        public sealed class UnmodifiableICollectionWrapper : AbstractSet
		{
			[com.ms.vjsharp.cor.JavaFlags(0)]
            public System.Array arr;

			[com.ms.vjsharp.cor.JavaFlags(0)]
            public UnmodifiableICollectionWrapper(System.Collections.ICollection col) 
			{
				// An existing array is kept as is; any other collection is copied into a new
				// object array sized by its Count.
				if (col is System.Array) 
				{
					arr = (System.Array)col;
				} 
				else 
				{
					{
						int length = col.Count;
						if (length < 0) throw new java.lang.NegativeArraySizeException();
						this.arr = new System.Object[length];
					}
					col.CopyTo(this.arr, 0);
				}
			}

			public override Iterator iterator()
			{
				return new ArrayIterator(arr);
			}

			public override int size()
			{
				return arr.Length;
			}

			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(4227076)]
            public override object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			[com.ms.vjsharp.cor.JavaInterfaces("1;java/util/Iterator;")]
			[com.ms.vjsharp.cor.JavaFlags(56)]
            public sealed class ArrayIterator : Iterator
			{
				[com.ms.vjsharp.cor.JavaFlags(0)]
                public System.Array arr;

				[com.ms.vjsharp.cor.JavaFlags(0)]
                public int pos;

				[com.ms.vjsharp.cor.JavaFlags(0)]
                public ArrayIterator(System.Array arr)
				{
					this.pos = 0;
					this.arr = arr;
				}

				public bool hasNext() 
				{
					return pos < arr.Length;
				}

				public Object next()
				{
					return arr.GetValue(pos++);
				}

				public void remove()
				{
					// Removal is not supported, which keeps the snapshot views read-only.
					throw new java.lang.UnsupportedOperationException();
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

		/**
		 * Entry in this Map.
		 */ 
		[com.ms.vjsharp.cor.JavaFlags(40)]
		[com.ms.vjsharp.cor.JavaInterfaces("1;java/util/Map+Entry;")]
		public class MapEntryImpl : java.util.Map.Entry
		{
			/**
			 * The key of the Entry.
			 */
			[com.ms.vjsharp.cor.JavaFlags(0)]
			public Object key;
			/**
			 * The value of the Entry.
			 */
			[com.ms.vjsharp.cor.JavaFlags(0)]
			public Object value;

			/// <summary>
			/// Holds the pair as given; setValue throws, so entries cannot write back into the map.
			/// </summary>
			[com.ms.vjsharp.cor.JavaFlags(0)]
			public MapEntryImpl(Object key, Object value)
			{
				this.key = key;
				this.value = value;
			}

			virtual public Object getKey()
			{
				return key;
			}

			virtual public Object getValue()
			{
				return value;
			}

			virtual public Object setValue(Object o)
			{
				throw new java.lang.UnsupportedOperationException();
			}

			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(4227076)]
			virtual public object MemberwiseClone()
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
}
