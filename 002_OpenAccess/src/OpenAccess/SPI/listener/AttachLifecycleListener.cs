/*
 * Listener for attach events, called before and after with an InstanceLifecycleEvent; it extends
 * InstanceLifecycleListener.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	
	[CLSCompliant(false)]
	public interface AttachLifecycleListener : OpenAccess.SPI.listener.InstanceLifecycleListener
	{
		void preAttach(InstanceLifecycleEvent @event);
		void postAttach(InstanceLifecycleEvent @event);
	}
}
