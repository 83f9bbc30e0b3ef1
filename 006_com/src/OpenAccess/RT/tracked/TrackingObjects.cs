/*
 * Change-tracking collections for fields of persistent objects: a Hashtable that also acts as a
 * java.util.Map, and a Queue that also acts as a java.util.Collection, plus a factory that builds
 * the queue. Each holds its owner, the owner's state manager and the field metadata, and its
 * mutating operations call makeDirty, which reports the field to the state manager until
 * makeTransient or release clears the link. Each also keeps a snapshot of its original contents.
 * reset refreshes that snapshot, invalidateOriginalData sets it aside, and getMapDiff or
 * getCollectionDiff compare the current contents with it. fillMapData and fillCollectionData copy
 * the contents into MapData or CollectionData arrays, and constructors read such data back. For
 * managed master or many-to-many fields, the queue also keeps the inverse side in step through
 * SCOInverseUtil.
 */
#pragma warning disable 436
#pragma warning disable 108
#pragma warning disable 591
using OpenAccess.SPI.dataobjects;
using System;
using java.util;
using com.valvirel.core.jdo;
using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.metadata;
using System.Collections;
using System.Runtime.Serialization;
namespace OpenAccess.RT.tracked
{
	/// <summary>
	/// The Java-style methods wrap the .NET ones, and the indexer setter, Add, Remove and Clear
	/// overrides report changes through makeDirty. Owner, state manager, metadata and snapshot are
	/// all NonSerialized, so only the entries themselves survive serialization.
	/// </summary>
	[Serializable]
	public sealed class TrackedJDOGenieHashtable:System.Collections.Hashtable, Map, ValvirelSCOMap, TrackedDotnetCollection
	{
		/// <summary>
		/// Status code that getMapDiff writes into the MapDiff once invalidateOriginalData has been
		/// called.
		/// </summary>
		private const int STATUS_INVALID_DATA = 1;
		[NonSerialized]
		private PersistenceCapable owner;
		[NonSerialized]
		private ValvirelStateManager stateManager;
		[NonSerialized]
		private readonly ValvirelFieldMetaData fmd;
		[NonSerialized]
		private MapDiffUtil diffUtil;
		/// <summary>
		/// Snapshot of the entries as loaded, which getMapDiff compares with the current entries;
		/// it is a separate HashMap, so later edits to the table do not change it.
		/// </summary>
		[NonSerialized]
		private Map beforeMap;
		[NonSerialized]
		private bool originalDataIsInvalid;
		/// <summary>
		/// Shared setup for the public constructors. stateManager is left null here, so makeDirty
		/// does nothing until the calling constructor assigns it.
		/// </summary>
		private TrackedJDOGenieHashtable(PersistenceCapable owner, ValvirelFieldMetaData fmd):base()
		{
			beforeMap=new HashMap();
			originalDataIsInvalid=false;
			this.owner=owner;
			this.fmd=fmd;
			this.diffUtil=new MapDiffUtil(fmd);
		}
		public TrackedJDOGenieHashtable(PersistenceCapable owner, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, Map
			 beforeMap):this(owner, fmd)
		{
			// For an owner that is not new, the passed entries become the snapshot. For a new
			// owner the snapshot stays empty, so every current entry differs from it.
			if (!owner.OpenAccessEnhancedIsNew())
			{
				this.beforeMap.putAll(beforeMap);
			}
			// putAll calls makeDirty, but stateManager is still null at this point, so loading the
			// initial entries does not mark the owner dirty; stateManager must be assigned only
			// after this call.
			putAll(beforeMap);
			this.stateManager=stateManager;
		}
		public TrackedJDOGenieHashtable(PersistenceCapable owner, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, IDictionary
			 beforeMap):this(owner, fmd)
		{
			for (IDictionaryEnumerator i = beforeMap.GetEnumerator(); i.MoveNext(); )
			{
				if (!owner.OpenAccessEnhancedIsNew())
				{
					this.beforeMap.put(i.Key, i.Value);
				}
				// Writes through base so that the overridden setter, and its makeDirty call, is
				// skipped during loading.
				base[i.Key] = i.Value;
			}
			this.stateManager=stateManager;
		}
		public TrackedJDOGenieHashtable(PersistenceCapable owner, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, MapData mapData):this(owner, fmd)
		{
			// Entries come from parallel key and value arrays, and only the first entryCount slots
			// are read. Unlike the other constructors, this one fills the snapshot whether or not
			// the owner is new.
			int count = mapData.entryCount;
			object[] keys = mapData.keys;
			object[] values = mapData.values;
			for (int i = 0; i < count; i++)
			{
				beforeMap.put(keys[i], values[i]);
			}
			putAll(beforeMap);
			this.stateManager=stateManager;
		}
		/// <summary>
		/// Only the setter is overridden; reads use the inherited getter, which yields null for a
		/// missing key.
		/// </summary>
		public override object this[object key]
		{
			set
			{
				base[key] = value;
				makeDirty();
			}
		}
		public override void Add(object key, object value)
		{
			base.Add(key, value);
			makeDirty();
		}
		/// <summary>
		/// The count is taken before clearing, so clearing an already empty table does not mark the
		/// owner dirty; with 0 entries, no makeDirty call is made.
		/// </summary>
		public override void Clear()
		{
			int count = Count;
			base.Clear();
			if (count != 0)
			{
				makeDirty();
			}
		}
		
