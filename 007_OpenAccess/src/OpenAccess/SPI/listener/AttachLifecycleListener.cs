/*
 * Extends InstanceLifecycleListener with a pre-attach and a post-attach call, each passed an
 * InstanceLifecycleEvent describing the instance.
 */
namespace OpenAccess.SPI.listener
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/SPI/listener/InstanceLifecycleListener;")]
	public interface AttachLifecycleListener : InstanceLifecycleListener
	{
		void preAttach(InstanceLifecycleEvent @event);

		void postAttach(InstanceLifecycleEvent @event);
	}
}
