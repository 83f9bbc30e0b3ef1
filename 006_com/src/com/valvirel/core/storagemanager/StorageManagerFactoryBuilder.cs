using System;
using com.valvirel.core.common;
using com.valvirel.core.common.config;
using com.valvirel.core.logging;

namespace com.valvirel.core.storagemanager
{
	/// <summary>
	/// Creates the storage manager factory for the store type of the configuration
	/// (valvirel.type): "jdbc" gives a JdbcStorageManagerFactory. This runtime generates no
	/// hyperdrive classes (states are GenericStates), so there is no hyperdrive bytecode.
	/// </summary>
	public class StorageManagerFactoryBuilder
	{
		private LogEventStore pes;
		private ConfigInfo config;
		private java.lang.ClassLoader loader;
		private StorageCache cache;
		private bool keepHyperdriveBytecode;
		private bool ignoreConFactoryProperties;

		public StorageManagerFactoryBuilder()
		{
		}

		public virtual void setLogEventStore(LogEventStore pes)
		{
			this.pes = pes;
		}

		public virtual void setConfig(ConfigInfo config)
		{
			this.config = config;
		}

		public virtual void setLoader(java.lang.ClassLoader loader)
		{
			this.loader = loader;
		}

		public virtual void setCache(StorageCache cache)
		{
			this.cache = cache;
		}

		public virtual void setKeepHyperdriveBytecode(bool on)
		{
			keepHyperdriveBytecode = on;
		}

		public virtual void setIgnoreConFactoryProperties(bool on)
		{
			ignoreConFactoryProperties = on;
		}

		public virtual StorageManagerFactory createStorageManagerFactory()
		{
			// The configuration must be set before this call; the log store, loader and cache may
			// be left unset.
			if (config == null)
			{
				throw BindingSupportImpl.getInstance().@internal("No configuration set");
			}
			// A null store type counts as "jdbc". The comparison is exact and case-sensitive, so
			// "JDBC" or " jdbc" is rejected.
			String type = config.storeType == null ? "jdbc" : config.storeType;
			if (type != "jdbc")
			{
				throw BindingSupportImpl.getInstance().runtime("Unknown store type (valvirel.type): '" + type + "'");
			}
			// Without a cache a NOPStorageCache is passed, so the factory never gets a null cache
			// from here.
			return new com.valvirel.core.jdbc.JdbcStorageManagerFactory(config, loader, pes, cache != null ? cache : new NOPStorageCache(), ignoreConFactoryProperties);
		}

		public virtual java.util.Map getHyperdriveBytecode()
		{
			// Always null, as no hyperdrive classes are generated.
			return null;
		}

		public virtual int getHyperdriveBytecodeMaxSize()
		{
			// Always 0, for the same reason.
			return 0;
		}
	}
}
