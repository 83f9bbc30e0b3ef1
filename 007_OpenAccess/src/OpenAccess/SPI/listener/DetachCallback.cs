/*
 * Declares a parameterless pre-detach hook and a post-detach hook that receives the detached
 * object.
 */
namespace OpenAccess.SPI.listener
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface DetachCallback
	{
		void jdoPreDetach();

		void jdoPostDetach(object detached);
	}
}
