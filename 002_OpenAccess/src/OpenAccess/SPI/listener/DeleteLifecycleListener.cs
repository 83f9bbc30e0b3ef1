/*
 * Listener for delete events, notified before and after deletion with an InstanceLifecycleEvent.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface DeleteLifecycleListener : OpenAccess.SPI.listener.InstanceLifecycleListener
	{
		void preDelete(InstanceLifecycleEvent @event);
		void postDelete(InstanceLifecycleEvent @event);
	}
}
