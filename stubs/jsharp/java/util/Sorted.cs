// Stand-in for the J# class library (vjslib) types java.util.TreeMap and TreeSet, which no registry
// serves: keys kept sorted by their Comparator or natural ordering (held here in a sorted list).
using EntryList = System.Collections.Generic.List<java.util.SimpleEntry>;
using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;

namespace java.util
{
	[global::System.Serializable]
	public class TreeMap : AbstractMap, SortedMap, java.lang.Cloneable, java.io.Serializable
	{
		private readonly Comparator cmp;
		/// <summary>
		/// Inserting or removing shifts this list, so put and remove take time linear in the size.
		/// Java's TreeMap guarantees log(n) for these.
		/// </summary>
		private EntryList entries = new EntryList();
		[global::System.NonSerialized]
		private int modCount;

		public TreeMap()
		{
		}

		public TreeMap(Comparator c)
		{
			cmp = c;
		}

		public TreeMap(Map m)
		{
			putAll(m);
		}

		public TreeMap(SortedMap m)
		{
			cmp = m.comparator();
			putAll(m);
		}

		// Index of the key, or ~(insertion point) when it is absent.
		private int find(object key)
		{
			int lo = 0;
			int hi = entries.Count - 1;
			while (lo <= hi)
			{
				int mid = (lo + hi) >> 1;
				int c = JavaObjects.compare(key, entries[mid].key, cmp);
				if (c == 0)
					return mid;
				if (c > 0)
					lo = mid + 1;
				else
					hi = mid - 1;
			}
			return ~lo;
		}

		public virtual Comparator comparator()
		{
			return cmp;
		}

		public override int size()
		{
			return entries.Count;
		}

		public override bool containsKey(object key)
		{
			return find(key) >= 0;
		}

		public override object get(object key)
		{
			int i = find(key);
			return i >= 0 ? entries[i].value : null;
		}

		public override object put(object key, object value)
		{
			int i = find(key);
			if (i >= 0)
				return entries[i].setValue(value);
			modCount++;
			entries.Insert(~i, new SimpleEntry(key, value));
			return null;
		}

		public override object remove(object key)
		{
			int i = find(key);
			if (i < 0)
				return null;
			object old = entries[i].value;
			removeAt(i);
			return old;
		}

		private void removeAt(int i)
		{
			modCount++;
			entries.RemoveAt(i);
		}

		public override void clear()
		{
			modCount++;
			entries.Clear();
		}

		public virtual object firstKey()
		{
			if (entries.Count == 0)
				throw new NoSuchElementException();
			return entries[0].key;
		}

		public virtual object lastKey()
		{
			if (entries.Count == 0)
				throw new NoSuchElementException();
			return entries[entries.Count - 1].key;
		}

		public override Set entrySet()
		{
			return new EntrySet(this);
		}

		public override object MemberwiseClone()
		{
			TreeMap m = (TreeMap)ObjectImpl.clone(this);
			m.entries = new EntryList(entries.Count);
			foreach (SimpleEntry e in entries)
				m.entries.Add(new SimpleEntry(e.key, e.value));
			m.modCount = 0;
			return m;
		}

		private sealed class EntrySet : AbstractSet
		{
			private readonly TreeMap map;

			internal EntrySet(TreeMap map)
			{
				this.map = map;
			}

			public override Iterator iterator()
			{
				return new EntryIterator(map);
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
				int i = map.find(e.getKey());
				return i >= 0 && map.entries[i].Equals(e);
			}

			public override bool remove(object o)
			{
				if (!contains(o))
					return false;
				map.removeAt(map.find(((Map.Entry)o).getKey()));
				return true;
			}

			public override void clear()
			{
				map.clear();
			}
		}

		private sealed class EntryIterator : Iterator
		{
			private readonly TreeMap map;
			private int cursor;
			private int lastRet = -1;
			private int expectedModCount;

			internal EntryIterator(TreeMap map)
			{
				this.map = map;
				expectedModCount = map.modCount;
			}

			public bool hasNext()
			{
				return cursor < map.entries.Count;
			}

			public object next()
			{
				if (map.modCount != expectedModCount)
					throw new ConcurrentModificationException();
				if (cursor >= map.entries.Count)
					throw new NoSuchElementException();
				lastRet = cursor++;
				return map.entries[lastRet];
			}

			public void remove()
			{
				if (lastRet < 0)
					throw new java.lang.IllegalStateException();
				if (map.modCount != expectedModCount)
					throw new ConcurrentModificationException();
				map.removeAt(lastRet);
				cursor = lastRet;
				lastRet = -1;
				expectedModCount = map.modCount;
			}
		}
	}

	[global::System.Serializable]
	public class TreeSet : MapSet, SortedSet, java.lang.Cloneable, java.io.Serializable
	{
		public TreeSet() : base(new TreeMap())
		{
		}

		public TreeSet(Comparator c) : base(new TreeMap(c))
		{
		}

		public TreeSet(Collection c) : this()
		{
			addAll(c);
		}

		public TreeSet(SortedSet s) : this(s.comparator())
		{
			addAll(s);
		}

		public virtual Comparator comparator()
		{
			return ((TreeMap)map).comparator();
		}

		public virtual object first()
		{
			return ((TreeMap)map).firstKey();
		}

		public virtual object last()
		{
			return ((TreeMap)map).lastKey();
		}
	}
}
