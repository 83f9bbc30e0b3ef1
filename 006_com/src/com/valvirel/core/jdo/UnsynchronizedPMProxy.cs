/*
 * Presents one ValvirelPersistenceManagerImp through the PMProxy surface. Each call is forwarded
 * straight to it on the caller's thread, with no locking apart from two state-manager lookups that
 * lock on the proxy. Most members first call checkClosed, which throws an invalid-operation error
 * once the held manager reference is null, and then delegate; a few low-level hooks and query
 * helpers skip that check. The proxy reports itself closed only after resetPM nulls the reference,
 * because close just forwards to the manager. Query execution and paging go to the manager's
 * storage manager, unwrapping each QueryResultWrapper as an ExecuteQueryReturn to reach its
 * running query.
 */
using System;
using OpenAccess.Reflect;

using com.valvirel.core.common;
using com.valvirel.core.server;
using com.valvirel.core.metadata;
using com.valvirel.core.storagemanager;

namespace com.valvirel.core.jdo
{
    /// <summary>
    /// This PMProxy is used for an unsynchronized persistent manager.
    /// This proxy does not prevent access from other threads. A user is not
    /// allowed to use this proxy from multiple threads concurrently.
    /// <p>
    /// This proxy does not create any proxys, instead, realPM method returns
    /// the realPM itself, thus it cannot be used as a base of a synchronized
    /// proxy.
    /// </summary>
    public sealed class UnsynchronizedPMProxy : PMProxy
    {    
        /// <summary>
        /// The proxy's only state, where null means closed. The constructor sets it and only
        /// resetPM clears it. Every forwarding call reads it, so once it is null every call guarded
        /// by checkClosed throws instead of forwarding.
        /// </summary>
        private ValvirelPersistenceManagerImp realPM;        

        /// <summary>
        /// Stores the manager as given. Passing null makes a proxy that already reports closed, and
        /// its guarded calls throw.
        /// </summary>
        public UnsynchronizedPMProxy(ValvirelPersistenceManagerImp realPM)
        {
            this.realPM = realPM;            
        }

        /// <summary>
        /// This group of internal hooks, down to the query helpers, forwards without checkClosed.
        /// After resetPM they dereference the null field directly and do not raise the
        /// closed-manager error.
        /// </summary>
        public override ValvirelStateManager getValvirelStateManager(OpenAccess.SPI.dataobjects.PersistenceCapable pc) {
            return realPM.getValvirelStateManager(pc);
        }

        public override Object getObjectByIdForState(OID oid, int stateFieldNo, int navClassIndex, OID fromOID) {
            return realPM.getObjectByIdForState(oid, stateFieldNo, navClassIndex, fromOID);
        }

        public override void flushIfDepOn(int[] bits) {
            realPM.flushIfDepOn(bits);
        }

        public override void processLocalCacheReferenceQueue() {
            realPM.processLocalCacheReferenceQueue();
        }

        /// <summary>
        /// Runs the compiled query through the storage manager, passing this manager plus null as
        /// the second argument. The returned wrapper is what getNextQueryResult, getAbsolute,
        /// getResultCount and closeQuery later accept.
        /// </summary>
        public override QueryResultWrapper executeQuery(CompiledQuery cq, Object[] @params) {
            return realPM.getStorageManager().executeQuery(realPM, null, cq, @params);
        }

        public override QueryResultContainer getNextQueryResult(QueryResultWrapper aQrs, int skipAmount) {
            // Expects the wrapper to be an ExecuteQueryReturn; any other QueryResultWrapper makes
            // the cast throw InvalidCastException before the storage manager is reached.
            // skipAmount is passed through unchanged.
            return realPM.getStorageManager().fetchNextQueryResult(realPM, ((ExecuteQueryReturn)aQrs).getRunningQuery(), skipAmount);
        }

        public override void addToCache(StatesReturned container) {
            // Hands the returned states to the manager's cache.
            realPM.addToCache(container);
        }

        public override void closeQuery(QueryResultWrapper qrw) {
            // Closing needs only the unwrapped running query. Unlike the fetch calls, no manager
            // is passed to the storage manager here.
            realPM.getStorageManager().closeQuery(((ExecuteQueryReturn)qrw).getRunningQuery());
        }

        public override QueryResultContainer getAbsolute(QueryResultWrapper qrsIF, int index, int fetchAmount) {
            // index and fetchAmount go unchanged to the storage manager's random-access fetch. The
            // same ExecuteQueryReturn cast rule as in getNextQueryResult applies.
            return realPM.getStorageManager().fetchRandomAccessQueryResult(realPM, ((ExecuteQueryReturn)qrsIF).getRunningQuery(), index, fetchAmount);
        }

