/*
 * Transaction that accepts BoundToTransaction participants through register and unregister.
 */
using System;
namespace com.valvirel.spi
{
	
	[CLSCompliant(false)]

	public interface ExtendedTransaction:OpenAccess.RT.Transaction
	{
		void  register(BoundToTransaction dep);
		void  unregister(BoundToTransaction dep);
	}
}
