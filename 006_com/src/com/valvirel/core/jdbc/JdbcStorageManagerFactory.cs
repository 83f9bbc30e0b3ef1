using System;
using com.valvirel.core.common;
using com.valvirel.core.common.config;
using com.valvirel.core.jdbc.conn;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.logging;
using com.valvirel.core.metadata;
using com.valvirel.core.storagemanager;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// The storage manager factory of a JDBC store. It holds what its storage managers share:
	/// the SQL dialect (SqlDriver) of the database, the model with its JDBC mapping, the pool of
	/// connections and the shared cache. Storage managers are pooled: a returned one is handed
	/// out again.
	/// </summary>
	public class JdbcStorageManagerFactory : StorageManagerFactory
	{
		private readonly ConfigInfo config;
		private readonly JdbcConfig jdbcConfig;
		private readonly java.lang.ClassLoader loader;
		private readonly LogEventStore pes;
		private readonly StorageCache cache;
		private readonly Driver jdbcDriver;
		private readonly SqlDriver sqlDriver;
		private readonly ModelMetaData jmd;
		private readonly java.util.Properties connectionProps = new java.util.Properties();
		private JdbcConnectionSource connectionSource;
		private readonly java.util.ArrayList idle = new java.util.ArrayList();
		private bool destroyed;

		/// <summary>
		/// Reads the JDBC settings, loads the JDBC driver named by the configuration, picks the
		/// SQL dialect for the database and builds the model of the persistent classes with their
		/// mapping. Connections are made when the first storage manager needs one.
		/// </summary>
		public JdbcStorageManagerFactory(ConfigInfo config, java.lang.ClassLoader loader, LogEventStore pes, StorageCache cache, bool ignoreConFactoryProperties)
		{
			this.config = config;
			this.loader = loader;
			this.pes = pes;
			this.cache = cache;
			jdbcConfig = new JdbcConfigParser().parse(config);
			if (config.url == null)
			{
				throw BindingSupportImpl.getInstance().runtime("The connection URL (OpenAccess.RT.option.ConnectionURL) is not set");
			}
			if (config.drivername == null)
			{
				throw BindingSupportImpl.getInstance().runtime("The JDBC driver (OpenAccess.RT.option.ConnectionDriverName) is not set");
			}
			jdbcDriver = SqlDriver.createJdbcDriver(config.drivername, loader);
			String db = jdbcConfig.db != null ? jdbcConfig.db : SqlDriver.getNameFromURL(config.url);
			sqlDriver = SqlDriver.createSqlDriver(db, jdbcDriver);
			if (config.username != null)
			{
				connectionProps.setProperty("user", config.username);
			}
			if (config.password != null)
			{
				connectionProps.setProperty("password", config.password);
			}
			if (jdbcConfig.properties != null && !ignoreConFactoryProperties)
			{
				addProperties(jdbcConfig.properties, connectionProps);
			}
			JdbcMetaDataBuilder mdb = new JdbcMetaDataBuilder(config, jdbcConfig, loader, sqlDriver, false);
			jmd = mdb.buildMetaData(config.jdoRoots);
			// The classes that refer to others come first: the order of deletes in a store.
			ClassReferenceGraph.sort(jmd.classes);
		}

		/// <summary>Adds the "name=value;name=value" pairs of s to props.</summary>
		private static void addProperties(String s, java.util.Properties props)
		{
			String[] pairs = s.Split(';');
			for (int i = 0; i < pairs.Length; i++)
			{
				int eq = pairs[i].IndexOf('=');
				if (eq > 0)
				{
					props.setProperty(pairs[i].Substring(0, eq).Trim(), pairs[i].Substring(eq + 1).Trim());
				}
			}
		}

		public virtual ModelMetaData getModelMetaData()
		{
			return jmd;
		}

		public virtual JdbcMetaData getJdbcMetaData()
		{
			return (JdbcMetaData) jmd.jdbcMetaData;
		}

		public virtual SqlDriver getSqlDriver()
		{
			return sqlDriver;
		}

		public virtual JdbcConfig getJdbcConfig()
		{
			return jdbcConfig;
		}

		public virtual StorageCache getCache()
		{
			return cache;
		}

		public virtual LogEventStore getLogEventStore()
		{
			return pes;
		}

		/// <summary>Creates the connection pool if there is none yet.</summary>
		public virtual void createPool(java.lang.ClassLoader loader)
		{
			lock (this)
			{
				if (connectionSource == null)
				{
					connectionSource = new JDBCConnectionPool(jdbcDriver, config.url, connectionProps, sqlDriver, pes, jdbcConfig);
				}
			}
		}

		public virtual JdbcConnectionSource getConnectionSource()
		{
			createPool(loader);
			return connectionSource;
		}

		public virtual StorageManager getStorageManager()
		{
			lock (this)
			{
				if (destroyed)
				{
					throw BindingSupportImpl.getInstance().invalidOperation("The storage manager factory has been closed");
				}
				if (idle.size() > 0)
				{
					return (StorageManager) idle.remove(idle.size() - 1);
				}
			}
			return new JdbcStorageManager(this, getConnectionSource());
		}

		public virtual void returnStorageManager(StorageManager sm)
		{
			sm.reset();
			lock (this)
			{
				if (!destroyed)
				{
					idle.add(sm);
				}
			}
		}

		public virtual StorageManagerFactory getInnerStorageManagerFactory()
		{
			return null;
		}

		public virtual void supportedOptions(java.util.Set options)
		{
			options.add("OpenAccess.RT.query.SQL");
		}

		/// <summary>A connection of the pool for the caller's own use; the caller closes it.</summary>
		public virtual Object getDatastoreConnection()
		{
			return getConnectionSource().getConnection(false, true);
		}

		public virtual void closeIdleDatastoreConnections()
		{
			if (connectionSource != null)
			{
				connectionSource.closeIdleConnections();
			}
		}

		public virtual DataStoreInfo getDataStoreInfo()
		{
			return new DataStoreInfo(config.serverName != null ? config.serverName : "main", "jdbc", sqlDriver.getName());
		}

		public virtual void destroy()
		{
			lock (this)
			{
				destroyed = true;
				idle.clear();
			}
			if (connectionSource != null)
			{
				connectionSource.destroy();
			}
		}
	}
}
