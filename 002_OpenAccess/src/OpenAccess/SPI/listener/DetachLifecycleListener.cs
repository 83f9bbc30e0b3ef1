/*
 * Listener for detach events, notified before and after detaching with an InstanceLifecycleEvent.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface DetachLifecycleListener : OpenAccess.SPI.listener.InstanceLifecycleListener
	{
		void preDetach(InstanceLifecycleEvent @event);
		void postDetach(InstanceLifecycleEvent @event);
	}
}
