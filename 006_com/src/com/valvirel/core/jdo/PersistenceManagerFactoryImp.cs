using System;
using com.valvirel.core.common;
using com.valvirel.core.common.config;
using com.valvirel.core.logging;
using com.valvirel.core.metric;
using com.valvirel.core.storagemanager;
using com.valvirel.core.util;
namespace com.valvirel.core.jdo {

    /**
     * Implementation of PersistenceManagerFactory.
     * <p>
     * To initialize a pmf:
     * <pre><code>
     * Properties properties = new Properties();
     * properties.setProperty("vendorName", "valvirel");
     * properties.setProperty("databaseName", "localhost/ACME");
     *
     * PersistenceManagerFactoryImp pmf = new PersistenceManagerFactoryImp(
     * properties, classLoader);
     * </code></pre>
     * <p>A store manager is a separate object that interfaces with a database server.
     *
     * @see java.util.Properties
     */
    public class PersistenceManagerFactoryImp : PersistenceManagerFactoryBase, HasMetrics {

        /**
         * Property specifying zero or more pmf servers to be started. If the property
         * is absent then a ServerInThread with listening defaulted from the
         * valvirel.remote setting. If a blank string then no pmf servers.
         * If one or more pmf servers then these are used instead of the the default
         * server. The format it is a ',' separated list of properties. If 'socket'
         * is specified that defaults to using the given ports on 0.0.0.0. If
         * 'socketbind' is specified that binds to a server address so :ports can be
         * used to bind to multiple network interfaces. Examples:
         * <pre>
         *   pmf.server=socket:2500,socket:2501
         *   pmf.server=socket:2500|http:2502,socket:2501|http:2503
         *   pmf.server=socketbind:localhost:2500|http:localhost:2502,socketbind:localhost:2501|http:localhost:2503
         *   pmf.server=
         * </pre>
         */
        public const String PMF_SERVER = "pmf.server";
        /// <summary>
        /// Only builds the built-in metric descriptors. Loader, properties and init are left to the
        /// public constructor, which chains here first so the metrics exist before init runs.
        /// </summary>
        public PersistenceManagerFactoryImp() {
            metricEvents = new BaseMetric("Events", "Events", CAT_GENERAL, "Number of events logged", 3, 4);
            metricLastEventId = new BaseMetric("LastEventId", "Last Event ID", CAT_GENERAL, "Approximate ID of the last event logged", 0, 1);
            metricPMCreated = new BaseMetric("PMCreated", "PM Created", CAT_PM, "Number of local PMs created", 3, 4);
            metricPMClosed = new BaseMetric("PMClosed", "PM Closed", CAT_PM, "Number of PMs closed (local and remote)", 3, 4);
            metricPMClosedAuto = new BaseMetric("PMClosedAuto", "PM Closed Auto", CAT_PM, "Number of PMs closed automatically (local and remote)", 0, 1);
            metricPMClosedAutoTx = new BaseMetric("PMClosedAutoTx", "PM Closed Auto Tx", CAT_PM, "Number of PMs closed automatically with active datastore transaction (BAD)", 0, 1);
            metricPMCount = new BaseMetric("PMCount", "PM Count", CAT_PM, "Number of open PMs", 0, 2);
        }

        /**
         * Create a PersistenceManagerFactoryImp and set the properties.
         */
        public static OpenAccess.RT.PersistenceManagerFactory getPersistenceManagerFactory(java.util.Properties props) {
            // The factory's own class loader is used, so classes are resolved where this assembly
            // was loaded rather than from the caller's loader.
            OpenAccess.RT.PersistenceManagerFactory pmf = new PersistenceManagerFactoryImp(props, java.lang.Class.FromType(typeof(PersistenceManagerFactoryImp)).getClassLoader());
            return pmf;
        }

        /**
         * Create a PersistenceManagerFactoryImp and set the properties.
         */
        public static OpenAccess.RT.PersistenceManagerFactory getPersistenceManagerFactory(java.util.Map mprops) {
            // Copies the map into a Properties object so both overloads go through one path; later
            // entries from the map overwrite nothing else because the Properties starts empty.
            java.util.Properties props = new java.util.Properties();
            props.putAll(mprops);
            return getPersistenceManagerFactory(props);
        }

