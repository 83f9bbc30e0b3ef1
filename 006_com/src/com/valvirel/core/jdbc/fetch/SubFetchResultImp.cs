using System;

namespace com.valvirel.core.jdbc.fetch
{
	using StateContainer = com.valvirel.core.server.StateContainer;
	using Connection = OpenAccess.RT.sql.Connection;
	using PreparedStatement = OpenAccess.RT.sql.PreparedStatement;
	using ResultSet = OpenAccess.RT.sql.ResultSet;

	/// <summary>
	/// The result of a child FetchSpec that reads the rows of its parent's result: it moves
	/// with the parent (same ResultSet, connection and parameters) and keeps the data of its own
	/// ops.
	/// </summary>
	public sealed class SubFetchResultImp : FetchResult
	{
		private readonly FetchSpec spec;
		/// <summary>
		/// The child has no query of its own. Executing, moving, closed state and the ResultSet all
		/// come from parent.
		/// </summary>
		private readonly FetchResult parent;
		private object[] opData;
		private object[] pass2Data;

		public SubFetchResultImp(FetchSpec spec, FetchResult parent)
		{
			this.spec = spec;
			this.parent = parent;
		}

		public void execute()
		{
			parent.execute();
		}

		public bool hasNext()
		{
			return parent.hasNext();
		}

		/// <summary>Builds the child spec's result for the parent's current row.</summary>
		public object next(StateContainer stateContainer)
		{
			// Made fresh for each row and cleared in finally, so one row's op data never shows in
			// the next. getData outside next throws unless setData has made the array.
			opData = new object[spec.getFetchOpCount()];
			try
			{
				return spec.createRow(this, stateContainer);
			}
			finally
			{
				opData = null;
			}
		}

		public bool skip(int skip)
		{
			return parent.skip(skip);
		}

		public bool absolute(int row)
		{
			return parent.absolute(row);
		}

		public int getAbsoluteCount()
		{
			return parent.getAbsoluteCount();
		}

		public bool isScrollable()
		{
			return parent.isScrollable();
		}

		public void setHaveRow(bool haveRow)
		{
			parent.setHaveRow(haveRow);
		}

		public object getData(FetchOp op)
		{
			return opData[op.getIndex()];
		}

		public void setData(FetchOp op, object data)
		{
			if (opData == null)
			{
				// setData may run outside next, so the array is made on demand.
				opData = new object[spec.getFetchOpCount()];
			}
			opData[op.getIndex()] = data;
		}

		public object getPass2Data(FetchOp op)
		{
			// This is null until some op sets pass-2 data. Unlike opData, next does not reset it.
			return pass2Data == null ? null : pass2Data[op.getIndex()];
		}

		public void setPass2Data(FetchOp op, object val)
		{
			if (pass2Data == null)
			{
				pass2Data = new object[spec.getFetchOpCount()];
			}
			pass2Data[op.getIndex()] = val;
		}

		public void fetchPass2(StateContainer stateContainer)
		{
			// Pass 2 runs with the parent's parameters.
			spec.fetchPass2(this, parent.getParams(), stateContainer);
		}

		public object getDiscriminator(StateContainer stateContainer)
		{
			return spec.fetchDiscriminator(this, stateContainer);
		}

		public void fetchCachedDiscr(FetchOpDiscriminator fetchOpDiscriminator, StateContainer stateContainer)
		{
			fetchOpDiscriminator.fetchImp(this, stateContainer);
		}

		public ResultSet getResultSet()
		{
			return parent.getResultSet();
		}

		public FetchSpec getFetchSpec()
		{
			return spec;
		}

		public PreparedStatement getPreparedStatement()
		{
			return parent.getPreparedStatement();
		}

		public JdbcStorageManager getStorageManager()
		{
			return parent.getStorageManager();
		}

		public Connection getConnection()
		{
			return parent.getConnection();
		}

		public bool isForUpdate()
		{
			return parent.isForUpdate();
		}

		public bool isForCount()
		{
			return parent.isForCount();
		}

		public object[] getParams()
		{
			return parent.getParams();
		}

		public com.valvirel.core.jdbc.sql.SqlBuffer.Param getParamList()
		{
			// Taken from this spec, not the parent, unlike getParams.
			return spec.getParamList();
		}

		public void cancel()
		{
			parent.cancel();
		}

		/// <summary>The parent owns the ResultSet; only this result's ops are told.</summary>
		public void close()
		{
			spec.fetchResultClosed(this);
			opData = null;
		}

		public bool isClosed()
		{
			// Follows the parent, so close on this result does not make isClosed true.
			return parent.isClosed();
		}
	}
}