        public override int getResultCount(QueryResultWrapper qrsIF) {
            // Asks the storage manager for the random-access count of the running query behind the
            // wrapper, with the same cast requirement.
            return realPM.getStorageManager().getRandomAccessQueryCount(realPM, ((ExecuteQueryReturn)qrsIF).getRunningQuery());
        }

        public override QueryResultContainer getAllQueryResults(CompiledQuery cq, Object[] @params) {
            // Returns a QueryResultContainer rather than a QueryResultWrapper. Its result
            // therefore is not something the paging methods or closeQuery here can take.
            return realPM.getStorageManager().executeQueryAll(realPM, null, cq, @params);
        }

        
        public override void setMasterOnDetail(OpenAccess.SPI.dataobjects.PersistenceCapable detail, int managedFieldNo, 
                                               OpenAccess.SPI.dataobjects.PersistenceCapable master, bool removeFromCurrentMaster) {
            // The detail, master and managed field number pass through unchanged, as does the flag
            // for removal from the current master.
            realPM.setMasterOnDetail(detail, managedFieldNo, master, removeFromCurrentMaster);
        }

        public override object getObjectField(OpenAccess.SPI.dataobjects.PersistenceCapable pc, int fieldNo) {
            // Field reads by number go straight to the manager with no closed check.
            return realPM.getObjectField(pc, fieldNo);
        }
        
        public override int getQueryRowCount(CompiledQuery cq, Object[] @params) {
            // Only null, the compiled query and the parameters go to the storage manager; this
            // manager is not passed along.
            return realPM.getStorageManager().executeQueryCount(null, cq, @params);
        }

        public override System.Object getOptimisticLockingValue(System.Object o) {
            // From here on, most members open with checkClosed. A closed proxy then raises the
            // binding's invalid-operation error instead of failing on the null field.
            checkClosed();
            return realPM.getOptimisticLockingValue(o);
        }

        /// <summary>
        /// Four overloads apply the int type to one instance, an array, a collection, or, with only
        /// the type, no target. Each checks closure and then forwards the value unchanged.
        /// </summary>
        public override void setPmCacheRefType(System.Object pc, int type) {
            checkClosed();
            realPM.setPmCacheRefType(pc, type);
        }

        public override void setPmCacheRefType(System.Object[] pcs, int type) {
            checkClosed();
            realPM.setPmCacheRefType(pcs, type);
        }

        public override void setPmCacheRefType(java.util.Collection col, int type) {
            checkClosed();
            realPM.setPmCacheRefType(col, type);
        }

        public override void setPmCacheRefType(int type) {
            checkClosed();
            realPM.setPmCacheRefType(type);
        }

        public override int getPmCacheRefType() {
            checkClosed();
            return realPM.getPmCacheRefType();
        }

        /// <summary>
        /// Both accessors for this flag forward without checkClosed, so they are not stopped by the
        /// closed test.
        /// </summary>
        public override bool isInterceptDfgFieldAccess() {
            return realPM.isInterceptDfgFieldAccess();
        }

        public override void setInterceptDfgFieldAccess(bool interceptDfgFieldAccess) {
            realPM.setInterceptDfgFieldAccess(interceptDfgFieldAccess);
        }
        
        /// <summary>
        /// Guarded accessor that throws once closed. Code that must tolerate a closed proxy uses
        /// getRealPMNoCheck instead.
        /// </summary>
        public override ValvirelPersistenceManagerImp getRealPM() {
            checkClosed();
            return realPM;
        }
        
		/// <summary>
		/// Returns the field as it is, which is null after resetPM. Callers must test for that.
		/// </summary>
		public override ValvirelPersistenceManagerImp getRealPMNoCheck() {
			return (realPM);
		}

        /// <summary>
        /// Drops the reference without calling close on the manager. Afterwards isClosed and
        /// isRealPMNull return true and guarded calls throw. A repeated call changes nothing.
        /// </summary>
        public override void resetPM() {
            realPM = null;
        }

        public bool isRealPMNull() {
            // Same null test as isClosed, offered as a public method of this class.
            return (realPM == null ? true : false);
        }

        // internal methods

        public override java.util.List valvirelAllDirtyInstances() {
            // Dirty instances come from the manager's own list, forwarded as returned.
            checkClosed();
            return realPM.valvirelAllDirtyInstances();
        }

