using System;
namespace com.valvirel.core.common.config
{
	/// <summary>
	/// Parses the properties of a PersistenceManagerFactory into a ConfigInfo. Standard options
	/// are the OpenAccess.RT.option.X properties, vendor settings the valvirel.X ones. The
	/// metadata of the persistent classes comes as a JdoRoot[] under "roots".
	/// </summary>
	public class ConfigParser
	{
		/// <summary>
		/// Keys are prefix plus name, e.g. "OpenAccess.RT.option." + "Optimistic", matched
		/// case-sensitively.
		/// </summary>
		public const String OPTION_PREFIX = "OpenAccess.RT.option.";
		public const String VENDOR_PREFIX = "valvirel.";
		public const String LOGGING_PREFIX = "valvirel.logging.";
		public const String CACHE_LISTENER_PREFIX = "valvirel.cacheListener.";
		public const String USER_METRIC_PREFIX = "valvirel.metric.user.";
		public const String ROOTS = "roots";

		public ConfigParser()
		{
		}

		public virtual ConfigInfo parse(java.util.Properties p)
		{
			ConfigInfo c = new ConfigInfo();
			// Kept whole so later parsers, such as the JDBC one, can read their own keys from the
			// same set.
			c.props = p;
			c.url = getString(p, OPTION_PREFIX + "ConnectionURL", null);
			c.drivername = getString(p, OPTION_PREFIX + "ConnectionDriverName", null);
			c.username = getString(p, OPTION_PREFIX + "ConnectionUserName", null);
			c.password = getString(p, OPTION_PREFIX + "ConnectionPassword", null);
			c.connectionFactoryName = getString(p, OPTION_PREFIX + "ConnectionFactoryName", null);
			c.connectionFactory2Name = getString(p, OPTION_PREFIX + "ConnectionFactory2Name", null);
			// Each absent or blank key keeps the value the new ConfigInfo starts with.
			c.optimistic = getBoolean(p, OPTION_PREFIX + "Optimistic", c.optimistic);
			c.retainValues = getBoolean(p, OPTION_PREFIX + "RetainValues", c.retainValues);
			c.restoreValues = getBoolean(p, OPTION_PREFIX + "RestoreValues", c.restoreValues);
			c.nontransactionalRead = getBoolean(p, OPTION_PREFIX + "NontransactionalRead", c.nontransactionalRead);
			c.nontransactionalWrite = getBoolean(p, OPTION_PREFIX + "NontransactionalWrite", c.nontransactionalWrite);
			c.ignoreCache = getBoolean(p, OPTION_PREFIX + "IgnoreCache", c.ignoreCache);
			c.multithreaded = getBoolean(p, OPTION_PREFIX + "Multithreaded", c.multithreaded);

			c.storeType = getString(p, VENDOR_PREFIX + "type", "jdbc");
			c.db = getString(p, VENDOR_PREFIX + "db", null);
			// Read raw, not through getString, because the value is an array. An absent key gives
			// null; a value of any other type throws InvalidCastException.
			c.jdoRoots = (com.valvirel.core.metadata.parser.JdoRoot[])p.get(ROOTS);
			c.serverName = getString(p, VENDOR_PREFIX + "serverName", null);
			c.remoteAccess = getString(p, VENDOR_PREFIX + "remoteAccess", null);
			c.hyperdrive = getBoolean(p, VENDOR_PREFIX + "hyperdrive", c.hyperdrive);
			c.useCache = getBoolean(p, VENDOR_PREFIX + "l2CacheEnabled", c.useCache);
			c.queryCacheEnabled = getBoolean(p, VENDOR_PREFIX + "l2QueryCacheEnabled", c.queryCacheEnabled);
			c.cacheMaxObjects = getInt(p, VENDOR_PREFIX + "l2CacheMaxObjects", c.cacheMaxObjects);
			c.maxQueriesToCache = getInt(p, VENDOR_PREFIX + "l2QueryCacheMaxQueries", c.maxQueriesToCache);
			c.cacheListenerClass = getString(p, VENDOR_PREFIX + "cacheListener", null);
			getPrefixed(p, CACHE_LISTENER_PREFIX, c.cacheListenerProps);
			String s = getString(p, VENDOR_PREFIX + "pmCacheRefType", null);
			if (s != null)
			{
				c.pmCacheRefType = parsePMCacheRefType(s);
			}
			s = getString(p, VENDOR_PREFIX + "retainConnectionInOptTx", null);
			if (s != null)
			{
				// Stored as a tri-state: 2 for true, 1 for false. An absent or blank key keeps the
				// ConfigInfo value.
				c.retainConnectionInOptTx = parseBoolean(VENDOR_PREFIX + "retainConnectionInOptTx", s) ? 2 : 1;
			}
			c.datastoreTxLocking = getInt(p, VENDOR_PREFIX + "datastoreTxLocking", c.datastoreTxLocking);
			c.readLockOptimistQueryResults = getBoolean(p, VENDOR_PREFIX + "readLockOptimisticQueryResults", c.readLockOptimistQueryResults);
			c.interceptDfgFieldAccess = getBoolean(p, VENDOR_PREFIX + "interceptDfgFieldAccess", c.interceptDfgFieldAccess);
			c.checkModelConsistencyOnCommit = getBoolean(p, VENDOR_PREFIX + "checkModelConsistencyOnCommit", c.checkModelConsistencyOnCommit);
			c.allowPmCloseWithOpenTx = getBoolean(p, VENDOR_PREFIX + "allowPmCloseWithOpenTx", c.allowPmCloseWithOpenTx);
			c.allowPmfCloseWithPmHavingOpenTx = getBoolean(p, VENDOR_PREFIX + "allowPmfCloseWithPmHavingOpenTx", c.allowPmfCloseWithPmHavingOpenTx);
			c.enlistedConnections = getBoolean(p, VENDOR_PREFIX + "enlistedConnections", c.enlistedConnections);
			c.metricStoreCapacity = getInt(p, VENDOR_PREFIX + "metricStoreCapacity", c.metricStoreCapacity);
			c.metricSnapshotIntervalMs = getInt(p, VENDOR_PREFIX + "metricSnapshotIntervalMs", c.metricSnapshotIntervalMs);
			getPrefixed(p, LOGGING_PREFIX, c.perfProps);
			// Metrics are numbered densely from 0. The first absent or blank index ends the list,
			// so with .0, .1 and .3 set, .3 is never read.
			for (int i = 0; ; i++)
			{
				s = getString(p, USER_METRIC_PREFIX + i, null);
				if (s == null)
				{
					break;
				}
				c.userBaseMetrics.add(parseUserBaseMetric(USER_METRIC_PREFIX + i, s));
			}
			return c;
		}

