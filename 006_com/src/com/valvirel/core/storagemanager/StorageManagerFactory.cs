using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.metadata;

namespace com.valvirel.core.storagemanager
{
	/// <summary>
	/// Creates the storage managers of one store and holds what they share: the model, the
	/// connections, the shared cache.
	/// </summary>
	[JavaInterface]
	public interface StorageManagerFactory
	{
		StorageManager getStorageManager();

		void returnStorageManager(StorageManager sm);

		ModelMetaData getModelMetaData();

		/// <summary>The factory this one wraps, or null.</summary>
		StorageManagerFactory getInnerStorageManagerFactory();

		/// <summary>Adds the options this store supports (JDO option names).</summary>
		void supportedOptions(java.util.Set options);

		/// <summary>A connection of the store for the caller's own use.</summary>
		Object getDatastoreConnection();

		void closeIdleDatastoreConnections();

		DataStoreInfo getDataStoreInfo();

		void destroy();
	}
}
