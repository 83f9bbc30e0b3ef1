/*
 * Hook run on an instance before it is stored.
 */
namespace OpenAccess.SPI.listener
{
	using OpenAccess.RT;
	
	public interface StoreCallback
	{
		void jdoPreStore();
	}
}
