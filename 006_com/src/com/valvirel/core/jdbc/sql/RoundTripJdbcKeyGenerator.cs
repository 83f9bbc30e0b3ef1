/*
 * Supplies a primary-key generator for single-column tables whose key value comes from the
 * database during the insert and is read back afterwards. The nested factory builds one generator
 * per class and table. The constructor rejects composite keys and keeps the table's SQL driver.
 * The generator reports itself as post-insert: callers take the SQL suffix to append after the
 * insert, then call generatePrimaryKeyPost, which fetches the new key through the driver into the
 * first slot of the data array.
 */
using System.Runtime.CompilerServices;
namespace com.valvirel.core.jdbc.sql
{
    [com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdbc/JdbcKeyGenerator;")]
    public class RoundTripJdbcKeyGenerator : JdbcKeyGenerator
    {
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public SqlDriver sqlDriver;

        public RoundTripJdbcKeyGenerator(string className, com.valvirel.core.jdbc.metadata.JdbcTable classTable)
        {
            // A key of more than one column is refused because generatePrimaryKeyPost fills only
            // data[0]; for example, a two-column key throws an illegal-argument error naming the
            // table and then the class in parentheses.
            if (classTable.pk.Length > 1)
            {
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().illegalArgument(new java.lang.StringBuffer().append(new java.lang.StringBuffer().append(new java.lang.StringBuffer().append(new java.lang.StringBuffer().append("Cannot use ROUNDTRIP key generator on a table with multiple primary key columns: ").append(classTable.name).ToString()).append(" (").ToString()).append(className).ToString()).append(")").ToString());
            }
            // The table's driver is kept so the later key lookup uses that table's database
            // handling.
            sqlDriver = classTable.sqlDriver;
        }

        /// <summary>
        /// This generator needs no key tables of its own, so it adds nothing to the set.
        /// </summary>
        public virtual void addKeyGenTables(java.util.HashSet set, JdbcMetaDataBuilder mdb)
        {
        }

        /// <summary>
        /// Returning true marks the key as known only after the row is inserted, so the pre-insert
        /// method must not be used.
        /// </summary>
        public virtual bool isPostInsertGenerator()
        {
            return true;
        }

        public virtual bool needsExtraPkDuringInsert()
        {
            return true;
        }

        /// <summary>
        /// Returns false, so the generator counts as post-insert but not as an auto-increment one.
        /// </summary>
        public virtual bool isAutoIncPostInsertGenerator()
        {
            return false;
        }

        public virtual string getPostInsertSQLSuffix(com.valvirel.core.jdbc.metadata.JdbcTable classTable)
        {
            com.valvirel.core.util.CharBuf charbuf = new com.valvirel.core.util.CharBuf();
            // The leading newline separates this query from the insert it follows; the result
            // reads "select <pk columns> from <table> where <pk condition>", with both fragments
            // written by the table.
            charbuf.append("\nselect ");
            classTable.appendInsertPKColumnList(charbuf);
            charbuf.append(" from ");
            charbuf.append(classTable.name);
            charbuf.append(" where ");
            classTable.appendWherePK(charbuf);
            string s = charbuf.ToString();
            string s1 = s;
            return s1;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        public virtual void generatePrimaryKeyPost(string className, com.valvirel.core.jdbc.metadata.JdbcTable classTable, object[] data, OpenAccess.RT.sql.Connection con, OpenAccess.RT.sql.Statement stat)
        {
            // The driver's value fills only index 0, matching the single key column the
            // constructor allows.
            data[0] = sqlDriver.getAutoIncColumnValue(classTable, con, stat);
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        public virtual void generatePrimaryKeyPre(string className, com.valvirel.core.jdbc.metadata.JdbcTable classTable, int newObjectCount, object[] data, OpenAccess.RT.sql.Connection con)
        {
            // A post-insert generator has no key before the insert, so reaching this method is
            // reported as an internal error.
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("generatePrimaryKeyPre called for post insert key generator");
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        public virtual void init(string className, com.valvirel.core.jdbc.metadata.JdbcTable classTable, OpenAccess.RT.sql.Connection con)
        {
        }

        /// <summary>
        /// Returning false lets key generation run on the caller's connection and statement.
        /// </summary>
        public virtual bool isRequiresOwnConnection()
        {
            return false;
        }

        [com.ms.vjsharp.cor.JavaFlags(4227076)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
            string s = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            return s;
        }

        [com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdbc/JdbcKeyGeneratorFactory;")]
        [com.ms.vjsharp.cor.JavaFlags(41)]
        public class Factory : JdbcKeyGeneratorFactory
        {
            public virtual object createArgsBean()
            {
                // No settings bean exists for this generator, and createJdbcKeyGenerator ignores
                // its args.
                return null;
            }

            public virtual JdbcKeyGenerator createJdbcKeyGenerator(string className, com.valvirel.core.jdbc.metadata.JdbcTable classTable, object args)
            {
                JdbcKeyGenerator jdbckeygenerator = new RoundTripJdbcKeyGenerator(className, classTable);
                return jdbckeygenerator;
            }

            [com.ms.vjsharp.cor.JavaFlags(4227076)]
            [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public virtual object MemberwiseClone()
            {
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            [com.ms.vjsharp.cor.JavaFlags(4227073)]
            public override string ToString()
            {
                string s = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
                return s;
            }
            public Factory() { }
        }
    }
}
