using System;
using System.Data;
using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// A plain statement over one ADO.NET command of its connection. The command is made on first
	/// use; each execution first finishes the reader the previous one left open, and runs in the
	/// connection's current transaction.
	/// </summary>
	internal class StatementImp : Statement, IReaderOwner
	{
		protected ConnectionImp conImp;
		protected IADOFactory factory;
		protected CommandImp command;
		/// <summary>
		/// The reader of the last execution, until it is finished.
		/// </summary>
		protected IDataReader reader;
		/// <summary>
		/// Set once command.Prepare() has run; later binds only change parameter values.
		/// </summary>
		protected bool prepared;
		/// <summary>
		/// Makes a prepared statement refuse a value of another type than the one its parameter was
		/// first bound with.
		/// </summary>
		protected bool checkTypes = true;
		/// <summary>
		/// Row cap for the result sets; 0 means no limit.
		/// </summary>
		protected int maxRows;
		protected bool scrollable;

		private ResultSet currentResultSet;
		private int updateCount = -1;
		private object lastInsertId;
		private int fetchSize;

		internal StatementImp(ConnectionImp conImp, IADOFactory factory, bool scrollable)
		{
			this.conImp = conImp;
			this.factory = factory;
			this.scrollable = scrollable;
		}

		/// <summary>
		/// "S" for a statement; subclasses name their kind.
		/// </summary>
		protected virtual String GetTypeString()
		{
			return "S";
		}

		public override String ToString()
		{
			return GetTypeString() + "@" + java.lang.System.identityHashCode(this).ToString("X") + " " + conImp;
		}

		/// <summary>
		/// Throws an SQLException with the message.
		/// </summary>
		internal static void SQLException(String message)
		{
			throw new OpenAccess.RT.sql.SQLException(message);
		}

		protected CommandImp CreateCommand()
		{
			return new CommandImp(conImp.ADO.CreateCommand());
		}

		/// <summary>
		/// The key the last insert generated, where the factory reads one (MySQL); 0 otherwise.
		/// Drivers read it by reflection, so it must stay a public long property.
		/// </summary>
		public long LastInsertId
		{
			get { return lastInsertId == null ? 0 : Convert.ToInt64(lastInsertId); }
		}

		protected void setLastInsertId(object id)
		{
			lastInsertId = id;
		}

		protected void setCurrentResultSet(ResultSet rs)
		{
			currentResultSet = rs;
			updateCount = -1;
		}

		/// <summary>
		/// Wraps the open reader in a result set owned by this statement; the result set is
		/// scrollable when the statement is or when forceScrollable is set.
		/// </summary>
		protected ResultSet GenerateResultSet(bool forceScrollable)
		{
			setCurrentResultSet(new ResultSetImp(reader, scrollable || forceScrollable, maxRows, factory, this));
			return currentResultSet;
		}

		/// <summary>
		/// Closes the current result set or, when there is none, the reader the last execution
		/// left open. With disposeCommand the command is released as well, which ends the
		/// statement.
		/// </summary>
		protected void Finish(bool disposeCommand)
		{
			ResultSet rs = currentResultSet;
			currentResultSet = null;
			if (rs != null)
			{
				rs.close();
			}
			if (reader != null)
			{
				CloseReader(reader);
			}
			if (disposeCommand && command != null)
			{
				CommandImp c = command;
				command = null;
				prepared = false;
				c.Dispose();
			}
		}

		/// <summary>
		/// Finish for error paths: a second failure must not hide the first one.
		/// </summary>
		protected void SafeFinish(bool disposeCommand)
		{
			try
			{
				Finish(disposeCommand);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Finishes the previous execution and binds the command to the connection's current
		/// transaction.
		/// </summary>
		private void Begin(String sql)
		{
			Finish(false);
			if (command == null)
			{
				command = CreateCommand();
				if (fetchSize != 0)
					factory.SetFetchSize(command, fetchSize);
			}
			command.CommandText = sql;
			command.Connection = conImp.ADO;
			command.Transaction = conImp.CurrentTransaction;
			updateCount = -1;
		}

		#region IReaderOwner Members

		public void OpenReader(IDataReader rdr, CommandImp own)
		{
			conImp.OpenReader(rdr, own);
		}

		public void CloseReader(IDataReader rdr)
		{
			if (rdr == reader)
				reader = null;
			conImp.CloseReader(rdr);
		}

		#endregion

		#region Statement Members

		public ResultSet executeQuery(String sql)
		{
			try
			{
				Begin(sql);
				reader = command.ExecuteReader();
				setLastInsertId(null);
				conImp.OpenReader(reader, command);
				if (factory.HasRows(reader))
					return GenerateResultSet(false);
				setCurrentResultSet(new EmptyResultSetImp(reader, this));
				return currentResultSet;
			}
			catch (Exception e)
			{
				if (Trace.Enabled && command != null)
					Trace.WriteLine(command, e);
				SafeFinish(false);
				throw factory.MapException(e);
			}
		}

		public int executeUpdate(String sql)
		{
			try
			{
				Begin(sql);
				updateCount = command.ExecuteNonQuery();
				return updateCount;
			}
			catch (Exception e)
			{
				if (Trace.Enabled && command != null)
					Trace.WriteLine(command, e);
				throw factory.MapException(e);
			}
		}

		/// <summary>
		/// Where the factory needs a reader for updates (to learn the generated key) the statement
		/// runs as a reader; a reader without rows is an update and is closed at once.
		/// </summary>
		public bool execute(String sql)
		{
			try
			{
				Begin(sql);
				if (factory.UpdateNeedsReader())
				{
					reader = command.ExecuteReader(CommandBehavior.Default);
					setLastInsertId(factory.GetLastInsertId(command.ADO));
					if (factory.HasRows(reader))
					{
						conImp.OpenReader(reader, command);
						GenerateResultSet(false);
						return true;
					}
					updateCount = reader.RecordsAffected;
					IDataReader rdr = reader;
					reader = null;
					rdr.Close();
					return false;
				}
				updateCount = command.ExecuteNonQuery();
				return false;
			}
			catch (Exception e)
			{
				if (Trace.Enabled && command != null)
					Trace.WriteLine(command, e);
				SafeFinish(false);
				throw factory.MapException(e);
			}
		}

		public virtual void close()
		{
			Finish(true);
		}

		public ResultSet getResultSet()
		{
			return currentResultSet;
		}

		public int getUpdateCount()
		{
			return updateCount;
		}

		/// <summary>
		/// A command gives one result here, so moving on closes the current result set and reports
		/// that nothing follows.
		/// </summary>
		public bool getMoreResults()
		{
			try
			{
				Finish(false);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
			updateCount = -1;
			return false;
		}

		public int getMaxRows()
		{
			return maxRows;
		}

		public void setMaxRows(int max)
		{
			if (max < 0)
				SQLException("maxRows must be >= 0");
			maxRows = max;
		}

		public int getFetchSize()
		{
			return fetchSize;
		}

		public void setFetchSize(int rows)
		{
			fetchSize = rows;
			if (command != null)
				factory.SetFetchSize(command, rows);
		}

		public void cancel()
		{
			try
			{
				if (command != null)
					command.Cancel();
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public Connection getConnection()
		{
			return conImp;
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

		public int getResultSetType()
		{
			return scrollable ? ResultSet.TYPE_SCROLL_INSENSITIVE : ResultSet.TYPE_FORWARD_ONLY;
		}

		public int getResultSetConcurrency()
		{
			return ResultSet.CONCUR_READ_ONLY;
		}

		/// <summary>
		/// Nothing is batched on a plain statement, so there is nothing to clear.
		/// </summary>
		public virtual void clearBatch()
		{
		}

		public void addBatch(String sql)
		{
			throw DBDriver.NotImplemented("addBatch");
		}

		public int[] executeBatch()
		{
			throw DBDriver.NotImplemented("executeBatch");
		}

		public int getMaxFieldSize()
		{
			throw DBDriver.NotImplemented("getMaxFieldSize");
		}

		public void setMaxFieldSize(int max)
		{
			throw DBDriver.NotImplemented("setMaxFieldSize");
		}

		public void setEscapeProcessing(bool enable)
		{
			throw DBDriver.NotImplemented("setEscapeProcessing");
		}

		public int getQueryTimeout()
		{
			throw DBDriver.NotImplemented("getQueryTimeout");
		}

		public void setQueryTimeout(int seconds)
		{
			throw DBDriver.NotImplemented("setQueryTimeout");
		}

		public void setCursorName(String name)
		{
			throw DBDriver.NotSupported("setCursorName");
		}

		public void setFetchDirection(int direction)
		{
			throw DBDriver.NotImplemented("setFetchDirection");
		}

		public int getFetchDirection()
		{
			throw DBDriver.NotImplemented("getFetchDirection");
		}

		public bool getMoreResults(int current)
		{
			throw DBDriver.NotImplemented("getMoreResults(int)");
		}

		public ResultSet getGeneratedKeys()
		{
			throw DBDriver.NotSupported("getGeneratedKeys");
		}

		public int executeUpdate(String sql, int autoGeneratedKeys)
		{
			throw DBDriver.NotSupported("executeUpdate(String,int)");
		}

		public int executeUpdate(String sql, int[] columnIndexes)
		{
			throw DBDriver.NotSupported("executeUpdate(String,int[])");
		}

		public int executeUpdate(String sql, String[] columnNames)
		{
			throw DBDriver.NotSupported("executeUpdate(String,String[])");
		}

		public bool execute(String sql, int autoGeneratedKeys)
		{
			throw DBDriver.NotSupported("execute(String,int)");
		}

		public bool execute(String sql, int[] columnIndexes)
		{
			throw DBDriver.NotSupported("execute(String,int[])");
		}

		public bool execute(String sql, String[] columnNames)
		{
			throw DBDriver.NotSupported("execute(String,String[])");
		}

		public int getResultSetHoldability()
		{
			throw DBDriver.NotImplemented("getResultSetHoldability");
		}

		#endregion
	}
}
