using System;
using OpenAccess.RT.weak;
using com.ms.vjsharp.util;

namespace com.valvirel.core.jdo
{
	public sealed partial class LocalPMCache
	{
		/// <summary>
		/// A cache whose table starts with the smallest power of two at or above initialCapacity
		/// (at most MAXIMUM_CAPACITY). clear() goes back to this size.
		/// </summary>
		public LocalPMCache(int initialCapacity, float loadFactor)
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
			queue = new ReferenceQueue();
			processList = new TransactionalList();
			currentRefType = PMCacheRefType.SOFT;
			this.loadFactor = loadFactor;
			createdThreshold = threshold = Utilities.floatToInt(capacity * loadFactor);
			m_keyTable = new PMCacheEntry[capacity];
			createdSize = capacity;
		}
	}
}