        private void checkClosed() {
            // The message is built from the binding's PERSISTENCEMANAGER name. BindingSupportImpl
            // creates the exception and it is thrown here, so callers see the binding's
            // invalid-operation exception type.
            if (realPM == null) throw BindingSupportImpl.getInstance().invalidOperation("The '"
                    + BindingSupportImpl.PERSISTENCEMANAGER + "' is already closed");
        }

        // Implementation of PersistenceManager interface

        public override bool isDirty() {
            // Flush, dirty-state and query-cancel calls below all check closure before reaching
            // the manager.
            checkClosed();
            return realPM.isDirty();
        }

        public override void cancelQueryExecution() {
            checkClosed();
            realPM.cancelQueryExecution();
        }

        public override Object getObjectByIDString(String value, bool toValidate) {
            // toValidate is forwarded unchanged; how the ID string is parsed is left to the
            // manager.
            checkClosed();
            return realPM.getObjectByIDString(value, toValidate);
        }

        public override void loadFetchGroup(Object pc, String name) {
            checkClosed();
            realPM.loadFetchGroup(pc, name);
        }

        public override void flush() {
            checkClosed();
            realPM.flush();
        }

        public override void flush(bool retainState) {
            checkClosed();
            realPM.flush(retainState);
        }

        public override void makeTransientRecursive(Object pc) {
            checkClosed();
            realPM.makeTransientRecursive(pc);
        }

        /// <summary>
        /// Connection details for the named datastore are returned exactly as the manager gives
        /// them.
        /// </summary>
        public override OpenAccess.RT.sql.Connection getJdbcConnection(String datastore) {
            checkClosed();
            return realPM.getJdbcConnection(datastore);
        }

        public override String getConnectionURL(String dataStore) {
            checkClosed();
            return realPM.getConnectionURL(dataStore);
        }

        public override String getConnectionDriverName(String dataStore) {
            checkClosed();
            return realPM.getConnectionDriverName(dataStore);
        }        
        
         
        public override bool isClosed() {
            // Closed state rests purely on the field being null, not on any flag kept by the
            // manager.
            return (realPM == null ? true : false);
        }

        public override void close() {
            // A call after resetPM returns silently, so repeated closes are harmless here.
            // Otherwise close is forwarded and the field is left as it is; the proxy reads as
            // closed only once resetPM runs.
            if (realPM == null) return;
            realPM.close();
        }

        public override OpenAccess.RT.Transaction currentTransaction() {
            checkClosed();
            // The proxy itself acts as the transaction object. begin, commit and rollback on the
            // returned value therefore pass back through the checked forwarding below.
            return this;
        }

        /// <summary>
        /// Eviction overloads for one object, an array, a collection, or everything; each forwards
        /// after the closed check.
        /// </summary>
        public override void evict(Object o) {
            checkClosed();
            realPM.evict(o);
        }

        public override void evictAll(System.Object[] objects) {
            checkClosed();
            realPM.evictAll(objects);
        }

        public override void evictAll(java.util.Collection collection) {
            checkClosed();
            realPM.evictAll(collection);
        }

        public override void evictAll() {
            checkClosed();
            realPM.evictAll();
        }

        /// <summary>
        /// Refresh overloads mirror the evict group and forward after checkClosed.
        /// </summary>
        public override void refresh(Object o) {
            checkClosed();
            realPM.refresh(o);
        }

        public override void refreshAll(System.Object[] objects) {
            checkClosed();
            realPM.refreshAll(objects);
        }

        public override void refreshAll(java.util.Collection collection) {
            checkClosed();
            realPM.refreshAll(collection);
        }

        public override void refreshAll() {
            checkClosed();
            realPM.refreshAll();
        }

        /// <summary>
        /// Every newQuery overload forwards its arguments unchanged, so query construction rules
        /// live in the manager.
        /// </summary>
        public override OpenAccess.RT.Query newQuery() {
            checkClosed();
            return realPM.newQuery();
        }

        public override OpenAccess.RT.Query newQuery(System.Object o) {
            checkClosed();
            return realPM.newQuery(o);
        }


        public override OpenAccess.RT.Query newQuery(System.String s, System.Object o) {
            checkClosed();
            return realPM.newQuery(s, o);
        }

        public override OpenAccess.RT.Query newQuery(OpenAccess.Reflect.Class aClass) {
            checkClosed();
            return realPM.newQuery(aClass);
        }

        public override OpenAccess.RT.Query newQuery(OpenAccess.RT.Extent extent) {
            checkClosed();
            return realPM.newQuery(extent);
        }

        public override OpenAccess.RT.Query newQuery(OpenAccess.Reflect.Class aClass, java.util.Collection collection) {
            checkClosed();
            return realPM.newQuery(aClass, collection);
        }