		/// <summary>
		/// Deserialization constructor. fmd is null and stateManager is never set, so makeDirty
		/// stays a no-op on the deserialized copy.
		/// </summary>
		public TrackedJDOGenieHashtable(SerializationInfo info, StreamingContext ctx):base(info, ctx)
		{
			beforeMap=new HashMap();
			originalDataIsInvalid=false;
			fmd=null;
		}
		/// <summary>
		/// Marks the owner dirty whether or not the key was present.
		/// </summary>
		public override void Remove(object key)
		{
			base.Remove(key);
			makeDirty();
		}
		public int size()
		{
			int count = Count;
			return count;
		}
		public bool isEmpty()
		{
			bool result = Count == 0;
			return result;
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
		/// <summary>
		/// Follows Java Map rules: a null key throws NullPointerException before the Hashtable is
		/// consulted, and a missing key returns null.
		/// </summary>
		public object get(object key)
		{
			if (key == null)
			{
				throw new java.lang.NullPointerException("this Map does not support null-keys");
			}
			object value = this[key];
			return value;
		}
		/// <summary>
		/// The value is read before removal, so the caller gets the stored value, or null if the
		/// key was absent; the Remove override then marks the owner dirty in both cases.
		/// </summary>
		public object remove(object key)
		{
			if (key == null)
			{
				throw new java.lang.NullPointerException("this Map does not support null-keys");
			}
			object value = this[key];
			Remove(key);
			return value;
		}
		/// <summary>
		/// Marks dirty once, before copying, for any non-empty source, and an empty source returns
		/// with no change. Entries are written through base to avoid a makeDirty call per entry. A
		/// null key throws NullPointerException after the entries before it have already been
		/// copied.
		/// </summary>
		public void putAll(Map t)
		{
			if (t.size() == 0)
			{
				return;
			}
			makeDirty();
			Iterator it = t.entrySet().iterator();
			while (it.hasNext())
			{
				Map.Entry entry = (Map.Entry)it.next();
				if (entry.getKey() == null)
				{
					throw new java.lang.NullPointerException("this Map does not support null-keys");
				}
				base[entry.getKey()] = entry.getValue();
			}
		}
		public void clear()
		{
			Clear();
		}
		/// <summary>
		/// keySet, values and entrySet return snapshots: the wrapper copies the collection into an
		/// array, so later changes to the table are not seen, and removal through the iterator
		/// throws.
		/// </summary>
		public Set keySet()
		{
			Set keys = new UnmodifiableICollectionWrapper(Keys);
			return keys;
		}
		public java.util.Collection values()
		{
			java.util.Collection values = new UnmodifiableICollectionWrapper(Values);
			return values;
		}
		public Set entrySet()
		{
			Set entrys = new UnmodifiableICollectionWrapper(MakeICollection(this));
			return entrys;
		}
		/// <summary>
		/// Builds an array of MapEntryImpl pairs from the dictionary's current entries; because the
		/// result is already an array, the wrapper uses it without copying again.
		/// </summary>
		private static ICollection MakeICollection(IDictionary dict)
		{
			Map.Entry[] tmp;
			IDictionaryEnumerator en;
			int pos;
			int count = dict.Count;
			if (count < 0)
			{
				throw new java.lang.NegativeArraySizeException();
			}
			tmp = new Map.Entry[count];
			en = dict.GetEnumerator();
			pos = 0;
			while (en.MoveNext())
			{
				tmp[pos++] = new MapEntryImpl(en.Key, en.Value);
			}
			ICollection col = tmp;
			return col;
		}
		public object getOwner()
		{
			object owner = this.owner;
			return owner;
		}
		/// <summary>
		/// Detaches the collection from its owner. After this, or after release, which calls it,
		/// makeDirty has no effect.
		/// </summary>
		public void makeTransient()
		{
			owner = null;
			stateManager = null;
		}
		/// <summary>
		/// Reports a change to the owner's field numbered fmd.getManagedFieldNo(); nothing happens
		/// while stateManager is null.
		/// </summary>
		public void makeDirty()
		{
			if (stateManager != null)
			{
				stateManager.makeDirty(owner, fmd.getManagedFieldNo());
			}
		}
		/// <summary>
		/// Replaces the snapshot with the current entries, so the next getMapDiff compares against
		/// the state at this call.
		/// </summary>
		public void reset()
		{
			beforeMap.clear();
			beforeMap.putAll(this);
		}
		private object checkModified(object obj)
		{
			if (obj != null)
			{
				makeDirty();
			}
			object result = obj;
			return result;
		}
		/// <summary>
		/// With a valid snapshot, the diff compares the table with beforeMap. After
		/// invalidateOriginalData, it passes null as the before state and sets status to
		/// STATUS_INVALID_DATA.
		/// </summary>
		public MapDiff getMapDiff(PersistenceContext pm)
		{
			MapDiff diff;
			if (!originalDataIsInvalid)
			{
				diff = diffUtil.getDiff(this, beforeMap, pm, false);
			}
			else
			{
				diff = diffUtil.getDiff(this, null, pm, false);
				diff.status = STATUS_INVALID_DATA;
			}
			return diff;
		}
		/// <summary>
		/// One-way switch: reset refreshes the snapshot but does not clear this flag.
		/// </summary>
		public void invalidateOriginalData()
		{
			originalDataIsInvalid = true;
		}
		/// <summary>
		/// Reuses the existing arrays when they hold at least size slots. For example, with keys of
		/// length 10 and 3 entries, slots 0 to 2 are overwritten and slots 3 to 9 keep their old
		/// contents, so readers must honour entryCount. Keys and values are filled in one pass over
		/// entrySet, so index i always pairs a key with its own value.
		/// </summary>
		public MapData fillMapData(MapData mapData)
		{
			int size = this.size();
			mapData.entryCount = size;
			object[] oldKeys = mapData.keys;
			object[] newKeys;
			int length;
			if (oldKeys == null || oldKeys.Length < size)
			{
				length = size;
				if (length < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				newKeys = new object[length];
			}
			else
			{
				newKeys = oldKeys;
			}
			object[] oldValues = mapData.values;
			object[] newValues;
			if (oldValues == null || oldValues.Length < size)
			{
				length = size;
				if (length < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				newValues = new object[length];
			}
			else
			{
				newValues = oldValues;
			}
			int i = 0;
			Iterator it = entrySet().iterator();
			while (it.hasNext())
			{
				Map.Entry e = (Map.Entry)it.next();
				newKeys[i] = e.getKey();
				newValues[i++] = e.getValue();
			}
			mapData.keys = newKeys;
			mapData.values = newValues;
			MapData result = mapData;
			return result;
		}
		public new object MemberwiseClone()
		{
			object copy = null;
			return copy;
		}
		public Map getInserted(PersistenceContext sm)
		{
			Map inserted = this;
			return inserted;
		}
		public void providedData(object data)
		{
		}
		public void release()
		{
			makeTransient();
		}
		public override string ToString()
		{
			string result = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return result;
		}
		
		/// <summary>
		/// Java set view over a fixed array; its iterator throws on remove.
		/// </summary>
		public sealed class UnmodifiableICollectionWrapper:AbstractSet
		{	
			public Array arr;
			public UnmodifiableICollectionWrapper(ICollection col):base()
			{
				// An array is kept as given, without copying; any other collection is copied, so
				// the view stops following it.
				if (col is Array)
				{
					this.arr = (Array)col;
					return ;
				}
				int count = col.Count;
				if (count < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				this.arr = new object[count];
				col.CopyTo(this.arr, 0);
			}
			public override java.util.Iterator iterator()
			{
				java.util.Iterator it = new ArrayIterator(this.arr);
				return it;
			}
			public override int size()
			{
				int count = this.arr.Length;
				return count;
			}
			public new object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				object copy = base.MemberwiseClone();
				return copy;
			}
			
			/// <summary>
			/// Walks the array by index using pos, reading elements through the array's IList
			/// indexer.
			/// </summary>
			public sealed class ArrayIterator:java.util.Iterator
			{	
				public Array arr;
				public int pos;
				public ArrayIterator(Array arr)
				{
					this.pos = 0;
					this.arr = arr;
				}
				public bool hasNext()
				{
					bool result = pos < arr.Length;
					return result;
				}
				public object next()
				{
					object result = ((IList)arr)[pos++];
					return result;
				}
				public void remove()
				{
					throw new java.lang.UnsupportedOperationException();
				}
				public object MemberwiseClone()
				{
					com.ms.vjsharp.lang.ObjectImpl.clone(this);
					object copy = base.MemberwiseClone();
					return copy;
				}
				public override string ToString()
				{
					string result = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
					return result;
				}
			}
		}
		
		/// <summary>
		/// Key-value pair used in entrySet snapshots; setValue throws, so entries cannot write back
		/// to the table.
		/// </summary>
		public class MapEntryImpl:Map.Entry
		{	
			public object key;
			public object value;
			public MapEntryImpl(object key, object value)
			{
				this.key = key;
				this.value = value;
			}
			public virtual object getKey()
			{
				object key = this.key;
				return key;
			}
			public virtual object getValue()
			{
				object value = this.value;
				return value;
			}
			public virtual object setValue(object o)
			{
				throw new java.lang.UnsupportedOperationException();
			}
			public virtual object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				object copy = base.MemberwiseClone();
				return copy;
			}
			public override string ToString()
			{
				string result = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
				return result;
			}
		}
	}
}
namespace OpenAccess.RT.tracked
{
	/// <summary>
	/// Builds TrackedJDOGenieQueue instances from four sources. Each overload ends by passing an
	/// object array to the queue constructor, which treats it as the original data.
	/// </summary>
	public sealed class TrackedJDOGenieQueueFactory:ValvirelSCOCollectionFactory, java.io.Serializable
	{
		public ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, ValvirelPMInternal
			 pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, CollectionData
			 collectionData)
		{
			int count = collectionData.valueCount;
			object[] values;
			if (count < 0)
			{
				throw new java.lang.NegativeArraySizeException();
			}
			values = new object[count];
			// The value array is the result of Utils.getObjectsById over the first valueCount
			// stored values, with fmd.isElementTypePC() passed along.
			values = Utils.getObjectsById(collectionData.values, collectionData.valueCount, pm, 
				(FieldMetaData)fmd, fmd.isElementTypePC());
			ValvirelSimpleSCO col = new TrackedJDOGenieQueue(owner, stateManager, fmd, values);
			return col;
		}
		public ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, ValvirelPMInternal
			 pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd)
		{
			// Fetches the field through the state manager, takes the state for the direct OID, and
			// reads its internal field at stateFieldNo as an array of object ids.
			StatesReturned states = stateManager.fetchField((FieldMetaData)fmd, false);
			object[] objIds = (object[])states.get(states.getDirectOID()).getInternalObjectField(
				((FieldMetaData)fmd).stateFieldNo);
			ValvirelSimpleSCO col = new TrackedJDOGenieQueue(owner, stateManager, fmd, Utils.getObjectsById
				(objIds, objIds.Length, pm, (FieldMetaData)fmd, fmd.isElementTypePC()));
			return col;
		}
		public ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, ValvirelPMInternal
			 pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, java.util.Collection
			 collection)
		{
			// Uses Java toArray, whose result is cast to object[].
			ValvirelSimpleSCO col = new TrackedJDOGenieQueue(owner, stateManager, fmd, (object[])collection.
				toArray());
			return col;
		}
		public ValvirelSimpleSCO createSCOCollection(PersistenceCapable owner, ValvirelPMInternal
			 pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, System.Collections.ICollection
			 collection)
		{
			// Copies the .NET collection into a new array in its enumeration order.
			object[] vals;
			int count = collection.Count;
			if (count < 0)
			{
				throw new java.lang.NegativeArraySizeException();
			}
			vals = new object[count];
			collection.CopyTo(vals, 0);
			ValvirelSimpleSCO col = new TrackedJDOGenieQueue(owner, stateManager, fmd, vals);
			return col;
		}
		
