/*
 * Keeps a persistent object's dictionary field as a Dictionary<K,V> that serves both the .NET
 * IDictionary<K,V> interface and the java.util.Map interface, and reports changes to the owner's
 * state manager through makeDirty. The constructor copies the loaded data into source and, except
 * for a new owner given a Map or IDictionary, into beforeMap. beforeMap is the snapshot that
 * getMapDiff compares the current contents against, and reset replaces it with the current
 * contents. The nested wrapper classes expose keys, values and entries as read-only java Set and
 * Iterator views, and turn entries into Map.Entry objects as they are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using java.lang;
using java.util;

using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;

using OpenAccess.SPI.dataobjects;
using com.valvirel.core.metadata;
using com.valvirel.core.jdo;
using System.Reflection;

namespace OpenAccess.RT.tracked
{
	/// <summary>
	/// Only source takes part in serialization; every other instance field is NonSerialized.
	/// Deserializing does not run the constructor or field initializers, so those fields come back
	/// null or false, including beforeMap.
	/// </summary>
	[Serializable]
	public sealed class TrackedJDOGenieGenericIDict<K, V>: IDictionary<K, V>, TrackedDotnetCollection, ValvirelSCOMap
	{		
		/// <summary>
		/// A read only collection wrapper to enforce immutability of entries
		/// </summary>
		internal sealed class UnmodifiableICollectionWrapper<T> : Set
		{
			/// <summary>
			/// This is the live collection, not a copy, so later changes to the dictionary show
			/// through the view.
			/// </summary>
			private ICollection<T> wrapped;
			/// <summary>
			/// Null for the key and value views; only entrySet sets it, to turn each KeyValuePair
			/// into a Map.Entry.
			/// </summary>
			private IItemWrapper itemWrapper;

			internal UnmodifiableICollectionWrapper (ICollection<T> col, IItemWrapper _itemWrapper)
			{
				wrapped = col;
				itemWrapper = _itemWrapper;
			}

			public Iterator iterator ()
			{
				return new EnumeratorWrapper<T> (wrapped.GetEnumerator (), itemWrapper);
			}

			public int size()
			{
				return wrapped.Count;
			}

			public bool isEmpty ()
			{
				return (0 == wrapped.Count);
			}

			public void clear ()
			{
				throw new NotSupportedException ();
			}
			public bool contains (Object o)
			{
				// On the entry view the items are KeyValuePair structs, not Map.Entry objects, so
				// the test is refused; on the other views o is cast to T, and an object of another
				// type throws InvalidCastException.
				if (itemWrapper != null)
					throw new NotSupportedException ("contains");
				else 
					return wrapped.Contains ((T)o);
			}
			public bool containsAll (Collection o)
			{
				throw new NotSupportedException ();
			}
			public bool add (Object o)
			{
				throw new NotSupportedException ();
			}
			public bool addAll (Collection o)
			{
				throw new NotSupportedException ();
			}
			public bool remove (Object o)
			{
				throw new NotSupportedException ();
			}
			public bool removeAll (Collection o)
			{
				throw new NotSupportedException ();
			}
			public bool retainAll (Collection o)
			{
				throw new NotSupportedException ();
			}
			public Object[] toArray ()
			{
				// Sized from Count and filled in enumeration order, so objs[i] is the i-th item,
				// wrapped when an itemWrapper is set.
				Object[] objs = new Object [wrapped.Count];
				int i = 0;
				Object obj;
				foreach (T item in wrapped) {
					obj = item;
					objs[i++] = itemWrapper == null ? obj : itemWrapper.Wrap (obj);
				}
				return objs;
			}

			public Object[] toArray (Object[] o)
			{
				throw new NotSupportedException ();
			}
			/// <summary>
			/// Adapts a one-pass IEnumerator, which moves and then reads, to Java's hasNext/next
			/// style, which asks first and then reads.
			/// </summary>
			internal sealed class EnumeratorWrapper<T3> : Iterator
			{
				private IEnumerator<T3> wrapped;
				private bool hasnext;
				private IItemWrapper itemWrapper;
				internal EnumeratorWrapper (IEnumerator<T3> enr, IItemWrapper _itemWrapper)
				{
					wrapped = enr;
					// Advanced once here so hasNext can answer without moving; on an empty
					// collection hasnext starts false and the first next throws
					// NoSuchElementException.
					hasnext = wrapped.MoveNext ();
					itemWrapper = _itemWrapper;
				}

				public bool hasNext ()
				{
					return hasnext;
				}			
				public Object next ()
				{
					if (hasnext) {
						// Current is read before MoveNext replaces it; if the dictionary is
						// changed during iteration, MoveNext throws InvalidOperationException.
						Object obj = wrapped.Current;
						hasnext = wrapped.MoveNext ();
						if (itemWrapper != null)
							return itemWrapper.Wrap (obj);
						else
							return obj;
					} else
						throw new NoSuchElementException ();
				}
				public void remove ()
				{
					throw new NotSupportedException ();
				}
			}
		}

		internal interface IItemWrapper
		{
			Object Wrap (Object o);
		}
		
		internal sealed class KeyValuePairWrapper<T2, T3>: IItemWrapper
		{
			public Object Wrap (Object o)
			{
				// Unboxes, so o must be exactly KeyValuePair<T2,T3>; the resulting entry's
				// setValue throws, which keeps the entry view read-only.
				KeyValuePair<T2, T3> kvp = (KeyValuePair<T2, T3>)o;
				return new MapEntryImpl (kvp.Key, kvp.Value);
			}			
		}

		internal sealed class MapEntryImpl : Map.Entry
		{
			private Object key;
			private Object value;
			internal MapEntryImpl (Object key, Object value)
			{
				this.key = key;
				this.value = value;
			}
			public Object getKey ()
			{
				return key;
			}
			public Object getValue ()
			{
				return value;
			}
			public Object setValue (Object o)
			{
				throw new NotSupportedException ();
			}
		}
	
		public const int MANAGED_NONE = 0;
		public const int MANAGED_ONE_TO_MANY = 1;		
		public const int MANAGED_MANY_TO_MANY = 2;
		[NonSerialized]
		private PersistenceCapable owner;
		[NonSerialized]
		private ValvirelStateManager stateManager;

		[NonSerialized]
		private readonly ValvirelFieldMetaData fmd;
		/// <summary>
		/// Holds the live entries that all reads and writes go through.
		/// </summary>
		private Dictionary<K,V> source;
		[NonSerialized]
		private MapDiffUtil diffUtil;
		/// <summary>
		/// Baseline of the entries as loaded or as of the last reset; getMapDiff compares source
		/// against it.
		/// </summary>
		[NonSerialized]
		private Map beforeMap = new java.util.HashMap ();
		
		[NonSerialized]
		private bool originalDataIsInvalid;

		public TrackedJDOGenieGenericIDict (PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, object origData, Type keyType, Type valueType)
		{
			this.owner = owner;
			this.fmd = fmd;
			this.diffUtil = new MapDiffUtil (fmd);
			// For a new owner the Map and IDictionary branches leave beforeMap empty, so the
			// snapshot starts with no entries.
			bool notNew = !owner.OpenAccessEnhancedIsNew ();

			Type dicttype = typeof (Dictionary<,>);
			// Builds the dictionary from the runtime key and value types; if they are not exactly
			// K and V, the cast on the next line throws InvalidCastException.
			Type instype = (Type)(dicttype.MakeGenericType (new Type [] {keyType, valueType}));
			this.source = (Dictionary<K, V>)instype.GetConstructor (new Type [] {}).Invoke (new Object [] {});	
			if (origData is Map) {
				Map m = (Map)origData;
				if (notNew)
					beforeMap.putAll (m);
				putAll (m);
			} else if (origData is IDictionary) {
				// Writes source directly, so this path skips the null-key check in putAll.
				IDictionaryEnumerator ide = ((IDictionary)origData).GetEnumerator ();
				while (ide.MoveNext ()) {
					if (notNew)
						beforeMap.put (ide.Key, ide.Value);
					this.source[(K)ide.Key] = (V)ide.Value;
				}	
			} else {
				MapData data = (MapData)origData;
				int count = data.entryCount;
				Object[] keys = data.keys;
				Object[] values = data.values;
				// Only the first entryCount slots are read, because the arrays can be longer than
				// the entry count (fillMapData reuses longer arrays). This branch fills beforeMap
				// whether or not the owner is new.
				for (int i = 0; i < count; i++) {
					this.beforeMap.put (keys[i], values[i]);
				}
				putAll (beforeMap);
			}
			// Assigned only after loading, so the putAll calls above find stateManager null and
			// their makeDirty does nothing.
			this.stateManager = stateManager;
		}
		
		public Object getOwner ()
		{
			return owner;
		}

		public void makeTransient ()
		{
			this.owner = null;
			this.stateManager = null;			
		}
		
		public void makeDirty ()
		{
			if (stateManager != null) {
				// Marks the owner's managed field dirty by its field number; after makeTransient
				// or release this is a no-op.
				stateManager.makeDirty (owner, fmd.getManagedFieldNo ());
			}
		}
		
		private Object checkModified (Object obj)
		{
			if (obj != null)
			{
				this.makeDirty ();
			}
			return obj;
		}
		
		public void reset ()
		{
			// Takes the current contents as the new baseline, so the next getMapDiff reports only
			// changes made after this call.
			beforeMap.clear ();
			beforeMap.putAll (this);
		}
							
		public MapDiff getMapDiff (PersistenceContext pm)
		{
			if (originalDataIsInvalid) {
				// Diffs against no baseline and marks the result as recreated, so the stored map
				// is treated as rebuilt.
				MapDiff d = diffUtil.getDiff (this, null, pm, false);
				d.status = CollectionDiff.STATUS_RECREATED;
				return d;
			} else {
				return diffUtil.getDiff (this, beforeMap, pm, false);
			}			
		}

		public void invalidateOriginalData ()
		{
			this.originalDataIsInvalid = true;
		}

		public MapData fillMapData (MapData mapData)
		{
			// Reuses the caller's arrays when they are long enough. Example: with 3 entries and a
			// 5-slot keys array, slots 0 to 2 are overwritten, slots 3 and 4 keep old values, and
			// entryCount 3 marks the end.
			int c = Count;
			mapData.entryCount = c;
			Object[] keys;
			Object[] keysSrc = mapData.keys;
			if (keysSrc == null || keysSrc.Length < c) {
				keys = new Object[c];
			} else {
				keys = keysSrc;
			}
			Object[] values;
			Object[] valuesSrc = mapData.values;
			if (valuesSrc == null || valuesSrc.Length < c) {
				values = new Object[c];
			} else {
				values = valuesSrc;			
			}
			int i = 0;
			// The entry view wraps each pair in a MapEntryImpl, so getKey and getValue return the
			// dictionary's key and value.
			Iterator ite = entrySet ().iterator ();
			while (ite.hasNext ()) {
				Map.Entry me = (Map.Entry)ite.next ();
				keys[i] = me.getKey ();
				values[i++] = me.getValue ();
			}
			mapData.keys = keys;
			mapData.values = values;
			return mapData;
		}

	#region IDictionary<K, V> Members

		public V this[K index] {
			get {
				// A missing key throws KeyNotFoundException, as Dictionary does.
				return source[index];
			}
			set {
				// Marks dirty even when the new value equals the old one.
				this.source[index] = value;
				this.makeDirty ();
			}
		}

		public ICollection<K> Keys {
			get { 
				// Dictionary's live key collection, which is read-only; calling Add or Remove on
				// it throws NotSupportedException.
				return source.Keys;
			}
		}

		public ICollection<V> Values {
			get { 
				return source.Values;
			}
		}

		public void Add (K key, V value)
		{
			// A duplicate key throws ArgumentException here, before makeDirty, so a failed Add
			// leaves the owner clean.
			this.source.Add (key, value);
			this.makeDirty ();
		}
		
		public bool ContainsKey (K key)
		{
			return source.ContainsKey(key);
		}

		public bool Remove (K key)
		{
			// Only an actual removal marks dirty; removing an absent key changes nothing.
			bool removed = this.source.Remove (key);
			if (removed)
				this.makeDirty ();
			return removed;
		}

		public bool TryGetValue (K key, out V value)
		{
			return source.TryGetValue(key, out value);
		}
		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return ((IEnumerable)source).GetEnumerator ();
		}

		#endregion

		#region ICollection<KeyValuePair<K,V>> Members

		/// <summary>
		/// The ICollection Add and Remove members mark the owner dirty; CopyTo only reads source
		/// and does not call makeDirty.
		/// </summary>
		void ICollection<KeyValuePair<K, V>>.Add (KeyValuePair<K, V> o)
		{
			((ICollection<KeyValuePair<K,V>>)source).Add (o);
			this.makeDirty ();
		}

		public void Clear ()
		{
			this.source.Clear ();
			this.makeDirty ();
		}

		public bool Contains (KeyValuePair<K, V> o)
		{
			return ((ICollection<KeyValuePair<K,V>>)source).Contains (o);
		}

		public void CopyTo (KeyValuePair<K, V>[] arr, int index)
		{
			((ICollection<KeyValuePair<K,V>>)source).CopyTo (arr, index);	
		}

		public int Count {
			get { return this.source.Count; }
		}

		public bool IsReadOnly {
			get { return ((ICollection<KeyValuePair<K,V>>)source).IsReadOnly; }
		}

		bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<K,V>>.Remove (KeyValuePair<K, V> o)
		{
			bool removed = ((ICollection<KeyValuePair<K,V>>)source).Remove (o);
			if (removed)
				this.makeDirty ();
			return removed;
		}

		#endregion

		#region IEnumerable<KeyValuePair<K,V>> Members

		IEnumerator<KeyValuePair<K, V>> IEnumerable<KeyValuePair<K, V>>.GetEnumerator ()
		{
			return source.GetEnumerator();
		}

		#endregion

		#region java.util.Map Members

		public int size ()
		{
			return this.Count;
		}

		public bool isEmpty ()
		{
			return (Count == 0);
		}

		public bool containsKey (Object key)
		{
			return ContainsKey ((K)key);
		}

		public bool containsValue (Object value)
		{
			// The cast means null or a value of another type fails unless V accepts it.
			return this.source.ContainsValue ((V)value);
		}

		public Object get (Object key)
		{
			if (key == null)
				throw new NullPointerException ("this Map does not support null-keys");
			V found;
			// A missing key leaves found as default(V), so for a value type such as int the result
			// is 0, not null.
			this.source.TryGetValue ((K)key, out found);
			return found;
		}

		public Object put (Object key, Object value)
		{
			if (key == null)
				throw new NullPointerException ("this Map does not support null-keys");			
			V old;
			// Reads the old value before overwriting it. Example: with {"a"→1}, put("a", 2)
			// returns 1 and marks dirty through the indexer.
			this.source.TryGetValue ((K)key, out old);
			this[(K)key] = (V)value;
			return old;
		}

		public Object remove (Object key)
		{
			if (key == null)
					throw new NullPointerException ("this Map does not support null-keys");				
			V old;
			// The old value is read first because Remove only reports whether anything was
			// removed.
			this.source.TryGetValue ((K)key, out old);
			Remove ((K)key);
			return old;
		}

		public void putAll (Map t)
		{
			// An empty map returns before makeDirty, so copying nothing leaves the owner clean.
			if (0 == t.size ()) 
				return; // if there is no data there to copy we return early		
			// Marks dirty once for the whole copy, not per entry; a null key met partway through
			// throws after the earlier entries are already in source.
			this.makeDirty ();
			Iterator ite = t.entrySet ().iterator ();
			while (ite.hasNext ()) {
				Map.Entry me = (Map.Entry)ite.next ();
				if (me.getKey () == null)
					throw new NullPointerException ("this Map does not support null-keys");				
				source[(K)me.getKey ()] = (V)me.getValue ();
			}
		}
 
		public void clear ()
		{
			Clear ();
		}

		public Set keySet ()
		{
			// A null itemWrapper gives contains support and plain keys from the iterator.
			return new UnmodifiableICollectionWrapper<K> (this.Keys, null);
		}

		public java.util.Collection values ()
		{
			return new UnmodifiableICollectionWrapper<V> (this.Values, null);
		}
			

		public java.util.Set entrySet ()
		{
			// Wraps the tracked dictionary itself, so iterating it goes through the explicit
			// IEnumerable<KeyValuePair<K,V>> enumerator over source.
			return new UnmodifiableICollectionWrapper<KeyValuePair<K, V>> (this, new KeyValuePairWrapper<K, V> ());
		}
		#endregion
	
#region ICloneable Members
		public Object Clone ()
		{
			// this method is assumed to operate as dummy for all pc which actually don't support cloneable
			return null;
		}
#endregion ICloneable Members

		#region TrackedDotnetCollection Members
		/// <summary>
		/// A shallow copy: the clone shares this instance's source dictionary, beforeMap and owner
		/// references.
		/// </summary>
		Object TrackedDotnetCollection.MemberwiseClone ()
		{
			return base.MemberwiseClone ();
		}
	#endregion

		#region ValvirelAdvancedSCO Members
		Object ValvirelAdvancedSCO.MemberwiseClone ()
		{
			return base.MemberwiseClone ();
		}
		#endregion

		#region ValvirelSimpleSCO Members
		Object ValvirelSimpleSCO.MemberwiseClone ()
		{
			return base.MemberwiseClone ();
		}
		#endregion

		#region ValvirelSCOMap Members
		Object ValvirelSCOMap.MemberwiseClone ()
		{
			return base.MemberwiseClone ();
		}

		public Map getInserted (PersistenceContext sm)
		{
			// Reports the whole current map as inserted.
			return this;
		}

		public void providedData (Object data)
		{
		}

		public void release ()
		{
			// Detaches owner and state manager, so later changes no longer reach makeDirty.
			makeTransient ();
		}
#endregion

	}  // end class TrackedJDOGenieGenericIDict
}
