/*
 * Extends InstanceLifecycleListener with a pre-delete and a post-delete call, each of which
 * receives an InstanceLifecycleEvent argument.
 */
namespace OpenAccess.SPI.listener
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/SPI/listener/InstanceLifecycleListener;")]
	public interface DeleteLifecycleListener : InstanceLifecycleListener
	{
		void preDelete(InstanceLifecycleEvent @event);

		void postDelete(InstanceLifecycleEvent @event);
	}
}
