/*
 * Stores State values under OID keys in a chained hash table whose bucket array length is a power
 * of two, with a per-entry direct flag kept alongside each value. add, get and contains hash the
 * key, mask it to a bucket with indexFor, and scan that bucket's chain comparing the cached hash
 * first and then eq. Inserting a new key prepends an Entry to its bucket and doubles the table
 * through resize and transfer once the count passes threshold. Iter walks buckets upward and
 * refuses removal, while the HashIterator family walks buckets downward and fails with
 * ConcurrentModificationException if modCount changes during the walk.
 */
using System;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.util;
namespace com.valvirel.core.common
{
	public sealed partial class EntrySet
	{
		public const int DEFAULT_INITIAL_CAPACITY = 16;

		public const float DEFAULT_LOAD_FACTOR = 0.75f;

		public readonly float loadFactor;

		/// <summary>
		/// Compared against count before it is incremented, so with the default 12 the thirteenth
		/// new key triggers growth.
		/// </summary>
		public int threshold;

		/// <summary>
		/// 2^30, the largest power of two an int table length can hold; resize stops growing at
		/// this size.
		/// </summary>
		public const int MAXIMUM_CAPACITY = 1073741824;

		/// <summary>
		/// Its length must stay a power of two, because indexFor masks with length - 1 instead of
		/// taking a remainder.
		/// </summary>
		private EntrySet.Entry[] m_keyTable;

		[NonSerialized]
		public int count;

		/// <summary>
		/// Bumped only by inserting a new key and by clear; replacing the value of an existing key
		/// leaves it unchanged.
		/// </summary>
		private int modCount;

		/// <summary>
		/// Used by clear to reset threshold.
		/// </summary>
		private readonly int initCapacity;

		public class Entry
		{
			public readonly OID key;

			public State value;

			/// <summary>
			/// Cached so lookups can reject most chain entries cheaply and transfer can rebucket
			/// without rehashing keys.
			/// </summary>
			public readonly int hash;

			/// <summary>
			/// Next entry in the same bucket chain, or null at the chain's end.
			/// </summary>
			public EntrySet.Entry next;

			public bool direct;

			public Entry(int h, OID k, State v, bool d, EntrySet.Entry n)
			{
				this.value = v;
				this.next = n;
				this.key = k;
				this.hash = h;
				this.direct = d;
			}

			public virtual void setValue(object value)
			{
				this.value = (State)value;
			}

			public virtual object getKey()
			{
				object result = this.key;
				return result;
			}

			public virtual object getValue()
			{
				object result = this.value;
				return result;
			}

			/// <summary>
			/// Two entries are equal only when both key and value match, using reference equality
			/// or Equals, so two null values count as equal.
			/// </summary>
			public override bool Equals(object o)
			{
				bool result;
				if (!(o is EntrySet.Entry))
				{
					result = false;
				}
				else
				{
					EntrySet.Entry entry = (EntrySet.Entry)o;
					object key = this.getKey();
					object key2 = entry.getKey();
					if (key == key2 || (key != null && key.Equals(key2)))
					{
						object value = this.getValue();
						object value2 = entry.getValue();
						if (value == value2 || (value != null && value.Equals(value2)))
						{
							result = true;
							return result;
						}
					}
					result = false;
				}
				return result;
			}

			public override int GetHashCode()
			{
				object key = this.key;
				int result;
				if (key is string)
				{
					result = StringImpl.hashCode((string)key);
				}
				else
				{
					result = key.GetHashCode();
				}
				return result;
			}

			public override string ToString()
			{
				string result = new java.lang.StringBuffer().append(new java.lang.StringBuffer().append(this.getKey()).append("=").ToString()).append(this.getValue()).ToString();
				return result;
			}

			public virtual void setDirect(bool b)
			{
				this.direct = true;
			}

			public virtual bool isDirect()
			{
				bool result = this.direct;
				return result;
			}

			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				object result = base.MemberwiseClone();
				return result;
			}
		}

