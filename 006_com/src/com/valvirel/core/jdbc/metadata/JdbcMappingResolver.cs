#undef Debug

using System;
using java.util;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.common;
using OpenAccess.Reflect;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdbc.metadata {
	 [com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdbc/JdbcTypeRegistry;")]
	 public sealed partial class JdbcMappingResolver : JdbcTypeRegistry {
	 
		/*===================================================================
		 Private Fields
		===================================================================*/
		private string database;
		private java.util.HashMap javaTypeMappings;
		/// <summary>
		/// Type codes run from -11 to 2009, so typeMappings is indexed by jdbcType minus
		/// FIRST_TYPE; -11 lands at slot 0 and 2009 at slot 2020.
		/// </summary>
		private const int FIRST_TYPE = -11;
		private const int LAST_TYPE = 2009;
		/*===================================================================
		 Public Constructors
		===================================================================*/
		/**
		 * Create a JdbcMappingResolver.
		 */

		public JdbcMappingResolver() {
		}
		


		/*===================================================================
		 Public Methods
		===================================================================*/
		/**
		 * Initialize the mappings array. This uses the SqlDriver to find
		 * the defaults for the driver combined with those from the data store
		 * settings.
		 */

		public void init(SqlDriver sqlDriver, java.util.List dsTypeMappings, java.util.List dsJavaTypeMappings) {
			int i, j;
			int n;
			JdbcTypeMapping m, bm;
			int jdbcType;
			JdbcJavaTypeMapping bj;

			database = sqlDriver.getName();
			JdbcTypeMapping[] builtIn = sqlDriver.getTypeMappings();
			int builtInCount = builtIn.Length;
			int dsTypeCount = dsTypeMappings.size();
			// 2021 slots is LAST_TYPE - FIRST_TYPE + 1, one per code from -11 to 2009; a driver
			// type outside that range makes the store below throw.
			typeMappings = new JdbcTypeMapping[2021 /*LAST_TYPE-FIRST_TYPE+1*/];
			for (i = 0; i < builtInCount; i++) {
				m = null;

				//mapping from built-in driver
				bm = builtIn[i];
				// A driver may leave a slot empty for a type it does not support.
				if (bm == null) {
					continue;
				}
				jdbcType = bm.getJdbcType();
				// A data store mapping that matches this type and database takes the built-in
				// values via copyFrom and is used in place of the built-in one; only the first
				// match counts.
				for (j = 0; j < dsTypeCount; j++) {
                    JdbcTypeMapping otm = (JdbcTypeMapping)dsTypeMappings.get(j);
                    if (otm.match(jdbcType, database)) {
                        otm.copyFrom(bm);
                        m = otm;
                        break;
                    }
                }
                if (m == null) {
                    // Without a data store override, a copy of the built-in mapping is stored so
                    // the driver's own array is not shared.
                    m = (JdbcTypeMapping)bm.MemberwiseClone();
                }
                // Indexed by the mapping's own type code; if two built-ins share a code, the later
                // one wins.
                typeMappings[m.getJdbcType() - FIRST_TYPE] = m;
            }

            javaTypeMappings = sqlDriver.getJavaTypeMappings();
            n = dsJavaTypeMappings.size();
            for (i = 0; i < n; i++) {
                JdbcJavaTypeMapping otm = (JdbcJavaTypeMapping)dsJavaTypeMappings.get(i);
                String db = otm.getDatabase();
                // A mapping with no database applies to every driver; one naming another database
                // is skipped.
                if (db != null && !db.Equals(database)) {
                    continue;
                }
                bj = (JdbcJavaTypeMapping)javaTypeMappings.get(otm.getJavaType());
                if (bj != null) {
                    // The data store mapping takes the driver's values via copyFrom, then replaces
                    // the driver's entry under the same Java type key.
                    otm.copyFrom(bj);
                }
                javaTypeMappings.put(otm.getJavaType(), otm);
            }

            // The .NET codes outside the standard list (-11 for Guid, 2009 for ulong) are asked
            // of the driver when a program type maps to them; a driver without the type leaves it
            // unmapped, and a field of that type is reported as having no type mapping.
            java.util.Iterator it = javaTypeMappings.values().iterator();
            while (it.hasNext()) {
                jdbcType = ((JdbcJavaTypeMapping)it.next()).getJdbcType();
                if (jdbcType < FIRST_TYPE || jdbcType > LAST_TYPE || jdbcType == 0
                        || typeMappings[jdbcType - FIRST_TYPE] != null) {
                    continue;
                }
                try {
                    m = sqlDriver.getTypeMapping(jdbcType);
                } catch (java.lang.RuntimeException) {
                    m = null;
                }
                if (m == null) {
                    continue;
                }
                m.setDatabase(database);
                m.setJdbcType(jdbcType);
                for (j = 0; j < dsTypeCount; j++) {
                    JdbcTypeMapping otm = (JdbcTypeMapping)dsTypeMappings.get(j);
                    if (otm.match(jdbcType, database)) {
                        otm.copyFrom(m);
                        m = otm;
                        break;
                    }
                }
                typeMappings[jdbcType - FIRST_TYPE] = m;
            }
        }

        public String getDatabase() {
            return database;
        }

        public JdbcTypeMapping[] getTypeMappings() {
            return typeMappings;
        }

        public HashMap getJavaTypeMappings() {
            return javaTypeMappings;
        }

        public JdbcJavaTypeMapping resolveMapping(Class javaType) {
            return resolveMapping(null, null, javaType);
        }

        /// <summary>
        /// The Java type mapping is applied first, so the JDBC type it supplies picks the row from
        /// typeMappings; a jdbcType of 0 or one without a mapping throws.
        /// </summary>
        public JdbcJavaTypeMapping resolveMapping(
                JdbcJavaTypeMapping fieldMapping, String fieldName,
                Class javaType) {
            // use the specified mapping or if none is specified, create a new one
            JdbcJavaTypeMapping m = fieldMapping;
            if (m == null) {
                m = new JdbcJavaTypeMapping();
            }

            // copy info from java type mapping
            JdbcJavaTypeMapping jm = (JdbcJavaTypeMapping)javaTypeMappings.get(javaType);
            if (jm != null) {
                m.copyFrom(jm);
            }

            // copy info from the jdbc type mapping that matches the jdbc type
            // in field mapping
            JdbcTypeMapping tm = typeMappings[m.getJdbcType() - FIRST_TYPE];
            if (tm == null) {
                throw BindingSupportImpl.getInstance().runtime("No type mapping found for '" + javaType + "'.");
            }
            m.copyFrom(tm);
            return m;
        }

		public void fillMappingForJdbcType(JdbcJavaTypeMapping fm) {
			// nothing to do if fm has no jdbc type
			if (fm.getJdbcType() == 0) {
				return;
			}

			// copy info from the jdbc type mapping that matches the jdbc
			// type in the mapping fm
			JdbcTypeMapping tm = typeMappings[fm.getJdbcType() - FIRST_TYPE];
			if (tm == null) {
				throw BindingSupportImpl.getInstance().runtime("No JDBC type mapping found for: "
                        + JdbcTypes.toString(fm.getJdbcType()));
			}
			fm.copyFrom(tm);
		}

		public JdbcTypeMapping getTypeMapping(int jdbcType) {
			// Returns null for a code in range with no mapping; a code outside -11..2009 throws an
			// index exception.
			return typeMappings[jdbcType - FIRST_TYPE];
		}

		public JdbcConverterFactory getJdbcConverterFactory(int jdbcType) {
			JdbcTypes.toString(jdbcType);
            JdbcTypeMapping tm = getTypeMapping(jdbcType);
            if (tm == null) {
                throw BindingSupportImpl.getInstance().illegalArgument("No JDBC type mapping found for: " +
                        JdbcTypes.toString(jdbcType));
            }
			JdbcConverterFactory converter = tm.getConverterFactory();
			if (converter == null) {
                throw BindingSupportImpl.getInstance().illegalArgument("No JdbcConverter found for JDBC type: " +
                        JdbcTypes.toString(jdbcType));
			}
			return converter;
		}

        /**
         * Register all Java types that will be mapped to PRIMITIVE or SERIALIZED
         * as store types in ModelMetaData. This allows us to detect use of these
         * types in other ClassMetaDatas and treat them as primitive or
         * serialized instances.
         */
        public void registerStoreTypes(MetaDataUtils mdutils) {
            Iterator i = javaTypeMappings.entrySet().iterator();
            while (i.hasNext()) {
                Map.Entry e = (Map.Entry)i.next();
                Class t = (Class)e.getKey();
                JdbcJavaTypeMapping m = (JdbcJavaTypeMapping)e.getValue();
                // Only mappings whose enabled value is not 1 are considered, and a type already
                // persistent is never registered as a store type.
                if (m.getEnabled() != 1) {
                    if (!mdutils.isPersistentType(t, new java.util.HashMap())) {
                        mdutils.registerStoreType(t);
                        continue;
                    }
                }
            }
        }

        /*===================================================================
         Overridden Methods
        ===================================================================*/
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public Object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            Object ret = base.MemberwiseClone();
            return ret;
        }

        public override String ToString() {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
    }
}
