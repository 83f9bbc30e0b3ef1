/*
 * Declares the database connection contract that hands out plain, prepared and callable
 * statements. It also exposes transaction control (auto-commit, commit, rollback and savepoints),
 * isolation level, read-only and catalog settings, warnings, the type map and holdability.
 * Isolation is set and read as an int, matched against the constants declared at the top. Callable
 * statements are prepared with an array of parameter names.
 */
using System;

namespace OpenAccess.RT.sql
{
	[com.ms.vjsharp.cor.JavaInterface()]
	public interface Connection
	{
		// Constants
		public const int TRANSACTION_NONE = 0;
		/// <summary>
		/// Apart from NONE, the levels are distinct powers of two, so each one occupies its own
		/// bit: 1, 2, 4, 8.
		/// </summary>
		public const int TRANSACTION_READ_UNCOMMITTED = 1;
		public const int TRANSACTION_READ_COMMITTED = 2;
		public const int TRANSACTION_REPEATABLE_READ = 4;
		public const int TRANSACTION_SERIALIZABLE = 8;

		OpenAccess.RT.sql.Statement createStatement();
		OpenAccess.RT.sql.PreparedStatement prepareStatement(String sql);
		/// <summary>
		/// paramNames is supplied when the call is prepared, next to the SQL text, which the JDBC
		/// shape does not require.
		/// </summary>
		OpenAccess.RT.sql.CallableStatement prepareCall(String sql, String[] paramNames);
		String nativeSQL(String sql);
		void setAutoCommit(bool autoCommit);
		bool getAutoCommit();
		void commit();
		void rollback();
		void close();
		bool isClosed();
		OpenAccess.RT.sql.DatabaseMetaData getMetaData();
		void setReadOnly(bool readOnly);
		bool isReadOnly();
		void setCatalog(String catalog);
		String getCatalog();
		/// <summary>
		/// The level is a bare int, so callers should pass one of the TRANSACTION_ constants above.
		/// </summary>
		void setTransactionIsolation(int level);
		int getTransactionIsolation();
		OpenAccess.RT.sql.SQLWarning getWarnings();
		void clearWarnings();
		OpenAccess.RT.sql.Statement createStatement(int resultSetType, int resultSetConcurrency);
		OpenAccess.RT.sql.PreparedStatement prepareStatement(String sql, int resultSetType, int resultSetConcurrency);
		OpenAccess.RT.sql.CallableStatement prepareCall(String sql, String[] paramNames, int resultSetType, int resultSetConcurrency);
		java.util.Map getTypeMap();
		void setTypeMap(java.util.Map map);
		void setHoldability(int i);
		int getHoldability();
		OpenAccess.RT.sql.Savepoint setSavepoint();
		OpenAccess.RT.sql.Savepoint setSavepoint(String s);
		void rollback(OpenAccess.RT.sql.Savepoint s);
		void releaseSavepoint(OpenAccess.RT.sql.Savepoint s);
		/// <summary>
		/// Three-int overloads extend the two-int forms with one more int argument.
		/// </summary>
		OpenAccess.RT.sql.Statement createStatement(int i1, int i2, int i3);
		OpenAccess.RT.sql.PreparedStatement prepareStatement(String s, int i1, int i2, int i3);
		OpenAccess.RT.sql.PreparedStatement prepareStatement(String s, int i1);
		OpenAccess.RT.sql.PreparedStatement prepareStatement(String s, int[] i1);
		OpenAccess.RT.sql.PreparedStatement prepareStatement(String s, String[] s2);
		/// <summary>
		/// Unlike the other prepareCall overloads, this one takes no parameter-name array.
		/// </summary>
		OpenAccess.RT.sql.CallableStatement prepareCall(String s, int i1, int i2, int i3);
	}
}
