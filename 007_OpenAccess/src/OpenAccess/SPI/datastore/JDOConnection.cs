/*
 * Declares one call that returns the underlying connection, typed only as object.
 */
namespace OpenAccess.SPI.datastore
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface JDOConnection
	{
		object getNativeConnection();
	}
}
