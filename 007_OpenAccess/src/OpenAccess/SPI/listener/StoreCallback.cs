/*
 * Declares one parameterless hook, jdoPreStore, which returns nothing.
 */
namespace OpenAccess.SPI.listener
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface StoreCallback
	{
		void jdoPreStore();
	}
}
