using com.valvirel.core.jdbc.metadata;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Base for converter factories that take no arguments: the args passed to
	/// createJdbcConverter are ignored by all of them.
	/// </summary>
	public abstract class NoArgJdbcConverterFactory : JdbcConverterFactory
	{
		public abstract JdbcConverter createJdbcConverter(JdbcColumn col, System.Object args, JdbcTypeRegistry jdbcTypeRegistry);
	}
}