        /**
         * Create a PersistenceManagerFactoryImp and set the properties.
         * <p>This is the constructor to use when using this class directly.
         *
         * @param properties Connection properties
         * @see PersistenceManagerFactoryBase#setProperties(Properties)
         */
        public PersistenceManagerFactoryImp(java.util.Properties properties, java.lang.ClassLoader classloader) : this() {
            // The loader must be set before setProperties and init, because the storage manager
            // factory built during init is handed this loader.
            this.loader = classloader;
            setProperties(properties);
            init();
        }



        public java.util.Map hyperdriveBytecode;
        public int hyperdriveBytecodeMaxSize;
        public override com.valvirel.core.storagemanager.StorageManagerFactory createStorageManagerFactory() {
            // Servers must exist before the release flag is computed: bytecode may only be
            // released when no PMF server was created.
            createPMFServers();
            // With any remote server present this stays false whatever the property says, since
            // remote clients still need the bytecode.
            this.releaseHyperdriveBytecode = (this.pmfServers == null && "true".Equals(props.getProperty(RELEASE_HYPERDRIVE_BYTECODE)));
            StorageManagerFactoryBuilder builder = getStorageManagerFactoryBuilder();
            builder.setLogEventStore(pes);
            builder.setConfig(config);
            builder.setLoader(loader);
            builder.setCache(cache);
            // Inverse of the release flag: the builder keeps the bytecode unless it is safe to
            // drop it.
            builder.setKeepHyperdriveBytecode(!releaseHyperdriveBytecode);
            builder.setIgnoreConFactoryProperties(java.lang.Boolean.valueOf(props.getProperty("valvirel.ignore.con.factory.props", "false")).booleanValue());
            com.valvirel.core.storagemanager.StorageManagerFactory smf = (com.valvirel.core.storagemanager.StorageManagerFactory)builder.createStorageManagerFactory();
            //build and extract some stuff
            this.hyperdriveBytecode = builder.getHyperdriveBytecode();
            this.hyperdriveBytecodeMaxSize = builder.getHyperdriveBytecodeMaxSize();
            return smf;
        }

        /**
         * Method that simply creates the StorageManagerFactoryBuilder that this storagemanagerfactory builds.
         * This ensures that we have ability to overwrite this method when we want to use another builder.
         *
         */
        public virtual StorageManagerFactoryBuilder getStorageManagerFactoryBuilder() {
            return new StorageManagerFactoryBuilder();
        }

        /**
         * Add a pmfServer. Used for testing. Call before pmf.getPersistenceManager
         * for all instances you want connected to the local server even in the
         * remote case. Be sure to close the pmf when done to shut down the server.
         * The server must be local.
         */
        public override void addPMFServer(PMFServer pmfServer) {
            // Once bytecode has been released it cannot be served to a remote client, so adding a
            // server afterwards is refused when hyperdrive is on.
            if (this.releaseHyperdriveBytecode && config.hyperdrive) {
                throw BindingSupportImpl.getInstance().invalidOperation("Unable to add PMFServer as valvirel.releaseHyperdriveBytecode property is true");
            }
            this.addPMFServerImp(pmfServer);
            // Only servers that expose metrics are registered as snapshot sources; others are
            // still added.
            if (pmfServer is HasMetrics) {
                metricSnapshotStore.addSource((HasMetrics)pmfServer);
            }
        }

        /// <summary>
        /// Grows the array by exactly one on every add and never shrinks it; pmfServers stays null
        /// until the first server, which the release check relies on.
        /// </summary>
        public virtual void addPMFServerImp(PMFServer pmfServer) {
            int len;
            PMFServer[] arr;
            if (pmfServers == null) {
                pmfServers = new PMFServer[1];
                pmfServers[0] = pmfServer;
            }
            else {
                len = pmfServers.Length;
                arr = new PMFServer[len + 1];
				Array.Copy(pmfServers, 0, arr, 0, len);
                arr[len] = pmfServer;
                pmfServers = arr;
            }
        }

