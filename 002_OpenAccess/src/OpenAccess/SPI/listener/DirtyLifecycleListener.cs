/*
 * Listener for dirty events, notified before and after an instance becomes dirty, with an
 * InstanceLifecycleEvent.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface DirtyLifecycleListener : OpenAccess.SPI.listener.InstanceLifecycleListener
	{
		void preDirty(InstanceLifecycleEvent @event);
		void postDirty(InstanceLifecycleEvent @event);
	}
}
