/*
 * Extends PersistenceManager with calls for offline copies, bulk operations, blobs, disconnected
 * ids, dirty tracking, locking and lookups. Offline work goes through OfflineStateManager.
 * createCopyFor and fillCopy work with an ObjectRepository, and updateFromCopy takes an
 * ObjectRepositoryMerger together with an isNew flag. Before asking for update information per
 * instance, the caller has prepareUpdateInfos available as a separate parameterless step.
 */
using System;
using java.util;

namespace com.valvirel.spi
{
	using OpenAccess.RT;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/RT/PersistenceManager;")]
	public interface ExtendedPersistenceManager : PersistenceManager
	{
		OfflineStateManager createCopyFor(OpenAccess.SPI.dataobjects.PersistenceCapable fco, ObjectRepository objectRep, object oid, bool asProxy);

		void fillCopy(OfflineStateManager osm, OpenAccess.SPI.dataobjects.PersistenceCapable pc);

		void updateFromCopy(OpenAccess.SPI.dataobjects.PersistenceCapable pc, OfflineStateManager cpy, ObjectRepositoryMerger objectRep, bool isNew);

		void prepareUpdateInfos();

		object[] getUpdateInfo(OpenAccess.SPI.dataobjects.PersistenceCapable pc, bool wasNew);

		/// <summary>
		/// The bulk calls take a non-generic IEnumerator, so elements arrive typed as object.
		/// </summary>
		void evictAll(System.Collections.IEnumerator en);

		void refreshAll(System.Collections.IEnumerator en);

		void makePersistentAll(System.Collections.IEnumerator en);

		void deletePersistentAll(System.Collections.IEnumerator en);

		void retrieveAll(System.Collections.IEnumerator en);

		BlobAdapter makeBlob(short flags);

		/// <summary>
		/// Both ids are untyped objects; resolveDisconnectedOID takes the kind of value that
		/// disconnectedOID returns.
		/// </summary>
		object disconnectedOID(object connectedID);

		object resolveDisconnectedOID(object doid);

		bool isReadAfterDelete();

		/// <summary>
		/// Whether the manager holds changes not yet flushed, and the instances that hold them.
		/// </summary>
		bool isDirty();

		/// <summary>
		/// Returns a java.util.List rather than a .NET collection.
		/// </summary>
		java.util.List valvirelAllDirtyInstances();

		/// <summary>
		/// The datastore transaction's locking mode (the DATASTORE_TX_LOCKING_* values).
		/// </summary>
		int getDatastoreTxLocking();

		/// <summary>
		/// The setter paired with getDatastoreTxLocking; mode is passed as a plain int.
		/// </summary>
		void setDatastoreTxLocking(int mode);

		/// <summary>
		/// Takes reading and writing lists, a Map named errors and two lock flags, and reports its
		/// outcome as a bool.
		/// </summary>
		bool verifySeals(List reading, List writing, Map errors, bool lockReads, bool lockWrites);

		ExtendedTransaction getTransactionNoAssert();

		ExtendedStateManager getStateManagerById(object id);

		/// <summary>
		/// cast2persistent and getStateManager take an untyped object, while retrieve takes an
		/// Identifiable.
		/// </summary>
		OpenAccess.SPI.dataobjects.PersistenceCapable cast2persistent(object o);

		ExtendedStateManager getStateManager(object o);

		OpenAccess.SPI.dataobjects.PersistenceCapable retrieve(com.poet.rt.db.Identifiable id);

		ClassMetaData getClassMetaData(string name);
	}
}
