using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using com.valvirel.core.metadata;
using com.valvirel.core.server;

namespace com.valvirel.core.storagemanager
{
	/// <summary>
	/// The store one persistence manager works with: it reads states, writes the changes of a
	/// transaction and runs queries. It holds the store's transaction (e.g. a JDBC connection)
	/// from begin to commit or rollback.
	/// </summary>
	[JavaInterface]
	public interface StorageManager
	{
		/// <summary>Starts a transaction (optimistic: the store is only used to read and, at
		/// flush or commit, to write).</summary>
		void begin(bool optimistic);

		void commit();

		void rollback();

		/// <summary>Locking of datastore transactions: 1 none, 2 the first instance read,
		/// 3 everything read.</summary>
		void setLockingMode(int mode);

		/// <summary>Keep the connection from the first read to the end of an optimistic
		/// transaction.</summary>
		void setRetainConnectionInOptTx(bool on);

		/// <summary>Reads the state of oid with the fields of fetchGroup; the result holds it as
		/// the direct entry (a NULLState if there is no such row).</summary>
		StatesReturned fetch(ApplicationContext context, OID oid, State current, FetchGroup fetchGroup, FieldMetaData triggerField);

		/// <summary>As above with the fields of a fetch plan.</summary>
		StatesReturned fetch(ApplicationContext context, OID oid, State current, FetchPlanIF fetchPlan, FieldMetaData triggerField);

		/// <summary>
		/// Writes states (new instances get their real OID into NewObjectOID.realOID) and
		/// deletes instances. Returns the states of the fields the store set itself (auto set
		/// fields) when returnFieldsUpdatedBySM is set.
		/// </summary>
		StatesReturned store(StatesToStore toStore, DeletePacket toDelete, bool returnFieldsUpdatedBySM);

		/// <summary>A real OID for a new instance of the class, from its key generator.</summary>
		OID createOID(ClassMetaData cmd);

		/// <summary>The instance is about to be changed or deleted in a datastore transaction
		/// (the store may lock it).</summary>
		void notifyDirty(OID oid);

		/// <summary>Drops the instance from the shared cache when the transaction commits.</summary>
		void evictAfterCommit(OID oid);

		/// <summary>Drops the instances of the classes (all if null) from the shared cache when
		/// the transaction commits.</summary>
		void evictAfterCommit(int[] classIndexes);

		/// <summary>Compiles a query for this store.</summary>
		CompiledQuery compileQuery(com.valvirel.core.jdo.QueryDetails query);

		ExecuteQueryReturn executeQuery(ApplicationContext context, FetchPlanIF fetchPlan, CompiledQuery cq, Object[] @params);

		QueryResultContainer executeQueryAll(ApplicationContext context, FetchPlanIF fetchPlan, CompiledQuery cq, Object[] @params);

		int executeQueryCount(FetchPlanIF fetchPlan, CompiledQuery cq, Object[] @params);

		QueryResultContainer fetchNextQueryResult(ApplicationContext context, Object runningQuery, int skipAmount);

		QueryResultContainer fetchRandomAccessQueryResult(ApplicationContext context, Object runningQuery, int index, int fetchAmount);

		int getRandomAccessQueryCount(ApplicationContext context, Object runningQuery);

		void closeQuery(Object runningQuery);

		void cancelQueryExecution();

		/// <summary>The connection of the current transaction (taken if there is none yet).</summary>
		Object getDatastoreConnection();

		/// <summary>Ends whatever is open so that another persistence manager can use it.</summary>
		void reset();
	}
}
