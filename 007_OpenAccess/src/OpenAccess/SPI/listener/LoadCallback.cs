/*
 * Declares one parameterless hook, jdoPostLoad, which returns nothing.
 */
namespace OpenAccess.SPI.listener
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface LoadCallback
	{
		void jdoPostLoad();
	}
}
