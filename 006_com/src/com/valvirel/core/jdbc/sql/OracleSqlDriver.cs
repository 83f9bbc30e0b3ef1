using System;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.conv;
using com.valvirel.core.jdbc.sql.diff;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.util;
using com.valvirel.core.util.classhelper;

namespace com.valvirel.core.jdbc.sql
{
    /// <summary>
    /// The Oracle dialect. Numbers are NUMBER(p,s), strings VARCHAR2, and there is no
    /// auto-increment column. Joins use the Oracle form: the joined tables are listed in FROM and
    /// the join conditions go to WHERE, with (+) on the columns of an outer joined table.
    /// Names are at most 30 characters long.
    /// </summary>
    public class OracleSqlDriver : SqlDriver
    {
        private ClobStringConverter.Factory clobStringConverterFactory;
        private GuidConverter.Factory guidConverterFactory;

        public OracleSqlDriver()
        {
            clobStringConverterFactory = new ClobStringConverter.Factory();
            guidConverterFactory = new GuidConverter.Factory();
        }

        public override string getName()
        {
            return "oracle";
        }

        public override JdbcTypeMapping getTypeMapping(int jdbcType)
        {
            switch (jdbcType)
            {
                case -11:   // GUID, stored as text like MySQL does
                    return new JdbcTypeMapping("VARCHAR2", 40, 0, 2, 2, guidConverterFactory);
                case -7:    // BIT
                case 16:    // BOOLEAN
                    return new JdbcTypeMapping("NUMBER", 1, 0, 2, 2, null);
                case -6:    // TINYINT
                    return new JdbcTypeMapping("NUMBER", 3, 0, 2, 2, null);
                case 5:     // SMALLINT
                    return new JdbcTypeMapping("NUMBER", 5, 0, 2, 2, null);
                case 4:     // INTEGER
                    return new JdbcTypeMapping("NUMBER", 10, 0, 2, 2, null);
                case -5:    // BIGINT
                    return new JdbcTypeMapping("NUMBER", 19, 0, 2, 2, null);
                case 2009:  // unsigned 64-bit
                    return new JdbcTypeMapping("NUMBER", 20, 0, 2, 2, null);
                case 2:     // NUMERIC
                    return new JdbcTypeMapping("NUMBER", 20, 10, 2, 2, null);
                case 3:     // DECIMAL
                    return new JdbcTypeMapping("NUMBER", 20, 0, 2, 2, null);
                case 6:     // FLOAT
                case 7:     // REAL
                case 8:     // DOUBLE
                    return new JdbcTypeMapping("FLOAT", 0, 0, 2, 1, null);
                case 1:     // CHAR
                    return new JdbcTypeMapping("CHAR", 255, 0, 2, 2, null);
                case 12:    // VARCHAR
                    return new JdbcTypeMapping("VARCHAR2", 255, 0, 2, 2, null);
                case -1:    // LONGVARCHAR
                case 2005:  // CLOB
                    return new JdbcTypeMapping("CLOB", 0, 0, 2, 1, clobStringConverterFactory);
                case 91:    // DATE
                case 92:    // TIME
                case 93:    // TIMESTAMP
                    return new JdbcTypeMapping("DATE", 0, 0, 2, 1, null);
                case -2:    // BINARY
                case -3:    // VARBINARY
                    return new JdbcTypeMapping("RAW", 255, 0, 2, 1, bytesConverterFactory);
                case -4:    // LONGVARBINARY
                case 2004:  // BLOB
                    return new JdbcTypeMapping("BLOB", 0, 0, 2, 1, bytesConverterFactory);
                default:
                    return base.getTypeMapping(jdbcType);
            }
        }

