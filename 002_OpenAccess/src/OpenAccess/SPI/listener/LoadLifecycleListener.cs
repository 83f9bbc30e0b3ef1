/*
 * Listener notified after an instance is loaded; only a post-load call exists.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface LoadLifecycleListener : OpenAccess.SPI.listener.InstanceLifecycleListener
	{
		void postLoad(InstanceLifecycleEvent @event);
	}
}