        /**
         * Create any PMFServers specified in the remoteAccess config property.
         */
        public virtual void createPMFServers() {
            String prop = config.remoteAccess;
            // A missing value or "true" both mean one default socket server; only "false" means
            // none.
            if (prop == null || "true".Equals(prop)) {
                prop = "socket";
            }
            else if ("false".Equals(prop)) {
                return;
            }
            // True only for the bare default "socket" entry, telling createPMFServer to apply
            // defaults.
            bool socket = "socket".Equals(prop);
            StringListParser st = new StringListParser(prop);
            while (st.hasNext()) {
                String entry = st.nextString();
                PMFServer sm = createPMFServer(entry, socket);
                // A null result means the entry produced no server; it is skipped and not an
                // error.
                if (sm == null) {
                    continue;
                }
                addPMFServerImp(sm);
            }
        }

        /// <summary>
        /// User metric arrays stay null when none are configured; every user-metric accessor then
        /// fails, and addMetrics and sampleMetrics skip them.
        /// </summary>
        public override void initMetrics(ConfigInfo config) {
            int cnt = config.userBaseMetrics.size();
            if (cnt > 0) {
                int i;
                ConfigInfo.UserBaseMetric umetric;
                BaseMetric metric;
                userMetricValues = new int[cnt];
                // Capacity of twice the count keeps the map below its load factor without
                // rehashing. Example: 5 metrics give capacity 10.
                userMetricIndexMap = new java.util.HashMap(cnt * 2);
                userMetrics = new BaseMetric[cnt];
                for (i = 0; i < cnt; i++) {
                    umetric = (ConfigInfo.UserBaseMetric)config.userBaseMetrics.get(i);
                    metric = new BaseMetric(umetric.name, umetric.displayName, umetric.category, umetric.description, umetric.decimals, umetric.defaultCalc);
                    // The index stored for each name is its slot in userMetrics and
                    // userMetricValues, so all three stay aligned.
                    userMetricIndexMap.put(metric.getName(), new java.lang.Integer(i));
                    userMetrics[i] = metric;
                }
            }
            // Created after user metrics so the store can collect this factory's full metric list
            // when it adds the factory as a source.
            metricSnapshotStore = new MetricSnapshotStore(config.metricStoreCapacity, config.metricSnapshotIntervalMs);
            metricSnapshotStore.addSource(this);
        }

        public virtual void startLogDownloader(ConfigInfo config) {
            // The password is stripped from the URL because the thread name can show up in thread
            // dumps and logs.
            logDownloaderThread = new java.lang.Thread(logDownloader, "VOA Log Downloader " + Utils.removePassword(config.url));
            // Daemon so this background thread never keeps the process alive on shutdown.
            logDownloaderThread.setDaemon(true);
            logDownloaderThread.start();
        }

        public override Metric[] getMetrics() {
            return metricSnapshotStore.getMetrics();
        }

        public override MetricSnapshotPacket getNewMetricSnapshots(int lastId) {
            return metricSnapshotStore.getNewSnapshots(lastId);
        }

        public override MetricSnapshotPacket getMostRecentMetricSnapshot(int lastId) {
            return metricSnapshotStore.getMostRecentSnapshot(lastId);
        }

        /// <summary>
        /// Unknown names throw instead of returning -1, so callers never index the value array out
        /// of range.
        /// </summary>
        public virtual int findUserMetricIndex(String name) {
            java.lang.Integer i = (java.lang.Integer) userMetricIndexMap.@get(name);
            if (i == null) {
                throw BindingSupportImpl.getInstance().invalidOperation(("Unknown user-defined Metric: '" + name) + "'");
            }
            return i.intValue();
        }

        /// <summary>
        /// Not locked, unlike incUserMetric; a plain int store replaces the value whole.
        /// </summary>
        public override void setUserMetric(String name, int value) {
            userMetricValues[findUserMetricIndex(name)] = value;
        }

