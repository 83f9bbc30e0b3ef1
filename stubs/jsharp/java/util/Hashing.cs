// Stand-in for the J# class library (vjslib) types java.util.HashMap, HashSet, Dictionary and
// Hashtable, which no registry serves. Keys are matched by Equals/GetHashCode (Java's
// equals/hashCode in J#); HashMap and HashSet take a null key. Iteration runs in insertion
// order (an order Java leaves unspecified), and an iterator fails fast on a change made behind it.
using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;
using EntryDictionary = System.Collections.Generic.Dictionary<object, java.util.HashMap.HashEntry>;

namespace java.util
{
	[global::System.Serializable]
	public class HashMap : AbstractMap, Map, java.lang.Cloneable, java.io.Serializable
	{
		// Stands for the null key in the dictionary, which takes no null.
		private static readonly object NullKey = new object();

		[global::System.Serializable]
		private sealed class KeyComparer : System.Collections.Generic.IEqualityComparer<object>
		{
			internal static readonly KeyComparer Instance = new KeyComparer();

			public new bool Equals(object a, object b)
			{
				return a == b || (a != null && a.Equals(b));
			}

			public int GetHashCode(object o)
			{
				return o.GetHashCode();
			}
		}

		[global::System.Serializable]
		internal sealed class HashEntry : SimpleEntry
		{
			internal HashEntry before;
			internal HashEntry after;

			internal HashEntry(object key, object value) : base(key, value)
			{
			}
		}

		// The index over the entries; not serialized (it holds the null-key marker), rebuilt after.
		[global::System.NonSerialized]
		private EntryDictionary table;
		// Head of the circular list of entries in insertion order.
		private HashEntry header;
		[global::System.NonSerialized]
		internal int modCount;

		public HashMap()
		{
			init(16);
		}

		public HashMap(int initialCapacity)
		{
			if (initialCapacity < 0)
				throw new java.lang.IllegalArgumentException("Illegal Initial Capacity: " + initialCapacity);
			init(initialCapacity);
		}

		/// <summary>
		/// The load factor is only validated and then ignored. In Java it sets when the table
		/// grows.
		/// </summary>
		public HashMap(int initialCapacity, float loadFactor) : this(initialCapacity)
		{
			if (loadFactor <= 0 || float.IsNaN(loadFactor))
				throw new java.lang.IllegalArgumentException("Illegal Load factor: " + loadFactor);
		}

		public HashMap(Map t)
		{
			init(global::System.Math.Max(2 * t.size(), 11));
			putAll(t);
		}

		private void init(int capacity)
		{
			table = new EntryDictionary(capacity, KeyComparer.Instance);
			header = new HashEntry(null, null);
			header.before = header.after = header;
		}

		[System.Runtime.Serialization.OnDeserialized]
		private void rebuildIndex(System.Runtime.Serialization.StreamingContext context)
		{
			table = new EntryDictionary(KeyComparer.Instance);
			for (HashEntry e = header.after; e != header; e = e.after)
				table[mask(e.key)] = e;
		}

		private static object mask(object key)
		{
			return key == null ? NullKey : key;
		}

		internal HashEntry getEntry(object key)
		{
			HashEntry e;
			return table.TryGetValue(mask(key), out e) ? e : null;
		}

		public override int size()
		{
			return table.Count;
		}

		public override bool isEmpty()
		{
			return table.Count == 0;
		}

		public override object get(object key)
		{
			HashEntry e = getEntry(key);
			return e == null ? null : e.value;
		}

		public override bool containsKey(object key)
		{
			return table.ContainsKey(mask(key));
		}

		public override object put(object key, object value)
		{
			HashEntry e = getEntry(key);
			if (e != null)
			{
				object old = e.value;
				e.value = value;
				return old;
			}
			modCount++;
			e = new HashEntry(key, value);
			table[mask(key)] = e;
			e.after = header;
			e.before = header.before;
			header.before.after = e;
			header.before = e;
			return null;
		}

		public override object remove(object key)
		{
			HashEntry e = getEntry(key);
			if (e == null)
				return null;
			removeEntry(e);
			return e.value;
		}

		internal void removeEntry(HashEntry e)
		{
			modCount++;
			table.Remove(mask(e.key));
			e.before.after = e.after;
			e.after.before = e.before;
		}

