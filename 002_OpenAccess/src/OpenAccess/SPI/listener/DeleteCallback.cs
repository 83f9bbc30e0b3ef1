/*
 * Hook run on an instance before it is deleted.
 */
namespace OpenAccess.SPI.listener
{
	using OpenAccess.RT;
	
	public interface DeleteCallback
	{
		void jdoPreDelete();
	}
}
