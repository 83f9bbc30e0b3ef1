/*
 * Extends InstanceLifecycleListener with a pre-clear and a post-clear call, each of which receives
 * an InstanceLifecycleEvent argument.
 */
namespace OpenAccess.SPI.listener
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/SPI/listener/InstanceLifecycleListener;")]
	public interface ClearLifecycleListener : InstanceLifecycleListener
	{
		void preClear(InstanceLifecycleEvent @event);

		void postClear(InstanceLifecycleEvent @event);
	}
}
