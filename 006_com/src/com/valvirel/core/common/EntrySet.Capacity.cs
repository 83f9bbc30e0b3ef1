using System;
using com.ms.vjsharp.util;

namespace com.valvirel.core.common
{
	public sealed partial class EntrySet
	{
		/// <summary>
		/// A set whose table starts with the smallest power of two at or above initialCapacity
		/// (at most MAXIMUM_CAPACITY) and grows when it holds more than capacity * loadFactor
		/// entries.
		/// </summary>
		public EntrySet(int initialCapacity, float loadFactor)
		{
			int capacity = tableSize(initialCapacity, loadFactor);
			this.loadFactor = loadFactor;
			this.threshold = Utilities.floatToInt(capacity * loadFactor);
			this.m_keyTable = new EntrySet.Entry[capacity];
			this.initCapacity = capacity;
		}

		/// <summary>The smallest power of two at or above initialCapacity, at most
		/// MAXIMUM_CAPACITY (also the table size of LocalPMCache); a negative capacity or a load
		/// factor that is not positive is refused.</summary>
		public static int tableSize(int initialCapacity, float loadFactor)
		{
			if (initialCapacity < 0)
				throw new java.lang.IllegalArgumentException("Illegal initial capacity: " + initialCapacity);
			if (loadFactor <= 0 || float.IsNaN(loadFactor))
				throw new java.lang.IllegalArgumentException("Illegal load factor: " + loadFactor);
			if (initialCapacity > MAXIMUM_CAPACITY)
				initialCapacity = MAXIMUM_CAPACITY;
			int capacity = 1;
			while (capacity < initialCapacity)
				capacity <<= 1;
			return capacity;
		}
	}
}
