#undef Debug
using System;
using java.util;
using com.valvirel.core.common;

using com.valvirel.core.util;
using com.valvirel.core.metadata;
using com.valvirel.core.jdbc.sql.diff;

namespace com.valvirel.core.jdbc.metadata {
	 /**
     * Each JdbcMetaData subclass handles access to a database (or schema within
     * a database). This includes the creation of the database (including clean
     * out) and dropping of the database as well as the loading of the
     * JdbcMetaData used.
     * <p>
     * An instance of this class must be created for each physical database
     * accessed. Each instance must be restricted to read and write from a
     * single pysical database.
     */
	 public class JdbcMetaData {
	 
        private readonly ModelMetaData jmd;
        private readonly ControlParams migrationParams;
        
        public JdbcTable[] keyGenTables;
        /**
         * The maximum number of columns in any fp.pkClasses
         */
        public int maxPkSimpleColumns;

        public JdbcMetaData(ModelMetaData jmd, JdbcConfig config) {
            this.jmd = jmd;
            migrationParams = new ControlParams();
            BeanUtils.setProperties(migrationParams, config.jdbcMigrationControlProps);
        }

        public virtual ControlParams getMigrationParams() {
            return migrationParams;
        }

        /**
         * Get a vector of JdbcTables sorted by table name for all persistent
         * classes.
         */
        public virtual ArrayList getTables() {
            return getTables(false);
        }

        /**
         * Get a vector of JdbcTables sorted by table name for all persistent
         * classes and optionally from all classes including those with
         * doNotCreateTable = true.
         */
        public virtual ArrayList getTables(bool all) {
            // collect table names without duplicates ordering by name
            java.util.HashSet tables = new java.util.HashSet();
            // Classes are walked last to first; the set drops tables shared by several classes, so
            // order does not matter until the sort below.
            for (int j = jmd.classes.Length - 1; j >= 0; --j) {
                ClassMetaData cmd = jmd.classes[j];
                JdbcClass jc = (JdbcClass)cmd.storeClass;
                // Horizontal and embedded-only classes are skipped here.
                if (jc.cmd.horizontal) {
					continue;
				}
                if (jc.cmd.embeddedOnly) {
                    continue;
                }
                // doNotCreateTable classes are left out unless all is true.
                if (!all && jc.doNotCreateTable) {
                    continue;
                }
                jc.getTables(tables);
            }
            ArrayList ret = new ArrayList(tables);
            // keyGenTables is read from the model's JdbcMetaData, which may differ from this
            // instance; null slots are skipped.
            JdbcTable[] a = ((JdbcMetaData) jmd.jdbcMetaData).keyGenTables;
            if (a != null) {
                for (int i = 0; i < a.Length; i++) {
                    JdbcTable t = a[i];
                    if (t != null) {
                        ret.add(t);
                    }
                }
            }
            // Sorting gives the promised order by table name and relies on JdbcTable's natural
            // ordering.
            java.util.Collections.sort(ret);
            return ret;
        }


        /*===================================================================
         Overridden Methods
        ===================================================================*/
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual Object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            Object ret = base.MemberwiseClone();
            return ret;
        }

        public override String ToString() {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }

    }
}
