/*
 * Extends InstanceLifecycleListener with a pre-dirty and a post-dirty call, each of which receives
 * an InstanceLifecycleEvent argument.
 */
namespace OpenAccess.SPI.listener
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/SPI/listener/InstanceLifecycleListener;")]
	public interface DirtyLifecycleListener : InstanceLifecycleListener
	{
		void preDirty(InstanceLifecycleEvent @event);

		void postDirty(InstanceLifecycleEvent @event);
	}
}