        public override void incUserMetric(String name, int delta) {
            // Locked because += is a read-modify-write that concurrent callers could otherwise
            // lose.
            lock (this) {
                userMetricValues[findUserMetricIndex(name)] += delta;
                return;
            }

        }

        public override int getUserMetric(String name) {
            return userMetricValues[findUserMetricIndex(name)];
        }

        /// <summary>
        /// Order here must match what sampleMetrics writes, since each metric's index into the
        /// sample buffer is assigned from this list.
        /// </summary>
        public virtual void addMetrics(java.util.List list) {
            list.add(metricEvents);
            list.add(metricLastEventId);
            list.add(metricPMCreated);
            list.add(metricPMClosed);
            list.add(metricPMClosedAuto);
            list.add(metricPMClosedAutoTx);
            list.add(metricPMCount);
            if (pmPool != null) pmPool.addMetrics(list);
            if (smf is HasMetrics) {
                ((HasMetrics) smf).addMetrics(list);
            }
            if (userMetrics != null) {
                list.addAll(java.util.Arrays.asList(userMetrics));
            }
        }

        /// <summary>
        /// Writes one column: buf is indexed by metric index then sample position, and every metric
        /// listed by addMetrics gets a value at pos.
        /// </summary>
        public virtual void sampleMetrics(int[][] buf, int pos) {
            buf[metricEvents.getIndex()][pos] = pes.getEventsLogged();
            buf[metricLastEventId.getIndex()][pos] = LogEvent.getLastId();
            buf[metricPMCreated.getIndex()][pos] = this.pmCreatedCount;
            buf[metricPMClosed.getIndex()][pos] = this.pmClosedCount;
            buf[metricPMClosedAuto.getIndex()][pos] = this.pmClosedAutoCount;
            buf[metricPMClosedAutoTx.getIndex()][pos] = this.pmClosedAutoTxCount;
            // Counts currently open PMs at sample time, so it can fall as well as rise, unlike the
            // created and closed counters.
            buf[metricPMCount.getIndex()][pos] = activePMs.size();
            if (pmPool != null) pmPool.sampleMetrics(buf, pos);
            if (smf is HasMetrics) {
                ((HasMetrics) smf).sampleMetrics(buf, pos);
            }
            if (userMetrics != null) {
                for (int i = userMetrics.Length - 1; i >= 0; i--) {
                    buf[userMetrics[i].getIndex()][pos] = userMetricValues[i];
                }
            }
        }

        public override java.util.Map getHyperdriveBytecode() {
            return hyperdriveBytecode;
        }
        public override int getHyperdriveBytecodeMaxSize() {
            return hyperdriveBytecodeMaxSize;
        }

        /// <summary>
        /// Always true here because this factory runs in-process.
        /// </summary>
        public override bool isLocal() {
            return true;
        }




        /**
         * Property that accepts a value of "true" if the hyperdrive bytecode is to
         * not be held in memory once it has been parsed. Defaults to "false" which
         * means that the hyperdrive bytecode will be held in memory. If a remoteAccess
         * PMFServer is active then releaseHyperdriveBytecode will always be false at
         * runtime.
         */
        public const String RELEASE_HYPERDRIVE_BYTECODE = "valvirel.releaseHyperdriveBytecode";
        public ValvirelBackgroundTask logDownloader;
        public java.lang.Thread logDownloaderThread;
        public PMFServer[] pmfServers;
        public bool releaseHyperdriveBytecode;

        /*
         * Metrics
         */
        public MetricSnapshotStore metricSnapshotStore;
        public java.util.HashMap userMetricIndexMap;
        public BaseMetric[] userMetrics;
        public int[] userMetricValues;
        private const String CAT_GENERAL = "General";
        private readonly BaseMetric metricEvents;
        private readonly BaseMetric metricLastEventId;
        private const String CAT_PM = "PM";
        private readonly BaseMetric metricPMCreated;
        private readonly BaseMetric metricPMClosed;
        private readonly BaseMetric metricPMClosedAuto;
        private readonly BaseMetric metricPMClosedAutoTx;
        private readonly BaseMetric metricPMCount;
	}
}
