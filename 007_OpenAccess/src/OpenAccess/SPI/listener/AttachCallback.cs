/*
 * Declares a parameterless pre-attach hook and a post-attach hook that receives the attached
 * object.
 */
namespace OpenAccess.SPI.listener
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface AttachCallback
	{
		void jdoPreAttach();

		void jdoPostAttach(object attached);
	}
}
