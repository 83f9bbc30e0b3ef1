using System;
using com.valvirel.core.common;
using com.valvirel.core.metadata;

namespace com.valvirel.core.storagemanager
{
	/// <summary>
	/// The shared cache when it is switched off: it keeps nothing.
	/// </summary>
	public class NOPStorageCache : StorageCache
	{
		public NOPStorageCache()
		{
		}

		public virtual bool contains(Object oid)
		{
			return false;
		}

		public virtual State getState(OID oid)
		{
			return null;
		}

		public virtual void add(OID oid, State state)
		{
		}

		public virtual void evict(OID oid)
		{
		}

		public virtual void evictAll(ClassMetaData cmd, bool includeSubclasses)
		{
		}

		public virtual void evictAll()
		{
		}
	}
}