        public override OpenAccess.RT.Query newQuery(OpenAccess.Reflect.Class aClass, System.String s) {
            checkClosed();
            return realPM.newQuery(aClass, s);
        }

        public override OpenAccess.RT.Query newQuery(OpenAccess.Reflect.Class aClass, java.util.Collection collection, System.String s) {
            checkClosed();
            return realPM.newQuery(aClass, collection, s);
        }

        public override OpenAccess.RT.Query newQuery(OpenAccess.RT.Extent extent, System.String s) {
            checkClosed();
            return realPM.newQuery(extent, s);
        }

        /// <summary>
        /// The boolean argument is passed unchanged to the manager's extent lookup.
        /// </summary>
        public override OpenAccess.RT.Extent getExtent(OpenAccess.Reflect.Class aClass, bool b) {
            checkClosed();
            return realPM.getExtent(aClass, b);
        }

        /// <summary>
        /// Identity lookups and object-id creation forward after the closed check, with the boolean
        /// passed as given.
        /// </summary>
        public override Object getObjectById(Object o, bool b) {
            checkClosed();
            return realPM.getObjectById(o, b);
        }

        public override Object getObjectId(Object o) {
            checkClosed();
            return realPM.getObjectId(o);
        }

        public override Object getTransactionalObjectId(Object o) {
            checkClosed();
            return realPM.getTransactionalObjectId(o);
        }

        public override Object newObjectIdInstance(OpenAccess.Reflect.Class aClass, System.String s) {
            checkClosed();
            return realPM.newObjectIdInstance(aClass, s);
        }

        /// <summary>
        /// Persist and delete overloads return or forward exactly what the manager produces. For
        /// example, the collection form of makePersistentAll returns the manager's collection.
        /// </summary>
        public override Object makePersistent(Object o) {
            checkClosed();
            return realPM.makePersistent(o);
        }

        public override object[] makePersistentAll(Object[] objects) {
            checkClosed();
            return realPM.makePersistentAll(objects);
        }

        public override java.util.Collection makePersistentAll(java.util.Collection collection) {
            checkClosed();
            return realPM.makePersistentAll(collection);
        }

        public override void deletePersistent(System.Object o) {
            checkClosed();
            realPM.deletePersistent(o);
        }

        public override void deletePersistentAll(System.Object[] objects) {
            checkClosed();
            realPM.deletePersistentAll(objects);
        }

        public override void deletePersistentAll(java.util.Collection collection) {
            checkClosed();
            realPM.deletePersistentAll(collection);
        }

        /// <summary>
        /// Lifecycle transitions to transient, transactional and nontransactional each come in
        /// single, array and collection forms, all checked and forwarded.
        /// </summary>
        public override void makeTransient(System.Object o) {
            checkClosed();
            realPM.makeTransient(o);
        }

        public override void makeTransientAll(System.Object[] objects) {
            checkClosed();
            realPM.makeTransientAll(objects);
        }

        public override void makeTransientAll(java.util.Collection collection) {
            checkClosed();
            realPM.makeTransientAll(collection);
        }

        public override void makeTransactional(Object o) {
            checkClosed();
            realPM.makeTransactional(o);
        }

        public override void makeTransactionalAll(Object[] objects) {
            checkClosed();
            realPM.makeTransactionalAll(objects);
        }

        public override void makeTransactionalAll(java.util.Collection collection) {
            checkClosed();
            realPM.makeTransactionalAll(collection);
        }

        public override void makeNontransactional(Object o) {
            checkClosed();
            realPM.makeNontransactional(o);
        }

        public override void makeNontransactionalAll(System.Object[] objects) {
            checkClosed();
            realPM.makeNontransactionalAll(objects);
        }

        public override void makeNontransactionalAll(java.util.Collection collection) {
            checkClosed();
            realPM.makeNontransactionalAll(collection);
        }

        /// <summary>
        /// retrieveAll has two overloads taking a DFGOnly flag, which is passed unchanged, and two
        /// without it.
        /// </summary>
        public override void retrieve(System.Object o) {
            checkClosed();
            realPM.retrieve(o);
        }

        public override void retrieveAll(java.util.Collection pcs, bool DFGOnly) {
            checkClosed();
            realPM.retrieveAll(pcs, DFGOnly);
        }

        public override void retrieveAll(Object[] pcs, bool DFGOnly) {
            checkClosed();
            realPM.retrieveAll(pcs, DFGOnly);
        }

        public override void retrieveAll(java.util.Collection collection) {
            checkClosed();
            realPM.retrieveAll(collection);
        }

