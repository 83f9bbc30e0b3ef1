/*
 * Declares three parameterless void calls that ExtendedTransaction can make on a dependent
 * registered with it.
 */
namespace com.valvirel.spi
{
	using com.ms.vjsharp.cor;
	
	[JavaInterface]
	public interface BoundToTransaction
	{
		void transactionPreTerminate();

		void transactionTerminated();

		void transactionPrePrepare();
	}
}
