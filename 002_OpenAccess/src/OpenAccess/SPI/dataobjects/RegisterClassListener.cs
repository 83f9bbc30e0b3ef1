using System;
namespace OpenAccess.SPI.dataobjects
{
	
	/// <summary>
	/// Notified when a persistent class registers itself with the runtime.
	/// </summary>
	[CLSCompliant(false)]
	public interface RegisterClassListener : java.util.EventListener
	{
		/// <summary> For internal use only.</summary>
		void registerClass(RegisterClassEvent @event);
	}
}
