using System;
namespace com.valvirel.core.common.config
{
	/// <summary>
	/// The settings of a PersistenceManagerFactory, parsed from its properties by ConfigParser.
	/// The JDBC specific settings are parsed from these by JdbcConfigParser.
	/// </summary>
	public class ConfigInfo
	{
		/// <summary>
		/// A metric defined by the user (valvirel.metric.user.N = name,displayName,category,
		/// description,decimals,defaultCalc).
		/// </summary>
		public class UserBaseMetric
		{
			public String name;
			public String displayName;
			public String category;
			public String description;
			public int decimals;
			public int defaultCalc;
		}

		/// <summary>All the properties parsed, for settings read by other parsers.</summary>
		public java.util.Properties props;

		// standard options
		public String url;
		public String drivername;
		public String username;
		public String password;
		public String connectionFactoryName;
		public String connectionFactory2Name;
		public bool optimistic = true;
		public bool retainValues;
		public bool restoreValues;
		public bool nontransactionalRead;
		public bool nontransactionalWrite;
		public bool ignoreCache;
		public bool multithreaded;

		// vendor settings
		/// <summary>The store type, e.g. "jdbc".</summary>
		public String storeType;
		/// <summary>The database (SqlDriver name) of a jdbc store, e.g. "mysql".</summary>
		public String db;
		/// <summary>The metadata of the persistent classes, from the "roots" property.</summary>
		public com.valvirel.core.metadata.parser.JdoRoot[] jdoRoots;
		public String serverName;
		public String remoteAccess;
		public bool hyperdrive;
		public bool useCache;
		public bool queryCacheEnabled;
		public int cacheMaxObjects = 10000;
		public int maxQueriesToCache = 1000;
		public String cacheListenerClass;
		public java.util.Map cacheListenerProps = new java.util.HashMap();
		public int pmCacheRefType = com.valvirel.core.jdo.PMCacheRefType.SOFT;
		/// <summary>0 not set, 1 release the connection between optimistic tx operations, 2 keep it.</summary>
		public int retainConnectionInOptTx;
		/// <summary>Datastore tx locking mode handed to each PM (0 none, 1 lock the first object read, 2 all).</summary>
		public int datastoreTxLocking = 1;
		public bool readLockOptimistQueryResults;
		public bool interceptDfgFieldAccess = true;
		public bool checkModelConsistencyOnCommit;
		public bool allowPmCloseWithOpenTx;
		public bool allowPmfCloseWithPmHavingOpenTx;
		public bool enlistedConnections;
		public int metricStoreCapacity = 3600;
		public int metricSnapshotIntervalMs = 1000;
		/// <summary>Bean properties of the LogEventStore (valvirel.logging.X = value).</summary>
		public java.util.Map perfProps = new java.util.HashMap();
		/// <summary>List of UserBaseMetric.</summary>
		public java.util.List userBaseMetrics = new java.util.ArrayList();

		public ConfigInfo()
		{
		}
	}
}
