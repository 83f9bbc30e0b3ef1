using System;
using com.valvirel.core.common;
using com.valvirel.core.metadata;
using com.valvirel.core.storagemanager;

namespace com.valvirel.core.cluster
{
	/// <summary>
	/// The shared cache of a factory in a cluster: it works on its delegate and tells the
	/// other nodes, through the transport, which instances to evict; evictions received from
	/// them are applied to the delegate.
	/// </summary>
	public class ClusterMessageDelegateCache : StorageCache
	{
		private readonly StorageCache dlg;
		private readonly ValvirelClusterTransport transport;

		public ClusterMessageDelegateCache(StorageCache dlg, ValvirelClusterTransport transport)
		{
			this.dlg = dlg;
			this.transport = transport;
		}

		public virtual bool contains(Object oid)
		{
			return dlg.contains(oid);
		}

		public virtual State getState(OID oid)
		{
			return dlg.getState(oid);
		}

		public virtual void add(OID oid, State state)
		{
			dlg.add(oid, state);
		}

		public virtual void evict(OID oid)
		{
			dlg.evict(oid);
			transport.sendEvict(new Object[] { oid });
		}

		public virtual void evictAll(ClassMetaData cmd, bool includeSubclasses)
		{
			dlg.evictAll(cmd, includeSubclasses);
			transport.sendEvictAll();
		}

		public virtual void evictAll()
		{
			dlg.evictAll();
			transport.sendEvictAll();
		}

		/// <summary>An eviction received from another node.</summary>
		public virtual void receivedEvict(Object[] oids)
		{
			for (int i = 0; i < oids.Length; i++)
			{
				dlg.evict((OID) oids[i]);
			}
		}

		/// <summary>An evict all received from another node.</summary>
		public virtual void receivedEvictAll()
		{
			dlg.evictAll();
		}
	}
}
