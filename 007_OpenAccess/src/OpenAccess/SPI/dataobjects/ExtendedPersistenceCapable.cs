/*
 * Declares a getter and setter pair for one long seal value.
 */
namespace OpenAccess.SPI.dataobjects
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface ExtendedPersistenceCapable
	{
		long GetSeal();
		
		void SetSeal(long seal);
	}
}
