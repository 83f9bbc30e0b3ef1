using System;
namespace com.valvirel.spi
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	using PersistenceCapable = OpenAccess.SPI.dataobjects.PersistenceCapable;
	/// <summary>
	/// Manager calls used for offline copies, bulk operations, blobs and seal checks.
	/// </summary>
	[CLSCompliant(false)]
	public interface ExtendedPersistenceManager:PersistenceManager
	{
		
		/// <summary> Create a copy of this persistent capable object for a offline PM.
		/// If precalculated oid != 0 it is used for the copy (used for making new persistent ids for detached copies)
		/// </summary>
		OfflineStateManager createCopyFor(PersistenceCapable fco, ObjectRepository objectRep, System.Object oid, bool asProxy);
		
		/// <summary> Fills a copy of a persistent capable object for a OfflinePM.
		/// </summary>
		
		void  fillCopy(OfflineStateManager osm, PersistenceCapable pc);
		
		/// <summary> Copy all fields from an copy into persistent capable object in this PM.
		/// If PC is not dirty, use update, if PC is dirty use the following semantics:
		/// 
		/// If the field has not been changed in the database (fieldoptv == dboptv) check if it has
		/// been changed in the db.
		/// If the field has not been changed in the database use fieldoptv = fieldoptv+1; write field to db.
		/// If the field has been changed in the database, use cherrypicking (if implemented) or throw optimistic exception
		/// If the field in de database is lower then optv, report illegal state, or use cherry picking else throw optimistic exception.
		/// In general here optimistic errors can occur independent of the possibly implemented dirty low level optimistic locking.
		/// </summary>
		void  updateFromCopy(PersistenceCapable pc, OfflineStateManager cpy, ObjectRepositoryMerger objectRep, bool isNew);
		
		/// <summary>
		/// Must run before getUpdateInfo is read for the instances in the update.
		/// </summary>
		void  prepareUpdateInfos();
		
		/// <summary>
		/// wasNew tells whether the instance was new, which changes the update information
		/// returned.
		/// </summary>
		System.Object[] getUpdateInfo(PersistenceCapable pc, bool wasNew);
		
		/// <summary>
		/// The bulk operations take an enumerator, so the collection is walked once as it is
		/// enumerated.
		/// </summary>
		void  evictAll(System.Collections.IEnumerator en);
		void  refreshAll(System.Collections.IEnumerator en);
		void  makePersistentAll(System.Collections.IEnumerator en);
		void  deletePersistentAll(System.Collections.IEnumerator en);
		void  retrieveAll(System.Collections.IEnumerator en);
		
		/// <summary>
		/// The flags are kept by the new blob and read back through BlobAdapter.getFlag.
		/// </summary>
		BlobAdapter makeBlob(short flags);
		
		
		/// <summary>
		/// Convert a connected ObjectId into a disconnected ObjectId
		/// (used for copying a detached FCO into another PersistenceManager)
		/// </summary>
		/// <param name="connectedID">the ObjectId of persistent instance that has
		/// originallly been returned by this PersistenceManager</param>
		/// <returns>the corresponding disconnected ObjectId value</returns>
		System.Object disconnectedOID(System.Object connectedID);
		
		/// <summary> Convert from the disconnected (detached) ObjectId to
		/// the connected ObjectId as understood by PersistenceManager.
		/// </summary>
		/// <param name="doid">the disconnected ObjectId value</param>
		/// <returns>the corresponding connected ojID value</returns>
		System.Object resolveDisconnectedOID(System.Object doid);
		
		
		/// <summary> Returns <tt>true</tt> if this manager allows reading instances that have
		/// been deleted previously inside the same transaction. This happens if
		/// an object is loaded inside the same transaction where it was mark
		/// for deletion.
		/// </summary>
		/// <returns>true if RAD is allowed</returns>
		bool isReadAfterDelete();
		
		
		/// <summary> Check if all instances that can be found in list reading still satisfy
		/// their seal values. Up to now this is done server side,
		/// so this means that a fetch to the server is necessary.
		/// We assume a non optimized server impl. that does a full sql statement
		/// check, that skips all already cached instances.
		/// (In a later implementation only the instances that are not already
		///  cached will be checked by fetching the seals only.)
		/// Afterwards all instances in list writing will receive a new seal, and will then definitely be stored.
		/// if write fails because the object became dirty in the db, this could be configured to be ignored, too.
		/// This method is also needed for standalone optimistic.
		/// </summary>
		bool verifySeals(java.util.List reading, java.util.List writing, 
			java.util.Map errors, bool lockReads, bool lockWrites);
		

		/// <summary> Return the current transaction; assert that the transaction is
		/// active.
		/// </summary>
		/// <returns>the current transaction.</returns>
		/// <exception>JDOUserException if transaction is not active.</exception>
		ExtendedTransaction getTransactionNoAssert();
		

		/// <summary> Get the StateManager instance, given the objectId.
		/// returns StateManager instance or null if not found.
		/// </summary>
		/// <param name="id">the objectid of the PC instance</param>
		/// <exception>JDOUserException if PersistenceManager is closed.</exception>
		ExtendedStateManager getStateManagerById(System.Object id);
		

		/// <summary> Attach a Persistent Capable instance to this PersistenceManager.
		/// </summary>
		/// <param name="o">the PC instance</param>
		/// <returns>the PC instance.</returns>
		/// <exception>JDOUserException cannot obtain necessary ObjectId, 
		///   argument obj is not an instance of Persistent Capable.</exception>
		/// <exception>JDOUserException if PersistenceManager is closed.</exception>
		PersistenceCapable cast2persistent(System.Object o);
		

		/// <summary> cast the PC instance to the corresponding StateManager.
		/// </summary>
		/// <returns>StateManager instance.</returns>
		ExtendedStateManager getStateManager(System.Object o);
		

		/// <summary> Get the PC instance given the ObjectId (no hollowdb procedures.)
		/// </summary>
		/// <param name="id">ObjectId</param>
		/// <returns>corresponding Persistence Capable instance or null if 
		/// the PC class does not exist.</returns>
		/// <exception>com.poet.rt.db.InvalidObjectIdException the identity is invalid</exception>
		/// <exception>com.poet.rt.db.ObjectNotFoundException no persistent instance matches the id</exception>
		/// <exception>com.poet.rt.db.JDOExecutionException connection problem or internal Exception</exception>
		PersistenceCapable retrieve(com.poet.rt.db.Identifiable id);
		
		/// <summary>
		/// Looks up class metadata by class name.
		/// </summary>
		ClassMetaData getClassMetaData(System.String name);
	}
}
