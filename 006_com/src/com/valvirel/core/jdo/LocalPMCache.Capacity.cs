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
			int capacity = com.valvirel.core.common.EntrySet.tableSize(initialCapacity, loadFactor);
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
