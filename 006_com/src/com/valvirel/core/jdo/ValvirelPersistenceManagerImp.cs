using System;
using OpenAccess.RT;
using OpenAccess.RT.weak;
using OpenAccess.SPI.dataobjects;
using OpenAccess.SPI.listener;
using com.valvirel.core.common;
using com.valvirel.core.jdo.query.mem;
using com.valvirel.core.metadata;
using com.valvirel.core.server;
using com.valvirel.core.storagemanager;
using BindingSupportImpl = com.valvirel.core.common.BindingSupportImpl;
using Class = OpenAccess.Reflect.Class;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The persistence manager. It manages the instances of one object scope: every managed
	/// instance has a PCStateMan kept in the local cache (LocalPMCache), keyed by OID. It runs
	/// the transaction: it reads states from its storage manager when a state manager needs
	/// fields, and at flush and commit it collects what the state managers of the changed
	/// instances have to store (StatesToStore and the instances to delete) and hands that to the
	/// storage manager in one call.
	/// <p>
	/// User code never sees this object, only its proxy (getProxy()); the proxy forwards every
	/// call here.
	/// </summary>
	public class ValvirelPersistenceManagerImp : ValvirelPMInternal, ApplicationContext, OpenAccess.RT.PersistenceManager
	{
		// datastore transaction locking modes (see setDatastoreTxLocking)
		private const int LOCKING_NONE = 1;

		private readonly PersistenceManagerFactoryBase pmf;

		/// <summary>The model of the persistent classes.</summary>
		public readonly ModelMetaData modelMetaData;

		private StorageManager sm;
		private readonly LocalPMCache cache;
		private readonly MemQueryCompiler memQueryCompiler;
		private UnsynchronizedPMProxy proxy;

		/// <summary>What the state managers prepared for the next store.</summary>
		public readonly StatesToStore storeOidStateContainer;

		private readonly DeletePacket toBeDeleted = new DeletePacket();

		/// <summary>Head of the list of the instances taking part in the transaction (linked
		/// through PCStateMan.prev/next).</summary>
		private PCStateMan txDirtyListHead;

		/// <summary>The state manager of the instance that last asked for its persistence
		/// manager.</summary>
		public PCStateMan requestedPCState;

		// links of the PMPool idle list
		public ValvirelPersistenceManagerImp next;
		public ValvirelPersistenceManagerImp prev;
		public bool idle;
		private bool inPool;

		private Reference activeReference;
		private bool closed;

		private bool active;
		private bool optimistic = true;
		private bool retainValues;
		private bool restoreValues;
		private bool nontransactionalRead;
		private bool nontransactionalWrite;
		private bool ignoreCache;
		private bool multithreaded;
		private bool rollbackOnly;
		private bool interceptDfgFieldAccess = true;
		private bool checkModelConsistencyOnCommit;
		private bool readLockOnOptimisticQueryResults;
		private bool retainConnectionInOptTx;
		private bool refreshPNTObjects = true;
		private int datastoreTxLocking = LOCKING_NONE;

		/// <summary>Counts the transactions begun; the cache entries remember the transaction
		/// they were read in.</summary>
		private int txnCounter;

		private int newOidCounter;

		private Object userObject;
		private java.util.HashMap userMap;

		private LifecycleListenerManager[] listeners;

		private FetchPlanImp fetchPlan;

		public ValvirelPersistenceManagerImp(PersistenceManagerFactoryBase pmf, ModelMetaData jmd, StorageManager sm, LocalPMCache cache, MemQueryCompiler memQueryCompiler)
		{
			this.pmf = pmf;
			this.modelMetaData = jmd;
			this.sm = sm;
			this.cache = cache;
			this.memQueryCompiler = memQueryCompiler;
			this.storeOidStateContainer = new StatesToStore(jmd);
			cache.setPm(this);
			proxy = new UnsynchronizedPMProxy(this);
		}

		// ================================================================ plumbing

		public UnsynchronizedPMProxy getProxy()
		{
			return proxy;
		}

		public StorageManager getStorageManager()
		{
			return sm;
		}

		public LocalPMCache getCache()
		{
			return cache;
		}

		public int getTxnCounter()
		{
			return txnCounter;
		}

		public LifecycleListenerManager[] getListeners()
		{
			return listeners;
		}

		public void setListeners(LifecycleListenerManager[] listeners)
		{
			this.listeners = listeners;
		}

		public void setActiveReference(Reference activeReference)
		{
			this.activeReference = activeReference;
		}

		public void setInPool(bool inPool)
		{
			this.inPool = inPool;
		}

		/// <summary>The state manager the instance is given: this implementation hands out the
		/// state manager itself.</summary>
		public OpenAccess.SPI.dataobjects.StateManager createStateManagerProxy(PCStateMan sm)
		{
			return sm;
		}

		public bool hasDeleteListeners()
		{
			return listeners != null && listeners[listeners.Length - 1] != null && listeners[listeners.Length - 1].hasDeleteListeners();
		}

		public bool hasDirtyListeners()
		{
			return listeners != null && listeners[listeners.Length - 1] != null && listeners[listeners.Length - 1].hasDirtyListeners();
		}

		private LifecycleListenerManager listenersFor(ClassMetaData cmd)
		{
			return listeners == null ? null : listeners[cmd.index];
		}

		/// <summary>Adds a listener for this manager only (see the factory's method of the same
		/// name).</summary>
		public void addInstanceLifecycleListener(InstanceLifecycleListener listener, Class[] classes)
		{
			if (listeners == null)
				listeners = new LifecycleListenerManager[modelMetaData.classes.Length + 1];
			if (classes != null)
			{
				int last = modelMetaData.classes.Length;
				foreach (int index in modelMetaData.convertToClassIndexes(classes, true))
				{
					listeners[index] = listeners[index] == null ? new LifecycleListenerManager(listener) : listeners[index].add(listener);
					listeners[last] = listeners[last] == null ? new LifecycleListenerManager(listener) : listeners[last].add(listener);
				}
			}
			else
			{
				for (int i = 0; i < listeners.Length; i++)
					listeners[i] = listeners[i] == null ? new LifecycleListenerManager(listener) : listeners[i].add(listener);
			}
		}

		public void removeInstanceLifecycleListener(InstanceLifecycleListener listener)
		{
			if (listeners == null)
				return;
			for (int i = 0; i < listeners.Length; i++)
			{
				if (listeners[i] != null)
					listeners[i] = listeners[i].remove(listener);
			}
		}

		// ================================================================ state checks

		private void checkClosed()
		{
			if (closed)
				throw BindingSupportImpl.getInstance().invalidOperation("The '" + BindingSupportImpl.PERSISTENCEMANAGER + "' is already closed");
		}

		private void checkActiveTx()
		{
			if (!active)
				throw BindingSupportImpl.getInstance().invalidOperation("No active transaction.");
		}

		/// <summary>Reading outside a transaction needs nontransactional read.</summary>
		public void checkNonTxRead()
		{
			checkClosed();
			if (!active && !nontransactionalRead)
				throw BindingSupportImpl.getInstance().invalidOperation("Must set nonTransactionalRead to true");
		}

		/// <summary>Writing outside a transaction needs nontransactional write.</summary>
		public void checkNonTxWrite()
		{
			if (!active && !nontransactionalWrite)
				throw BindingSupportImpl.getInstance().invalidOperation("Must set nonTransactionalWrite to true");
		}

		public bool isActive()
		{
			return active;
		}

		/// <summary>A datastore (pessimistic) transaction is active.</summary>
		public bool isActiveDS()
		{
			return active && !optimistic;
		}

		public bool isActiveOptimistic()
		{
			return active && optimistic;
		}

		public bool isOptimistic()
		{
			return optimistic;
		}

		public bool isRetainValues()
		{
			return retainValues;
		}

		public bool isRestoreValues()
		{
			return restoreValues;
		}

		/// <summary>
		/// True if an instance read in transaction txnCounter must be read again: with
		/// refreshPNTObjects instances read in an earlier transaction are refreshed.
		/// </summary>
		public bool doRefreshPNTObjects(int txnCounter)
		{
			return refreshPNTObjects && txnCounter != this.txnCounter;
		}

		/// <summary>True if the field values before the first change are to be kept: to restore
		/// them at rollback, and always for transient transactional instances and transactional
		/// fields.</summary>
		public bool doBeforeState(bool transientManaged, bool transactionalField)
		{
			return restoreValues || transientManaged || transactionalField;
		}

		public bool isActualClosed()
		{
			return closed;
		}

		public bool isClosed()
		{
			return closed;
		}

		// ================================================================ settings

		public bool getOptimistic() { return optimistic; }
		public bool getRetainValues() { return retainValues; }
		public bool getRestoreValues() { return restoreValues; }
		public bool getNontransactionalRead() { return nontransactionalRead; }
		public bool getNontransactionalWrite() { return nontransactionalWrite; }
		public bool getIgnoreCache() { return ignoreCache; }
		public bool getMultithreaded() { return multithreaded; }
		public bool getRollbackOnly() { return rollbackOnly; }
		public int getDatastoreTxLocking() { return datastoreTxLocking; }
		public bool getReadLockOnOptimisticQueryResults() { return readLockOnOptimisticQueryResults; }
		public bool isCheckModelConsistencyOnCommit() { return checkModelConsistencyOnCommit; }
		public bool isInterceptDfgFieldAccess() { return interceptDfgFieldAccess; }

		private void checkNotActive(String option)
		{
			if (active)
				throw BindingSupportImpl.getInstance().invalidOperation("The option '" + option + "' can not be changed while a transaction is active");
		}

		public void setOptimistic(bool optimistic)
		{
			if (this.optimistic == optimistic)
				return;
			checkNotActive("Optimistic");
			this.optimistic = optimistic;
		}

		public void setRetainValues(bool retainValues)
		{
			this.retainValues = retainValues;
		}

		public void setRestoreValues(bool restoreValues)
		{
			if (this.restoreValues == restoreValues)
				return;
			checkNotActive("RestoreValues");
			this.restoreValues = restoreValues;
		}

		public void setNontransactionalRead(bool b)
		{
			nontransactionalRead = b;
		}

		public void setNontransactionalWrite(bool b)
		{
			nontransactionalWrite = b;
		}

		public void setIgnoreCache(bool b)
		{
			ignoreCache = b;
		}

		public void setMultithreaded(bool b)
		{
			if (b != multithreaded)
				throw BindingSupportImpl.getInstance().unsupported("Multithreaded can only be set on the " + BindingSupportImpl.PERSISTENCEMANAGERFACTORY);
		}

		public void setMultithreadedImp(bool b)
		{
			multithreaded = b;
		}

		public void setRollbackOnly()
		{
			checkActiveTx();
			rollbackOnly = true;
		}

		public void setDatastoreTxLocking(int mode)
		{
			datastoreTxLocking = mode;
			sm.setLockingMode(mode);
		}

		public void setReadLockOnOptimisticQueryResults(bool option)
		{
			readLockOnOptimisticQueryResults = option;
		}

		public void setCheckModelConsistencyOnCommit(bool on)
		{
			checkModelConsistencyOnCommit = on;
		}

		public void setRetainConnectionInOptTx(bool on)
		{
			retainConnectionInOptTx = on;
			sm.setRetainConnectionInOptTx(on);
		}

		public void setRefreshPNTObjects(bool on)
		{
			checkNotActive("RefreshReadObjectsInNewTransaction");
			refreshPNTObjects = on;
		}

		public void setRefreshPNTObjectsInternal(bool on)
		{
			refreshPNTObjects = on;
		}

		public void setInterceptDfgFieldAccess(bool on)
		{
			if (interceptDfgFieldAccess == on)
				return;
			interceptDfgFieldAccess = on;
			cache.setInterceptDfgFieldAccess(on);
		}

		public void setPmCacheRefType(Object pc, int type)
		{
			PCStateMan s = getInternalSM(checkPC(pc));
			if (s != null && s.cacheEntry != null)
				s.cacheEntry.changeToRefType(cache.queue, type);
		}

		public void setPmCacheRefType(Object[] pcs, int type)
		{
			for (int i = 0; i < pcs.Length; i++)
			{
				if (pcs[i] != null)
					setPmCacheRefType(pcs[i], type);
			}
		}

		public void setPmCacheRefType(java.util.Collection col, int type)
		{
			setPmCacheRefType(col.toArray(), type);
		}

		/// <summary>Sets the reference type the cache uses for instances read from now on.</summary>
		public void setPmCacheRefType(int type)
		{
			cache.setCurrentRefType(type);
		}

		public int getPmCacheRefType()
		{
			return cache.getCurrentRefType();
		}

		// ================================================================ user objects

		public void setUserObject(Object o)
		{
			userObject = o;
		}

		public Object getUserObject()
		{
			return userObject;
		}

		public Object putUserObject(Object key, Object val)
		{
			if (userMap == null)
				userMap = new java.util.HashMap();
			return userMap.put(key, val);
		}

		public Object getUserObject(Object key)
		{
			return userMap == null ? null : userMap.get(key);
		}

		public Object removeUserObject(Object key)
		{
			return userMap == null ? null : userMap.remove(key);
		}

		public OpenAccess.RT.PersistenceManagerFactory getPersistenceManagerFactory()
		{
			return pmf;
		}

		public void logEvent(int level, String description, int ms)
		{
			pmf.logEvent(level, description, ms);
		}

		// ================================================================ transaction

		/// <summary>The transaction of this manager is its proxy.</summary>
		public Transaction currentTransaction()
		{
			checkClosed();
			return proxy;
		}

		public void begin()
		{
			checkClosed();
			if (active)
				throw BindingSupportImpl.getInstance().invalidOperation("The transaction is already active");
			txnCounter++;
			rollbackOnly = false;
			sm.begin(optimistic);
			active = true;
		}

		/// <summary>
		/// Stores the changes of the transaction and ends it: flush, commit of the store, then
		/// every instance that took part moves to its state after commit (hollow or persistent
		/// nontransactional, transient for deleted ones).
		/// </summary>
		public void commit()
		{
			checkClosed();
			checkActiveTx();
			if (rollbackOnly)
			{
				rollback();
				throw BindingSupportImpl.getInstance().invalidOperation("The transaction was marked rollback only; it was rolled back");
			}
			java.util.List postStore = prepareForStore(true);
			if (checkModelConsistencyOnCommit)
				cache.checkModelConsistency();
			storeAll(postStore);
			sm.commit();
			cache.doCommit(retainValues);
			endTx();
		}

		/// <summary>Undoes the transaction: the store rolls back and every instance that took
		/// part moves to its state after rollback.</summary>
		public void rollback()
		{
			checkClosed();
			checkActiveTx();
			try
			{
				sm.rollback();
			}
			finally
			{
				storeOidStateContainer.clear();
				toBeDeleted.clear();
				cache.doRollback(retainValues);
				endTx();
			}
		}

		private void endTx()
		{
			active = false;
			rollbackOnly = false;
			storeOidStateContainer.clear();
			toBeDeleted.clear();
			PCStateMan s = txDirtyListHead;
			while (s != null)
			{
				PCStateMan n = s.next;
				s.next = null;
				s.prev = null;
				s.inDirtyList = false;
				s = n;
			}
			txDirtyListHead = null;
		}

		/// <summary>Writes the changes made so far to the store without ending the
		/// transaction.</summary>
		public void flush()
		{
			checkClosed();
			checkActiveTx();
			java.util.List postStore = prepareForStore(false);
			storeAll(postStore);
			PCStateMan s = txDirtyListHead;
			while (s != null)
			{
				PCStateMan n = s.next;
				s.flushCommit();
				s = n;
			}
		}

		public void flush(bool retainState)
		{
			flush();
		}

		/// <summary>Flush used while fields are read or written (e.g. to get the key of a new
		/// instance from a key generator that runs at insert).</summary>
		public void flushRetainState()
		{
			flush();
		}

		/// <summary>Flushes if an instance of one of the classes (bits of class indexes) has
		/// changes not yet stored, so that a query sees them.</summary>
		public void flushIfDepOn(int[] bits)
		{
			if (!active || ignoreCache)
				return;
			PCStateMan s = txDirtyListHead;
			while (s != null)
			{
				if (s.isDirty())
				{
					int index = s.getIndex();
					if (bits == null || (index >> 5) < bits.Length && (bits[index >> 5] & (1 << (index & 31))) != 0)
					{
						flush();
						return;
					}
				}
				s = s.next;
			}
		}

		/// <summary>
		/// Gets the instances of the transaction ready to store: instances reachable from changed
		/// ones are made persistent, the pre store callbacks run (they may change more
		/// instances), then every state manager puts what it has to store into
		/// storeOidStateContainer and toBeDeleted. Returns the state managers whose post store
		/// listeners must run after the store.
		/// </summary>
		private java.util.List prepareForStore(bool commit)
		{
			java.util.ArrayList postStore = new java.util.ArrayList();
			java.util.HashSet done = new java.util.HashSet();
			bool more = true;
			while (more)
			{
				more = false;
				for (PCStateMan s = txDirtyListHead; s != null; s = s.next)
				{
					if (!s.isDirty() || s.isPDeleted() || s.isPNewDeleted() || done.contains(s))
						continue;
					done.add(s);
					more = true;
					s.addRefs(false);
					if (s.doJDOPreStore(listeners))
						postStore.add(s);
				}
			}
			for (PCStateMan s = txDirtyListHead; s != null; s = s.next)
				s.prepareCommitOrFlush(commit);
			return postStore;
		}

		/// <summary>Hands the prepared states and deletes to the storage manager and takes back
		/// what it changed (auto set fields).</summary>
		private void storeAll(java.util.List postStore)
		{
			if (storeOidStateContainer.isEmpty() && toBeDeleted.isEmpty())
				return;
			StatesReturned autoSet = sm.store(storeOidStateContainer, toBeDeleted, true);
			storeOidStateContainer.clear();
			toBeDeleted.clear();
			if (autoSet != null)
			{
				java.util.Iterator it = autoSet.iterator();
				while (it.hasNext())
				{
					EntrySet.Entry e = (EntrySet.Entry) it.next();
					State st = (State) e.getValue();
					if (st == null)
						continue;
					OID oid = (OID) e.getKey();
					// a new instance is found by its new OID until the commit gives it the real one
					PCStateMan s = oid.isNew() ? cache.getByNewObjectOID((NewObjectOID) oid) : cache.getByOID(oid, false);
					if (s != null)
						s.updateAutoFields(st);
				}
			}
			for (int i = 0; i < postStore.size(); i++)
			{
				PCStateMan s = (PCStateMan) postStore.get(i);
				LifecycleListenerManager l = listenersFor(s.getClassMetaData());
				if (l != null)
					l.firePostStore(s.pc);
			}
		}

		/// <summary>Adds the state manager to the instances of the transaction.</summary>
		public void addTxStateObject(PCStateMan s)
		{
			if (s.inDirtyList)
				return;
			s.inDirtyList = true;
			s.prev = null;
			s.next = txDirtyListHead;
			if (txDirtyListHead != null)
				txDirtyListHead.prev = s;
			txDirtyListHead = s;
		}

		public void removeTxStateObject(PCStateMan s)
		{
			if (!s.inDirtyList)
				return;
			if (s.prev != null)
				s.prev.next = s.next;
			else
				txDirtyListHead = s.next;
			if (s.next != null)
				s.next.prev = s.prev;
			s.next = null;
			s.prev = null;
			s.inDirtyList = false;
		}

		/// <summary>Queues a stored instance for the DELETE at the next store.</summary>
		public void addForDelete(OID oid, State state)
		{
			toBeDeleted.add(oid, state);
		}

		public bool isDirty()
		{
			for (PCStateMan s = txDirtyListHead; s != null; s = s.next)
			{
				if (s.isDirty())
					return true;
			}
			return false;
		}

		/// <summary>The instances changed, added or deleted in the transaction.</summary>
		public java.util.List valvirelAllDirtyInstances()
		{
			java.util.ArrayList list = new java.util.ArrayList();
			for (PCStateMan s = txDirtyListHead; s != null; s = s.next)
			{
				if (s.isDirty())
					list.add(s.pc);
			}
			return list;
		}

		// ================================================================ close and pooling

		public void close()
		{
			if (closed)
				return;
			if (active)
			{
				if (!pmf.isAllowPmCloseWithTxOpen())
					throw BindingSupportImpl.getInstance().invalidOperation("The '" + BindingSupportImpl.PERSISTENCEMANAGER + "' can not be closed while a transaction is active");
				rollback();
			}
			pmf.pmClosedCount++;
			lock (pmf.activePMs)
			{
				pmf.activePMs.remove(activeReference);
			}
			if (pmf.pmPool != null)
			{
				UnsynchronizedPMProxy old = proxy;
				proxy = new UnsynchronizedPMProxy(this);
				old.resetPM();
				pmf.pmPool.returnPM(this);
			}
			else
			{
				proxy.resetPM();
				destroy();
			}
		}

		/// <summary>Drops everything this manager holds and returns its storage manager.</summary>
		public void destroy()
		{
			if (closed)
				return;
			closed = true;
			cache.clear();
			storeOidStateContainer.clear();
			toBeDeleted.clear();
			txDirtyListHead = null;
			if (sm != null)
			{
				pmf.smf.returnStorageManager(sm);
				sm = null;
			}
		}

		/// <summary>Makes this manager fresh for the next user of the pool.</summary>
		public void resetForPooling()
		{
			cache.clear();
			userObject = null;
			userMap = null;
			listeners = null;
			txDirtyListHead = null;
			storeOidStateContainer.clear();
			toBeDeleted.clear();
			sm.reset();
		}

		// ================================================================ instances and OIDs

		private PersistenceCapable checkPC(Object o)
		{
			PersistenceCapable pc = o as PersistenceCapable;
			if (pc == null)
				throw BindingSupportImpl.getInstance().objectNotEnhanced(o);
			return pc;
		}

		private ClassMetaData getClassMetaData(PersistenceCapable pc)
		{
			ClassMetaData cmd = modelMetaData.getClassMetaData(ClassHelper.FromType(pc.GetType()));
			if (cmd == null)
				throw BindingSupportImpl.getInstance().invalidOperation("The class " + pc.GetType().FullName + " is not a persistent class of this database");
			return cmd;
		}

		/// <summary>The state manager of an instance managed by this manager, else null.</summary>
		public PCStateMan getSMIfManaged(PersistenceCapable pc)
		{
			OpenAccess.RT.PersistenceManager owner = pc.OpenAccessEnhancedGetPersistenceManager();
			if (owner == null || owner != proxy)
				return null;
			return requestedPCState;
		}

		/// <summary>The state manager of an instance of this manager; an instance of another
		/// manager is refused, a transient one gives null.</summary>
		public PCStateMan getInternalSM(PersistenceCapable pc)
		{
			if (pc == null)
				return null;
			OpenAccess.RT.PersistenceManager owner = pc.OpenAccessEnhancedGetPersistenceManager();
			if (owner == null)
				return null;
			if (owner != proxy)
				throw BindingSupportImpl.getInstance().invalidOperation("The instance is managed by another " + BindingSupportImpl.PERSISTENCEMANAGER);
			return requestedPCState;
		}

		/// <summary>The state manager of o for a call on one instance: null for null or a
		/// transient instance.</summary>
		private PCStateMan getInternalSMIfOpen(Object o)
		{
			checkClosed();
			return o == null ? null : getInternalSM(checkPC(o));
		}

		public PCStateMan getInternalSM(OID oid)
		{
			return cache.getByOID(oid, true);
		}

		public ValvirelStateManager getValvirelStateManager(PersistenceCapable pc)
		{
			return getInternalSM(pc);
		}

		public State getInternaleState(PersistenceCapable pc)
		{
			PCStateMan s = getInternalSM(pc);
			return s == null ? null : s.state;
		}

		/// <summary>The OID of an instance; an instance not yet persistent is made persistent
		/// (it is reachable from one being stored).</summary>
		public OID getInternalOID(PersistenceCapable pc)
		{
			if (pc == null)
				return null;
			PCStateMan s = getInternalSM(pc);
			if (s == null)
				s = makePersistentImp(pc, true);
			return s.oid;
		}

		public com.valvirel.spi.ExtendedStateManager getStateManager(Object o)
		{
			return getInternalSM(checkPC(o));
		}

		public com.valvirel.spi.ExtendedStateManager getStateManagerById(Object id)
		{
			return getInternalSM(checkPC(getObjectById(id, false)));
		}

		/// <summary>The identity user code gets for an instance: a ValvirelOid for datastore
		/// identity, the key object of its id class for application identity. A new instance is
		/// given its real OID first.</summary>
		public Object getObjectId(Object o)
		{
			if (o == null)
				return null;
			PersistenceCapable pc = checkPC(o);
			PCStateMan s = getInternalSM(pc);
			if (s == null)
				return null;
			return getExternalOID(s);
		}

		public Object getTransactionalObjectId(Object o)
		{
			return getObjectId(o);
		}

		/// <summary>The external identity of the instance of s (see getObjectId).</summary>
		public Object getExternalOID(PCStateMan s)
		{
			OID oid = s.oid;
			if (oid.isNew())
			{
				NewObjectOID nid = (NewObjectOID) oid;
				if (nid.realOID == null)
				{
					ClassMetaData cmd = s.getClassMetaData();
					if (cmd.identityType == ClassMetaData.IDENTITY_TYPE_APPLICATION)
						s.getRealOIDIfAppId();
					else if (cmd.postInsertKeyGenerator)
						flushRetainState();
					else
						nid.realOID = sm.createOID(cmd);
				}
				oid = nid.realOID;
				if (oid == null)
					return null;
			}
			return toExternalOID(oid);
		}

		private Object toExternalOID(OID oid)
		{
			ClassMetaData cmd = oid.getAvailableClassMetaData();
			if (cmd.identityType == ClassMetaData.IDENTITY_TYPE_APPLICATION)
			{
				Object id = PersistentClassesRegistry.getInstance().newObjectIdInstance(cmd.cls);
				Object[] key = ((com.valvirel.core.jdbc.JdbcOID) oid).getKeyValues();
				copyKeyToObjectId(cmd, key, id);
				return id;
			}
			return new ValvirelOid(cmd.classId, oid.getLongPrimaryKey());
		}

		/// <summary>Sets the public key fields of an application identity id object from the key
		/// values (in the order of the key fields).</summary>
		private static void copyKeyToObjectId(ClassMetaData cmd, Object[] key, Object id)
		{
			int[] pk = cmd.pkFieldNos;
			for (int i = 0; i < pk.Length && key != null; i++)
			{
				FieldMetaData fmd = cmd.managedFields[pk[i]];
				System.Reflection.FieldInfo f = id.GetType().GetField(fmd.name);
				if (f != null)
					f.SetValue(id, Convert.ChangeType(key[i], f.FieldType));
			}
		}

		/// <summary>The internal OID for an identity user code passed in: a ValvirelOid, an
		/// application identity object, or the string form of one.</summary>
		private OID toInternalOID(Object oid, bool resolved)
		{
			if (oid == null)
				throw BindingSupportImpl.getInstance().invalidOperation("The object id is null");
			if (oid is OID)
				return (OID) oid;
			if (oid is OpenAccess.RT.DisconnectedOID)
			{
				Object appId = ((OpenAccess.RT.DisconnectedOID) oid).appId();
				if (appId != null)
					return toInternalOID(appId, resolved);
				return toInternalOID(new ValvirelOid(oid.ToString()), resolved);
			}
			ValvirelOid voa = oid as ValvirelOid;
			if (voa != null)
			{
				ClassMetaData cmd = modelMetaData.getClassMetaData(voa.getClassId());
				if (cmd == null)
					throw BindingSupportImpl.getInstance().invalidObjectId("No class with the class id " + voa.getClassId() + " for the object id " + voa, null);
				OID o = cmd.createOID(resolved && cmd.pcSubclasses == null);
				o.setLongPrimaryKey(voa.getPk());
				return o;
			}
			for (int i = 0; i < modelMetaData.classes.Length; i++)
			{
				ClassMetaData cmd = modelMetaData.classes[i];
				if (cmd.pcSuperMetaData == null && cmd.objectIdClass != null && cmd.objectIdClass.ToType() == oid.GetType())
				{
					// the key fields of the id object, as copyKeyToObjectId sets them
					int[] pk = cmd.pkFieldNos;
					Object[] key = new Object[pk.Length];
					for (int k = 0; k < pk.Length; k++)
						key[k] = oid.GetType().GetField(cmd.managedFields[pk[k]].name).GetValue(oid);
					OID o = cmd.createOID(resolved && cmd.pcSubclasses == null);
					((com.valvirel.core.jdbc.JdbcOID) o).setKeyValues(key);
					return o;
				}
			}
			Object converted = modelMetaData.convertToOID(oid);
			if (converted is OID)
				return (OID) converted;
			throw BindingSupportImpl.getInstance().invalidObjectId("Not an object id of this database: " + oid, null);
		}

		public Class getObjectIdClass(Class cls)
		{
			ClassMetaData cmd = modelMetaData.getClassMetaData(cls);
			if (cmd == null)
				return null;
			if (cmd.identityType == ClassMetaData.IDENTITY_TYPE_APPLICATION)
				return cmd.objectIdClass;
			return ClassHelper.FromType(typeof(ValvirelOid));
		}

		public Object newObjectIdInstance(Class pcClass, String str)
		{
			return newObjectIdInstance(pcClass, str, false);
		}

		public Object newObjectIdInstance(Class pcClass, Object key)
		{
			if (key is String)
				return newObjectIdInstance(pcClass, (String) key);
			ClassMetaData cmd = modelMetaData.getClassMetaData(pcClass);
			if (cmd == null)
				throw BindingSupportImpl.getInstance().invalidOperation("Not a persistent class: " + pcClass.getName());
			return new ValvirelOid(cmd.classId, Convert.ToInt64(key));
		}

		/// <summary>The identity for its string form; for datastore identity the form is the pk
		/// alone or "classId-pk".</summary>
		public Object newObjectIdInstance(Class pcClass, String str, bool resolved)
		{
			ClassMetaData cmd = modelMetaData.getClassMetaData(pcClass);
			if (cmd == null)
				throw BindingSupportImpl.getInstance().invalidOperation("Not a persistent class: " + pcClass.getName());
			if (cmd.identityType == ClassMetaData.IDENTITY_TYPE_APPLICATION)
				return PersistentClassesRegistry.getInstance().newObjectIdInstance(cmd.cls, str);
			if (str.IndexOf('-') > 0)
				return new ValvirelOid(str);
			return new ValvirelOid(cmd.classId, long.Parse(str, System.Globalization.CultureInfo.InvariantCulture));
		}

		public Object getObjectByIDString(String value, bool toValidate)
		{
			return getObjectById(new ValvirelOid(value), toValidate);
		}

		public Object getObjectByIDString(String value, bool toValidate, bool resolved)
		{
			return getObjectById(new ValvirelOid(value), toValidate);
		}

		public bool hasIdentity(Object pc)
		{
			PCStateMan s = getInternalSM(checkPC(pc));
			return s != null && s.oid != null && (!s.oid.isNew() || s.oid.getRealOID() != null);
		}

		public bool isHollow(Object pc)
		{
			PCStateMan s = getInternalSM(checkPC(pc));
			return s != null && s.isHollow();
		}

		// ================================================================ make persistent

		public Object makePersistent(Object o)
		{
			checkClosed();
			checkActiveTx();
			if (o == null)
				return null;
			makePersistentImp(checkPC(o), false);
			return o;
		}

		public Object[] makePersistentAll(Object[] pcs)
		{
			for (int i = 0; i < pcs.Length; i++)
				makePersistent(pcs[i]);
			return pcs;
		}

		public java.util.Collection makePersistentAll(java.util.Collection pcs)
		{
			java.util.Iterator it = pcs.iterator();
			while (it.hasNext())
				makePersistent(it.next());
			return pcs;
		}

		/// <summary>Makes a transient instance reachable from a persistent one persistent.</summary>
		public void makeReachablePersistent(Object o, bool provisional)
		{
			if (o == null)
				return;
			PersistenceCapable pc = o as PersistenceCapable;
			if (pc == null)
				return;
			PCStateMan s = getInternalSM(pc);
			if (s == null)
				makePersistentImp(pc, provisional);
			else if (s.isTransientManaged())
				s.makePersistent(provisional);
		}

		/// <summary>
		/// Manages a transient instance: it gets a new OID and a state manager, its fields are
		/// read into the state, and it becomes persistent-new in the transaction. Instances its
		/// fields refer to become persistent too.
		/// </summary>
		private PCStateMan makePersistentImp(PersistenceCapable pc, bool provisional)
		{
			PCStateMan s = getInternalSM(pc);
			if (s != null)
			{
				if (s.isTransientManaged())
					s.makePersistent(provisional);
				return s;
			}
			ClassMetaData cmd = getClassMetaData(pc);
			if (cmd.embeddedOnly)
				throw BindingSupportImpl.getInstance().invalidOperation("Instances of the embedded class " + cmd.qname + " can not be made persistent on their own");
			s = manageTransient(pc, cmd);
			s.makePersistent(provisional);
			addTxStateObject(s);
			LifecycleListenerManager l = listenersFor(cmd);
			if (l != null)
				l.firePostCreate(pc);
			s.addRefs(provisional);
			return s;
		}

		/// <summary>Gives a transient instance a new OID and a state manager that holds its field
		/// values, and puts it into the cache.</summary>
		private PCStateMan manageTransient(PersistenceCapable pc, ClassMetaData cmd)
		{
			PCStateMan s = new PCStateMan(cache, modelMetaData, proxy);
			s.initTransient(pc, new NewObjectOID(cmd, ++newOidCounter));
			lock (pc)
			{
				pc.OpenAccessEnhancedReplaceStateManager(s);
			}
			pc.OpenAccessEnhancedProvideFields(cmd.allManagedFieldNosArray);
			// From now on the instance's field writes go through its state manager.
			pc.OpenAccessEnhancedReplaceFlags();
			cache.add(s);
			return s;
		}

		/// <summary>Creates the state manager and instance for a state read from the store; the
		/// cache puts it in under key.</summary>
		public PCStateMan reManage(OID key, State value)
		{
			PCStateMan s = new PCStateMan(cache, modelMetaData, proxy);
			key.resolve(value);
			s.init(key, value.getClassMetaData(), value, this);
			return s;
		}

		public Object newInstance(Class pcClass)
		{
			ClassMetaData cmd = modelMetaData.getClassMetaData(pcClass);
			if (cmd == null)
				throw BindingSupportImpl.getInstance().invalidOperation("Not a persistent class: " + pcClass.getName());
			PersistenceCapable pc = PersistentClassesRegistry.getInstance().newInstance(cmd.cls, null);
			return pc;
		}

		// ================================================================ delete

		public void deletePersistent(Object o)
		{
			checkClosed();
			checkActiveTx();
			if (o == null)
				return;
			PersistenceCapable pc = checkPC(o);
			PCStateMan s = getInternalSM(pc);
			if (s == null)
				throw BindingSupportImpl.getInstance().invalidOperation("The instance is not persistent");
			s.deletePersistent();
		}

		public void deletePersistentAll(Object[] pcs)
		{
			for (int i = 0; i < pcs.Length; i++)
				deletePersistent(pcs[i]);
		}

		public void deletePersistentAll(java.util.Collection pcs)
		{
			deletePersistentAll(pcs.toArray());
		}

		// ================================================================ reading

		/// <summary>
		/// Reads the state of oid (the fields of the fetch group) from the store into the cache.
		/// current is the state held so far (sent along if the store needs it).
		/// </summary>
		public StatesReturned getState(OID oid, State current, FetchGroup fetchGroup, FieldMetaData triggerField)
		{
			checkNonTxRead();
			StatesReturned container = sm.fetch(this, oid, current, fetchGroup, triggerField);
			addToCache(container);
			return container;
		}

		public StatesReturned getState(OID oid, State current, FetchPlanIF plan, FieldMetaData triggerField)
		{
			checkNonTxRead();
			StatesReturned container = sm.fetch(this, oid, current, plan, triggerField);
			addToCache(container);
			return container;
		}

		/// <summary>As getState, but the values read replace those in the cache.</summary>
		public StatesReturned getStateForRefresh(OID oid, State current, FetchPlanIF plan)
		{
			checkNonTxRead();
			StatesReturned container = sm.fetch(this, oid, current, plan, null);
			bool old = cache.isOverWriteMode();
			cache.setOverWriteMode(true);
			try
			{
				addToCache(container);
			}
			finally
			{
				cache.setOverWriteMode(old);
			}
			return container;
		}

		/// <summary>Puts the states read into the cache: an instance already managed is updated,
		/// the instance asked for gets a state manager, the others are kept as states.</summary>
		public void addToCache(StatesReturned container)
		{
			if (container == null)
				return;
			PCStateMan[] created = new PCStateMan[1];
			java.util.Iterator it = container.iterator();
			while (it.hasNext())
			{
				EntrySet.Entry e = (EntrySet.Entry) it.next();
				State st = (State) e.getValue();
				if (st == null)
					continue;
				OID oid = (OID) e.getKey();
				if (e.isDirect())
					cache.add(oid, st, created);
				else
					cache.addStateOnly(oid, st);
			}
		}

		/// <summary>True if the cache does not hold the fields of the fetch plan for oid yet.</summary>
		public bool isStateRequired(OID oid, FetchPlanIF fPlan)
		{
			State st = cache.getStateByOID(oid);
			if (st == null || st.isEmpty())
				return true;
			return !st.containsFetchPlan(fPlan);
		}

		public Object getObjectById(Object oid)
		{
			return getObjectById(oid, true);
		}

		public Object getObjectById(Class cls, Object key)
		{
			return getObjectById(newObjectIdInstance(cls, key), true);
		}

		/// <summary>
		/// The instance for an identity. With validate the instance must exist: it is read from
		/// the store (its default fetch group) unless it is in the cache with its fields; without
		/// validate a hollow instance is given out if the class is known exactly.
		/// </summary>
		public Object getObjectById(Object oid, bool validate)
		{
			checkClosed();
			OID o = toInternalOID(oid, true);
			PCStateMan s = cache.getByOID(o, true);
			if (s != null)
			{
				if (validate && !s.oid.isNew() && s.state.isEmpty() && !s.isTransientManaged())
				{
					checkNonTxRead();
					s.loadDfgFromHollow();
				}
				return s.pc;
			}
			if (!validate && o.isResolved())
				return hollow(o).pc;
			checkNonTxRead();
			ClassMetaData cmd = o.getAvailableClassMetaData();
			StatesReturned container = getState(o, null, cmd.defaultFetchGroup, null);
			s = cache.getByOID(o, true);
			if (s == null)
			{
				State st = container.get(o);
				if (st == null || st.isNullState())
					throw BindingSupportImpl.getInstance().objectNotFound("No row for " + cmd.qname + " " + o.toSString());
				s = cache.add(o, st, new PCStateMan[1]);
			}
			return s.pc;
		}

		/// <summary>A hollow instance for a stored OID whose class is known.</summary>
		private PCStateMan hollow(OID oid)
		{
			PCStateMan s = new PCStateMan(cache, modelMetaData, proxy);
			s.init(oid, this);
			cache.addSm(oid, s);
			return s;
		}

		/// <summary>
		/// The instance for an OID read from a reference field. navClassIndex is the class the
		/// field refers to; if the OID is not resolved and that class has subclasses the instance
		/// is read to learn its class.
		/// </summary>
		public Object getObjectByIdForState(OID oid, int stateFieldNo, int navClassIndex, OID fromOID)
		{
			PCStateMan s = cache.getByOID(oid, true);
			if (s != null)
				return s.pc;
			ClassMetaData cmd = oid.getAvailableClassMetaData();
			if (oid.isResolved() || cmd.pcSubclasses == null)
			{
				if (!oid.isResolved())
					oid.resolve(cmd.createState());
				return hollow(oid).pc;
			}
			return getObjectById(oid, true);
		}

		public Object getObjectByIdFromCache(Object oid)
		{
			PCStateMan s = cache.getByOID(toInternalOID(oid, false), true);
			return s == null ? null : s.pc;
		}

		/// <summary>Resolves oids[0..length) into data; indexes of OIDs without an instance (no
		/// row) are returned.</summary>
		public int[] getObjectsById(Object[] oids, int length, Object[] data, int stateFieldNo, int classMetaDataIndex)
		{
			java.util.ArrayList missing = new java.util.ArrayList();
			for (int i = 0; i < length; i++)
			{
				Object o = oids[i];
				if (o == null)
				{
					data[i] = null;
				}
				else if (o is OID)
				{
					try
					{
						data[i] = getObjectByIdForState((OID) o, stateFieldNo, classMetaDataIndex, null);
					}
					catch (java.lang.RuntimeException e)
					{
						if (!BindingSupportImpl.getInstance().isOwnObjectNotFoundException(e))
							throw;
						data[i] = null;
						missing.add(new java.lang.Integer(i));
					}
				}
				else
				{
					data[i] = o;
				}
			}
			int[] r = new int[missing.size()];
			for (int i = 0; i < r.Length; i++)
				r[i] = ((java.lang.Integer) missing.get(i)).intValue();
			return r;
		}

		public Object[] getObjectsById(Object[] oids, bool validate)
		{
			Object[] r = new Object[oids.Length];
			for (int i = 0; i < oids.Length; i++)
				r[i] = getObjectById(oids[i], validate);
			return r;
		}

		public Object[] getObjectsById(Object[] oids)
		{
			return getObjectsById(oids, true);
		}

		public java.util.Collection getObjectsById(java.util.Collection oids, bool validate)
		{
			return java.util.Arrays.asList(getObjectsById(oids.toArray(), validate));
		}

		public java.util.Collection getObjectsById(java.util.Collection oids)
		{
			return getObjectsById(oids, true);
		}

		/// <summary>The value of a field of a managed instance as its state manager hands it
		/// out.</summary>
		public Object getObjectField(PersistenceCapable pc, int fieldNo)
		{
			PCStateMan s = getInternalSM(pc);
			if (s == null)
				throw BindingSupportImpl.getInstance().invalidOperation("The instance is not persistent");
			return s.getObjectField(pc, fieldNo, null);
		}

		/// <summary>Sets the reference field managedFieldNo of detail to master (one-to-many
		/// managed from the master's collection).</summary>
		public void setMasterOnDetail(PersistenceCapable detail, int managedFieldNo, PersistenceCapable master, bool removeFromCurrentMaster)
		{
			PCStateMan s = getInternalSM(detail);
			if (s == null)
				s = makePersistentImp(detail, true);
			s.setMaster(managedFieldNo, master, removeFromCurrentMaster);
		}

		public Object getOptimisticLockingValue(Object o)
		{
			PCStateMan s = getInternalSM(checkPC(o));
			return s == null ? null : s.getOptimisticLockingValue();
		}

		// ================================================================ retrieve, refresh, evict

		public void retrieve(Object o)
		{
			PCStateMan s = getInternalSMIfOpen(o);
			if (s == null)
				return;
			checkNonTxRead();
			s.retrieve(this, new FetchPlanImp(FetchGroup.RETRIEVE_NAME));
		}

		/// <summary>Retrieves with the current fetch plan when useFetchPlan is set.</summary>
		public void retrieve(Object o, bool useFetchPlan)
		{
			if (!useFetchPlan)
			{
				retrieve(o);
				return;
			}
			retrieveImp(o, (FetchPlanIF) getFetchPlan());
		}

		public void retrieveImp(Object o, FetchPlanIF fPlan)
		{
			if (o == null)
				return;
			PCStateMan s = getInternalSM(checkPC(o));
			if (s == null)
				return;
			checkNonTxRead();
			s.retrieve(this, fPlan);
		}

		public void retrieveAll(java.util.Collection pcs)
		{
			retrieveAll(pcs.toArray(), false);
		}

		public void retrieveAll(java.util.Collection pcs, bool DFGOnly)
		{
			retrieveAll(pcs.toArray(), DFGOnly);
		}

		public void retrieveAll(Object[] pcs)
		{
			retrieveAll(pcs, false);
		}

		/// <summary>With DFGOnly only the default fetch group of each instance is loaded.</summary>
		public void retrieveAll(Object[] pcs, bool DFGOnly)
		{
			for (int i = 0; i < pcs.Length; i++)
			{
				if (pcs[i] == null)
					continue;
				if (DFGOnly)
				{
					PCStateMan s = getInternalSM(checkPC(pcs[i]));
					if (s != null && !s.oid.isNew())
					{
						checkNonTxRead();
						s.loadDFGIntoPC(this);
					}
				}
				else
				{
					retrieve(pcs[i]);
				}
			}
		}

		public void loadFetchGroup(Object pc, String name)
		{
			PCStateMan s = getInternalSM(checkPC(pc));
			if (s != null)
				s.loadFetchGroup(name);
		}

		public void refresh(Object o)
		{
			PCStateMan s = getInternalSMIfOpen(o);
			if (s != null)
				s.refresh();
		}

		public void refreshAll(Object[] pcs)
		{
			for (int i = 0; i < pcs.Length; i++)
				refresh(pcs[i]);
		}

		public void refreshAll(java.util.Collection pcs)
		{
			refreshAll(pcs.toArray());
		}

		/// <summary>Refreshes the instances of the transaction.</summary>
		public void refreshAll()
		{
			checkClosed();
			java.util.ArrayList list = new java.util.ArrayList();
			for (PCStateMan s = txDirtyListHead; s != null; s = s.next)
				list.add(s);
			for (int i = 0; i < list.size(); i++)
				((PCStateMan) list.get(i)).refresh();
		}

		/// <summary>Refreshes the instances that failed in e (e.g. a concurrent update).</summary>
		public void refreshAll(JDOException e)
		{
			Object failed = BindingSupportImpl.getInstance().getFailedObject(e);
			if (failed == null)
				return;
			if (failed is PersistenceCapable)
				refresh(failed);
			else if (failed is Object[])
				refreshAll((Object[]) failed);
		}

		public void evict(Object o)
		{
			PCStateMan s = getInternalSMIfOpen(o);
			if (s != null)
				s.evict();
		}

		public void evictAll(Object[] pcs)
		{
			for (int i = 0; i < pcs.Length; i++)
				evict(pcs[i]);
		}

		public void evictAll(java.util.Collection pcs)
		{
			evictAll(pcs.toArray());
		}

		public void evictAll()
		{
			checkClosed();
			cache.evict();
		}

		public void evictFromL2CacheAfterCommit(Object o)
		{
			OID oid = o is OID ? (OID) o : o is PersistenceCapable ? getInternalOID((PersistenceCapable) o) : toInternalOID(o, false);
			if (oid != null && !oid.isNew())
				sm.evictAfterCommit(oid);
		}

		public void evictAllFromL2CacheAfterCommit(Object[] a)
		{
			for (int i = 0; i < a.Length; i++)
				evictFromL2CacheAfterCommit(a[i]);
		}

		public void evictAllFromL2CacheAfterCommit(java.util.Collection c)
		{
			evictAllFromL2CacheAfterCommit(c.toArray());
		}

		public void evictAllFromL2CacheAfterCommit(Class cls, bool includeSubclasses)
		{
			sm.evictAfterCommit(modelMetaData.convertToClassIndexes(new Class[] { cls }, includeSubclasses));
		}

		public void evictAllFromL2CacheAfterCommit()
		{
			sm.evictAfterCommit((int[]) null);
		}

		public void processLocalCacheReferenceQueue()
		{
			cache.processReferenceQueue();
		}

		// ================================================================ transient and transactional

		public void makeTransient(Object o)
		{
			PCStateMan s = getInternalSMIfOpen(o);
			if (s != null)
				s.makeTransient();
		}

		/// <summary>With useFetchPlan the instances reachable through the fetch plan become
		/// transient too.</summary>
		public void makeTransient(Object o, bool useFetchPlan)
		{
			if (useFetchPlan)
				makeTransientRecursive(o);
			else
				makeTransient(o);
		}

		public void makeTransientAll(Object[] pcs)
		{
			for (int i = 0; i < pcs.Length; i++)
				makeTransient(pcs[i]);
		}

		public void makeTransientAll(java.util.Collection pcs)
		{
			makeTransientAll(pcs.toArray());
		}

		public void makeTransientAll(Object[] pcs, bool useFetchPlan)
		{
			for (int i = 0; i < pcs.Length; i++)
				makeTransient(pcs[i], useFetchPlan);
		}

		public void makeTransientAll(java.util.Collection pcs, bool useFetchPlan)
		{
			makeTransientAll(pcs.toArray(), useFetchPlan);
		}

		public void makeTransientRecursive(Object o)
		{
			if (o == null)
				return;
			PCStateMan s = getInternalSM(checkPC(o));
			if (s != null)
				s.makeTransientRecursive();
		}

		public void makeTransactional(Object o)
		{
			checkClosed();
			if (o == null)
				return;
			PersistenceCapable pc = checkPC(o);
			PCStateMan s = getInternalSM(pc);
			if (s == null)
			{
				// a transient instance becomes transient transactional
				s = manageTransient(pc, getClassMetaData(pc));
				if (active)
					addTxStateObject(s);
				return;
			}
			s.makeTransactional();
		}

		public void makeTransactionalAll(Object[] pcs)
		{
			for (int i = 0; i < pcs.Length; i++)
				makeTransactional(pcs[i]);
		}

		public void makeTransactionalAll(java.util.Collection pcs)
		{
			makeTransactionalAll(pcs.toArray());
		}

		public void makeNontransactional(Object o)
		{
			if (o == null)
				return;
			PCStateMan s = getInternalSM(checkPC(o));
			if (s != null)
				s.makeNonTransactional();
		}

		public void makeNontransactionalAll(Object[] pcs)
		{
			for (int i = 0; i < pcs.Length; i++)
				makeNontransactional(pcs[i]);
		}

		public void makeNontransactionalAll(java.util.Collection pcs)
		{
			makeNontransactionalAll(pcs.toArray());
		}

		// ================================================================ consistency

		public void checkModelConsistency()
		{
			checkClosed();
			cache.checkModelConsistency();
		}

		public void checkConsistency()
		{
			checkModelConsistency();
		}

		/// <summary>The instances reachable from roots through the fetch group (each with the
		/// group to follow from it), roots included.</summary>
		public java.util.List valvirelCollectReachable(java.util.Collection roots, String fetchGroup)
		{
			java.util.ArrayList result = new java.util.ArrayList();
			java.util.HashSet seen = new java.util.HashSet();
			java.util.LinkedList todo = new java.util.LinkedList();
			java.util.Iterator it = roots.iterator();
			while (it.hasNext())
				todo.add(new Object[] { it.next(), new String[] { fetchGroup } });
			while (!todo.isEmpty())
			{
				Object[] item = (Object[]) todo.removeFirst();
				Object o = item[0];
				if (o == null || !seen.add(o))
					continue;
				result.add(o);
				PCStateMan s = getInternalSM(checkPC(o));
				if (s == null)
					continue;
				String[] groups = (String[]) item[1];
				for (int i = 0; i < groups.Length; i++)
				{
					if (groups[i] != null)
						s.collectReachable(groups[i], todo);
				}
			}
			return result;
		}

		// ================================================================ queries and store access

		public OpenAccess.RT.Query newQuery()
		{
			return newQueryImp(null, null, null, null);
		}

		public OpenAccess.RT.Query newQuery(Object compiled)
		{
			ValvirelQuery q = (ValvirelQuery) newQuery();
			if (compiled is ValvirelQueryImp)
				((ValvirelQueryImp) q).initFrom((ValvirelQueryImp) compiled);
			return q;
		}

		public OpenAccess.RT.Query newQuery(String query)
		{
			return newQuery("JDOQL", query);
		}

		public OpenAccess.RT.Query newQuery(String language, Object query)
		{
			return newQueryImp(language, (String) query, null, null);
		}

		public OpenAccess.RT.Query newQuery(Class cls)
		{
			return newQueryImp(null, null, cls, null);
		}

		public OpenAccess.RT.Query newQuery(Extent extent)
		{
			return newQueryImp(null, null, extent.getCandidateClass(), null);
		}

		public OpenAccess.RT.Query newQuery(Class cls, java.util.Collection cln)
		{
			return newQueryImp(null, null, cls, cln);
		}

		public OpenAccess.RT.Query newQuery(Class cls, String filter)
		{
			return newQueryImp(null, filter, cls, null);
		}

		public OpenAccess.RT.Query newQuery(Class cls, java.util.Collection cln, String filter)
		{
			return newQueryImp(null, filter, cls, cln);
		}

		public OpenAccess.RT.Query newQuery(Extent extent, String filter)
		{
			return newQueryImp(null, filter, extent.getCandidateClass(), null);
		}

		private OpenAccess.RT.Query newQueryImp(String language, String text, Class cls, java.util.Collection cln)
		{
			checkClosed();
			return new ValvirelQueryImp(proxy, language, text, cls, cln);
		}

		public OpenAccess.RT.Query newNamedQuery(Class cls, String queryName)
		{
			return valvirelNewNamedQuery(cls, queryName);
		}

		public OpenAccess.RT.Query valvirelNewNamedQuery(Class cls, String queryName)
		{
			checkClosed();
			ClassMetaData cmd = modelMetaData.getClassMetaData(cls);
			if (cmd == null)
				throw BindingSupportImpl.getInstance().invalidOperation("Not a persistent class: " + cls.getName());
			return ValvirelQueryImp.createNamedQuery(proxy, cmd, queryName);
		}

		public Extent getExtent(Class cls)
		{
			return getExtent(cls, true);
		}

		public Extent getExtent(Class cls, bool subclasses)
		{
			checkClosed();
			return new ExtentImp(proxy, cls, subclasses);
		}

		public void cancelQueryExecution()
		{
			sm.cancelQueryExecution();
		}

		public OpenAccess.RT.FetchPlan getFetchPlan()
		{
			if (fetchPlan == null)
				fetchPlan = new FetchPlanImp(OpenAccess.RT.FetchPlan.DEFAULT);
			return fetchPlan;
		}

		/// <summary>The connection of this manager's transaction.</summary>
		public OpenAccess.RT.sql.Connection getJdbcConnection(String datastore)
		{
			checkClosed();
			return (OpenAccess.RT.sql.Connection) sm.getDatastoreConnection();
		}

		public String getConnectionURL(String dataStore)
		{
			return pmf.getConnectionURL();
		}

		public String getConnectionDriverName(String dataStore)
		{
			return pmf.getConnectionDriverName();
		}

		public OpenAccess.SPI.datastore.JDOConnection getDataStoreConnection()
		{
			checkClosed();
			return new DatastoreConnection(sm.getDatastoreConnection());
		}

		public OpenAccess.SPI.datastore.Sequence getSequence(String name)
		{
			throw BindingSupportImpl.getInstance().unsupported("No sequence named '" + name + "' is defined");
		}

		/// <summary>The native connection of the transaction handed to user code.</summary>
		private sealed class DatastoreConnection : OpenAccess.SPI.datastore.JDOConnection
		{
			private readonly Object con;

			public DatastoreConnection(Object con)
			{
				this.con = con;
			}

			public Object getNativeConnection()
			{
				return con;
			}
		}

		// ================================================================ detach and attach

		public Object detachCopy(Object o)
		{
			Object[] r = detachCopyAll(new Object[] { o });
			return r[0];
		}

		public java.util.Collection detachCopyAll(java.util.Collection pcs)
		{
			return java.util.Arrays.asList(detachCopyAll(pcs.toArray()));
		}

		public Object[] detachCopyAll(Object[] pcs)
		{
			throw BindingSupportImpl.getInstance().unsupported("Detaching copies; use an ObjectContainer for disconnected objects");
		}

		public java.util.Collection valvirelDetachCopy(java.util.Collection pcs, String fetchGroup)
		{
			return detachCopyAll(pcs);
		}

		public Object attachCopy(Object pc, bool makeTransactional)
		{
			return attachCopyAll(new Object[] { pc }, makeTransactional)[0];
		}

		public java.util.Collection attachCopyAll(java.util.Collection pcs, bool makeTransactional)
		{
			return java.util.Arrays.asList(attachCopyAll(pcs.toArray(), makeTransactional));
		}

		public Object[] attachCopyAll(Object[] pcs, bool makeTransactional)
		{
			throw BindingSupportImpl.getInstance().unsupported("Attaching copies; use an ObjectContainer for disconnected objects");
		}

		public java.util.Collection valvirelAttachCopy(java.util.Collection detached, bool makeTransactional)
		{
			return attachCopyAll(detached, makeTransactional);
		}

		public java.util.Collection valvirelAttachCopy(java.util.Collection detached, bool makeTransactional, bool shallow)
		{
			return attachCopyAll(detached, makeTransactional);
		}

		public override String ToString()
		{
			return "ValvirelPersistenceManagerImp@" + java.lang.System.identityHashCode(this) + (closed ? " closed" : "");
		}
	}
}
