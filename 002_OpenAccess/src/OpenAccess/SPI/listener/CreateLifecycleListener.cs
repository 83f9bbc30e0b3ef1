/*
 * Listener notified after an instance is created; there is no pre-create call.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface CreateLifecycleListener : OpenAccess.SPI.listener.InstanceLifecycleListener
	{
		void postCreate(InstanceLifecycleEvent @event);
	}
}