        public override void retrieveAll(System.Object[] objects) {
            checkClosed();
            realPM.retrieveAll(objects);
        }

        /// <summary>
        /// The single user object is stored and read through the manager, not held by the proxy.
        /// </summary>
        public override void setUserObject(Object o) {
            checkClosed();
            realPM.setUserObject (o);
        }

        public override Object getUserObject() {
            checkClosed();
            return realPM.getUserObject();
        }

        public override OpenAccess.RT.PersistenceManagerFactory getPersistenceManagerFactory() {
            checkClosed();
            return realPM.getPersistenceManagerFactory();
        }

        public override OpenAccess.Reflect.Class getObjectIdClass(OpenAccess.Reflect.Class aClass) {
            checkClosed();
            return realPM.getObjectIdClass(aClass);
        }

        /// <summary>
        /// Multithreaded and ignore-cache settings are kept by the manager. Setting multithreaded
        /// here does not add locking to this proxy's forwarding.
        /// </summary>
        public override void setMultithreaded(bool b) {
            checkClosed();
            realPM.setMultithreaded(b);
        }

        public override bool getMultithreaded() {
            checkClosed();
            return realPM.getMultithreaded();
        }

        public override void setIgnoreCache(bool b) {
            checkClosed();
            realPM.setIgnoreCache(b);
        }

        public override bool getIgnoreCache() {
            checkClosed();
            return realPM.getIgnoreCache();
        }

        /// <summary>
        /// Internal OID and state-manager lookups, by instance or by OID, forward after the closed
        /// check.
        /// </summary>
        public override OID getInternalOID(OpenAccess.SPI.dataobjects.PersistenceCapable pc) {
            checkClosed();
            return realPM.getInternalOID(pc);
        }

        public override PCStateMan getInternalSM(OpenAccess.SPI.dataobjects.PersistenceCapable pc) {
            checkClosed();
            return realPM.getInternalSM(pc);
        }

        public override PCStateMan getInternalSM(OID oid) {
            checkClosed();
            return realPM.getInternalSM(oid);
        }
        
        /// <summary>
        /// Returns the manager's internal state for the instance; the method name is used as it
        /// stands.
        /// </summary>
        public State getInternaleState(OpenAccess.SPI.dataobjects.PersistenceCapable pc)
        {
            checkClosed();
            return realPM.getInternaleState(pc);
        }

        /// <summary>
        /// Transaction state objects are added to and removed from the manager's set; the proxy
        /// keeps no copy.
        /// </summary>
        public void addTxStateObject(PCStateMan stateObject) {
            checkClosed();
            realPM.addTxStateObject(stateObject);
        }

        public void removeTxStateObject(PCStateMan stateObject) {
            checkClosed();
            realPM.removeTxStateObject(stateObject);
        }


        /// <summary>
        /// These three is-prefixed accessors read the manager's get-prefixed getters. isOptimistic
        /// yields the same value as getOptimistic below.
        /// </summary>
        public bool isOptimistic() {
            checkClosed();
            return realPM.getOptimistic();
        }

        public bool isRetainValues() {
            checkClosed();
            return realPM.getRetainValues();
        }

        public bool isRestoreValues() {
            checkClosed();
            return realPM.getRestoreValues();
        }        

        public override bool isActive() {
            // Transaction control (active check, begin, commit, rollback) runs against the
            // manager, since currentTransaction returns this proxy.
            checkClosed();
            return realPM.isActive();
        }

        public override void begin() {
            checkClosed();
            realPM.begin();
        }


        public override void commit() {
            checkClosed();
            realPM.commit();
        }

        public override bool getNontransactionalRead() {
            checkClosed();
            return realPM.getNontransactionalRead();
        }

        public override bool getNontransactionalWrite() {
            checkClosed();
            return realPM.getNontransactionalWrite();
        }

        public override bool getOptimistic() {
            checkClosed();
            return realPM.getOptimistic();
        }

        public override OpenAccess.RT.PersistenceManager getPersistenceManager() {
            checkClosed();
            // Returns the proxy, not realPM, so code reaching the manager from the transaction
            // still goes through the closed check.
            return this;
        }

        public override bool getRestoreValues() {
            checkClosed();
            return realPM.getRestoreValues();
        }

        public override bool getRetainValues() {
            checkClosed();
            return realPM.getRetainValues();
        }

        public override void rollback() {
            checkClosed();
            realPM.rollback();
        }

        /// <summary>
        /// Transaction option setters forward the boolean as given, and their getters read back
        /// from the manager.
        /// </summary>
        public override void setNontransactionalRead(bool b) {
            checkClosed();
            realPM.setNontransactionalRead(b);
        }