		public TrackedJDOGenieQueueFactory()
		{
		}
		
		public object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			object copy = base.MemberwiseClone();
			return copy;
		}
		public override string ToString()
		{
			string result = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return result;
		}
	}

	/// <summary>
	/// For managed master or many-to-many fields, elements added or removed through the public
	/// methods also update the inverse side through SCOInverseUtil, and changes are reported
	/// through makeDirty.
	/// </summary>
	[Serializable]
	public sealed class TrackedJDOGenieQueue:System.Collections.Queue, ValvirelManagedSCOCollection, TrackedDotnetCollection, java.util.Collection
	{
		/// <summary>
		/// Relationship modes chosen once in the constructor from fmd; the mutating methods switch
		/// on the stored value.
		/// </summary>
		private const int MANAGED_NONE = 0;
		private const int MANAGED_MASTER = 1;
		private const int MANAGED_MANYTOMANY = 2;
		[NonSerialized]
		private PersistenceCapable owner;
		[NonSerialized]
		private readonly int managed;
		[NonSerialized]
		private readonly int inverseFieldNo;
		[NonSerialized]
		private readonly ValvirelFieldMetaData fmd;
		[NonSerialized]
		private ValvirelStateManager stateManager;
		/// <summary>
		/// Snapshot that getCollectionDiff compares against. The constructor keeps the passed array
		/// itself, and reset replaces it with a new array of the current contents.
		/// </summary>
		[NonSerialized]
		private object[] originalData;
		/// <summary>
		/// Set by reset; once set, a new owner's snapshot is also passed to the diff.
		/// </summary>
		[NonSerialized]
		private bool beenReset;
		[NonSerialized]
		private bool originalDataIsInvalid;
		public TrackedJDOGenieQueue(PersistenceCapable owner, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, object[] originalData):base()
		{
			int size;
			originalDataIsInvalid=false;
			this.owner=owner;
			// The mode is MANAGED_MASTER when the field is managed and master, MANAGED_MANYTOMANY
			// when it is managed and many-to-many, and MANAGED_NONE otherwise, which includes
			// every unmanaged field.
			if (fmd.isManaged())
			{
				if (fmd.isMaster())
					managed=MANAGED_MASTER;
				else if (fmd.isManyToMany())
					managed=MANAGED_MANYTOMANY;
				else
					managed=MANAGED_NONE;
			}
			else
			{
				managed=MANAGED_NONE;
			}
			inverseFieldNo=fmd.getInverseFieldNo();
			this.stateManager=stateManager;
			this.fmd=fmd;
			this.originalData=originalData;
			
			// A null originalData is treated as empty.
			size=originalData != null ? originalData.Length : 0;
			// An existing owner's loaded contents are enqueued without touching the inverse side.
			// For a new owner, the inverse side is set up for each element according to the mode.
			// Both paths use base.Enqueue, so construction does not mark the owner dirty.
			if (!owner.OpenAccessEnhancedIsNew())
			{
				for (int i = 0; i < size; i++)
				{
					object obj=originalData[i];
					base.Enqueue(obj);
				}
			}
			else
			{
				switch (managed)
				{
					
					case MANAGED_MASTER: 
					{
						for (int i = 0; i < size; i++)
						{
							object obj=originalData[i];
							base.Enqueue(obj);
							SCOInverseUtil.addMasterOnDetail(obj, owner, inverseFieldNo);
						}
						break;
					}
					
					case MANAGED_MANYTOMANY: 
					{
						for (int i = 0; i < size; i++)
						{
							object obj=originalData[i];
							base.Enqueue(obj);
							SCOInverseUtil.addToOtherSideOfManyToMany(obj, inverseFieldNo, owner);
						}
						break;
					}
					default: 
					{
						for (int i = 0; i < size; i++)
						{
							object obj=originalData[i];
							base.Enqueue(obj);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// In a managed mode, each element is dequeued and unlinked from the inverse side, using
		/// the count captured before the loop because Count shrinks as it runs. makeDirty runs even
		/// if the queue was already empty.
		/// </summary>
		public override void Clear()
		{
			int size;
			switch (managed)
			{
				
				case MANAGED_MASTER: 
				{
					size=Count;
					for (int i = 0; i < size; i++)
					{
						SCOInverseUtil.removeMasterOnDetail(base.Dequeue(), owner, inverseFieldNo);
					}
					break;
				}
				
				case MANAGED_MANYTOMANY: 
				{
					size=Count;
					for (int i = 0; i < size; i++)
					{
						SCOInverseUtil.removeFromOtherSideOfManyToMany(base.Dequeue(), inverseFieldNo, owner);
					}
					break;
				}
			}
			base.Clear();
			makeDirty();
		}

		/// <summary>
		/// base.Dequeue runs first, so on an empty queue it throws InvalidOperationException before
		/// any makeDirty call or inverse update.
		/// </summary>
		public override object Dequeue()
		{
			object dequeue;
			switch (managed)
			{
				
				case MANAGED_MASTER: 
				{
					dequeue = base.Dequeue();
					makeDirty();
					SCOInverseUtil.removeMasterOnDetail(dequeue, owner, inverseFieldNo);
					return dequeue;
				}
				
				case MANAGED_MANYTOMANY: 
				{
					dequeue = base.Dequeue();
					makeDirty();
					SCOInverseUtil.removeFromOtherSideOfManyToMany(dequeue, inverseFieldNo, owner);
					return dequeue;
				}
				
				default: 
				{
					dequeue = base.Dequeue();
					makeDirty();
					return dequeue;
				}
				
			}
		}

		/// <summary>
		/// Adds to the tail, marks the owner dirty, and then, in a managed mode, links the element
		/// to the owner through the inverse field.
		/// </summary>
		public override void Enqueue(object o)
		{
			switch (managed)
			{
				
				case MANAGED_MASTER: 
				{
					base.Enqueue(o);
					makeDirty();
					SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
					break;
				}
				
				case MANAGED_MANYTOMANY: 
				{
					base.Enqueue(o);
					makeDirty();
					SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
					break;
				}
				
				default: 
				{
					base.Enqueue(o);
					makeDirty();
					break;
				}
				
			}
		}
		
		/// <summary>
		/// Goes through the overridden Enqueue, so each element is marked and linked; returns false
		/// only when the source is empty.
		/// </summary>
		public bool addAll(java.util.Collection c)
		{
			if (c == null)
			{
				throw new java.lang.NullPointerException();
			}
			bool result;
			if (c.size() == 0)
			{
				result = false;
			}
			else
			{
				java.util.Iterator it = c.iterator();
				while (it.hasNext())
				{
					Enqueue(it.next());
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Works on a copy and walks it backwards so that RemoveAt does not shift indexes not yet
		/// visited. Every matching occurrence is removed and unlinked: [a, b, a] with c = {a}
		/// leaves [b] after two unlink calls. The queue is rebuilt with base.Enqueue in its
		/// original order, with a single makeDirty call.
		/// </summary>
		public bool removeAll(java.util.Collection c)
		{
			if (c == null)
			{
				throw new java.lang.NullPointerException();
			}
			System.Collections.ArrayList tmpList = new System.Collections.ArrayList();
			tmpList.AddRange(this);
			bool modified = false;
			object o;
			for (int i = tmpList.Count - 1; i >= 0; i--)
			{
				o = tmpList[i];
				if (c.contains(o))
				{
					tmpList.RemoveAt(i);
					modified = true;
					switch (managed)
					{
						
						case MANAGED_MASTER: 
						{
							SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
							break;
						}
						
						case MANAGED_MANYTOMANY: 
						{
							SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
							break;
						}
					}
				}
			}
			if (modified)
			{
				makeDirty();
				base.Clear();
				for (int i = 0; i < tmpList.Count; i++)
				{
					base.Enqueue(tmpList[i]);
				}
			}
			bool changed = modified;
			return changed;
		}

		/// <summary>
		/// Mirror of removeAll: elements not in c are dropped and unlinked, and the queue is
		/// rebuilt in order only if something changed.
		/// </summary>
		public bool retainAll(java.util.Collection c)
		{
			if (c == null)
			{
				throw new java.lang.NullPointerException();
			}
			System.Collections.ArrayList tmpList = new System.Collections.ArrayList();
			tmpList.AddRange(this);
			bool modified = false;
			object o;
			for (int i = tmpList.Count - 1; i >= 0; i--)
			{
				o = tmpList[i];
				if (!c.contains(o))
				{
					modified = true;
					tmpList.RemoveAt(i);
					switch (managed)
					{
						
						case MANAGED_MASTER: 
						{
							SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
							break;
						}
						
						case MANAGED_MANYTOMANY: 
						{
							SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
							break;
						}
					}
				}
			}
			if (modified)
			{
				makeDirty();
				base.Clear();
				for (int i = 0; i < tmpList.Count; i++)
				{
					base.Enqueue(tmpList[i]);
				}
			}
			bool changed = modified;
			return changed;
		}

		/// <summary>
		/// Membership is tested with ArrayList.Contains on a copy, which compares elements with
		/// Equals.
		/// </summary>
		public bool contains(object o)
		{
			bool result = new System.Collections.ArrayList(this).Contains(o);
			return result;
		}

		public bool add(object o)
		{
			Enqueue(o);
			bool retVal = true;
			return retVal;
		}

		/// <summary>
		/// ArrayList.Remove drops only the first occurrence, so removing a from [a, b, a] leaves
		/// [b, a]. A change in count shows that something was removed, and only then is the queue
		/// rebuilt, marked dirty and the element unlinked once.
		/// </summary>
		public bool remove(object o)
		{
			System.Collections.ArrayList tmpList = new System.Collections.ArrayList();
			tmpList.AddRange(this);
			tmpList.Remove(o);
			bool result;
			if (tmpList.Count != Count)
			{
				makeDirty();
				base.Clear();
				for (int i = 0; i < tmpList.Count; i++)
				{
					base.Enqueue(tmpList[i]);
				}
				switch (managed)
				{
					
					case MANAGED_MASTER: 
					{
						SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
						break;
					}
					
					case MANAGED_MANYTOMANY: 
					{
						SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
						break;
					}
				}
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// An empty argument yields true; the scan stops at the first element not found.
		/// </summary>
		public bool containsAll(java.util.Collection col)
		{
			if (col == null)
			{
				throw new java.lang.NullPointerException();
			}
			System.Collections.ArrayList tmpList = new System.Collections.ArrayList();
			tmpList.AddRange(this);
			bool contained = true;
			java.util.Iterator it = col.iterator();
			while (it.hasNext())
			{
				if (!tmpList.Contains(it.next()))
				{
					contained = false;
					break;
				}
			}
			bool result = contained;
			return result;
		}

		public bool isEmpty()
		{
			bool result = Count == 0;
			return result;
		}

		public int size()
		{
			int count = Count;
			return count;
		}

		public object[] toArray()
		{
			object[] result = ToArray();
			return result;
		}

		/// <summary>
		/// The array-taking overload always throws the exception returned by unsupportedOperation.
		/// </summary>
		public object[] toArray(object[] o)
		{
			throw BindingSupportImpl.getInstance().unsupportedOperation(string.Empty);
		}

		public java.util.Iterator iterator()
		{
			java.util.Iterator it = new IEnumeratorWrapper(GetEnumerator());
			return it;
		}

		public void clear()
		{
			Clear();
		}

		/// <summary>
		/// After invalidateOriginalData, the diff is built from the current contents alone through
		/// getNonSCOCollectionDiff. Otherwise fmd.isOrdered selects the ordered or unordered diff,
		/// and originalData is passed only for an existing owner or after reset; a new owner that
		/// was never reset gets null.
		/// </summary>
		public CollectionDiff getCollectionDiff(PersistenceContext pm)
		{
			object[] val;
			CollectionDiff diff;
			if (originalDataIsInvalid)
			{
				diff = CollectionDiffUtil.getNonSCOCollectionDiff(this, pm, fmd);
			}
			else
			{
				val = toArray();
				if (fmd.isOrdered())
				{
					diff = CollectionDiffUtil.getOrderedCollectionDiff(fmd, pm, val, val.Length, (!owner.OpenAccessEnhancedIsNew()
						 || beenReset) ? originalData : null);
				}
				else
				{
					diff = CollectionDiffUtil.getUnorderedCollectionDiff(fmd, pm, val, val.Length, (
						!owner.OpenAccessEnhancedIsNew() || beenReset) ? originalData : null);
				}
			}
			return diff;
		}
		public void invalidateOriginalData()
		{
			originalDataIsInvalid = true;
		}
		public object getOwner()
		{
			object owner = this.owner;
			return owner;
		}
		public void makeTransient()
		{
			owner = null;
			stateManager = null;
		}
		public void makeDirty()
		{
			if (stateManager != null)
			{
				stateManager.makeDirty(owner, fmd.getManagedFieldNo());
			}
		}
		/// <summary>
		/// Enables the snapshot for new owners and captures the current contents in queue order.
		/// </summary>
		public void reset()
		{
			beenReset = true;
			originalData = toArray();
		}
		/// <summary>
		/// manyToManyAdd and manyToManyRemove change only this side: unlike Enqueue and remove,
		/// they call no SCOInverseUtil method.
		/// </summary>
		public void manyToManyAdd(object o)
		{
			base.Enqueue(o);
			makeDirty();
		}
		/// <summary>
		/// Removes only the first occurrence; when o is absent, it returns without rebuilding or
		/// marking dirty.
		/// </summary>
		public void manyToManyRemove(object o)
		{
			System.Collections.ArrayList tmpList = new System.Collections.ArrayList();
			tmpList.AddRange(this);
			int pos = tmpList.IndexOf(o);
			if (pos < 0)
			{
				return;
			}
			tmpList.RemoveAt(pos);
			base.Clear();
			for (pos = 0; pos < tmpList.Count; pos++)
			{
				base.Enqueue(tmpList[pos]);
			}
			makeDirty();
		}
		public bool isOrdered()
		{
			bool result = fmd.isOrdered();
			return result;
		}
		/// <summary>
		/// Same reuse rule as fillMapData: an array with at least Count slots is reused, and slots
		/// past valueCount keep their old values.
		/// </summary>
		public CollectionData fillCollectionData(CollectionData collectionData)
		{
			int size = base.Count;
			int i;
			collectionData.valueCount = size;
			object[] vals = ToArray();
			object[] oldVals = collectionData.values;
			object[] newVals;
			int count;
			if (oldVals == null || oldVals.Length < size)
			{
				count = size;
				if (count < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				newVals = new object[count];
			}
			else
			{
				newVals = oldVals;
			}
			for (i = 0; i < size; i++)
			{
				newVals[i] = vals[i];
			}
			collectionData.values = newVals;
			CollectionData result = collectionData;
			return result;
		}
		public new object MemberwiseClone()
		{
			object copy = null;
			return copy;
		}
		public java.util.Collection getInserted(PersistenceContext sm)
		{
			java.util.Collection inserted = this;
			return inserted;
		}
		public void providedData(object data)
		{
		}
		public void release()
		{
			makeTransient();
		}
		public override string ToString()
		{
			string result = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return result;
		}
	}
}
