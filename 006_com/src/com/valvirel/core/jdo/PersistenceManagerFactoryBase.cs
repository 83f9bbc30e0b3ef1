/*
 * Acts as the abstract base for a persistence manager factory. It holds the parsed configuration,
 * the storage cache, the storage manager factory, the model metadata and the lifecycle listeners
 * that every persistence manager it hands out depends on. Properties go through setProperties into
 * a ConfigInfo. Connection and option setters then edit that ConfigInfo, guarded by the closed and
 * locked checks. getPersistenceManager runs init on first use, takes a manager from the pool or
 * creates one, copies the current configuration and listeners into it, and records it in a weak
 * bag of active managers. Subclasses supply the storage manager factory, the metrics, and the
 * local or remote server specifics.
 */
using System;
using System.Runtime.CompilerServices;
using OpenAccess.Reflect;
using OpenAccess.RT;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdo
{
	using OpenAccess.RT.weak;
	using OpenAccess.SPI.datastore;
	using OpenAccess.SPI.listener;
	using ExceptionHelper = com.valvirel.core.common.BindingSupportImpl;

	using java.util;
	using com.valvirel.core.util;
	using com.valvirel.core.logging;
	using com.valvirel.core.storagemanager;
	using com.valvirel.core.common.config;
	using com.valvirel.core.metadata;
	using com.valvirel.core.jdo.query.mem;
	using com.valvirel.core.version;
	using com.valvirel.core.cluster;
	using com.valvirel.core.server;
	using com.valvirel.core.metric;

	/// <summary>
	/// SPI implementation for JDO and extensions.
	/// </summary>
	/// <keep-name />
	public abstract partial class PersistenceManagerFactoryBase : ValvirelPMFInternal {

		public Properties props;
		public LogEventStore pes;
		public java.lang.ClassLoader loader;
		public StorageCache cache;
		public StorageManagerFactory smf;
		/// <summary>
		/// The datastore-level factory that getJdbcConnection asks for a raw connection, whereas
		/// smf is used for cache-facing and connection-pool operations.
		/// </summary>
		public StorageManagerFactory innermostSmf;  // used by PM.getJdbcConnection if jdbc
		public bool jdbc;  // true if we are JDBC
		public ModelMetaData jmd;
		public MemQueryCompiler memQueryCompiler;
		public PMPool pmPool;
		/// <summary>
		/// Holds weak references to the persistence managers that have been handed out, so a
		/// manager that is no longer referenced elsewhere can be collected. Every access is wrapped
		/// in lock(activePMs).
		/// </summary>
		public WeakBag activePMs;
		public Object userObject;
		public ConfigInfo config;
		public bool refreshPersNontransactionalObjectsInNewTxn;
		/// <summary>
		/// Indexed by class index, with one extra final slot that carries listeners to use for
		/// classes that have no slot of their own. The array stays null until the first listener is
		/// added.
		/// </summary>
		public LifecycleListenerManager[] listeners;
		/// <summary>
		/// Maps persistent classes to their ClassMetaData. A lookup that finds nothing makes
		/// getClassMetaData throw.
		/// </summary>
		public HashMap classToCmd;
		public int pmCreatedCount, pmClosedCount;
		public int pmClosedAutoCount, pmClosedAutoTxCount;

		private Field jdbcClassIdField;
		private Method jdbcFindClassMethod;

		private object entityManagerFactory;
		/// <summary>
		/// closed and locked make the guarded setters throw, and initialized lets
		/// getPersistenceManager run init lazily on first use.
		/// </summary>
		private bool closed, locked, initialized;
	

		/// <summary>
		/// Parses an empty Properties first so that config is never null, then replaces it through
		/// setProperties before init runs, so init sees the caller's settings. The class loader
		/// derived from the runtime type is overwritten by the classloader argument.
		/// </summary>
		public PersistenceManagerFactoryBase(Properties properties, java.lang.ClassLoader classloader) {
			props = new Properties();
			Type c = this.GetType();
			loader = java.lang.Class.FromType(c).getClassLoader();
			activePMs = new WeakBag();
			config = (new ConfigParser()).parse(props);
			refreshPersNontransactionalObjectsInNewTxn = true;
			this.loader =classloader;
			setProperties(properties);
			init();
		}

		/// <summary>
		/// Leaves the factory uninitialized with default config. setProperties and the first
		/// getPersistenceManager call finish the setup.
		/// </summary>
		public PersistenceManagerFactoryBase() {
			props = new Properties();
			Type c = this.GetType();
			loader = java.lang.Class.FromType(c).getClassLoader();
			activePMs = new WeakBag();
			config = (new ConfigParser()).parse(props);
			refreshPersNontransactionalObjectsInNewTxn = true;
		}

		/// <keep-name />
		public virtual LogEventStore createLogEventStore() {
			// Copies config.perfProps onto the new store as bean properties, so performance
			// logging options come only from configuration.
			LogEventStore logeventStore = new LogEventStore();
			BeanUtils.setProperties(logeventStore, config.perfProps);
			return logeventStore;
		}

		/// <keep-name />
		public virtual StorageCache createStorageCache() {
			StorageCache _cache;
			// When caching is disabled a NOPStorageCache is returned. Otherwise an LRU cache is
			// sized from config and may be wrapped for cluster notification.
			if (config.useCache) {
				LRUStorageCache c = new LRUStorageCache();
				_cache = c;
				c.setQueryCacheEnabled(config.queryCacheEnabled);
				c.setMaxQueries(config.maxQueriesToCache);
				c.setMaxObjects(config.cacheMaxObjects);
				// Setting a cache listener class wraps the LRU cache: the transport is built by
				// name through the configured loader, given its properties, then initialised with
				// the wrapper, which becomes the returned cache. Without the license feature this
				// throws instead of falling back to a plain cache.
				if (config.cacheListenerClass != null) {
					if (com.valvirel.core.jdo.license.LicenseManager.get().isCacheListenerEnabled()) {
						String cname = resolveClusterTransportClassName(config.cacheListenerClass);
						ValvirelClusterTransport cacheListener = (ValvirelClusterTransport) BeanUtils.newInstance(cname, loader, com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(ValvirelClusterTransport))));
						BeanUtils.setProperties(cacheListener, config.cacheListenerProps);
                                               
						ClusterMessageDelegateCache cmdc = new ClusterMessageDelegateCache(c, cacheListener);
						cacheListener.init(cmdc, config.serverName, 0);
						_cache = cmdc;
					} else {
						throw ExceptionHelper.getInstance().runtime("Clustering is not enabled by your license file.\nPlease contact sales@vendor.example for more information.");
					}
				}
				return _cache;
			} else {
				return new NOPStorageCache();
			}
		}

		/// <summary>
		/// Returns the name unchanged. It is a single place where transport class names pass before
		/// instantiation.
		/// </summary>
		public static String resolveClusterTransportClassName(String cname) {
			return cname;
		}

		/// <summary>
		/// Every connection and option setter calls this first, so the factory cannot be
		/// reconfigured after it is closed.
		/// </summary>
		private void checkClosed() {
			if (closed) {
				throw ExceptionHelper.getInstance().invalidOperation("The '" + ExceptionHelper.PERSISTENCEMANAGERFACTORY + "' is already closed");
			}
		}

		/// <summary>
		/// Called after checkClosed by the setters, so a closed factory reports "closed" even when
		/// it is also locked.
		/// </summary>
		private void checkLocked() {
			if (locked) {
				throw ExceptionHelper.getInstance().invalidOperation("The '" + ExceptionHelper.PERSISTENCEMANAGERFACTORY + "' configuration is locked");
			}
		}
	
		/// <summary>
		/// Returns the live props object, not a copy, so changes made by the caller show up in
		/// later getInitProperties and getProperties results.
		/// </summary>
		public virtual Properties getInitProperties() {
			Properties hashtable = props;
			return hashtable;
		}

		public virtual bool isClosed() {
			return closed;
		}

		public virtual DataStoreCache getDataStoreCache() {
			// Created on the first call and then reused for the factory's lifetime.
			if (dataStoreCache == null) {
				dataStoreCache = new DataStoreCacheImp(this);
			}
			return dataStoreCache;
		}
		private DataStoreCacheImp dataStoreCache;

		public abstract StorageManagerFactory createStorageManagerFactory();

		public abstract Metric[] getMetrics();

		public abstract MetricSnapshotPacket getNewMetricSnapshots(int lastId);

		public abstract MetricSnapshotPacket getMostRecentMetricSnapshot(int lastId);

		public abstract void setUserMetric(String name, int value);

		public abstract void incUserMetric(String name, int delta);

		public abstract int getUserMetric(String name);

		public abstract bool isLocal();

		public abstract void addPMFServer(PMFServer pmfServer);

		public abstract Map getHyperdriveBytecode();

		public abstract int getHyperdriveBytecodeMaxSize();

		public virtual PersistenceManager getPersistenceManager() {
		    // The closed check comes before lazy init, so a closed factory never runs init again.
		    checkClosed();
		    if (!initialized) {
				init();
			}

			ValvirelPersistenceManagerImp vpm;
			if (pmPool != null) {
				vpm = pmPool.getPM();
			} else {
				vpm = createValvirelPersistenceManagerImp();
			}
			// Configuration is applied after pooling, so a pooled manager is reset to the
			// factory's current options each time it is handed out.
			configurePM(vpm);
			lock(activePMs) {
				// clean drops entries whose managers have already been collected before the new
				// one is added. The reference returned by add is stored on the manager.
				activePMs.clean();
				vpm.setActiveReference(
					(Reference)activePMs.add(vpm));
			}
			// Callers receive the proxy, not the implementation object.
			PersistenceManager pm = vpm.getProxy();
			return pm;
		}


		/// <keep-name />
		public virtual void configurePM(ValvirelPersistenceManagerImp pm) {
			pm.setRetainValues(config.retainValues);
			pm.setRestoreValues(config.restoreValues);
			pm.setOptimistic(config.optimistic);
			pm.setNontransactionalRead(config.nontransactionalRead);
			pm.setNontransactionalWrite(config.nontransactionalWrite);
			pm.setIgnoreCache(config.ignoreCache);
			pm.setMultithreadedImp(config.multithreaded);
			// Interception of default-fetch-group field access is forced on whenever optimistic
			// transactions are off. For example, optimistic=false gives true even if
			// interceptDfgFieldAccess is false.
			pm.setInterceptDfgFieldAccess(config.interceptDfgFieldAccess || !config.optimistic);
			pm.setCheckModelConsistencyOnCommit(config.checkModelConsistencyOnCommit);
			pm.getCache().setCurrentRefType(config.pmCacheRefType);
			pm.setDatastoreTxLocking(config.datastoreTxLocking);
			pm.setReadLockOnOptimisticQueryResults(config.readLockOptimistQueryResults);
			pm.setRefreshPNTObjectsInternal(refreshPersNontransactionalObjectsInNewTxn);
			
			// Only 1 (false) and 2 (true) set the option. Any other value leaves the manager's own
			// setting as it was.
			switch (config.retainConnectionInOptTx) {
				case 1:	pm.setRetainConnectionInOptTx(false); break;
				case 2:		pm.setRetainConnectionInOptTx(true); break;
			}

			if (listeners != null) {
				// Each manager gets its own shallow copy of the array. Slots the factory replaces
				// later through add or remove are not seen by managers configured earlier.
				LifecycleListenerManager[] newListeners = new LifecycleListenerManager[listeners.Length];
				System.Array.Copy(listeners, 0, newListeners, 0, listeners.Length);
				pm.setListeners(newListeners);
			} else {
				pm.setListeners((LifecycleListenerManager[])null);
			}
		}

		/// <keep-name />
		public virtual ValvirelPersistenceManagerImp newValvirelPersistenceManagerImp(StorageManager sm) {
			// Each new manager gets a fresh LocalPMCache built with 101, and shares this factory's
			// model metadata and query compiler.
			return new ValvirelPersistenceManagerImp(this, jmd, sm, new LocalPMCache(101), memQueryCompiler);
		}

		public virtual PersistenceManager getPersistenceManager(String userid, String password) {
			// The userid and password arguments are not passed on; the result is the same as from
			// the no-argument overload.
			PersistenceManager pm = getPersistenceManager();
			return pm;
		}

		public virtual void setConnectionUserName(String userName) {
			checkClosed();
			checkLocked();
			config.username = userName;
		}

		public virtual String getConnectionUserName() {
			String str = config.username;
			return str;
		}

		public virtual void setConnectionPassword(String password) {
			checkClosed();
			checkLocked();
			config.password = password;
		}

		public virtual void setConnectionURL(String url) {
			checkClosed();
			checkLocked();
			config.url = url;
		}

		public virtual String getConnectionURL() {
			String str = config.url;
			return str;
		}

		public virtual void setConnectionDriverName(String driverName) {
			checkClosed();
			checkLocked();
			config.drivername = driverName;
		}

		public virtual String getConnectionDriverName() {
			String str = config.drivername;
			return str;
		}

		public virtual void setConnectionFactoryName(String connectionFactoryName) {
			checkClosed();
			checkLocked();
			config.connectionFactoryName = connectionFactoryName;
		}

		public virtual String getConnectionFactoryName() {
			String str = config.connectionFactoryName;
			return str;
		}

		public virtual void setConnectionFactory(Object connectionFactory) {
			checkClosed();
			checkLocked();
		}

		public virtual Object getConnectionFactory() {
			return null;
		}

		public virtual void setConnectionFactory2Name(String connectionFactoryName) {
			checkClosed();
			checkLocked();
			config.connectionFactory2Name = connectionFactoryName;
		}

		public virtual String getConnectionFactory2Name() {
			String str = config.connectionFactory2Name;
			return str;
		}

		public virtual void setConnectionFactory2(Object connectionFactory) {
			checkClosed();
			checkLocked();
		}

		public virtual Object getConnectionFactory2() {
			return null;
		}

		public virtual void setMultithreaded(bool flag) {
			checkClosed();
			checkLocked();
			config.multithreaded = flag;
		}

		public virtual bool getMultithreaded() {
			return config.multithreaded;
		}

		public virtual void setOptimistic(bool flag) {
			checkClosed();
			checkLocked();
			config.optimistic = flag;
		}

		public virtual bool getOptimistic() {
			return config.optimistic;
		}

		public virtual void setRetainValues(bool flag) {
			checkClosed();
			checkLocked();
			config.retainValues = flag;
		}

		public virtual bool getRetainValues() {
			return config.retainValues;
		}

		public virtual void setRestoreValues(bool flag) {
			checkClosed();
			checkLocked();
			config.restoreValues = flag;
		}

		public virtual bool getRestoreValues() {
			return config.restoreValues;
		}

		public virtual void setNontransactionalRead(bool flag) {
			checkClosed();
			checkLocked();
			config.nontransactionalRead = flag;
		}

		public virtual bool getNontransactionalRead() {
			return config.nontransactionalRead;
		}

		public virtual void setNontransactionalWrite(bool flag) {
			checkClosed();
			checkLocked();
			config.nontransactionalWrite = flag;
		}

		public virtual bool getNontransactionalWrite() {
			return config.nontransactionalWrite;
		}

		public virtual void setIgnoreCache(bool flag) {
			checkClosed();
			checkLocked();
			config.ignoreCache = flag;
		}

		public virtual bool getIgnoreCache() {
			return config.ignoreCache;
		}

		public virtual void setProperties(Properties properties) {
			// Takes a shallow Hashtable copy so the caller's later edits don't reach the factory.
			// Re-parsing replaces config completely, discarding values set earlier through the
			// setters.
			props = (Properties)((Hashtable) properties).MemberwiseClone();
			config = (new ConfigParser()).parse(props);
		}

		public virtual Properties getProperties() {
			// The vendor entries are written first, so a key of the same name in props overwrites
			// them in the result.
			Properties hashtable = new Properties();
			hashtable.setProperty("VendorName", "Valvirel");
			hashtable.setProperty("VendorURL", "http://www.vendor.example");
			hashtable.setProperty("VersionNumber", Version.get().getNumber());
			hashtable.putAll(props);
			return hashtable;
		}

		public virtual Collection supportedOptions() {
			HashSet set = new HashSet();
			set.add("OpenAccess.RT.option.TransientTransactional");
			set.add("OpenAccess.RT.option.NontransactionalRead");
			set.add("OpenAccess.RT.option.NontransactionalWrite");
			set.add("OpenAccess.RT.option.RetainValues");
			set.add("OpenAccess.RT.option.RestoreValues");
			set.add("OpenAccess.RT.option.Optimistic");
			set.add("OpenAccess.RT.option.Multithreaded");
			set.add("OpenAccess.RT.option.ApplicationIdentity");
			set.add("OpenAccess.RT.option.DatastoreIdentity");
			set.add("OpenAccess.RT.option.ArrayList");
			set.add("OpenAccess.RT.option.HashMap");
			set.add("OpenAccess.RT.option.Hashtable");
			set.add("OpenAccess.RT.option.LinkedList");
			set.add("OpenAccess.RT.option.TreeMap");
			set.add("OpenAccess.RT.option.TreeSet");
			set.add("OpenAccess.RT.option.Vector");
			set.add("OpenAccess.RT.option.Map");
			set.add("OpenAccess.RT.option.List");
			set.add("OpenAccess.RT.option.Array");
			set.add("OpenAccess.RT.option.NullCollection");
			set.add("OpenAccess.RT.query.JDOQL");
			// Lets the storage manager factory add its own options to the fixed set. smf must
			// already be set.
			smf.supportedOptions(set);
			return set;
		}

		/// <summary>
		/// Synchronized on the factory instance. It works only when jdbc is true and otherwise
		/// throws, naming the innermost factory's type.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual Connection getJdbcConnection(String datastore) {
			Connection sqlConnection;
			if (jdbc) {
				sqlConnection = (Connection)innermostSmf.getDatastoreConnection();
			} else {
				throw ExceptionHelper.getInstance().invalidOperation(
					"Not supported by " + innermostSmf.GetType().FullName);
			}
			return sqlConnection;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void clearConnectionPool(String datastore) {
			// Synchronized on the factory instance, and delegates idle-connection cleanup to smf.
			smf.closeIdleDatastoreConnections();
		}

		public virtual void setUserObject(Object o) {
			userObject = o;
		}

		public virtual Object getUserObject() {
			return userObject;
		}

		public virtual void setRefreshPersNonTxInNewTx(bool refreshPNTs) {
			refreshPersNontransactionalObjectsInNewTxn = refreshPNTs;
		}

		public virtual bool isRefreshPersNonTxInNewTx() {
			return refreshPersNontransactionalObjectsInNewTxn;
		}

		public virtual bool isInterceptDfgFieldAccess() {
			return config.interceptDfgFieldAccess;
		}

		public virtual void setInterceptDfgFieldAccess(bool interceptDfgFieldAccess) {
			config.interceptDfgFieldAccess = interceptDfgFieldAccess;
		}

		public virtual bool isAllowPmCloseWithTxOpen() {
			return config.allowPmCloseWithOpenTx;
		}

		public virtual void setAllowPmCloseWithTxOpen(bool allowed) {
			config.allowPmCloseWithOpenTx = allowed;
		}

		public virtual void setAllowPmfCloseWithPmHavingOpenTx(bool allowed) {
			config.allowPmfCloseWithPmHavingOpenTx = allowed;
		}

		public virtual bool isCheckModelConsistencyOnCommit() {
			return config.checkModelConsistencyOnCommit;
		}

		public virtual void setCheckModelConsistencyOnCommit(bool on) {
			config.checkModelConsistencyOnCommit = on;
		}

		public virtual void setServerUserObject(Object o) {
			setUserObject(o);
		}

		public virtual Object getServerUserObject() {
			return getUserObject();
		}

		public virtual void shutdown() {
			close();
		}

		public virtual LogEvent[] getNewPerfEvents(int lastId) {
			LogEvent[] logEvents = pes.copyEvents(lastId);
			return logEvents;
		}

		public virtual PmfStatus getPmfStatus() {
			PmfStatus pmfStatus = new PmfStatus();
			pmfStatus.setServer(getConnectionURL());
			return pmfStatus;
		}

		/// <summary>
		/// Levels 1 to 4 are checked against the severe, fine, finer and finest switches of the
		/// event store, and the call returns early when the matching one is off. For example, level
		/// 3 with finer disabled logs nothing. Any other level is always logged.
		/// </summary>
		public virtual void logEvent(int level, String description, int ms) {
			switch (level) {
				case 1:	if (!pes.isSevere()) return; break;
				case 2:	if (!pes.isFine()) return; break;
				case 3:	if (!pes.isFiner()) return; break;
				case 4:	if (!pes.isFinest()) return; break;
			}
			ServerLogEvent eve = new ServerLogEvent(38, description);
			eve.setTotalMs(ms);
			pes.log(eve);
		}

		public virtual void doSystemGC() {
			System.GC.Collect();
		}

		public virtual PropertyInfo getServerConfiguration() {
			PropertyInfo propertyInfo = null;
			return propertyInfo;
		}

		public virtual String setServerProperty(string[] beanPath, String value) {
			String str = null;
			return str;
		}

		public virtual RemoteClientStatus[] getRemoteClients() {
			RemoteClientStatus[] remoteClientStatuses = new RemoteClientStatus[0];
			return remoteClientStatuses;
		}

		public virtual List getPersistenceManagers() {
			List values;
			// The snapshot of values is taken under the lock, and the proxies are then gathered
			// outside it. Managers whose getProxy returns null are skipped.
			lock(activePMs) {
				values = activePMs.values();
			}
			ArrayList rc = new ArrayList(values.size());
			Iterator iterator = values.iterator();
			while (iterator.hasNext()) {
				ValvirelPersistenceManagerImp vpm = (ValvirelPersistenceManagerImp)iterator.next();
				PMProxy pm = vpm.getProxy();
				if (pm != null) {
					rc.add(pm);
				}
			}
			return rc;
		}

		public virtual bool isInCache(Object oid) {
			// The caller's id is converted into the internal OID form before the cache lookup.
			return cache.contains(jmd.convertToOID(oid));
		}

		/// <keep-name />
		public virtual ClassMetaData getClassMetaData(Class cls) {
			// Throws for any class not registered as persistent. getClassID and getClassIndex rely
			// on this check.
			ClassMetaData classMeta = (ClassMetaData)classToCmd.get(cls);
			if (classMeta == null) {
				throw ExceptionHelper.getInstance().invalidOperation("Class is not persistent: " + cls.getName());
			}
			ClassMetaData classMetaData = classMeta;
			return classMetaData;
		}

		public virtual int getClassID(Class cls) {
			int i = getClassMetaData(cls).classId;
			return i;
		}

		public virtual Class getClassForID(int classid) {
			// Looks up by numeric class id through the model metadata, and throws when no class
			// has that id.
			ClassMetaData classMetaData = jmd.getClassMetaData(classid);
			if (classMetaData == null) {
				throw ExceptionHelper.getInstance().invalidOperation(
						"No class found for classid: " + classid);
			}
			Class cls = classMetaData.cls;
			return cls;
		}

		public virtual int getClassIndex(Class cls) {
			int i = getClassMetaData(cls).index;
			return i;
		}

		public virtual int[] getClassIndexes(Class[] classes, bool includeSubclasses) {
			int[] ai = jmd.convertToClassIndexes(classes, includeSubclasses);
			return ai;
		}

		public virtual int getPmCacheRefType() {
			int i = config.pmCacheRefType;
			return i;
		}

		public virtual void setPmCacheRefType(int pmCacheRefType) {
			config.pmCacheRefType = pmCacheRefType;
		}

		public virtual void closeActivePMsForTesting() {
		}

		public virtual DataStoreInfo getDataStoreInfo(String datastore) {
			DataStoreInfo dataStoreInfo = smf.getDataStoreInfo();
			return dataStoreInfo;
		}

		public virtual void addInstanceLifecycleListener(InstanceLifecycleListener listener, Class[] classes) {
			// Sized as jmd.classes.Length+1. For example, with 5 persistent classes the array has
			// 6 slots, indexes 0 to 4 are per class, and slot 5 is the shared final slot.
			if (listeners == null) {
				listeners = new LifecycleListenerManager[jmd.classes.Length+1];
			}
			if (classes != null) {
				// Class indexes include subclasses, so a listener registered for a base class also
				// reaches its subclasses' slots.
				foreach (int index in jmd.convertToClassIndexes(classes, true)) {
					int c = index;
					if (listeners[c] == null) {
						listeners[c] = new LifecycleListenerManager(listener);
					} else {
						listeners[c] = listeners[c].add(listener);
					}
					// always put a global listener at the end of the array
					// so that we can find it quickly when we ask for a
					// listener for an unknown class. This avoids having
					// to split global vs class specific listeners when
					// iterating listeners.
					c = jmd.classes.Length;
					if (listeners[c] == null) {
						listeners[c] = new LifecycleListenerManager(listener);
					} else {
						listeners[c] = listeners[c].add(listener);
					}
				}
			} else {
				// With no classes given, the listener goes into every slot, the final one
				// included, so it applies to all classes.
				for (int i = 0; i < listeners.Length; i++) {
					if (listeners[i] == null) {
						listeners[i] = new LifecycleListenerManager(listener);
					} else {
						listeners[i] = listeners[i].add(listener);
					}
				}
			}
		}

		public virtual void removeInstanceLifecycleListener(InstanceLifecycleListener listener) {
			// Nothing to remove if no listener was ever added.
			if (listeners == null) {
				return ;
			}
			for (int i = 0; i < listeners.Length; i++) {
				if (listeners[i] != null) {
					// Each slot is replaced by the result of remove, which may itself be null.
					listeners[i] = listeners[i].remove(listener);
				}
			}
		}

		public virtual java.lang.RuntimeException handleException(java.lang.Throwable e) {
			java.lang.RuntimeException runtimeexception = handleException(e.ToString(), e);
			return runtimeexception;
		}

		public virtual java.lang.RuntimeException handleException(String msg, java.lang.Throwable e) {
			// Reflection wrappers are unwrapped first, so the checks below see the exception
			// actually thrown by the target.
			if (e is java.lang.reflect.InvocationTargetException) {
				e = ((java.lang.reflect.InvocationTargetException) e).getTargetException();
			}
			// Errors other than out-of-memory are rethrown at once. Out-of-memory errors fall
			// through and are wrapped like other exceptions.
			if (ExceptionHelper.getInstance().isError(e) && ! ExceptionHelper.getInstance().isOutOfMemoryError(e)) {
				throw (java.lang.Error) e;
			}
			java.lang.RuntimeException runtimeexception;
			// Exceptions already of the runtime's own kind are returned unchanged. Anything else
			// is wrapped as an internal error that carries msg. The result is returned rather than
			// thrown, so the caller must throw it.
			if (ExceptionHelper.getInstance().isOwnException(e)) {
				runtimeexception = (java.lang.RuntimeException) e;
			} else {
				runtimeexception = ExceptionHelper.getInstance().@internal(msg, e);
			}
			return runtimeexception;
		}

		public virtual StorageCache getStorageCache() {
			StorageCache storageCache = cache;
			return storageCache;
		}

		public virtual StorageManagerFactory getStorageManagerFactory()  {
			StorageManagerFactory storageManagerFactory = smf;
			return storageManagerFactory;
		}

		public virtual ModelMetaData getJDOMetaData() {
			ModelMetaData modelMetaData = jmd;
			return modelMetaData;
		}

		public virtual LogEventStore getLogEventStore() {
			LogEventStore logEventStore = pes;
			return logEventStore;
		}

		public virtual java.lang.ClassLoader getClassLoader() {
			java.lang.ClassLoader classLoader = loader;
			return classLoader;
		}

		public virtual bool isEnlistedDataSource() {
			bool enlisted;
			// A non-JDBC factory reports false whatever config.enlistedConnections says.
			if (! jdbc) {
				enlisted = false;
			} else {
				enlisted = config.enlistedConnections;
			}
			return enlisted;
		}

		// JDO2 methods
		public virtual bool getDetachAllOnCommit() {
			throw ExceptionHelper.getInstance().notImplemented("JDO2 PersistenceManagerFactory.getDetachAllOnCommit() not implemented");
		}

		public virtual string getMapping() {
			throw ExceptionHelper.getInstance().notImplemented("JDO2 PersistenceManagerFactory.getMapping() not implemented");
		}

		public virtual void setDetachAllOnCommit(bool arg0) {
			checkClosed();
			checkLocked();
			throw ExceptionHelper.getInstance().notImplemented("JDO2 PersistenceManagerFactory.setDetachAllOnCommit() not implemented");
		}

		public virtual void setMapping(string arg0) {
			checkClosed();
			checkLocked();
			throw ExceptionHelper.getInstance().notImplemented("JDO2 PersistenceManagerFactory.setMapping() not implemented");
		}

		public virtual ConfigInfo getConfig() {
			ConfigInfo configInfo = config;
			return configInfo;
		}

		public new virtual Object MemberwiseClone() {
			// Calls the J# runtime clone hook on this object before returning the shallow copy
			// from the base class.
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		public override string ToString() {
			// Produces the full type name, "@", and the hash code in lowercase hex, for example
			// "...PersistenceManagerFactoryBase@1b2c3d".
			return GetType().FullName + "@" + GetHashCode().ToString("x");
		}
	}
}
