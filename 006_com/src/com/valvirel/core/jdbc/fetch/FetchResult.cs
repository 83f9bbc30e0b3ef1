using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdbc.fetch
{
	using StateContainer = com.valvirel.core.server.StateContainer;
	using Connection = OpenAccess.RT.sql.Connection;
	using PreparedStatement = OpenAccess.RT.sql.PreparedStatement;
	using ResultSet = OpenAccess.RT.sql.ResultSet;

	/// <summary>
	/// The rows of a fetch: each row is read by the FetchOps of the FetchSpec, which keep what
	/// they read in the result (getData/setData) while the row is being built.
	/// </summary>
	[JavaInterface]
	public interface FetchResult
	{
		/// <summary>Runs the query if it has not run yet.</summary>
		void execute();

		/// <summary>True if there is a row to read (moves onto it).</summary>
		bool hasNext();

		/// <summary>Builds the result of the current row; states read go into stateContainer.</summary>
		Object next(StateContainer stateContainer);

		bool skip(int skip);

		bool absolute(int row);

		int getAbsoluteCount();

		bool isScrollable();

		void setHaveRow(bool haveRow);

		Object getData(FetchOp op);

		void setData(FetchOp op, Object data);

		Object getPass2Data(FetchOp op);

		void setPass2Data(FetchOp op, Object val);

		void fetchPass2(StateContainer stateContainer);

		Object getDiscriminator(StateContainer stateContainer);

		void fetchCachedDiscr(FetchOpDiscriminator fetchOpDiscriminator, StateContainer stateContainer);

		ResultSet getResultSet();

		FetchSpec getFetchSpec();

		PreparedStatement getPreparedStatement();

		JdbcStorageManager getStorageManager();

		Connection getConnection();

		bool isForUpdate();

		bool isForCount();

		Object[] getParams();

		com.valvirel.core.jdbc.sql.SqlBuffer.Param getParamList();

		void cancel();

		void close();

		bool isClosed();
	}
}
