using System;
namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// The settings of a JDBC store, parsed from the ConfigInfo of the factory by
	/// JdbcConfigParser.
	/// </summary>
	public class JdbcConfig
	{
		/// <summary>The settings these were parsed from.</summary>
		public com.valvirel.core.common.config.ConfigInfo baseConfig;
		/// <summary>The database type, the name of the SqlDriver (e.g. "mysql").</summary>
		public String db;
		/// <summary>Driver specific connection properties (valvirel.properties).</summary>
		public String properties;
		/// <summary>The isolation level name (valvirel.isolationLevel), null for the driver default.</summary>
		public String isolationLevel;
		/// <summary>True to send each statement on its own instead of in batches (valvirel.jdbcNobatching).</summary>
		public bool jdbcDisableStatementBatching;
		public int lockTimeout;
		/// <summary>The key generator of classes whose mapping names none (valvirel.jdbcKeyGenerator).</summary>
		public String jdbcKeyGenerator = "HIGHLOW";
		/// <summary>The optimistic locking of classes whose mapping names none (valvirel.jdbcOptimisticLocking).</summary>
		public String jdbcOptimisticLocking = "version";
		/// <summary>Data store overrides of the driver type mappings: JdbcTypeMapping (valvirel.jdbcType.N).</summary>
		public java.util.ArrayList typeMappings = new java.util.ArrayList();
		/// <summary>Data store overrides of the driver Java type mappings: JdbcJavaTypeMapping (valvirel.jdbcJavaType.N).</summary>
		public java.util.ArrayList javaTypeMappings = new java.util.ArrayList();
		/// <summary>Bean properties of the schema migration ControlParams (valvirel.jdbc.migration.X).</summary>
		public java.util.Map jdbcMigrationControlProps = new java.util.HashMap();

		public JdbcConfig()
		{
		}
	}
}
