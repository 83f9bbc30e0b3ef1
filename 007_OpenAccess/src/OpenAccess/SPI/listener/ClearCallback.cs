/*
 * Declares one parameterless hook, jdoPreClear, which returns nothing.
 */
namespace OpenAccess.SPI.listener
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface ClearCallback
	{
		void jdoPreClear();
	}
}
