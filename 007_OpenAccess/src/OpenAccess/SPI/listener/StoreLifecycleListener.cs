/*
 * Extends InstanceLifecycleListener with a pre-store and a post-store call, each of which receives
 * an InstanceLifecycleEvent argument.
 */
namespace OpenAccess.SPI.listener
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/SPI/listener/InstanceLifecycleListener;")]
	public interface StoreLifecycleListener : InstanceLifecycleListener
	{
		void preStore(InstanceLifecycleEvent @event);

		void postStore(InstanceLifecycleEvent @event);
	}
}
