/*
 * Extends Transaction with register and unregister for BoundToTransaction dependents, whose three
 * hooks the transaction can then call.
 */
namespace com.valvirel.spi
{
	using System;
	using OpenAccess.RT;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	[JavaInterfaces("1;OpenAccess/RT/Transaction;")]
	public interface ExtendedTransaction : Transaction
	{
		void register(BoundToTransaction dep);

		void unregister(BoundToTransaction dep);
	}
}