		/// <summary>
		/// Walks buckets from index 0 upward and stops once it has returned count entries; it has
		/// no modification check.
		/// </summary>
		[JavaInterfaces("1;java/util/Iterator;"), InnerAttribute]
		public class Iter : java.util.Iterator
		{
			private int iterCount;

			private EntrySet.Entry lastEntry;

			private int currentIndex;

			private EntrySet _outer_;

			public Iter(EntrySet enclosingInstance)
			{
				this._outer_ = enclosingInstance;
				ObjectImpl.getClass(enclosingInstance);
			}

			public virtual void remove()
			{
				throw BindingSupportImpl.getInstance().invalidOperation("Remove not allowed");
			}

			public virtual bool hasNext()
			{
				bool result = this.iterCount < this._outer_.count;
				return result;
			}

			/// <summary>
			/// Records the slot after the head it finds in currentIndex, so the next search resumes
			/// past it; returns null when every remaining slot is empty.
			/// </summary>
			private EntrySet.Entry getFirstHeadFrom(int index)
			{
				for (int i = index; i < this._outer_.m_keyTable.Length; i++)
				{
					if (this._outer_.m_keyTable[i] != null)
					{
						this.currentIndex = i + 1;
						return this._outer_.m_keyTable[i];
					}
				}
				return null;
			}

			public virtual object next()
			{
				if (!this.hasNext())
				{
					throw BindingSupportImpl.getInstance().noSuchElement("");
				}
				// Continues along the current chain and moves to the next non-empty bucket only
				// when the chain runs out.
				if (this.lastEntry != null)
				{
					this.lastEntry = this.lastEntry.next;
					if (this.lastEntry == null)
					{
						this.lastEntry = this.getFirstHeadFrom(this.currentIndex++);
					}
				}
				else
				{
					this.lastEntry = this.getFirstHeadFrom(this.currentIndex++);
				}
				if (this.lastEntry == null)
				{
					throw BindingSupportImpl.getInstance().noSuchElement("");
				}
				this.iterCount++;
				object result = this.lastEntry;
				return result;
			}

			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				object result = base.MemberwiseClone();
				return result;
			}

