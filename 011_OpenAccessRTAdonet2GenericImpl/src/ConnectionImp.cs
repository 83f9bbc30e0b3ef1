using System;
using System.Collections;
using System.Data;
using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// A connection over one open ADO.NET connection. In auto-commit mode (the start) every command
	/// commits on its own; otherwise the first command after connect, commit or rollback begins an
	/// ADO.NET transaction at the chosen isolation level, and every command runs in it. The readers
	/// the statements open are tracked here, so that commit, rollback and close can finish them
	/// first.
	/// </summary>
	internal sealed class ConnectionImp : Connection, IReaderOwner
	{
		private readonly IDbConnection ado;
		private readonly IADOFactory factory;
		/// <summary>
		/// "database:user", for messages and traces.
		/// </summary>
		private readonly String id;
		private IDbTransaction transaction;
		private bool autoCommit = true;
		private bool readOnly;
		private int isolation = Connection.TRANSACTION_READ_COMMITTED;
		/// <summary>
		/// Open reader to the command that opened it.
		/// </summary>
		private readonly Hashtable openReaders = new Hashtable();

		internal ConnectionImp(IDbConnection con, IADOFactory factory, String id)
		{
			this.ado = con;
			this.factory = factory;
			this.id = id;
		}

		internal IDbConnection ADO
		{
			get { return ado; }
		}

		/// <summary>
		/// The transaction a command must run in: none in auto-commit mode, else the open one,
		/// which is begun here when there is none yet.
		/// </summary>
		internal IDbTransaction CurrentTransaction
		{
			get
			{
				if (autoCommit)
					return null;
				if (transaction == null)
				{
					transaction = ado.BeginTransaction(AdoIsolationLevel(isolation));
					if (Trace.Enabled)
						Trace.WriteLine(transaction, AdoEvent.TXNBEGIN);
				}
				return transaction;
			}
		}

		private static IsolationLevel AdoIsolationLevel(int level)
		{
			switch (level)
			{
				case Connection.TRANSACTION_READ_UNCOMMITTED:
					return IsolationLevel.ReadUncommitted;
				case Connection.TRANSACTION_READ_COMMITTED:
					return IsolationLevel.ReadCommitted;
				case Connection.TRANSACTION_REPEATABLE_READ:
					return IsolationLevel.RepeatableRead;
				case Connection.TRANSACTION_SERIALIZABLE:
					return IsolationLevel.Serializable;
			}
			throw new OpenAccess.RT.sql.SQLException("Transaction isolation level " + level + " not supported.");
		}

		public override String ToString()
		{
			return id;
		}

		#region IReaderOwner Members

		public void OpenReader(IDataReader rdr, CommandImp own)
		{
			openReaders[rdr] = own;
			if (Trace.Enabled)
				Trace.WriteLine(own, rdr, true);
		}

		/// <summary>
		/// Closing a reader twice is harmless: the second call finds it no longer open.
		/// </summary>
		public void CloseReader(IDataReader rdr)
		{
			CommandImp own = (CommandImp) openReaders[rdr];
			if (own != null)
			{
				openReaders.Remove(rdr);
				if (Trace.Enabled)
					Trace.WriteLine(own, rdr, false);
			}
			rdr.Close();
		}

		private void CloseReaders()
		{
			foreach (IDataReader rdr in new ArrayList(openReaders.Keys))
			{
				CloseReader(rdr);
			}
		}

		#endregion

		#region Connection Members

		public Statement createStatement()
		{
			return new StatementImp(this, factory, false);
		}

		public Statement createStatement(int resultSetType, int resultSetConcurrency)
		{
			CheckConcurrency(resultSetConcurrency);
			return new StatementImp(this, factory, resultSetType != ResultSet.TYPE_FORWARD_ONLY);
		}

		public PreparedStatement prepareStatement(String sql)
		{
			return new PreparedStatementImp(this, sql, factory, false);
		}

		public PreparedStatement prepareStatement(String sql, int resultSetType, int resultSetConcurrency)
		{
			CheckConcurrency(resultSetConcurrency);
			return new PreparedStatementImp(this, sql, factory, resultSetType != ResultSet.TYPE_FORWARD_ONLY);
		}

		/// <summary>
		/// Result sets are read-only copies of a reader; they cannot write back.
		/// </summary>
		private static void CheckConcurrency(int resultSetConcurrency)
		{
			if (resultSetConcurrency != ResultSet.CONCUR_READ_ONLY)
				throw DBDriver.NotSupported("updatable result sets");
		}

		/// <summary>
		/// The driver does no escape processing, so the SQL runs as given.
		/// </summary>
		public String nativeSQL(String sql)
		{
			return sql;
		}

		/// <summary>
		/// Turning auto-commit on commits the open transaction, as it would have been committed
		/// statement by statement.
		/// </summary>
		public void setAutoCommit(bool autoCommit)
		{
			if (this.autoCommit == autoCommit)
				return;
			if (autoCommit)
				commit();
			this.autoCommit = autoCommit;
		}

		public bool getAutoCommit()
		{
			return autoCommit;
		}

		public void commit()
		{
			EndTransaction(true);
		}

		public void rollback()
		{
			EndTransaction(false);
		}

		/// <summary>
		/// Commits or rolls back the open transaction, if there is one, after finishing its readers;
		/// the transaction is disposed of either way.
		/// </summary>
		private void EndTransaction(bool commit)
		{
			IDbTransaction t = transaction;
			if (t == null)
				return;
			try
			{
				CloseReaders();
				if (Trace.Enabled)
					Trace.WriteLine(t, commit ? AdoEvent.TXNCOMMIT : AdoEvent.TXNROLLBACK);
				if (commit)
					t.Commit();
				else
					t.Rollback();
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
			finally
			{
				transaction = null;
				try
				{
					t.Dispose();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Work not committed is rolled back.
		/// </summary>
		public void close()
		{
			if (isClosed())
				return;
			try
			{
				rollback();
			}
			finally
			{
				try
				{
					if (Trace.Enabled)
						Trace.WriteLine(ado, this, AdoEvent.CLOSECONNECTION, null);
					ado.Close();
					ado.Dispose();
				}
				catch (Exception e)
				{
					throw factory.MapException(e);
				}
			}
		}

		public bool isClosed()
		{
			return ado.State == ConnectionState.Closed;
		}

		public DatabaseMetaData getMetaData()
		{
			return new DatabaseMetaDataImp(this, factory);
		}

		/// <summary>
		/// A hint only: ADO.NET has no read-only connections, so it is kept and reported.
		/// </summary>
		public void setReadOnly(bool readOnly)
		{
			this.readOnly = readOnly;
		}

		public bool isReadOnly()
		{
			return readOnly;
		}

		public void setCatalog(String catalog)
		{
			try
			{
				ado.ChangeDatabase(catalog);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public String getCatalog()
		{
			return ado.Database;
		}

		/// <summary>
		/// Takes effect with the next transaction; the open one keeps the level it was begun with.
		/// </summary>
		public void setTransactionIsolation(int level)
		{
			AdoIsolationLevel(level);
			isolation = level;
			if (Trace.Enabled)
				Trace.WriteLine(ado, this, AdoEvent.CHANGEISOLEVEL, AdoIsolationLevel(level).ToString());
		}

		public int getTransactionIsolation()
		{
			return isolation;
		}

		/// <summary>
		/// ADO.NET reports no warnings, so there are none to give.
		/// </summary>
		public SQLWarning getWarnings()
		{
			return null;
		}

		public void clearWarnings()
		{
		}

		public CallableStatement prepareCall(String sql, String[] paramNames)
		{
			throw DBDriver.NotImplemented("prepareCall");
		}

		public CallableStatement prepareCall(String sql, String[] paramNames, int resultSetType, int resultSetConcurrency)
		{
			throw DBDriver.NotImplemented("prepareCall");
		}

		public CallableStatement prepareCall(String s, int i1, int i2, int i3)
		{
			throw DBDriver.NotImplemented("prepareCall");
		}

		public java.util.Map getTypeMap()
		{
			throw DBDriver.NotSupported("getTypeMap");
		}

		public void setTypeMap(java.util.Map map)
		{
			throw DBDriver.NotSupported("setTypeMap");
		}

		public void setHoldability(int i)
		{
			throw DBDriver.NotSupported("setHoldability");
		}

		public int getHoldability()
		{
			throw DBDriver.NotSupported("getHoldability");
		}

		public Savepoint setSavepoint()
		{
			throw DBDriver.NotSupported("setSavepoint");
		}

		public Savepoint setSavepoint(String s)
		{
			throw DBDriver.NotSupported("setSavepoint");
		}

		public void rollback(Savepoint s)
		{
			throw DBDriver.NotSupported("rollback(Savepoint)");
		}

		public void releaseSavepoint(Savepoint s)
		{
			throw DBDriver.NotSupported("releaseSavepoint");
		}

		public Statement createStatement(int i1, int i2, int i3)
		{
			throw DBDriver.NotSupported("createStatement with holdability");
		}

		public PreparedStatement prepareStatement(String s, int i1, int i2, int i3)
		{
			throw DBDriver.NotSupported("prepareStatement with holdability");
		}

		public PreparedStatement prepareStatement(String s, int i1)
		{
			throw DBDriver.NotSupported("prepareStatement with generated keys");
		}

		public PreparedStatement prepareStatement(String s, int[] i1)
		{
			throw DBDriver.NotSupported("prepareStatement with generated keys");
		}

		public PreparedStatement prepareStatement(String s, String[] s2)
		{
			throw DBDriver.NotSupported("prepareStatement with generated keys");
		}

		#endregion
	}
}
