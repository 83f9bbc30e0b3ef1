/*
 * A java.util.EventListener with one callback, registerClass, which is passed a
 * RegisterClassEvent.
 */
using System;
using java.util;

namespace OpenAccess.SPI.dataobjects
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;java/util/EventListener;")]
	public interface RegisterClassListener : EventListener
	{
		void registerClass(RegisterClassEvent @event);
	}
}