			public override string ToString()
			{
				string result = ObjectImpl.jloToString(this);
				return result;
			}
		}

		/// <summary>
		/// Walks buckets from the highest index down to 0, keeping pending one entry ahead so
		/// hasNext is a null check.
		/// </summary>
		[InnerAttribute, JavaInterfaces("1;java/util/Iterator;")]
		private abstract class HashIterator : java.util.Iterator
		{
			public EntrySet.Entry pending;

			public int expectedModCount;

			public int index;

			public EntrySet.Entry current;

			private EntrySet _outer_;

			public abstract object next();

			public HashIterator(EntrySet enclosingInstance)
			{
				this._outer_ = enclosingInstance;
				ObjectImpl.getClass(enclosingInstance);
				this.expectedModCount = enclosingInstance.modCount;
				EntrySet.Entry[] m_keyTable = enclosingInstance.m_keyTable;
				int i = m_keyTable.Length;
				EntrySet.Entry next = null;
				// An empty set skips the scan, leaving pending null and index equal to the table
				// length.
				if (enclosingInstance.count != 0)
				{
					while (i > 0)
					{
						EntrySet.Entry entry;
						next = (entry = m_keyTable[--i]);
						if (entry != null)
						{
							break;
						}
					}
				}
				this.pending = next;
				this.index = i;
			}

			public virtual bool hasNext()
			{
				return this.pending != null;
			}

			public virtual EntrySet.Entry nextEntry()
			{
				if (this._outer_.modCount != this.expectedModCount)
				{
					throw new java.util.ConcurrentModificationException();
				}
				EntrySet.Entry entry = this.pending;
				if (entry == null)
				{
					throw new java.util.NoSuchElementException();
				}
				EntrySet.Entry nextPending = entry.next;
				EntrySet.Entry[] m_keyTable = this._outer_.m_keyTable;
				int slot = this.index;
				// Keeps looking at lower slots until it finds a non-empty bucket or passes slot 0;
				// index then holds the bucket pending came from.
				while (nextPending == null && slot > 0)
				{
					nextPending = m_keyTable[--slot];
				}
				this.index = slot;
				this.pending = nextPending;
				this.current = entry;
				return entry;
			}

			public virtual void remove()
			{
			}

			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				object result = base.MemberwiseClone();
				return result;
			}

			public override string ToString()
			{
				string result = ObjectImpl.jloToString(this);
				return result;
			}
		}

		[InnerAttribute]
		private class EntryIterator : EntrySet.HashIterator
		{
			private EntrySet _outer_;

			public EntryIterator(EntrySet enclosingInstance) : base(enclosingInstance)
			{
				this._outer_ = enclosingInstance;
				ObjectImpl.getClass(enclosingInstance);
			}

			public override object next()
			{
				return this.nextEntry();
			}
		}

		[InnerAttribute]
		private class KeyIterator : EntrySet.HashIterator
		{
			private EntrySet _outer_;

			public KeyIterator(EntrySet enclosingInstance) : base(enclosingInstance)
			{
				this._outer_ = enclosingInstance;
				ObjectImpl.getClass(enclosingInstance);
			}

			public override object next()
			{
				return this.nextEntry().getKey();
			}
		}

		[InnerAttribute]
		private class ValueIterator : EntrySet.HashIterator
		{
			private EntrySet _outer_;

			public ValueIterator(EntrySet enclosingInstance) : base(enclosingInstance)
			{
				this._outer_ = enclosingInstance;
				ObjectImpl.getClass(enclosingInstance);
			}

			public override object next()
			{
				return this.nextEntry().value;
			}
		}

		/// <summary>
		/// 12 is 16 * 0.75, the threshold for the default capacity and load factor.
		/// </summary>
		public EntrySet()
		{
			this.loadFactor = DEFAULT_LOAD_FACTOR;
			this.threshold = 12;
			this.m_keyTable = new EntrySet.Entry[DEFAULT_INITIAL_CAPACITY];
			this.initCapacity = DEFAULT_INITIAL_CAPACITY;
		}

		/// <summary>
		/// Uses the default load factor with the caller's capacity.
		/// </summary>
		public EntrySet(int initialCapacity) : this(initialCapacity, 0.75f)
		{
		}

		public object add(OID key, State value, bool direct)
		{
			// String keys hash through StringImpl.hashCode and all others through GetHashCode; a
			// null key throws here.
			int hash = (!((object)key is string)) ? ((object)key).GetHashCode() : StringImpl.hashCode((string)(object)key);
			int bucketIndex = EntrySet.indexFor(hash, this.m_keyTable.Length);
			for (EntrySet.Entry entry = this.m_keyTable[bucketIndex]; entry != null; entry = entry.next)
			{
				// On a match the value and the direct flag are overwritten and the previous value
				// is returned; null is returned for a new key.
				if (entry.hash == hash && EntrySet.eq(key, entry.key))
				{
					object oldValue = entry.value;
					entry.value = value;
					entry.direct = direct;
					return oldValue;
				}
			}
			this.modCount++;
			this.addEntry(hash, key, value, direct, bucketIndex);
			return null;
		}

		private void addEntry(int hash, OID key, State value, bool direct, int bucketIndex)
		{
			// The new entry becomes the bucket head, pointing at the previous head, so insertion
			// costs the same however long the chain is.
			this.m_keyTable[bucketIndex] = new EntrySet.Entry(hash, key, value, direct, this.m_keyTable[bucketIndex]);
			if (this.count++ >= this.threshold)
			{
				this.resize(2 * this.m_keyTable.Length);
			}
		}

		public bool contains(OID oid)
		{
			// Tests the entry and not its value, so a key stored with a null State still counts as
			// present.
			bool result = this.get(oid) != null;
			return result;
		}

		public EntrySet.Entry get(OID oid)
		{
			int hash = (!((object)oid is string)) ? ((object)oid).GetHashCode() : StringImpl.hashCode((string)(object)oid);
			for (EntrySet.Entry entry = this.m_keyTable[EntrySet.indexFor(hash, this.m_keyTable.Length)]; entry != null; entry = entry.next)
			{
				if (entry.hash == hash && EntrySet.eq(oid, entry.key))
				{
					return entry;
				}
			}
			return null;
		}

		public java.util.Iterator iterator()
		{
			java.util.Iterator result = new EntrySet.EntryIterator(this);
			return result;
		}

		public java.util.Iterator newKeyIterator()
		{
			java.util.Iterator result = new EntrySet.KeyIterator(this);
			return result;
		}

		public java.util.Iterator newValueIterator()
		{
			java.util.Iterator result = new EntrySet.ValueIterator(this);
			return result;
		}

		public java.util.Iterator newEntryIterator()
		{
			java.util.Iterator result = new EntrySet.EntryIterator(this);
			return result;
		}

		/// <summary>
		/// newCapacity must be a power of two for indexFor to spread entries. Example: growing from
		/// 16 to 32 sets threshold to 32 * 0.75 = 24.
		/// </summary>
		public void resize(int newCapacity)
		{
			EntrySet.Entry[] oldTable = this.m_keyTable;
			int oldCapacity = oldTable.Length;
			// At 2^30 the table is not replaced; raising threshold to int.MaxValue stops further
			// resize calls from addEntry.
			if (oldCapacity == 1073741824)
			{
				this.threshold = 2147483647;
			}
			else
			{
				if (newCapacity < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				EntrySet.Entry[] newTable = new EntrySet.Entry[newCapacity];
				// transfer reads m_keyTable, so the new table is filled before it replaces the old
				// one.
				this.transfer(newTable);
				this.m_keyTable = newTable;
				this.threshold = Utilities.floatToInt((float)(newCapacity * this.loadFactor));
			}
		}

		public void transfer(EntrySet.Entry[] newTable)
		{
			EntrySet.Entry[] oldTable = this.m_keyTable;
			int newCapacity = newTable.Length;
			for (int i = 0; i < oldTable.Length; i++)
			{
				EntrySet.Entry entry = oldTable[i];
				if (entry != null)
				{
					// Old slots are cleared as they are emptied, leaving the old array unusable
					// once transfer ends.
					oldTable[i] = null;
					EntrySet.Entry nextInChain;
					do
					{
						nextInChain = entry.next;
						int bucketIndex = EntrySet.indexFor(entry.hash, newCapacity);
						// Each entry is relinked into its new bucket's head, so entries sharing a
						// bucket end up in reverse order; no entries are allocated.
						entry.next = newTable[bucketIndex];
						newTable[bucketIndex] = entry;
						entry = nextInChain;
					}
					while (nextInChain != null);
				}
			}
		}

		public static bool eq(OID x, OID y)
		{
			// Compares by reference first, then by Equals; x must not be null.
			bool result = (object)x == (object)y || ((object)x).Equals((object)y);
			return result;
		}

		public static int indexFor(int h, int length)
		{
			// Keeps the low bits of the hash, which gives an index from 0 to length - 1 even for
			// negative hashes: 37 & 15 = 5 and -1 & 15 = 15.
			int result = h & length - 1;
			return result;
		}

		public int size()
		{
			int result = this.count;
			return result;
		}

		/// <summary>
		/// Counts as a structural change, so open HashIterator walks fail on their next step.
		/// </summary>
		public void clear()
		{
			this.modCount++;
			EntrySet.Entry[] table = this.m_keyTable;
			// The array keeps its current length; only its slots are emptied.
			for (int i = 0; i < table.Length; i++)
			{
				table[i] = null;
			}
			this.threshold = Utilities.floatToInt((float)(this.initCapacity * this.loadFactor));
			this.count = 0;
		}

		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			// base.MemberwiseClone makes a shallow copy, so the copy shares the same bucket array
			// and entries.
			object result = base.MemberwiseClone();
			return result;
		}

		public override string ToString()
		{
			string result = ObjectImpl.jloToString(this);
			return result;
		}
	}
}
