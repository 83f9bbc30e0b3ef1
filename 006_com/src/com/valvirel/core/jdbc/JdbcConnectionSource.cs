using System;
using com.ms.vjsharp.cor;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Hands out connections of a JDBC store (a pool) and takes them back.
	/// </summary>
	[JavaInterface]
	public interface JdbcConnectionSource
	{
		/// <summary>A connection; highPriority connections may go beyond the pool's limit
		/// (e.g. for key generation), autoCommit is the mode the connection is handed out in.</summary>
		Connection getConnection(bool highPriority, bool autoCommit);

		void returnConnection(Connection con);

		String getURL();

		/// <summary>Closes the connections not in use.</summary>
		void closeIdleConnections();

		/// <summary>Closes every connection.</summary>
		void destroy();
	}
}