		public override void clear()
		{
			modCount++;
			table.Clear();
			header.before = header.after = header;
		}

		public override Set entrySet()
		{
			return new EntrySet(this);
		}

		// clone(): a new map with the same keys and values.
		public override object MemberwiseClone()
		{
			HashMap m = (HashMap)ObjectImpl.clone(this);
			m.init(table.Count);
			m.modCount = 0;
			for (HashEntry e = header.after; e != header; e = e.after)
				m.put(e.key, e.value);
			return m;
		}

		private sealed class EntrySet : AbstractSet
		{
			private readonly HashMap map;

			internal EntrySet(HashMap map)
			{
				this.map = map;
			}

			public override Iterator iterator()
			{
				return new HashIterator(map);
			}

			public override int size()
			{
				return map.size();
			}

			public override bool contains(object o)
			{
				Map.Entry e = o as Map.Entry;
				if (e == null)
					return false;
				HashEntry candidate = map.getEntry(e.getKey());
				return candidate != null && candidate.Equals(e);
			}

			public override bool remove(object o)
			{
				if (!contains(o))
					return false;
				map.removeEntry(map.getEntry(((Map.Entry)o).getKey()));
				return true;
			}

			public override void clear()
			{
				map.clear();
			}
		}

		private sealed class HashIterator : Iterator
		{
			private readonly HashMap map;
			private HashEntry nextEntry;
			private HashEntry lastReturned;
			private int expectedModCount;

			internal HashIterator(HashMap map)
			{
				this.map = map;
				nextEntry = map.header.after;
				expectedModCount = map.modCount;
			}

			public bool hasNext()
			{
				return nextEntry != map.header;
			}

			public object next()
			{
				if (map.modCount != expectedModCount)
					throw new ConcurrentModificationException();
				if (nextEntry == map.header)
					throw new NoSuchElementException();
				lastReturned = nextEntry;
				nextEntry = nextEntry.after;
				return lastReturned;
			}

			public void remove()
			{
				if (lastReturned == null)
					throw new java.lang.IllegalStateException();
				if (map.modCount != expectedModCount)
					throw new ConcurrentModificationException();
				map.removeEntry(lastReturned);
				lastReturned = null;
				expectedModCount = map.modCount;
			}
		}
	}

	[global::System.Serializable]
	public class HashSet : MapSet, Set, java.lang.Cloneable, java.io.Serializable
	{
		public HashSet() : base(new HashMap())
		{
		}

		public HashSet(int initialCapacity) : base(new HashMap(initialCapacity))
		{
		}

		public HashSet(Collection c) : base(new HashMap(global::System.Math.Max(2 * c.size(), 11)))
		{
			Iterator i = c.iterator();
			while (i.hasNext())
				map.put(i.next(), Present);
		}
	}

	// Java's Dictionary: the JDK 1.0 base of Hashtable.
	[global::System.Serializable]
	public abstract class Dictionary
	{
		protected Dictionary()
		{
		}

		public abstract int size();
		public abstract bool isEmpty();
		public abstract Enumeration keys();
		public abstract Enumeration elements();
		public abstract object get(object key);
		public abstract object put(object key, object value);
		public abstract object remove(object key);
	}

	// Java's Hashtable: synchronized, and neither keys nor values may be null.
	[global::System.Serializable]
	public class Hashtable : Dictionary, Map, java.lang.Cloneable, java.io.Serializable
	{
		private HashMap map;

		public Hashtable()
		{
			map = new HashMap();
		}

		public Hashtable(int initialCapacity)
		{
			map = new HashMap(initialCapacity);
		}

		public Hashtable(Map t)
		{
			map = new HashMap(global::System.Math.Max(2 * t.size(), 11));
			putAll(t);
		}

		public override int size()
		{
			lock (this)
				return map.size();
		}

		public override bool isEmpty()
		{
			lock (this)
				return map.isEmpty();
		}

		/// <summary>
		/// This enumeration fails fast with ConcurrentModificationException if the table changes,
		/// unlike Java's Hashtable enumerations, which are not fail-fast. The lock is held only
		/// while it is created.
		/// </summary>
		public override Enumeration keys()
		{
			lock (this)
				return new IteratorEnumeration(map.keySet().iterator());
		}

		public override Enumeration elements()
		{
			lock (this)
				return new IteratorEnumeration(map.values().iterator());
		}

