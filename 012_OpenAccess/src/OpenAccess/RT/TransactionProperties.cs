/*
 * Holds transaction settings: optimistic concurrency, retain values and refresh of read objects
 * are on by default, and restore values is off. When built with a transaction, every setter throws
 * TransactionException while that transaction is active. CopyTo writes all four values through the
 * target's setters, so the target's own checks apply.
 */
using OpenAccess;
using OpenAccess.Exceptions;

namespace OpenAccess.RT {
public sealed class TransactionProperties : ITransactionProperties 	{
	
	private bool restoreValues;
	private TransactionMode concurrency = TransactionMode.OPTIMISTIC;
	private bool retainValues = true;
	private bool refreshReadObjectsInNewTransaction = true;
	
	private ITransaction txn;

	public TransactionProperties() 	{
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public TransactionProperties(ITransaction _txn) {
		txn = _txn;
	}

	public void CopyTo(ITransactionProperties other) {
		other.Concurrency = concurrency;
		other.RetainValues = retainValues;
		other.RestoreValues = restoreValues;
		other.RefreshReadObjectsInNewTransaction = refreshReadObjectsInNewTransaction;
	}

	/// <summary>
	/// A null txn skips the check, so properties created with the parameterless constructor can
	/// always change.
	/// </summary>
	private void CheckActive() {
		if (txn != null && txn.IsActive) {
			throw new TransactionException("Transaction properties cannot be modified for active transactions.", null, OpenAccessException.Failure.TransactionActive);
		}
	}

	#region ITransactionProperties Members

	public bool RetainValues {
		get {
			return this.retainValues;
		}
		set {
			CheckActive();
			this.retainValues = value;
		}
	}

	public bool RestoreValues
	{
		get
		{
			return this.restoreValues;
		} 
		set
		{
			CheckActive();
			this.restoreValues = value; 
		}
	}


	public TransactionMode Concurrency {
		get {
			return concurrency;
		}
		set {
			CheckActive();
			concurrency = value; 
		}
	}

	public bool RefreshReadObjectsInNewTransaction {
		get {
			return refreshReadObjectsInNewTransaction;
		}
		set {
			CheckActive();
			refreshReadObjectsInNewTransaction = value;
		}
	}
	#endregion
}
}