        /// <summary>
        /// Oracle has no boolean type, so bool values are read back from NUMBER(1) through the
        /// boolean converter.
        /// </summary>
        public override java.util.HashMap getJavaTypeMappings()
        {
            java.util.HashMap map = base.getJavaTypeMappings();
            BooleanConverter.Factory f = new BooleanConverter.Factory();
            ((JdbcJavaTypeMapping)map.get(ClassHelper.get().FromClass(java.lang.Boolean.TYPE))).setConverterFactory(f);
            ((JdbcJavaTypeMapping)map.get(ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Boolean))))).setConverterFactory(f);
            return map;
        }

        /// <summary>
        /// All generated column, table, constraint and index names are limited to 30 characters.
        /// </summary>
        public override JdbcNameGenerator createJdbcNameGenerator()
        {
            DefaultJdbcNameGenerator gen = createDefaultJdbcNameGenerator();
            gen.setMaxColumnNameLength(30);
            gen.setMaxTableNameLength(30);
            gen.setMaxConstraintNameLength(30);
            gen.setMaxIndexNameLength(30);
            return gen;
        }

        public override void appendPrimaryKeyConstraint(JdbcTable t, CharBuf s)
        {
            s.append("CONSTRAINT ");
            s.append(t.pkConstraintName);
            s.append(" PRIMARY KEY (");
            appendColumnNameList(t.pk, s);
            s.append(')');
        }

        public override void appendRefConstraint(CharBuf s, JdbcConstraint c)
        {
            s.append("ALTER TABLE ");
            s.append(c.src.name);
            s.append(" ADD CONSTRAINT ");
            s.append(c.name);
            s.append(" FOREIGN KEY (");
            appendColumnNameList(c.srcCols, s);
            s.append(") REFERENCES ");
            s.append(c.dest.name);
            s.append('(');
            appendColumnNameList(c.dest.pk, s);
            s.append(')');
        }

        public override void appendCreateColumnNulls(JdbcTable t, JdbcColumn c, CharBuf s)
        {
            if (c.nulls)
                s.append(" NULL");
            else
                s.append(" NOT NULL");
        }

        /// <summary>
        /// The joined table is only listed in FROM; its join condition is written to WHERE.
        /// </summary>
        public override void appendSqlFromJoin(JdbcTable table, string alias, SqlExp exp,
            bool outer, CharBuf s)
        {
            s.append(", ");
            s.append(table.name);
            if (alias != null)
            {
                s.append(' ');
                s.append(alias);
            }
        }

        /// <summary>
        /// An outer join marks the column of the joined table with (+).
        /// </summary>
        public override void appendSqlJoin(string leftAlias, JdbcColumn left,
            string rightAlias, JdbcColumn right, bool outer, CharBuf s)
        {
            base.appendSqlJoin(leftAlias, left, rightAlias, right, outer, s);
            if (outer)
                s.append(" (+)");
        }

        /// <summary>
        /// CASCADE CONSTRAINTS drops the foreign keys of other tables that point at this one.
        /// </summary>
        public override void dropTable(OpenAccess.RT.sql.Connection con, string table,
            OpenAccess.RT.sql.Statement stat)
        {
            stat.execute("DROP TABLE " + table + " CASCADE CONSTRAINTS");
        }

        public override bool isInsertBatchingSupported()
        {
            return true;
        }

        public override bool isUpdateBatchingSupported()
        {
            return true;
        }

        public override bool isScrollableResultSetSupported()
        {
            return true;
        }

        public override bool isSelectForUpdateWithDistinctOk()
        {
            return false;
        }

        /// <summary>
        /// Oracle accepts at most 1000 expressions in an IN list.
        /// </summary>
        public override int getMaxInOperands()
        {
            return 1000;
        }

        public override string getConnectionValidateSQL()
        {
            return "SELECT sysdate FROM dual";
        }

        /// <summary>
        /// Only the tables of the connected user are read, not those of every schema the
        /// user can see.
        /// </summary>
        public override string getSchema(OpenAccess.RT.sql.Connection con)
        {
            string user = con.getMetaData().getUserName();
            return user == null ? null : user.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The recycle bin holds dropped tables under BIN$ names; they are not part of the
        /// schema.
        /// </summary>
        public override bool isValidSchemaTable(string tableName)
        {
            return !tableName.StartsWith("BIN$");
        }

        /// <summary>
        /// MODIFY restates the type and the null setting of the column.
        /// </summary>
        public override void appendModifyColumn(TableDiff tableDiff, ColumnDiff diff,
            CharBuf s, bool comments)
        {
            JdbcTable t = tableDiff.getOurTable();
            JdbcColumn c = diff.getOurCol();
            if (comments && isCommentSupported() && c.comment != null)
                s.append(comment("modify column for field " + c.comment));
            if (comments && isCommentSupported() && c.comment == null)
                s.append(comment("modify column " + c.name));
            s.append("\n");
            s.append("ALTER TABLE ");
            s.append(t.name);
            s.append(" MODIFY ");
            s.append(c.name);
            s.append(' ');
            appendColumnType(c, s);
            // Oracle refuses to set the null setting a column already has, so it is written
            // only when it changes.
            if (diff.isNullDiff())
                appendCreateColumnNulls(t, c, s);
        }

        public override string toSqlLiteral(bool b)
        {
            return b ? "1" : "0";
        }

        public override java.lang.RuntimeException mapException(java.lang.Throwable cause,
            string message, bool isFatal)
        {
            if (cause is OpenAccess.RT.sql.SQLException)
            {
                int code = ((OpenAccess.RT.sql.SQLException)cause).getErrorCode();
                // ORA-01017: invalid user name or password.
                if (code == 1017)
                    return com.valvirel.core.common.BindingSupportImpl.getInstance().authentication(cause.getMessage(), cause);
                // ORA-00001: unique constraint violated.
                if (code == 1)
                    return com.valvirel.core.common.BindingSupportImpl.getInstance().duplicateKey(cause.getMessage(), cause, null);
                // ORA-00054: resource busy, the row is locked by another session.
                if (code == 54)
                    return com.valvirel.core.common.BindingSupportImpl.getInstance().lockNotGranted(
                        message != null ? message : JdbcUtils.toString(cause), new java.lang.Throwable[] { cause }, null);
            }
            return base.mapException(cause, message, isFatal);
        }

        public override bool isLockTimeout(java.lang.Throwable cause)
        {
            return cause is OpenAccess.RT.sql.SQLException &&
                ((OpenAccess.RT.sql.SQLException)cause).getErrorCode() == 54;
        }

        public override bool isDuplicateKey(java.lang.Throwable cause)
        {
            return cause is OpenAccess.RT.sql.SQLException &&
                ((OpenAccess.RT.sql.SQLException)cause).getErrorCode() == 1;
        }

        public override java.util.List getSQLTypeList()
        {
            return SQL_TYPES;
        }

        private static readonly java.util.List SQL_TYPES = java.util.Arrays.asList(new object[] {
            "NUMBER", "FLOAT", "CHAR", "VARCHAR2", "NCHAR", "NVARCHAR2", "DATE", "TIMESTAMP",
            "RAW", "BLOB", "CLOB", "NCLOB"
        });
    }
}
