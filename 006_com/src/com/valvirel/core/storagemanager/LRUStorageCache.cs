using System;
using System.Collections.Generic;
using com.valvirel.core.common;
using com.valvirel.core.metadata;

namespace com.valvirel.core.storagemanager
{
	/// <summary>
	/// The shared cache: copies of the states of up to maxObjects instances, the least
	/// recently used dropped first. Reading a cached instance saves the SELECT.
	/// </summary>
	public class LRUStorageCache : StorageCache
	{
		private int maxObjects = 10000;
		private int maxQueries = 1000;
		private bool queryCacheEnabled;
		private readonly java.util.HashMap states = new java.util.HashMap();
		// least recently used first
		private readonly LinkedList<OID> order = new LinkedList<OID>();

		private sealed class Entry
		{
			public State state;
			public LinkedListNode<OID> node;
		}

		public LRUStorageCache()
		{
		}

		public virtual void setMaxObjects(int maxObjects)
		{
			this.maxObjects = maxObjects;
		}

		public virtual void setMaxQueries(int maxQueries)
		{
			this.maxQueries = maxQueries;
		}

		public virtual void setQueryCacheEnabled(bool on)
		{
			queryCacheEnabled = on;
		}

		public virtual bool contains(Object oid)
		{
			lock (this)
			{
				return states.containsKey(oid);
			}
		}

		public virtual State getState(OID oid)
		{
			lock (this)
			{
				Entry e = (Entry) states.get(oid);
				if (e == null)
					return null;
				// A hit moves the entry to the most recently used end. The caller gets a copy, so
				// changes to it do not reach the cache.
				order.Remove(e.node);
				order.AddLast(e.node);
				return e.state.getCopy();
			}
		}

		public virtual void add(OID oid, State state)
		{
			// New OIDs and states that are not cacheable are never stored.
			if (state == null || !state.isCacheble() || oid.isNew())
				return;
			lock (this)
			{
				Entry e = (Entry) states.get(oid);
				if (e != null)
				{
					// A cached entry is updated in place rather than replaced, and it counts as
					// used.
					e.state.updateFrom(state);
					order.Remove(e.node);
					order.AddLast(e.node);
					return;
				}
				e = new Entry();
				e.state = state.getCopy();
				e.node = order.AddLast(oid);
				states.put(oid, e);
				// This drops the oldest entries first. With maxObjects 2, a third add drops the
				// least recently used one. With zero or less, the entry just added goes too.
				while (states.size() > maxObjects && order.First != null)
				{
					states.remove(order.First.Value);
					order.RemoveFirst();
				}
			}
		}

		public virtual void evict(OID oid)
		{
			lock (this)
			{
				Entry e = (Entry) states.remove(oid);
				if (e != null)
					order.Remove(e.node);
			}
		}

		public virtual void evictAll(ClassMetaData cmd, bool includeSubclasses)
		{
			lock (this)
			{
				LinkedListNode<OID> n = order.First;
				while (n != null)
				{
					// Next is taken before the current node may be removed from the list.
					LinkedListNode<OID> next = n.Next;
					ClassMetaData c = n.Value.getAvailableClassMetaData();
					if (c == cmd || includeSubclasses && c.isAncestorOrSelf(cmd))
					{
						states.remove(n.Value);
						order.Remove(n);
					}
					n = next;
				}
			}
		}

		public virtual void evictAll()
		{
			lock (this)
			{
				states.clear();
				order.Clear();
			}
		}
	}
}
