using System;

namespace com.valvirel.core.jdbc.fetch
{
	using Connection = OpenAccess.RT.sql.Connection;
	using PreparedStatement = OpenAccess.RT.sql.PreparedStatement;
	using ResultSet = OpenAccess.RT.sql.ResultSet;
	using SQLException = OpenAccess.RT.sql.SQLException;

	public partial class FetchFactorySqlQuery
	{
		/// <summary>
		/// Prepares the SQL of the compiled query on con, with its parameters, fetch size and row
		/// limit; the statement runs when the result is first read.
		/// </summary>
		public override FetchResult createFetchResult(Connection con)
		{
			String sql = cq.getSql(false, false);
			PreparedStatement ps;
			try
			{
				if (scrollable)
				{
					ps = con.prepareStatement(sql, ResultSet.TYPE_SCROLL_INSENSITIVE, ResultSet.CONCUR_READ_ONLY);
				}
				else
				{
					ps = con.prepareStatement(sql);
				}
				if (fetchSize > 0 && sqlDriver.isFetchSizeSupported())
				{
					ps.setFetchSize(fetchSize);
				}
				if (maxRows > 0)
				{
					ps.setMaxRows(maxRows);
				}
				cq.setParameters(ps, @params);
			}
			catch (SQLException e)
			{
				throw sqlDriver.mapException(e, e.getMessage() + "\nSQL:\n" + sql, false);
			}
			return new FetchResultImp(fetchSpec, ps, sql, scrollable, sm, con, false, false, @params);
		}
	}
}
