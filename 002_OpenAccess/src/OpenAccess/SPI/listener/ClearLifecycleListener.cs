/*
 * Listener for clear events, notified before and after clearing with an InstanceLifecycleEvent.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface ClearLifecycleListener : OpenAccess.SPI.listener.InstanceLifecycleListener
	{
		void preClear(InstanceLifecycleEvent @event);
		void postClear(InstanceLifecycleEvent @event);
	}
}
