/*
 * Listener for store events, notified before and after storing with an InstanceLifecycleEvent.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface StoreLifecycleListener : OpenAccess.SPI.listener.InstanceLifecycleListener
	{
		void preStore(InstanceLifecycleEvent @event);
		void postStore(InstanceLifecycleEvent @event);
	}
}
