namespace com.valvirel.core.jdbc.metadata
{
	public sealed partial class JdbcMappingResolver
	{
		/// <summary>
		/// The type mapping of each JDBC type code, indexed by code minus FIRST_TYPE; null for a
		/// code the driver has no mapping for. Filled by init.
		/// </summary>
		private JdbcTypeMapping[] typeMappings;
	}
}
