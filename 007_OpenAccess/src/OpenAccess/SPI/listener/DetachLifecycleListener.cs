/*
 * Extends InstanceLifecycleListener with a pre-detach and a post-detach call, each of which
 * receives an InstanceLifecycleEvent argument.
 */
namespace OpenAccess.SPI.listener
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/SPI/listener/InstanceLifecycleListener;")]
	public interface DetachLifecycleListener : InstanceLifecycleListener
	{
		void preDetach(InstanceLifecycleEvent @event);

		void postDetach(InstanceLifecycleEvent @event);
	}
}