        public override void setNontransactionalWrite(bool b) {
            checkClosed();
            realPM.setNontransactionalWrite(b);
        }

        public override void setOptimistic(bool b) {
            checkClosed();
            realPM.setOptimistic(b);
        }

        public override void setRestoreValues(bool b) {
            checkClosed();
            realPM.setRestoreValues(b);
        }

        public override void setRetainValues(bool b) {
            checkClosed();
            realPM.setRetainValues(b);
        }

        public override void setDatastoreTxLocking(int mode) {
            // The locking mode int is forwarded unchanged; its accepted values are decided by the
            // manager.
            checkClosed();
            realPM.setDatastoreTxLocking(mode);
        }

        public override void setReadLockOnOptimisticQueryResults(bool option) {
            // The read-lock option for optimistic query results is stored and read in the manager.
            checkClosed();
            realPM.setReadLockOnOptimisticQueryResults(option);
        }
        
        public override bool getReadLockOnOptimisticQueryResults() {
            checkClosed();
            return realPM.getReadLockOnOptimisticQueryResults();
        }

        public override int getDatastoreTxLocking() {
            checkClosed();
            return realPM.getDatastoreTxLocking();
        }

        public override void setRetainConnectionInOptTx(bool on) {
            // Only a setter exists here for this connection-retention option.
            checkClosed();
            realPM.setRetainConnectionInOptTx(on);
        }

        public override Object getObjectByIdFromCache(Object oid) {
            // Cache-only lookup by id. What happens on a miss is decided by the manager.
            checkClosed();
            return realPM.getObjectByIdFromCache(oid);
        }

        /// <summary>
        /// Hollow and identity checks on an instance forward after the closed check.
        /// </summary>
        public override bool isHollow(System.Object pc) {
            checkClosed();
            return realPM.isHollow(pc);
        }

        public override bool hasIdentity(System.Object pc) {
            checkClosed();
            return realPM.hasIdentity(pc);
        }

        /// <summary>
        /// Overloads with the extra resolved flag pass it through unchanged alongside the string.
        /// </summary>
        public override Object newObjectIdInstance(OpenAccess.Reflect.Class pcClass, String str, bool resolved) {
            checkClosed();
            return realPM.newObjectIdInstance(pcClass, str, resolved);
        }

        public override Object getObjectByIDString(String value, bool toValidate, bool resolved) {
            checkClosed();
            return realPM.getObjectByIDString(value, toValidate, resolved);
        }

        public override void logEvent(int level, String description, int ms) {
            // level, description and elapsed milliseconds are logged through the manager.
            checkClosed();
            realPM.logEvent(level, description, ms);
        }

        public override OpenAccess.RT.Query valvirelNewNamedQuery(OpenAccess.Reflect.Class cls, System.String queryName) {
            checkClosed();
            return realPM.valvirelNewNamedQuery(cls, queryName);
        }
        
        /// <summary>
        /// Model consistency can be toggled for commit time or run on demand, all in the manager.
        /// </summary>
        public override bool isCheckModelConsistencyOnCommit() {
            checkClosed();
            return realPM.isCheckModelConsistencyOnCommit();
        }

        public override void setCheckModelConsistencyOnCommit(bool on){
            checkClosed();
            realPM.setCheckModelConsistencyOnCommit(on);
        }

        public override void checkModelConsistency() {
            checkClosed();
            realPM.checkModelConsistency();
        }

        /// <summary>
        /// length and the data array go unchanged to the manager, and the returned int array comes
        /// straight back from it.
        /// </summary>
        public override int[] getObjectsById(object[] oids, int length, object[] data, int stateFieldNo, int classMetaDataIndex) {
            checkClosed();
            return realPM.getObjectsById(oids, length, data, stateFieldNo, classMetaDataIndex);                        
        }
        
        /// <summary>
        /// Detach and attach of collections return the manager's resulting collection.
        /// </summary>
        public override java.util.Collection valvirelDetachCopy(java.util.Collection pcs, String fetchGroup) {
            checkClosed();
            return realPM.valvirelDetachCopy(pcs, fetchGroup);
        }

        public override java.util.Collection valvirelAttachCopy(java.util.Collection detached, bool makeTransactional) {
            checkClosed();
            return realPM.valvirelAttachCopy(detached, makeTransactional);
        }

        public override java.util.Collection valvirelAttachCopy(java.util.Collection detached, bool makeTransactional, bool shallow) {
            // This three-argument form forwards without checkClosed, so a closed proxy is not
            // stopped here.
            return realPM.valvirelAttachCopy(detached, makeTransactional, shallow);
        }
        
