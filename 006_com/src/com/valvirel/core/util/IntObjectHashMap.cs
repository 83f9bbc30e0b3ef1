using System;
namespace com.valvirel.core.util
{
	/// <summary>
	/// Hash map from int keys to objects without boxing the keys. Chained buckets; the table
	/// doubles when it is three quarters full.
	/// </summary>
	public sealed class IntObjectHashMap
	{
		private sealed class Entry
		{
			internal int key;
			internal Object value;
			internal Entry next;
		}

		private Entry[] table;
		private int size_;

		public IntObjectHashMap() : this(17)
		{
		}

		public IntObjectHashMap(int capacity)
		{
			// A capacity below 1 becomes 1, so the modulo in indexFor never divides by zero.
			table = new Entry[capacity < 1 ? 1 : capacity];
		}

		private static int indexFor(int key, int len)
		{
			// Masking the sign bit keeps the index non-negative for negative keys. For example, -1
			// becomes 2147483647, which with 17 buckets gives bucket 8.
			return (key & 0x7fffffff) % len;
		}

		public Object get(int key)
		{
			for (Entry e = table[indexFor(key, table.Length)]; e != null; e = e.next)
			{
				if (e.key == key)
				{
					return e.value;
				}
			}
			return null;
		}

		public bool containsKey(int key)
		{
			for (Entry e = table[indexFor(key, table.Length)]; e != null; e = e.next)
			{
				if (e.key == key)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the value previously stored under key, or null.
		/// </summary>
		public Object put(int key, Object value)
		{
			int i = indexFor(key, table.Length);
			for (Entry e = table[i]; e != null; e = e.next)
			{
				if (e.key == key)
				{
					Object old = e.value;
					e.value = value;
					return old;
				}
			}
			// Growth happens before the new entry is added. With 17 buckets the limit is 17 * 3 /
			// 4 = 12, so the 13th distinct key grows the table to 35.
			if (size_ >= table.Length * 3 / 4)
			{
				rehash();
				// The bucket has to be computed again because the table length changed.
				i = indexFor(key, table.Length);
			}
			Entry n = new Entry();
			n.key = key;
			n.value = value;
			n.next = table[i];
			table[i] = n;
			size_++;
			return null;
		}

		private void rehash()
		{
			Entry[] old = table;
			// Every entry is moved to the new table; chain order may change, which lookups do not
			// depend on.
			table = new Entry[old.Length * 2 + 1];
			for (int i = 0; i < old.Length; i++)
			{
				Entry e = old[i];
				while (e != null)
				{
					Entry next = e.next;
					int j = indexFor(e.key, table.Length);
					e.next = table[j];
					table[j] = e;
					e = next;
				}
			}
		}

		public int size()
		{
			return size_;
		}
	}
}
