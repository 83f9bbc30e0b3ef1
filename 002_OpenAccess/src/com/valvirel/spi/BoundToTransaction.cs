namespace com.valvirel.spi
{
	
	/// <summary> This interface is used to inject additional behavior into a transaction's
	/// phases on the control of a plugin.
	/// </summary>
	public interface BoundToTransaction
	{
		
		/// <summary> The transaction will invoke this method before its own pre-termination.
		/// The plugin may influence the transaction termination by throwing exceptions.
		/// </summary>
		/// <seealso cref="ExtendedTransaction#commit">
		/// </seealso>
		/// <seealso cref="ExtendedTransaction#rollback">
		/// </seealso>
		void  transactionPreTerminate();
		
		/// <summary> The transaction will invoke this method after its own termination.
		/// The plugin may contribute further side-effects
		/// </summary>
		/// <seealso cref="ExtendedTransaction#commit">
		/// </seealso>
		/// <seealso cref="ExtendedTransaction#rollback">
		/// </seealso>
		void  transactionTerminated();
		
		/// <summary> The transaction will invoke this method after its own pre-prepare.
		/// The plugin may help the transaction to vote on commit.
		/// This method is only called if the transaction supports prepare phase.
		/// </summary>
		/// <seealso cref="ExtendedTransaction#prepare">
		/// </seealso>
		
		void  transactionPrePrepare();
	}
}
