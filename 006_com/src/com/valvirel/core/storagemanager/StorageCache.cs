using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using com.valvirel.core.metadata;

namespace com.valvirel.core.storagemanager
{
	/// <summary>
	/// The cache shared by all persistence managers of a factory (level 2): states of stored
	/// instances by OID, kept from commit to commit and dropped when an instance changes.
	/// </summary>
	[JavaInterface]
	public interface StorageCache
	{
		bool contains(Object oid);

		/// <summary>A copy of the cached state, or null.</summary>
		State getState(OID oid);

		/// <summary>Keeps a copy of a state read from or written to the store.</summary>
		void add(OID oid, State state);

		void evict(OID oid);

		void evictAll(ClassMetaData cmd, bool includeSubclasses);

		void evictAll();
	}
}
