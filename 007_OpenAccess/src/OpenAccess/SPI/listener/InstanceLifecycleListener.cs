namespace OpenAccess.SPI.listener
{
	using System;
	using java.util;
	using com.ms.vjsharp.cor;

	/// <summary>
	/// Common base of the instance lifecycle listeners (create, load, store, clear, delete,
	/// dirty, detach, attach); a listener implements the ones for the events it wants.
	/// </summary>
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;java/util/EventListener;")]
	public interface InstanceLifecycleListener : EventListener
	{
	}
}
