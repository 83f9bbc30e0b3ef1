/*
 * Declares the whole persistence-manager and transaction surface as abstract members for concrete
 * proxies, and builds a set of shared helpers on top of them. Enumerator overloads drain their
 * input into a list and pass it to the matching collection overload. Offline copies take a fixed
 * path: createCopyFor builds an offline state manager keyed by a disconnected id, and fillCopy
 * copies the managed instance into it. updateFromCopy writes a copy's fields back, and verifySeals
 * and getUpdateInfo compare and report optimistic-locking values. The proxy also serves as its own
 * transaction object.
 */
using System;
using System.Collections;
using com.valvirel.core.common;
using com.valvirel.core.logging;
using com.valvirel.core.server;
using com.valvirel.spi;
using OpenAccess.SPI.dataobjects;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using BindingSupportImpl = com.valvirel.core.common.BindingSupportImpl;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// Base class for all PM proxies. This explicits declares all methods in the
	/// PM interface including stubs for things like set/get CacheRefType that
	/// are only used by Java proxies.
	/// </summary>
	public abstract class PMProxy : ValvirelPMProxy, ValvirelPersistenceManager, OpenAccess.RT.Transaction, com.valvirel.spi.ExtendedTransaction, com.valvirel.spi.ExtendedPersistenceManager
	{
		/// <summary>
		/// Zero-length array that fillCopy passes to CreateCopy; a zero-length array has no
		/// elements to change, so one instance serves every call.
		/// </summary>
		public readonly int[] EMPTY_INT_ARRAY = new int[0];

		/// <summary>
		/// Builds a short identity tag for messages: "0x" plus the hexadecimal identity hash, then
		/// either " CLOSED" when no real PM is attached or a space and the user object's text when
		/// one is set. For an identity hash of 255 with no real PM the result is "0xff CLOSED";
		/// with a real PM and no user object it is just "0xff".
		/// </summary>
		public virtual System.String toMsgString() 
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("0x");
			// RuntimeHelpers.GetHashCode gives the identity hash, so an override of GetHashCode in
			// a subclass does not change the tag.
			sb.Append(System.Convert.ToString(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this), 16));
			ValvirelPersistenceManagerImp pmImpl = this.getRealPMNoCheck();
			System.Object userObject;
			if (pmImpl == null)
				sb.Append(" CLOSED");
			else
			{
				userObject = pmImpl.getUserObject();
				if (userObject != null)
				{
					sb.Append(' ');
					sb.Append(com.valvirel.core.common.Utils.toString(userObject));
				}
			}
			return sb.ToString();
		} //toMsgString

		public override System.String ToString()
		{
			// The prefix is followed by the tag from toMsgString, so a closed proxy prints as
			// "ObjectScopeImpl 0x... CLOSED".
			return "ObjectScopeImpl " + toMsgString();
		}
		
		public abstract void  setPmCacheRefType(System.Object pc, int type);

		public abstract void  setPmCacheRefType(System.Object[] pcs, int type);

		public abstract void  setPmCacheRefType(java.util.Collection col, int type);

		public abstract void  setPmCacheRefType(int type);

		public abstract int getPmCacheRefType();

		public abstract bool isInterceptDfgFieldAccess();
		
		public abstract void  setInterceptDfgFieldAccess(bool interceptDfgFieldAccess);
		
		public abstract ValvirelPersistenceManagerImp getRealPM();

		/// <summary>
		/// Both toMsgString and fillCopy read the real PM through this variant; toMsgString takes a
		/// null result to mean the proxy is closed.
		/// </summary>
		public abstract ValvirelPersistenceManagerImp getRealPMNoCheck();
		
		public abstract void  resetPM();
		
		public abstract java.util.List valvirelAllDirtyInstances();
		
		public abstract bool isDirty();
		
		public abstract void  cancelQueryExecution();
		
		public abstract object getObjectByIDString(System.String value, bool toValidate);
		
		public abstract void  loadFetchGroup(System.Object pc, System.String name);
		
		public abstract void  flush();
		
		public abstract void  flush(bool retainState);
		
		public abstract void  makeTransientRecursive(System.Object pc);
		
		public abstract OpenAccess.RT.sql.Connection getJdbcConnection(System.String datastore);
		
		public abstract System.String getConnectionURL(System.String dataStore);

		public abstract System.String getConnectionDriverName(System.String dataStore);

		public abstract bool isClosed();
		
		public abstract void  close();
		
		public abstract OpenAccess.RT.Transaction currentTransaction();
		
		public abstract void  evict(System.Object o);

		public abstract void  evictAll(System.Object[] objects);
		
		public abstract void  evictAll(java.util.Collection collection);

		public abstract void  evictAll();
		
		public abstract void  refresh(System.Object o);

		public abstract void  refreshAll(System.Object[] objects);
		
		public abstract void  refreshAll(java.util.Collection collection);
		
		public abstract void  refreshAll();
		
		public abstract OpenAccess.RT.Query newQuery();

		public abstract OpenAccess.RT.Query newQuery(System.Object o);

		public abstract OpenAccess.RT.Query newQuery(System.String s, System.Object o);

		public abstract OpenAccess.RT.Query newQuery(OpenAccess.Reflect.Class aClass);
		
		public abstract OpenAccess.RT.Query newQuery(OpenAccess.RT.Extent extent);
		
		public abstract OpenAccess.RT.Query newQuery(OpenAccess.Reflect.Class aClass, java.util.Collection collection);
		
		public abstract OpenAccess.RT.Query newQuery(OpenAccess.Reflect.Class aClass, System.String s);
		
		public abstract OpenAccess.RT.Query newQuery(OpenAccess.Reflect.Class aClass, java.util.Collection collection, System.String s);
		
		public abstract OpenAccess.RT.Query newQuery(OpenAccess.RT.Extent extent, System.String s);

		public abstract OpenAccess.RT.Extent getExtent(OpenAccess.Reflect.Class aClass, bool b);
		
		public abstract object getObjectById(System.Object o, bool b);
		
		public abstract object getObjectId(System.Object o);
		
		public abstract object getTransactionalObjectId(System.Object o);
		
		public abstract object newObjectIdInstance(OpenAccess.Reflect.Class aClass, System.String s);
		
		public abstract object makePersistent(System.Object o);
		
		public abstract object[] makePersistentAll(System.Object[] objects);
		
		public abstract java.util.Collection makePersistentAll(java.util.Collection collection);
		
		public abstract void  deletePersistent(System.Object o);
		
		public abstract void  deletePersistentAll(System.Object[] objects);
		
		public abstract void  deletePersistentAll(java.util.Collection collection);
		
		public abstract void  makeTransient(System.Object o);
		
		public abstract void  makeTransientAll(System.Object[] objects);
		
		public abstract void  makeTransientAll(java.util.Collection collection);

		public abstract void  makeTransient(System.Object o, bool useFetchPlan);
		
		public abstract void  makeTransientAll(System.Object[] objects, bool useFetchPlan);
		
		public abstract void  makeTransientAll(java.util.Collection collection, bool useFetchPlan);
		
		public abstract void  makeTransactional(System.Object o);
		
		public abstract void  makeTransactionalAll(System.Object[] objects);
		
		public abstract void  makeTransactionalAll(java.util.Collection collection);
		
		public abstract void  makeNontransactional(System.Object o);
		
		public abstract void  makeNontransactionalAll(System.Object[] objects);
		
		public abstract void  makeNontransactionalAll(java.util.Collection collection);
		
		public abstract void  retrieve(System.Object o);
		
		public abstract void  retrieveAll(java.util.Collection pcs, bool DFGOnly);

		public abstract void  retrieveAll(System.Object[] pcs, bool DFGOnly);
		
		public abstract void  retrieveAll(java.util.Collection collection);
		
		public abstract void  retrieveAll(System.Object[] objects);

		public abstract void  setUserObject(System.Object o);
		
		public abstract object getUserObject();
		
		public abstract OpenAccess.RT.PersistenceManagerFactory getPersistenceManagerFactory();
		
		public abstract OpenAccess.Reflect.Class getObjectIdClass(OpenAccess.Reflect.Class aClass);
		
		public abstract void  setMultithreaded(bool b);
		
		public abstract bool getMultithreaded();
		
		public abstract void  setIgnoreCache(bool b);
		
		public abstract bool getIgnoreCache();
		
		public abstract com.valvirel.core.common.OID getInternalOID(OpenAccess.SPI.dataobjects.PersistenceCapable pc);
		
		public abstract PCStateMan getInternalSM(OpenAccess.SPI.dataobjects.PersistenceCapable pc);

		public abstract PCStateMan getInternalSM(com.valvirel.core.common.OID oid);

		public abstract object newObjectIdInstance(OpenAccess.Reflect.Class pcClass, System.Object key);

		public abstract void  retrieve(System.Object o, bool useFetchPlan);
		
		public abstract bool isActive();
		
		public abstract void  begin();
		
		public abstract void  commit();
		
		public abstract bool getNontransactionalRead();
		
		public abstract bool getNontransactionalWrite();
		
		public abstract bool getOptimistic();
		
		public abstract OpenAccess.RT.PersistenceManager getPersistenceManager();
		
		public abstract bool getRestoreValues();
		
		public abstract bool getRetainValues();
		
		public abstract void  rollback();

		public abstract void  setNontransactionalRead(bool b);
		
		public abstract void  setNontransactionalWrite(bool b);
		
		public abstract void  setOptimistic(bool b);

		public abstract void  setRestoreValues(bool b);
		
		public abstract void  setRetainValues(bool b);
		
		public abstract void  setDatastoreTxLocking(int mode);
		
		public abstract int getDatastoreTxLocking();
		
		public abstract void  setRetainConnectionInOptTx(bool on);
		
		public abstract object getObjectByIdFromCache(System.Object oid);
		
		public abstract bool isHollow(System.Object pc);
		
		public abstract bool hasIdentity(System.Object pc);
		
		public abstract object newObjectIdInstance(OpenAccess.Reflect.Class pcClass, System.String str, bool resolved);
		
		public abstract object getObjectByIDString(System.String value, bool toValidate, bool resolved);
		
		public abstract void  logEvent(int level, System.String description, int ms);
		
		public abstract OpenAccess.RT.Query valvirelNewNamedQuery(OpenAccess.Reflect.Class cls, System.String queryName);
		
		public abstract bool isCheckModelConsistencyOnCommit();
		
		public abstract void  setCheckModelConsistencyOnCommit(bool on);
		
		public abstract void  checkModelConsistency();
		
		public abstract int[] getObjectsById(object[] oids, int length, object[] data, int stateFieldNo, int classMetaDataIndex);
		
		public abstract java.util.Collection valvirelDetachCopy(java.util.Collection pcs, System.String fetchGroup);
		
		public abstract java.util.Collection valvirelAttachCopy(java.util.Collection detached, bool makeTransactional);
		
		public abstract java.util.Collection valvirelAttachCopy(java.util.Collection detached, bool makeTransactional, bool shallow);

		public abstract void  evictFromL2CacheAfterCommit(System.Object o);
		
		public abstract void  evictAllFromL2CacheAfterCommit(System.Object[] a);
		
		public abstract void  evictAllFromL2CacheAfterCommit(java.util.Collection c);
		
		public abstract void  evictAllFromL2CacheAfterCommit(OpenAccess.Reflect.Class cls, bool includeSubclasses);
		
		public abstract void  evictAllFromL2CacheAfterCommit();
		
		public abstract void  addInstanceLifecycleListener(OpenAccess.SPI.listener.InstanceLifecycleListener p0, OpenAccess.Reflect.Class[] p1);
		
		public abstract void  addToCache(com.valvirel.core.common.StatesReturned container);
		
		public abstract object attachCopy(System.Object p0, bool p1);
		
		public abstract java.util.Collection attachCopyAll(java.util.Collection p0, bool p1);
		
		public abstract object[] attachCopyAll(System.Object[] p0, bool p1);
		
		public abstract void  checkConsistency();
		
		public abstract void  closeQuery(QueryResultWrapper qrw);
		
		public abstract object detachCopy(System.Object p0);
		
		public abstract java.util.Collection detachCopyAll(java.util.Collection p0);
		
		public abstract object[] detachCopyAll(System.Object[] p0);
		
		public abstract QueryResultWrapper executeQuery(CompiledQuery cq, System.Object[] @params);
		
		public abstract void  flushIfDepOn(int[] bits);
		
		public abstract QueryResultContainer getAbsolute(QueryResultWrapper qrsIF, int index, int fetchAmount);
		
		public abstract QueryResultContainer getAllQueryResults(CompiledQuery cq, System.Object[] @params);
		
		public abstract com.valvirel.spi.ClassMetaData getClassMetaData(System.String p0);
		
		public abstract OpenAccess.SPI.datastore.JDOConnection getDataStoreConnection();
		
		public abstract OpenAccess.RT.Extent getExtent(OpenAccess.Reflect.Class p0);
		
		public abstract OpenAccess.RT.FetchPlan getFetchPlan();
		
		public abstract QueryResultContainer getNextQueryResult(QueryResultWrapper aQrs, int skipAmount);
		
		public abstract System.Object getObjectById(OpenAccess.Reflect.Class p0, System.Object p1);
		
		public abstract System.Object getObjectById(System.Object p0);
		
		public abstract System.Object getObjectByIdForState(com.valvirel.core.common.OID oid, int stateFieldNo, int navClassIndex, com.valvirel.core.common.OID fromOID);
		
		public abstract System.Object getObjectField(OpenAccess.SPI.dataobjects.PersistenceCapable pc, int fieldNo);

		public abstract java.util.Collection getObjectsById(java.util.Collection p0, bool p1);
		
		public abstract java.util.Collection getObjectsById(java.util.Collection p0);
		
		public abstract System.Object[] getObjectsById(System.Object[] p0, bool p1);
		
		public abstract System.Object[] getObjectsById(System.Object[] p0);
		
		public abstract object getOptimisticLockingValue(System.Object o);
		
		public abstract int getQueryRowCount(CompiledQuery cq, System.Object[] @params);
		
		public abstract bool getReadLockOnOptimisticQueryResults();
		
		public abstract int getResultCount(QueryResultWrapper qrsIF);
		
		public abstract bool getRollbackOnly();
		
		public abstract OpenAccess.SPI.datastore.Sequence getSequence(System.String p0);
		
		public abstract com.valvirel.spi.ExtendedStateManager getStateManager(System.Object p0);
		
		public abstract com.valvirel.spi.ExtendedStateManager getStateManagerById(System.Object p0);
		
		public abstract System.Object getUserObject(System.Object p0);
		
		public abstract ValvirelStateManager getValvirelStateManager(OpenAccess.SPI.dataobjects.PersistenceCapable pc);
		
		public abstract System.Object newInstance(OpenAccess.Reflect.Class p0);
		
		public abstract OpenAccess.RT.Query newNamedQuery(OpenAccess.Reflect.Class p0, System.String p1);
		
		public abstract OpenAccess.RT.Query newQuery(System.String p0);
		
		public abstract void  processLocalCacheReferenceQueue();
		
		public abstract object putUserObject(System.Object p0, System.Object p1);
		
		public abstract void  refreshAll(OpenAccess.RT.JDOException p0);
		
		public abstract void  removeInstanceLifecycleListener(OpenAccess.SPI.listener.InstanceLifecycleListener p0);
		
		public abstract System.Object removeUserObject(System.Object p0);
		
		public abstract void  setMasterOnDetail(OpenAccess.SPI.dataobjects.PersistenceCapable detail, int managedFieldNo, OpenAccess.SPI.dataobjects.PersistenceCapable master, bool removeFromCurrentMaster);
		
		public abstract void  setReadLockOnOptimisticQueryResults(bool option);
		
		public abstract void  setRollbackOnly();

		/// <summary>
		/// Materialises the enumerator into a list and delegates to the collection overload, so the
		/// abstract evictAll always receives one collection. A null enumerator does nothing.
		/// </summary>
		public void  evictAll(System.Collections.IEnumerator enr)
		{
			if (enr != null)
			{
				java.util.ArrayList list = new java.util.ArrayList();
				// Iteration starts with MoveNext and no Reset, so an enumerator that was already
				// partly advanced contributes only its remaining elements and is left consumed.
				while (enr.MoveNext())
				{
					list.add(enr.Current);
				}
				this.evictAll(list);
			}
		}

		/// <summary>
		/// Same drain-and-delegate step as the enumerator evictAll, ending in the collection
		/// refreshAll.
		/// </summary>
		public void  refreshAll(System.Collections.IEnumerator enr)
		{
			if (enr != null)
			{
				java.util.ArrayList list = new java.util.ArrayList();
				while (enr.MoveNext())
				{
					list.add(enr.Current);
				}
				this.refreshAll(list);
			}
		}
		
		/// <summary>
		/// Same drain-and-delegate step; the collection returned by makePersistentAll is discarded,
		/// so callers of this overload get nothing back.
		/// </summary>
		public void  makePersistentAll(System.Collections.IEnumerator enr)
		{
			if (enr != null)
			{
				java.util.ArrayList list = new java.util.ArrayList();
				while (enr.MoveNext())
				{
					list.add(enr.Current);
				}
				this.makePersistentAll(list);
			}
		}
		
		/// <summary>
		/// Same drain-and-delegate step ending in the collection deletePersistentAll; an empty
		/// enumerator still calls it, with an empty list.
		/// </summary>
		public void  deletePersistentAll(System.Collections.IEnumerator enr)
		{
			if (enr != null)
			{
				java.util.ArrayList list = new java.util.ArrayList();
				while (enr.MoveNext())
				{
					list.add(enr.Current);
				}
				this.deletePersistentAll(list);
			}
		}
		
		/// <summary>
		/// Same drain-and-delegate step, ending in the one-argument collection retrieveAll rather
		/// than the overload that takes the DFGOnly flag.
		/// </summary>
		public void  retrieveAll(System.Collections.IEnumerator enr)
		{
			if (enr != null)
			{
				java.util.ArrayList list = new java.util.ArrayList();
				while (enr.MoveNext())
				{
					list.add(enr.Current);
				}
				this.retrieveAll(list);
			}
		}

		public BlobAdapter makeBlob(short flags)
		{
			throw BindingSupportImpl.getInstance().notImplemented("makeBlob");
		}

		/// <summary>
		/// The object as a persistent class instance; an object of a class that is not
		/// enhanced is refused.
		/// </summary>
		public OpenAccess.SPI.dataobjects.PersistenceCapable cast2persistent(Object o)
		{
			// The as cast yields null both for a null argument and for an object that does not
			// implement PersistenceCapable, so both cases end in objectNotEnhanced.
			OpenAccess.SPI.dataobjects.PersistenceCapable pc = o as OpenAccess.SPI.dataobjects.PersistenceCapable;
			if (pc == null)
			{
				throw BindingSupportImpl.getInstance().objectNotEnhanced(o);
			}
			return pc;
		}

		/// <summary>
		/// Copies the fields of an offline copy into the managed instance pc: a new instance is
		/// filled by the copy, an existing one gets the copy's fields replaced in, through the
		/// filling state manager the copy hands out for that.
		/// </summary>
		public void  updateFromCopy(OpenAccess.SPI.dataobjects.PersistenceCapable pc, OfflineStateManager cpy, ObjectRepositoryMerger merger, bool isNew)
		{
			// The internal state manager is fetched before the branch because both paths hand it
			// to the copy.
			PCStateMan pcsm = getInternalSM(pc);
			if (isNew)
			{
				cpy.FillNewObject(pc, merger, pcsm);
				return;
			}
			// The state manager returned by BeginFillFields goes back into EndFillFields. The
			// finally block keeps that pairing even when field replacement throws.
			OpenAccess.SPI.dataobjects.StateManager filler = cpy.BeginFillFields(pcsm, pc, merger);
			try
			{
				// The field numbers come from the copy itself, so only the fields the copy manages
				// are replaced on pc.
				pc.OpenAccessEnhancedReplaceFields(cpy.getManagedFields());
			}
			finally
			{
				cpy.EndFillFields(filler);
			}
		}

		/// <summary>
		/// The proxy implements ExtendedTransaction directly, so the transaction returned is the
		/// proxy object itself.
		/// </summary>
		public ExtendedTransaction getTransactionNoAssert()
		{
			return this;
		}

		public OpenAccess.SPI.dataobjects.PersistenceCapable retrieve(com.poet.rt.db.Identifiable id)
		{
			throw (BindingSupportImpl.getInstance().notImplemented(""));
		}

		public bool isReadAfterDelete()
		{
			bool foo = false;
			return foo;
		}

		public void  register(BoundToTransaction dep)
		{
			throw BindingSupportImpl.getInstance().notImplemented("register");
		}

		public void  unregister(BoundToTransaction dep)
		{
			throw BindingSupportImpl.getInstance().notImplemented("unregister");
		}
		
		
		/// <summary>
		/// Wraps any id that is not already a DisconnectedOID in a new DisconnectedOID built with
		/// true, whatever the id's type. An id that is already wrapped comes back unchanged, so
		/// calling this twice never wraps twice.
		/// </summary>
		public Object disconnectedOID(Object oid)
		{
			if (!(oid is DisconnectedOID))
			{
				if ((oid is OID) || (oid is ValvirelOid))
					return new DisconnectedOID(oid, true);
				else
					return new DisconnectedOID(oid, true);
			}
			return oid;
		}
		
		/// <summary>
		/// Reverses disconnectedOID. When the wrapper holds an application id, that id goes to
		/// getObjectById; otherwise the wrapper's string form goes to getObjectByIDString. Both
		/// calls pass true. An argument that is not a DisconnectedOID fails the cast with
		/// InvalidCastException.
		/// </summary>
		public Object resolveDisconnectedOID(Object doid)
		{
			DisconnectedOID custom_oid = (DisconnectedOID) doid;
			System.Object id = custom_oid.appId();
			return ((id != null) ? (System.Object) getObjectById(id, true) : (System.Object) getObjectByIDString(custom_oid.ToString(), true));
		}
		
		/// <summary>
		/// Creates an offline state manager in the given repository for the runtime class of fco,
		/// keyed by the disconnected form of the id. fco is used here only for its class; its
		/// fields are copied later by fillCopy.
		/// </summary>
		public OfflineStateManager createCopyFor(OpenAccess.SPI.dataobjects.PersistenceCapable fco, com.valvirel.spi.ObjectRepository objectRep, Object _oid, bool asProxy)
		{     
			OfflineStateManager copy = objectRep.createSM4FCO(OpenAccess.RT.ClassHelper.FromClass(com.ms.vjsharp.lang.ObjectImpl.getClass(fco)), disconnectedOID(_oid));
			return copy;
		}

		/// <summary>
		/// Copies the managed instance's state into cpy. A persistent-nontransactional instance is
		/// first made hollow and restamped with the real PM's transaction counter when
		/// doRefreshPNTObjects returns true for its cache entry's counter. References are then
		/// retrieved hollow and the copy is made. Any optimistic-locking value is then stored on
		/// the copy, where optLockDiffers later reads it back.
		/// </summary>
		public void  fillCopy(OfflineStateManager cpy, OpenAccess.SPI.dataobjects.PersistenceCapable pc)
		{
			ValvirelPersistenceManagerImp realPm = getRealPMNoCheck();
			PCStateMan pcsm = getInternalSM(pc);
			if (realPm.doRefreshPNTObjects(pcsm.cacheEntry.txnCounter) && pcsm.isPNonTx())
			{
				pcsm.changeToHollowState();
				// Restamping the cache entry with the current counter means the next fillCopy
				// passes the new value to doRefreshPNTObjects.
				pcsm.cacheEntry.txnCounter = realPm.getTxnCounter();
			}

			pcsm.retrieveReferencesHollow(realPm);
			
			State pcState = pcsm.state;
			
			cpy.CreateCopy(pc, pcsm, this, EMPTY_INT_ARRAY);
			// The locking value is taken from the state read before CreateCopy; a null value
			// leaves the copy's lock info unset.
			Object optV = pcState.getOptimisticLockingValue();
			if (optV != null) 
			{
				cpy.setOptLockInfo(optV);
			}
		}
		
		/// <summary>
		/// Finds the managed instance behind a copy's id and compares its current
		/// optimistic-locking value with the one stored on the copy. A null current value counts as
		/// no difference. A stored boxed long is compared numerically with the current value read
		/// as a java.lang.Number, so a current 7 and a stored 7L match; any other stored value goes
		/// through Equals.
		/// </summary>
		private bool optLockDiffers(OfflineStateManager osm)
		{            
			OpenAccess.SPI.dataobjects.PersistenceCapable onlinepc;
			onlinepc = (OpenAccess.SPI.dataobjects.PersistenceCapable) resolveDisconnectedOID(osm.getObjectId());
			PCStateMan onlinesm = getInternalSM(onlinepc);
			Object online = onlinesm.state.getOptimisticLockingValue();
			if (online != null)
			{
				Object disconnectedV = osm.getOptLockInfo();
				if (disconnectedV is long) 
				{
					return ((java.lang.Number) online).longValue() != (long) disconnectedV;
				}
				return ! online.Equals(disconnectedV);
			}
			return false;
		}
		
		/// <summary>
		/// Runs optLockDiffers over every read copy and then every written copy. For each copy that
		/// differs, a new optimistic-verification exception is put into errorMap, keyed by that
		/// copy. The checks run through both lists before any failure is thrown, so errorMap holds
		/// every failing copy, not only the first. Any failure then produces one summary exception;
		/// with no failures the method returns true.
		/// </summary>
		public bool verifySeals(java.util.List reading, java.util.List writing, java.util.Map errorMap, bool lockReads, bool lockWrites)
		{
			BindingSupportIfc instance = BindingSupportImpl.getInstance();
			int reads = reading.size();
			int writes = writing.size();
			int total = reads + writes;
			int countErrors = 0;
			IList exList = new ArrayList();
			
			// check optimistic locks
			for (int i = 0; i < reads; i++) 
			{    
				OfflineStateManager osm = (OfflineStateManager) reading.get(i);
				// validate object
				if (optLockDiffers(osm))
				{
					countErrors++;
					String oidAsString = osm.getObjectId().ToString();
					Exception ex = instance.optimisticVerification("" + oidAsString, osm.getObjectId());
					exList.Add(ex); // add a new
					errorMap.put(osm, ex);
				}
			}                     
			
			// check updates
			int index = 0;
			// i only counts from reads up to total, while index walks the writing list from 0;
			// with 2 reads and 3 writes, i runs from 2 to 4 and index from 0 to 2.
			for (int i = reads; i < total; i++) 
			{   
				OfflineStateManager osm = (OfflineStateManager) writing.get(index++);
				// validate object
				if (optLockDiffers(osm))
				{
					countErrors++;
					String oidAsString = osm.getObjectId().ToString();
					Exception ex = instance.optimisticVerification("" + oidAsString, osm.getObjectId());
					exList.Add(ex); // add a new
					errorMap.put(osm, ex);
				}
			}   

			if (countErrors > 0) 
			{
				throw instance.optimisticVerification("Optimistic Verification failed.", (java.lang.Throwable[]) null);
			}
			return (countErrors == 0);
		}
		
		public virtual void  prepareUpdateInfos()
		{
			// Preparing update info consists of a plain flush of pending changes through the
			// abstract flush.
			flush();
		}
		
		/// <summary>
		/// Returns a two-element array: the instance's current optimistic-locking value, then its
		/// disconnected id when wasNew is set, or null otherwise. When the class has
		/// default-fetch-group fields and the first of them is not loaded, reading that field loads
		/// it before the locking value is taken from the state.
		/// </summary>
		public virtual System.Object[] getUpdateInfo(OpenAccess.SPI.dataobjects.PersistenceCapable onlinepc, bool wasNew)
		{
			PCStateMan pcsm = getInternalSM(onlinepc);
			State state = pcsm.state;
			int[] dfgIndexes = state.getClassMetaData().dfgAbsFieldNos;
			if (dfgIndexes.Length > 0)
			{
				if (!pcsm.isLoaded(onlinepc, dfgIndexes[0]))
				{
					pcsm.getObjectField(onlinepc, dfgIndexes[0], null);
				}
			}
			// Only a new instance gets its id reported back, wrapped by disconnectedOID in the
			// same way createCopyFor wraps the ids of copies.
			System.Object cid = (wasNew) ? disconnectedOID(getInternalOID(onlinepc)) : null;
			System.Object version = pcsm.state.getOptimisticLockingValue();
			System.Object[] res = new System.Object[]{version ,cid};
			return res;
		}
	}
}