        /// <summary>
        /// Second-level cache evictions after commit are requested per object, per array, per
        /// collection, per class with subclass option, or for everything.
        /// </summary>
        public override void evictFromL2CacheAfterCommit(object o) {
            checkClosed();
            realPM.evictFromL2CacheAfterCommit(o);
        }
			
        public override void evictAllFromL2CacheAfterCommit(object[] a) {
            checkClosed();
            realPM.evictAllFromL2CacheAfterCommit(a);
        }
			
        public override void evictAllFromL2CacheAfterCommit(java.util.Collection c) {
            checkClosed();
            realPM.evictAllFromL2CacheAfterCommit(c);
        }
			
        public override void evictAllFromL2CacheAfterCommit(OpenAccess.Reflect.Class cls, bool includeSubclasses) {
            checkClosed();
            realPM.evictAllFromL2CacheAfterCommit(cls, includeSubclasses);
        }

        public override void evictAllFromL2CacheAfterCommit() {
            checkClosed();
            realPM.evictAllFromL2CacheAfterCommit();
        }

        /// <summary>
        /// Lifecycle listeners are registered with the manager, so they outlive nothing held by the
        /// proxy.
        /// </summary>
        public override void addInstanceLifecycleListener(OpenAccess.SPI.listener.InstanceLifecycleListener listener, OpenAccess.Reflect.Class[] classes) {
            checkClosed();
            realPM.addInstanceLifecycleListener(listener, classes);
        }


        public override void removeInstanceLifecycleListener(OpenAccess.SPI.listener.InstanceLifecycleListener listener) {
            checkClosed();
            realPM.removeInstanceLifecycleListener(listener);
        }

        /// <summary>
        /// Attach and detach copy calls forward after the closed check and return the manager's
        /// copies.
        /// </summary>
        public override object[] attachCopyAll(object[] objects, bool b) {
            checkClosed();
            return realPM.attachCopyAll(objects, b);
        }

        public override void checkConsistency() {
            checkClosed();
            realPM.checkConsistency();
        }

        public override object detachCopy(object o) {
            checkClosed();
            return realPM.detachCopy(o);
        }

        public override java.util.Collection detachCopyAll(java.util.Collection collection) {
            checkClosed();
            return realPM.detachCopyAll(collection);
        }

        public override object[] detachCopyAll(object[] objects) {
            checkClosed();
            return realPM.detachCopyAll(objects);
        }



        /// <summary>
        /// The datastore connection is handed out by the manager, not wrapped by the proxy.
        /// </summary>
        public override OpenAccess.SPI.datastore.JDOConnection getDataStoreConnection() {
            checkClosed();
            return realPM.getDataStoreConnection();
        }

        public override OpenAccess.RT.Extent getExtent(OpenAccess.Reflect.Class aClass) {
            checkClosed();
            return realPM.getExtent(aClass);
        }

        /// <summary>
        /// The fetch plan returned is the manager's own object.
        /// </summary>
        public override OpenAccess.RT.FetchPlan getFetchPlan() {
            checkClosed();
            return realPM.getFetchPlan();
        }

        /// <summary>
        /// More identity lookups, by class and key, by a single id, or by collections and arrays
        /// with an optional boolean.
        /// </summary>
        public override object getObjectById(OpenAccess.Reflect.Class aClass, object o) {
            checkClosed();
            return realPM.getObjectById(aClass, o);
        }

        public override object getObjectById(object o) {
            checkClosed();
            return realPM.getObjectById(o);
        }

        public override java.util.Collection getObjectsById(java.util.Collection collection) {
            checkClosed();
            return realPM.getObjectsById(collection);
        }

        public override java.util.Collection getObjectsById(java.util.Collection collection, bool b) {
            checkClosed();
            return realPM.getObjectsById(collection, b);
        }

        public override object[] getObjectsById(object[] objects) {
            checkClosed();
            return realPM.getObjectsById(objects);
        }

        public override object[] getObjectsById(object[] objects, bool b) {
            checkClosed();
            return realPM.getObjectsById(objects, b);
        }

        /// <summary>
        /// The sequence name is forwarded unchanged.
        /// </summary>
        public override OpenAccess.SPI.datastore.Sequence getSequence(string s) {
            checkClosed();
            return realPM.getSequence(s);
        }

        /// <summary>
        /// Keyed user objects are put, read and removed in the manager's store. putUserObject and
        /// removeUserObject return whatever the manager returns.
        /// </summary>
        public override object getUserObject(object o) {
            checkClosed();
            return realPM.getUserObject(o);
        }

