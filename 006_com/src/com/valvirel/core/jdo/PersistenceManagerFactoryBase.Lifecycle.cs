using System;
using System.Runtime.CompilerServices;

namespace com.valvirel.core.jdo
{
	using OpenAccess.RT.weak;
	using ExceptionHelper = com.valvirel.core.common.BindingSupportImpl;

	using java.util;
	using com.valvirel.core.common.config;
	using com.valvirel.core.metadata;
	using com.valvirel.core.server;
	using com.valvirel.core.storagemanager;

	/// <summary>
	/// Start and end of the factory: init builds the storage manager factory (and with it the
	/// model of the persistent classes) once, close closes the managers still open and releases
	/// the store.
	/// </summary>
	public abstract partial class PersistenceManagerFactoryBase
	{
		/// <summary>Sets up the metrics of the factory (see PersistenceManagerFactoryImp).</summary>
		public abstract void initMetrics(ConfigInfo config);

		/// <summary>
		/// Builds what the factory serves from: the event store, the shared cache, the storage
		/// manager factory and the model. The configuration is locked afterwards. Runs once.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void init()
		{
			if (initialized)
			{
				return;
			}
			pes = createLogEventStore();
			cache = createStorageCache();
			smf = createStorageManagerFactory();
			innermostSmf = smf;
			while (innermostSmf.getInnerStorageManagerFactory() != null)
			{
				innermostSmf = innermostSmf.getInnerStorageManagerFactory();
			}
			jdbc = innermostSmf is com.valvirel.core.jdbc.JdbcStorageManagerFactory;
			jmd = smf.getModelMetaData();
			classToCmd = new HashMap();
			for (int i = 0; i < jmd.classes.Length; i++)
			{
				ClassMetaData cmd = jmd.classes[i];
				classToCmd.put(cmd.cls, cmd);
			}
			initMetrics(config);
			locked = true;
			initialized = true;
		}

		/// <summary>A new real persistence manager with a storage manager of its own.</summary>
		public virtual ValvirelPersistenceManagerImp createValvirelPersistenceManagerImp()
		{
			pmCreatedCount++;
			return newValvirelPersistenceManagerImp(smf.getStorageManager());
		}

		/// <summary>
		/// A server for remote access given as an entry of valvirel.remoteAccess. This runtime
		/// has no remote access server, so a configured entry is refused.
		/// </summary>
		public virtual PMFServer createPMFServer(String entry, bool socket)
		{
			throw ExceptionHelper.getInstance().invalidOperation("Remote access is not available in this runtime: 'valvirel.remoteAccess' = '" + entry + "'");
		}

		/// <summary>Evicts the instances of the class (and its subclasses when asked) from the
		/// shared cache.</summary>
		public virtual void evictAll(OpenAccess.Reflect.Class cls, bool includeSubclasses)
		{
			if (pes != null && pes.isFine())
			{
				pes.log(new PmfEvictEvent(cls, includeSubclasses));
			}
			ClassMetaData cmd = (ClassMetaData) classToCmd.get(cls);
			if (cache == null || cmd == null)
			{
				return;
			}
			cache.evictAll(cmd, includeSubclasses);
		}

		/// <summary>
		/// Closes the factory: the persistence managers still open are closed (an active
		/// transaction is refused unless allowPmfCloseWithPmHavingOpenTx), then the store is
		/// released. Closing twice does nothing.
		/// </summary>
		public virtual void close()
		{
			List pms;
			lock (this)
			{
				if (closed)
				{
					return;
				}
				lock (activePMs)
				{
					pms = activePMs.values();
				}
				for (int i = 0; i < pms.size(); i++)
				{
					ValvirelPersistenceManagerImp pm = (ValvirelPersistenceManagerImp) pms.get(i);
					if (pm.isActive() && !config.allowPmfCloseWithPmHavingOpenTx)
					{
						throw ExceptionHelper.getInstance().invalidOperation("The '" + ExceptionHelper.PERSISTENCEMANAGERFACTORY + "' can not be closed while an '" + ExceptionHelper.PERSISTENCEMANAGER + "' has an active transaction");
					}
				}
				closed = true;
			}
			for (int i = 0; i < pms.size(); i++)
			{
				ValvirelPersistenceManagerImp pm = (ValvirelPersistenceManagerImp) pms.get(i);
				if (pm.isActualClosed())
				{
					continue;
				}
				if (pm.isActive())
				{
					pmClosedAutoTxCount++;
					pm.rollback();
				}
				pmClosedAutoCount++;
				pm.getProxy().resetPM();
				pm.destroy();
			}
			if (smf != null)
			{
				smf.destroy();
			}
		}
	}
}
