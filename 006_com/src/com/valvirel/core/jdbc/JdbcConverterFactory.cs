using com.valvirel.core.jdbc.metadata;
namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Creates the JdbcConverter for a column. Type mappings hold a factory so that a converter
	/// can be made per column (e.g. one that depends on the column's JDBC type).
	/// </summary>
	public interface JdbcConverterFactory
	{
		/// <summary>
		/// Create a converter for col. args is the factory specific argument bean, may be null.
		/// jdbcTypeRegistry supplies the converters of other JDBC types for converters that nest
		/// one.
		/// </summary>
		JdbcConverter createJdbcConverter(JdbcColumn col, System.Object args, JdbcTypeRegistry jdbcTypeRegistry);
	}
}
