/*
 * Hook run on an instance after its fields are loaded.
 */
namespace OpenAccess.SPI.listener
{
	using OpenAccess.RT;
	
	public interface LoadCallback
	{
		void jdoPostLoad();
	}
}
