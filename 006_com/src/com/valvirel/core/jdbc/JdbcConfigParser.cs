using System;
using com.valvirel.core.common;
using com.valvirel.core.common.config;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.util;
namespace com.valvirel.core.jdbc
{
	/// <summary>
	/// Parses the JDBC settings of a ConfigInfo into a JdbcConfig. Type mappings come in the
	/// StringList forms the configuration reader writes:
	/// valvirel.jdbcType.N = jdbcType,"db","sqlType","length","scale","nulls","equality","factory"
	/// valvirel.jdbcJavaType.N = clrType,"db","jdbcType","sqlType","length","scale","nulls","equality","factory","enabled"
	/// with - for a value not given.
	/// </summary>
	public class JdbcConfigParser
	{
		public const String JDBC_TYPE_PREFIX = "valvirel.jdbcType.";
		public const String JDBC_JAVA_TYPE_PREFIX = "valvirel.jdbcJavaType.";
		public const String MIGRATION_PREFIX = "valvirel.jdbc.migration.";

		public JdbcConfigParser()
		{
		}

		public virtual JdbcConfig parse(ConfigInfo config)
		{
			java.util.Properties p = config.props;
			JdbcConfig jc = new JdbcConfig();
			jc.baseConfig = config;
			jc.db = config.db;
			jc.properties = ConfigParser.getString(p, "valvirel.properties", null);
			jc.isolationLevel = ConfigParser.getString(p, "valvirel.isolationLevel", null);
			// These two defaults are fixed here. The two below keep whatever JdbcConfig starts
			// with.
			jc.jdbcDisableStatementBatching = ConfigParser.getBoolean(p, "valvirel.jdbcNobatching", false);
			jc.lockTimeout = ConfigParser.getInt(p, "valvirel.lockTimeout", 0);
			jc.jdbcKeyGenerator = ConfigParser.getString(p, "valvirel.jdbcKeyGenerator", jc.jdbcKeyGenerator);
			jc.jdbcOptimisticLocking = ConfigParser.getString(p, "valvirel.jdbcOptimisticLocking", jc.jdbcOptimisticLocking);
			ConfigParser.getPrefixed(p, MIGRATION_PREFIX, jc.jdbcMigrationControlProps);
			// Same dense numbering as the user metrics: indexes start at 0 and the first gap stops
			// the scan.
			for (int i = 0; ; i++)
			{
				String s = ConfigParser.getString(p, JDBC_TYPE_PREFIX + i, null);
				if (s == null)
				{
					break;
				}
				jc.typeMappings.add(parseTypeMapping(JDBC_TYPE_PREFIX + i, s));
			}
			// Read after the jdbcType list, so both lists keep their numbering order.
			for (int i = 0; ; i++)
			{
				String s = ConfigParser.getString(p, JDBC_JAVA_TYPE_PREFIX + i, null);
				if (s == null)
				{
					break;
				}
				jc.javaTypeMappings.add(parseJavaTypeMapping(JDBC_JAVA_TYPE_PREFIX + i, s));
			}
			return jc;
		}

		private JdbcTypeMapping parseTypeMapping(String key, String s)
		{
			StringListParser lp = new StringListParser(s);
			JdbcTypeMapping m = new JdbcTypeMapping();
			try
			{
				// The jdbcType comes first and unquoted. Every later field is quoted or -.
				m.setJdbcType(JdbcTypes.parse(lp.nextString()));
				m.setDatabase(lp.nextQuotedString());
				fill(m, lp);
			}
			catch (java.lang.RuntimeException e)
			{
				throw BindingSupportImpl.getInstance().runtime("Invalid " + key + ": '" + s + "': " + e.getMessage(), e);
			}
			return m;
		}

		private JdbcJavaTypeMapping parseJavaTypeMapping(String key, String s)
		{
			StringListParser lp = new StringListParser(s);
			JdbcJavaTypeMapping m = new JdbcJavaTypeMapping();
			try
			{
				m.setJavaType(BeanUtils.loadClass(lp.nextString(), true, null));
				m.setDatabase(lp.nextQuotedString());
				// In this form the jdbcType is optional, so this mapping's field positions sit one
				// later than in the jdbcType form.
				String t = lp.nextQuotedString();
				if (t != null)
				{
					m.setJdbcType(JdbcTypes.parse(t));
				}
				fill(m, lp);
				// Read last because enabled follows the factory in the list.
				String enabled = lp.nextQuotedString();
				if (enabled != null)
				{
					m.setEnabled(toTriState(enabled));
				}
			}
			catch (java.lang.ClassNotFoundException e)
			{
				// Kept apart from the catch below so an unknown CLR type name is named as such in
				// the message.
				throw BindingSupportImpl.getInstance().runtime("Invalid " + key + ": '" + s + "': class not found: " + e.getMessage(), e);
			}
			catch (java.lang.RuntimeException e)
			{
				throw BindingSupportImpl.getInstance().runtime("Invalid " + key + ": '" + s + "': " + e.getMessage(), e);
			}
			return m;
		}

		/// <summary>
		/// Read sqlType, length, scale, nulls, equality and the converter factory class.
		/// </summary>
		private static void fill(JdbcTypeMapping m, StringListParser lp)
		{
			m.setSqlType(lp.nextQuotedString());
			String v = lp.nextQuotedString();
			if (v != null)
			{
				// A non-integer or out-of-range length fails here instead of being skipped.
				m.setLength(Int32.Parse(v, System.Globalization.CultureInfo.InvariantCulture));
			}
			v = lp.nextQuotedString();
			if (v != null)
			{
				m.setScale(Int32.Parse(v, System.Globalization.CultureInfo.InvariantCulture));
			}
			v = lp.nextQuotedString();
			if (v != null)
			{
				m.setNulls(toTriState(v));
			}
			v = lp.nextQuotedString();
			if (v != null)
			{
				m.setEqualityTest(toTriState(v));
			}
			v = lp.nextQuotedString();
			if (v != null)
			{
				// The factory is created at parse time. A class that is not a JdbcConverterFactory
				// fails the cast.
				m.setConverterFactory((JdbcConverterFactory)BeanUtils.newInstance(v, null,
					com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(JdbcConverterFactory)))));
			}
		}

		private static int toTriState(String v)
		{
			// Anything but "true" in any case, including a typo, gives FALSE without an error,
			// unlike ConfigParser's boolean parsing.
			return "true".Equals(v, StringComparison.OrdinalIgnoreCase) ? JdbcTypeMapping.TRUE : JdbcTypeMapping.FALSE;
		}
	}
}
