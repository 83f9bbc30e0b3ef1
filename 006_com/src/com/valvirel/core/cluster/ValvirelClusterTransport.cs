using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.cluster
{
	/// <summary>
	/// Sends the evictions of the shared cache of one factory to the other factories of a
	/// cluster and hands theirs to this one (cache listener).
	/// </summary>
	[JavaInterface]
	public interface ValvirelClusterTransport
	{
		/// <summary>Starts the transport; messages from other nodes go to cache.</summary>
		void init(ClusterMessageDelegateCache cache, String serverName, int flags);

		/// <summary>Tells the other nodes to evict the given OIDs.</summary>
		void sendEvict(Object[] oids);

		/// <summary>Tells the other nodes to evict everything.</summary>
		void sendEvictAll();
	}
}
