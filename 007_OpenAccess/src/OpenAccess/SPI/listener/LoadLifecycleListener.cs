/*
 * Extends InstanceLifecycleListener with one call, postLoad, and has no matching pre-load call.
 */
namespace OpenAccess.SPI.listener
{
	using System;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/SPI/listener/InstanceLifecycleListener;")]
	public interface LoadLifecycleListener : InstanceLifecycleListener
	{
		void postLoad(InstanceLifecycleEvent @event);
	}
}
