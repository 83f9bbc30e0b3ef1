/*
 * Hook run on an instance before it is cleared.
 */
namespace OpenAccess.SPI.listener
{
	using OpenAccess.RT;
	
	public interface ClearCallback
	{
		void jdoPreClear();
	}
}
