/*
 * Adapts a persistence-manager transaction proxy to ITransaction and reads settings and state from
 * the owning ObjectScope. Begin first pushes the scope's TransactionProperties onto the proxy, so
 * those properties must be set before Begin. The concurrency mode maps to an optimistic flag plus
 * a datastore locking mode. Lock raises the locking mode for one refresh when it is off and turns
 * it off again afterwards.
 */
using System;
using com.valvirel.core.jdo;
using OpenAccess;
using OpenAccess.Exceptions;
namespace OpenAccess.RT
{
	/// <summary>
	/// Implementation of OpenAccess.ITransaction. This wraps the JDO Transaction interface.
	/// </summary>
	internal sealed class TransactionImpl : ITransaction
	{
		/// <summary>
		/// These values are written to the persistence manager's datastore locking setting by
		/// EnableImplicitWriteLocks and DisableImplicitWriteLocks.
		/// </summary>
		private const int DATASTORE_TX_LOCKING_OFF = 1;
		private const int DATASTORE_TX_LOCKING_READ_WRITE = 3;

		private PMProxy del;
		ObjectScope os;

		internal TransactionImpl(Transaction _del, ObjectScope o) {
			// The Transaction passed in must actually be a PMProxy; otherwise this cast throws
			// InvalidCastException.
			del = (PMProxy)_del;
			os = o;
		}

		private static System.String ILLEGAL_MODE="Concurrency mode not supported. Use OPTIMISTIC|NO_LOST_UPDATES or PESSIMISTIC";

		internal void CheckNotDisposed() {
			if (os.ExtendedPersistenceManager.isClosed()) {
				throw new ObjectDisposedException("the ObjectScope is disposed");
			}
		}

		/// <summary>
		/// The check runs before setProperties, so an active transaction's settings are never
		/// changed. The properties are applied before del.begin starts the transaction.
		/// </summary>
		public void Begin() {
			CheckNotDisposed();
			if (Level == 0)
				setProperties();
			else
				throw new System.Exception("Transaction already active");
			del.begin();
		}

		/// <summary>
		/// If commit throws while the transaction is still active, a rollback is attempted and any
		/// error from it is swallowed. The original commit exception is then rethrown.
		/// </summary>
		public void Commit()  {
			try {
				del.commit();
			}
			catch (System.Exception) {
				if (del.isActive()) {
					try {
						del.rollback();
					} catch (System.Exception) {}
				}
				throw;
			}
		}

		public void Rollback() {
			del.rollback();
		}

		public void Checkpoint() {
			throw BindingSupportImpl.Instance.notImplemented("Checkpoint");
		}

		public void Flush() {
			os.ExtendedPersistenceManager.flush();
		}

		/// <summary>
		/// Returns false once the persistence manager is closed, whatever the proxy reports.
		/// </summary>
		public bool IsActive {
			get {
				return !os.ExtendedPersistenceManager.isClosed() && del.isActive(); 
			}
		}

		public bool IsDirty {
			get {
				return os.ExtendedPersistenceManager.isDirty();
			}
		}

		public System.Collections.IList DirtyObjects {
			get {
				java.util.List dirtyCol= os.ExtendedPersistenceManager.valvirelAllDirtyInstances();
				return new System.Collections.ArrayList(dirtyCol.toArray());
			}
		}

		/// <summary>
		/// Only 0 or 1 is returned; transactions do not nest.
		/// </summary>
		public int Level {
			get {
				if (IsActive) 
					return 1;
				else
					return 0;
			}
		}

		/// <summary>
		/// Throws in optimistic mode. SHARED calls retrieve; any other mode calls refresh. If
		/// locking was off, read/write locking is enabled for the refresh and turned off again in
		/// finally, even when refresh throws.
		/// </summary>
		public void Lock(object target, LockMode lm) {
			if (os.TransactionProperties.Concurrency == TransactionMode.OPTIMISTIC) {
				throw BindingSupportImpl.Instance.unsupported("explicit locking in optimistic transactions");
			}
			if (OpenAccess.LockMode.SHARED == lm) {
				os.ExtendedPersistenceManager.retrieve(target);
			} else {
				bool resetImplicitLocking = false;
				try {
					if (DatastoreTxnLockingMode == DATASTORE_TX_LOCKING_OFF) {
						resetImplicitLocking = true;
						EnableImplicitWriteLocks();
					}
					os.ExtendedPersistenceManager.refresh(target);
				}
				finally {
					if (resetImplicitLocking) DisableImplicitWriteLocks();
				}
			}
		}

		internal int DatastoreTxnLockingMode {
			get {
				return os.ExtendedPersistenceManager.getDatastoreTxLocking();
			}
			set {
				os.ExtendedPersistenceManager.setDatastoreTxLocking(value);
			}
		}

		internal void EnableImplicitWriteLocks() {
			DatastoreTxnLockingMode = DATASTORE_TX_LOCKING_READ_WRITE;
		}

		internal void DisableImplicitWriteLocks() {
			DatastoreTxnLockingMode = DATASTORE_TX_LOCKING_OFF;
		}

		private System.Exception illegalEx() {
			return new ArgumentOutOfRangeException("Concurrency", os.TransactionProperties.Concurrency, ILLEGAL_MODE);
		}

		/// <summary>
		/// OPTIMISTIC sets optimistic true and leaves locking as it is. PESSIMISTIC sets it false
		/// with locking off. NOLOCK sets it false with read/write locking. Any other mode throws
		/// ArgumentOutOfRangeException before the value flags are copied.
		/// </summary>
		private void setProperties() {
			CheckNotDisposed();
			OpenAccess.TransactionMode TM=os.TransactionProperties.Concurrency;
			if (TM == OpenAccess.TransactionMode.OPTIMISTIC) {
				del.setOptimistic(true);
			}
			else if (TM == TransactionMode.PESSIMISTIC) {
				del.setOptimistic(false);
				DisableImplicitWriteLocks();
			} 
			else if (TM == TransactionMode.NOLOCK) {
				del.setOptimistic(false);
				EnableImplicitWriteLocks();
			} 
			else {
				throw illegalEx();
			}
			del.setRestoreValues(os.TransactionProperties.RestoreValues);
			del.setRetainValues(os.TransactionProperties.RetainValues);
			del.getRealPMNoCheck().setRefreshPNTObjects(os.TransactionProperties.RefreshReadObjectsInNewTransaction);
		}
		
	}
}
