using OpenAccess.RT.sql;
using com.valvirel.core.jdbc.metadata;
namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Moves the value of one column between a JDBC result set or statement and its Java/.NET
	/// form. Columns whose type needs no conversion have no converter; the others get one from the
	/// JdbcConverterFactory of their type mapping.
	/// </summary>
	public interface JdbcConverter
	{
		System.Object get(ResultSet rs, int index, JdbcColumn col);

		/// <summary>As get; javaTypeCode is the type code of the field the value is for.</summary>
		System.Object get(ResultSet rs, int index, JdbcColumn col, int javaTypeCode);

		void set(PreparedStatement ps, int index, JdbcColumn col, System.Object value);

		void set(PreparedStatement ps, int index, JdbcColumn col, int value);

		/// <summary>Write value into an updatable result set (LOB columns written after insert).</summary>
		void set(ResultSet rs, int index, JdbcColumn col, System.Object value);

		/// <summary>The type of the values get returns and set accepts.</summary>
		OpenAccess.Reflect.Class getValueType();

		/// <summary>True if the value is written by selecting the LOB back after the insert.</summary>
		bool isOracleStyleLOB();

		/// <summary>The literal inserted into a not null LOB column before the LOB is written.</summary>
		System.String getOracleStyleLOBNotNullString();
	}
}
