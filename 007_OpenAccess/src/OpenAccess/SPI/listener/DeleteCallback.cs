/*
 * Declares one parameterless hook, jdoPreDelete, which returns nothing.
 */
namespace OpenAccess.SPI.listener
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface DeleteCallback
	{
		void jdoPreDelete();
	}
}