		public virtual bool contains(object value)
		{
			if (value == null)
				throw new java.lang.NullPointerException();
			lock (this)
				return map.containsValue(value);
		}

		public virtual bool containsValue(object value)
		{
			return contains(value);
		}

		public virtual bool containsKey(object key)
		{
			if (key == null)
				throw new java.lang.NullPointerException();
			lock (this)
				return map.containsKey(key);
		}

		public override object get(object key)
		{
			if (key == null)
				throw new java.lang.NullPointerException();
			lock (this)
				return map.get(key);
		}

		public override object put(object key, object value)
		{
			if (key == null || value == null)
				throw new java.lang.NullPointerException();
			lock (this)
				return map.put(key, value);
		}

		public override object remove(object key)
		{
			if (key == null)
				throw new java.lang.NullPointerException();
			lock (this)
				return map.remove(key);
		}

		/// <summary>
		/// Each put takes the lock separately, so the copy is not atomic. Java's Hashtable.putAll
		/// is synchronized as a whole.
		/// </summary>
		public virtual void putAll(Map t)
		{
			Iterator i = t.entrySet().iterator();
			while (i.hasNext())
			{
				Map.Entry e = (Map.Entry)i.next();
				put(e.getKey(), e.getValue());
			}
		}

		public virtual void clear()
		{
			lock (this)
				map.clear();
		}

		/// <summary>
		/// These views take no lock and accept nulls through the map. Java's Hashtable views
		/// synchronize on the table.
		/// </summary>
		public virtual Set keySet()
		{
			return map.keySet();
		}

		public virtual Collection values()
		{
			return map.values();
		}

		public virtual Set entrySet()
		{
			return new NoNullEntries(map.entrySet());
		}

		public virtual object MemberwiseClone()
		{
			lock (this)
			{
				Hashtable t = (Hashtable)ObjectImpl.clone(this);
				t.map = (HashMap)map.MemberwiseClone();
				return t;
			}
		}

		public override bool Equals(object o)
		{
			if (o == this)
				return true;
			lock (this)
				return map.Equals(o);
		}

		public override int GetHashCode()
		{
			lock (this)
				return map.GetHashCode();
		}

		public override string ToString()
		{
			lock (this)
				return map.ToString();
		}

		// The entry set of a Hashtable: setValue(null) is refused.
		private sealed class NoNullEntries : AbstractSet
		{
			private readonly Set entries;

			internal NoNullEntries(Set entries)
			{
				this.entries = entries;
			}

			public override Iterator iterator()
			{
				return new Guard(entries.iterator());
			}

			public override int size()
			{
				return entries.size();
			}

			public override bool contains(object o)
			{
				return entries.contains(o);
			}

			public override bool remove(object o)
			{
				return entries.remove(o);
			}

			public override void clear()
			{
				entries.clear();
			}

			private sealed class Guard : Iterator
			{
				private readonly Iterator i;

				internal Guard(Iterator i)
				{
					this.i = i;
				}

				public bool hasNext()
				{
					return i.hasNext();
				}

				public object next()
				{
					return new GuardEntry((Map.Entry)i.next());
				}

				public void remove()
				{
					i.remove();
				}
			}

			private sealed class GuardEntry : Map.Entry
			{
				private readonly Map.Entry e;

				internal GuardEntry(Map.Entry e)
				{
					this.e = e;
				}

				public object getKey()
				{
					return e.getKey();
				}

				public object getValue()
				{
					return e.getValue();
				}

				public object setValue(object value)
				{
					if (value == null)
						throw new java.lang.NullPointerException();
					return e.setValue(value);
				}

				public override bool Equals(object o)
				{
					return e.Equals(o);
				}

				public override int GetHashCode()
				{
					return e.GetHashCode();
				}

				public override string ToString()
				{
					return e.ToString();
				}
			}
		}
	}

	// An Enumeration over an Iterator (Hashtable.keys/elements, Collections.enumeration).
	internal sealed class IteratorEnumeration : Enumeration
	{
		private readonly Iterator i;

		internal IteratorEnumeration(Iterator i)
		{
			this.i = i;
		}

		public bool hasMoreElements()
		{
			return i.hasNext();
		}

		public object nextElement()
		{
			return i.next();
		}
	}
}