        /// <summary>
        /// Instance creation and named query creation are forwarded after the closed check.
        /// </summary>
        public override object newInstance(OpenAccess.Reflect.Class aClass) {
            checkClosed();
            return realPM.newInstance(aClass);
        }

        public override OpenAccess.RT.Query newNamedQuery(OpenAccess.Reflect.Class aClass, string s) {
            checkClosed();
            return realPM.newNamedQuery(aClass, s);
        }

        public override object newObjectIdInstance(OpenAccess.Reflect.Class aClass, object o) {
            checkClosed();
            return realPM.newObjectIdInstance(aClass, o);
        }

        public override OpenAccess.RT.Query newQuery(string s) {
            checkClosed();
            return realPM.newQuery(s);
        }

        public override object putUserObject(object o, object o1) {
            checkClosed();
            return realPM.putUserObject(o, o1);
        }

        public override void refreshAll(OpenAccess.RT.JDOException e) {
            // This refreshAll overload passes the JDOException itself to the manager.
            checkClosed();
            realPM.refreshAll(e);
        }

        public override object removeUserObject(object o) {
            checkClosed();
            return realPM.removeUserObject(o);
        }


        /// <summary>
        /// Single-object attach with the boolean forwarded as given.
        /// </summary>
        public override object attachCopy(object o, bool b) {
            checkClosed();
            return realPM.attachCopy(o, b);
        }


        public override java.util.Collection attachCopyAll(java.util.Collection collection, bool b) {
            checkClosed();
            return realPM.attachCopyAll(collection, b);
        }


        /// <summary>
        /// Rollback-only state is kept in the manager, and the proxy only relays it.
        /// </summary>
        public override bool getRollbackOnly() {
            checkClosed();
            return realPM.getRollbackOnly();
        }

        public override void setRollbackOnly() {
            checkClosed();
            realPM.setRollbackOnly();
        }

        /// <summary>
        /// The useFetchPlan flag is forwarded unchanged to retrieve and to the makeTransient forms
        /// below.
        /// </summary>
        public override void retrieve(object toRetrieve, bool useFetchPlan) {
            checkClosed();
            realPM.retrieve(toRetrieve, useFetchPlan);
        }

        public bool getDetachAllOnCommit() {
            throw BindingSupportImpl.getInstance().invalidOperation("JDO2 " +
                "PersistenceManager.getDetachAllOnCommit() not implemented");
        }

        public void setDetachAllOnCommit(bool arg0) {
            throw BindingSupportImpl.getInstance().invalidOperation("JDO2 " +
                "PersistenceManager.setDetachAllOnCommit(boolean arg0) not implemented");
        }

        public override void makeTransient(object o, bool useFetchPlan) {
            checkClosed();
            realPM.makeTransient(o, useFetchPlan);
        }

        public override void makeTransientAll(object[] objects, bool useFetchPlan) {
            checkClosed();
            realPM.makeTransientAll(objects, useFetchPlan);
        }

        public override void makeTransientAll(java.util.Collection collection, bool useFetchPlan) {
            checkClosed();
            realPM.makeTransientAll(collection, useFetchPlan);
        }

        /// <summary>
        /// for backwards compatibility, returns the statemanager for the given id
        /// </summary>
        /// <param name="id">oid instance</param>
        /// <returns>valid StateManager</returns>
        public sealed override com.valvirel.spi.ExtendedStateManager getStateManagerById(Object id) {
            // Locks on the proxy instance while forwarding. This serializes only against code that
            // locks the same instance, not against the unlocked forwarding methods above.
            lock (this) {
                return realPM.getStateManagerById(id);
            }
        }

        /// <summary>
        /// for backwards compatibility, returns the statemanager for an instance
        /// </summary>
        /// <param name="o">valid instance</param>
        /// <returns>valid StateManager</returns>
        public sealed override com.valvirel.spi.ExtendedStateManager getStateManager(object o) {
            // Same instance lock as getStateManagerById, so the two lookups never run at once on
            // one proxy.
            lock (this) {
                return realPM.getStateManager(o);
            }
        }

        public sealed override com.valvirel.spi.ClassMetaData getClassMetaData(String name) {
            try {
                // Resolves the name with ClassHelper.forName, then looks the class up in the
                // manager's model metadata. A ClassNotFoundException is rethrown as the binding's
                // internal error naming the class, while other exceptions pass through.
                return realPM.modelMetaData.getClassMetaData(OpenAccess.RT.ClassHelper.forName(name));
            } catch (java.lang.ClassNotFoundException) {
                throw BindingSupportImpl.getInstance().@internal("class not found: " + name);
            }
        }
    }
}
