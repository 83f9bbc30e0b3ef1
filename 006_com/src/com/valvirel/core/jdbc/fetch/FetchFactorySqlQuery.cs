/*
 * Keeps everything needed to run one SQL SELECT as a FetchResultFactory: the driver, scrollable
 * flag, fetch spec, compiled query, storage manager, parameters, fetch size and row limit. The
 * constructor just copies these into readonly fields.
 */
namespace com.valvirel.core.jdbc.fetch
{
	using SqlDriver = com.valvirel.core.jdbc.sql.SqlDriver;
	using JdbcCompiledQuery = com.valvirel.core.jdbc.query.JdbcCompiledQuery;
	using Connection = OpenAccess.RT.sql.Connection;
	using PreparedStatement = OpenAccess.RT.sql.PreparedStatement;
	using ResultSet = OpenAccess.RT.sql.ResultSet;
	using SQLException = OpenAccess.RT.sql.SQLException;

	///
	/// <summary> * Provides a fetch result by executing a SQL query (SELECT statement).
	/// *
	/// * @see FetchSpec
	/// * @see FetchOutputData
	/// * @see FetchResultImp
	/// 
	/// </summary>
	public partial class FetchFactorySqlQuery:FetchResultFactory
	{

		/// <summary>
		/// Arguments are stored exactly as given, with no null or range checks, so a zero or
		/// negative fetchSize or maxRows is kept as it is.
		/// </summary>
		public FetchFactorySqlQuery(SqlDriver sqlDriver, bool scrollable,
			FetchSpec fetchSpec,
			JdbcCompiledQuery cq, JdbcStorageManager sm, object[] @params, int fetchSize, int maxRows) {
			this.sqlDriver = sqlDriver;
			this.scrollable = scrollable;
			this.fetchSpec = fetchSpec;
			this.cq = cq;
			this.sm = sm;
			this.@params = @params;
			this.fetchSize = fetchSize;
			this.maxRows = maxRows;
		}



		/// <summary>
		/// The only mutable field; the constructor does not set it, so it starts as null.
		/// </summary>
		private ResultSet rs;
		private readonly SqlDriver sqlDriver;
		private readonly bool scrollable;
		private readonly FetchSpec fetchSpec;
		private readonly JdbcCompiledQuery cq;
		private readonly JdbcStorageManager sm;
		private readonly object[] @params;
		private readonly int fetchSize;
		private readonly int maxRows;
	}
}
