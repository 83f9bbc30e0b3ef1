namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Looks up the converter factory registered for a JDBC type code (java.sql.Types).
	/// </summary>
	public interface JdbcTypeRegistry
	{
		/// <summary>Throws if the type has no mapping or no converter.</summary>
		JdbcConverterFactory getJdbcConverterFactory(int jdbcType);
	}
}