		private static ConfigInfo.UserBaseMetric parseUserBaseMetric(String key, String s)
		{
			// The fields must come in this order: name, displayName, category, description,
			// decimals, defaultCalc. Any parse failure is rethrown with the key and the raw value.
			com.valvirel.core.util.StringListParser lp = new com.valvirel.core.util.StringListParser(s);
			ConfigInfo.UserBaseMetric m = new ConfigInfo.UserBaseMetric();
			try
			{
				m.name = lp.nextString();
				m.displayName = lp.nextQuotedString();
				m.category = lp.nextQuotedString();
				m.description = lp.nextQuotedString();
				m.decimals = lp.nextInt();
				m.defaultCalc = lp.nextInt();
			}
			catch (java.lang.RuntimeException e)
			{
				throw BindingSupportImpl.getInstance().runtime("Invalid " + key + ": '" + s + "'", e);
			}
			return m;
		}

		private static int parsePMCacheRefType(String s)
		{
			// Case and surrounding spaces are ignored, so " weak" is accepted. Any other word
			// throws rather than falling back to a default.
			switch (s.Trim().ToUpperInvariant())
			{
				case "STRONG":
					return com.valvirel.core.jdo.PMCacheRefType.STRONG;
				case "SOFT":
					return com.valvirel.core.jdo.PMCacheRefType.SOFT;
				case "WEAK":
					return com.valvirel.core.jdo.PMCacheRefType.WEAK;
				default:
					throw BindingSupportImpl.getInstance().runtime("Invalid " + VENDOR_PREFIX + "pmCacheRefType: '" + s + "', expected STRONG, SOFT or WEAK");
			}
		}

		/// <summary>
		/// Copy the properties starting with prefix into m, the prefix cut off the names.
		/// </summary>
		public static void getPrefixed(java.util.Properties p, String prefix, java.util.Map m)
		{
			java.util.Enumeration e = p.keys();
			while (e.hasMoreElements())
			{
				String k = e.nextElement() as String;
				// Keys that are not strings are skipped. A key equal to the prefix gives an entry
				// named "". Values are copied untrimmed, and entries already in m under the same
				// name are overwritten.
				if (k != null && k.StartsWith(prefix, StringComparison.Ordinal))
				{
					m.put(k.Substring(prefix.Length), p.getProperty(k));
				}
			}
		}

		public static String getString(java.util.Properties p, String key, String def)
		{
			Object o = p.get(key);
			// A value that is not a string, such as the roots array, counts as absent.
			String s = o as String;
			if (s == null)
			{
				return def;
			}
			s = s.Trim();
			// A blank or all-space value also counts as absent, so an empty string can never
			// replace a default.
			return s.Length == 0 ? def : s;
		}

		public static bool getBoolean(java.util.Properties p, String key, bool def)
		{
			String s = getString(p, key, null);
			return s == null ? def : parseBoolean(key, s);
		}

		private static bool parseBoolean(String key, String s)
		{
			// Only "true" and "false", in any case, are accepted. "yes" or "1" throws instead of
			// quietly giving the default.
			if ("true".Equals(s, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if ("false".Equals(s, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			throw BindingSupportImpl.getInstance().runtime("Invalid " + key + ": '" + s + "', expected true or false");
		}

		public static int getInt(java.util.Properties p, String key, int def)
		{
			String s = getString(p, key, null);
			if (s == null)
			{
				return def;
			}
			int i;
			// Uses the invariant culture. A sign and surrounding spaces are allowed, but "1,000"
			// is rejected, and so is anything outside Int32, e.g. "2147483648".
			if (!Int32.TryParse(s, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out i))
			{
				throw BindingSupportImpl.getInstance().runtime("Invalid " + key + ": '" + s + "', expected an integer");
			}
			return i;
		}
	}
}
