/*
 * Adapts a generic SQL driver base class to MySQL. It supplies type names and converters, builds
 * DDL text for tables, columns, indexes, primary keys and foreign keys, writes join syntax, reads
 * auto-increment ids and schema details, and turns server error codes into the framework's
 * exceptions. Most methods append text to a CharBuf and end each statement with getRunCommand(),
 * leaving execution to the caller. The one piece of state that changes behaviour is
 * refConstraintsNotSupported: it starts true in the constructor and is only recomputed when
 * customizeForServer reads and parses the server version. Until then generateConstraints skips
 * foreign keys, checkDDL turns constraint checking off and isFKIndexUserVisible reports false.
 */
namespace com.valvirel.core.jdbc.sql {
    
    
    public sealed class MySqlSqlDriver : com.valvirel.core.jdbc.sql.SqlDriver {
        
        /// <summary>
        /// Converter factory attached to the LONGTEXT mapping in getTypeMapping; it is created once
        /// in the constructor and shared by every mapping built from it.
        /// </summary>
        private com.valvirel.core.jdbc.sql.conv.AsciiStreamConverter.Factory asciiStreamConverterFactory;
        
        private com.valvirel.core.jdbc.sql.conv.InputStreamConverter.Factory inputStreamConverterFactory;
        
        /// <summary>
        /// Public factory handed to the VARCHAR mapping of length 40 that getTypeMapping returns
        /// for type code -11.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public com.valvirel.core.jdbc.sql.conv.GuidConverter.Factory guidConverterFactory;
        
        /// <summary>
        /// True from construction until extractVersionInfo runs, then true only for a server whose
        /// major version is below 5; gates foreign-key generation in generateConstraints and
        /// constraint checking in checkDDL.
        /// </summary>
        private bool refConstraintsNotSupported;
        
        /// <summary>
        /// Parsed from the version string by extractVersionInfo; it keeps its default of zero until
        /// customizeForServer has been called.
        /// </summary>
        private int major;
        
        /// <summary>
        /// Second dot-separated number of the version string, set together with major.
        /// </summary>
        private int minor;
        
        /// <summary>
        /// Everything after the second dot of the version string, kept as text, so a suffix such as
        /// "33-log" stays whole.
        /// </summary>
        private string minorPatchLevel;
        
        /// <summary>
        /// Full string returned by SELECT version(); null until customizeForServer runs.
        /// </summary>
        private string rawVersion;
        
        private static java.util.List SQL_SERVER_TYPES;
        
        public override string getName() {
            string name = "mysql";
            return name;
        }
        
        public override int getMajorVersion() {
            int major = this.major;
            return major;
        }
        
        public override int getMinorVersion() {
            int minor = this.minor;
            return minor;
        }
        
        public override string getMinorVersionPatchLevel() {
            string minorPatchLevel = this.minorPatchLevel;
            return minorPatchLevel;
        }
        
        public override string getVersion() {
            string version = this.rawVersion;
            return version;
        }
        
        /// <summary>
        /// Overrides only the listed type codes and defers every other code to the base class. The
        /// arguments after the type name go straight to JdbcTypeMapping. Cases that pass a factory
        /// make values travel through that converter, and cases with null use none. Codes 6 and 7
        /// share one FLOAT mapping, and codes 91 to 93 share one DATETIME mapping.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override com.valvirel.core.jdbc.metadata.JdbcTypeMapping getTypeMapping(int jdbcType) {
            int typeCode = jdbcType;
            com.valvirel.core.jdbc.metadata.JdbcTypeMapping mapping;
            switch (typeCode) {
                    
                // The only case with a nonzero length: a VARCHAR of 40, read and written through
                // guidConverterFactory.
                case -11:
                    mapping = new com.valvirel.core.jdbc.metadata.JdbcTypeMapping("VARCHAR", 40, 0, 2, 2, ((com.valvirel.core.jdbc.JdbcConverterFactory)(this.guidConverterFactory)));
                    break;
                    
                case 6:
                case 7:
                    mapping = new com.valvirel.core.jdbc.metadata.JdbcTypeMapping("FLOAT", 0, 0, 2, 1, null);
                    break;
                    
                case 91:
                case 92:
                case 93:
                    mapping = new com.valvirel.core.jdbc.metadata.JdbcTypeMapping("DATETIME", 0, 0, 2, 1, null);
                    break;
                    
                // Both codes become LONGTEXT and go through the ascii stream converter factory.
                case 2005:
                case -1:
                    mapping = new com.valvirel.core.jdbc.metadata.JdbcTypeMapping("LONGTEXT", 0, 0, 2, 1, ((com.valvirel.core.jdbc.JdbcConverterFactory)(this.asciiStreamConverterFactory)));
                    break;
                    
                // LONGBLOB and TINYBLOB both convert through the inherited bytesConverterFactory;
                // they differ only in the SQL type name.
                case -4:
                case 2004:
                    mapping = new com.valvirel.core.jdbc.metadata.JdbcTypeMapping("LONGBLOB", 0, 0, 2, 1, ((com.valvirel.core.jdbc.JdbcConverterFactory)(this.bytesConverterFactory)));
                    break;
                    
                case -3:
                    mapping = new com.valvirel.core.jdbc.metadata.JdbcTypeMapping("TINYBLOB", 0, 0, 2, 1, ((com.valvirel.core.jdbc.JdbcConverterFactory)(this.bytesConverterFactory)));
                    break;
                    
                default:
                    mapping = base.getTypeMapping(jdbcType);
                    break;
            }
            return mapping;
        }
        
        /// <summary>
        /// Starts from the base class's map and replaces only the converter of the entry keyed by
        /// the java.util.Date class with a DateTimestampConverter factory. That entry must exist,
        /// since the result of get is cast and called without a null check.
        /// </summary>
        public override java.util.HashMap getJavaTypeMappings() {
            java.util.HashMap mappings = base.getJavaTypeMappings();
            com.valvirel.core.jdbc.sql.conv.DateTimestampConverter.Factory dateFactory = new com.valvirel.core.jdbc.sql.conv.DateTimestampConverter.Factory();
            ((com.valvirel.core.jdbc.metadata.JdbcJavaTypeMapping)(mappings.@get(((object)(com.valvirel.core.util.classhelper.ClassHelper.@get().FromClass(java.lang.Class.FromType(typeof(java.util.Date)))))))).setConverterFactory(((com.valvirel.core.jdbc.JdbcConverterFactory)(dateFactory)));
            return mappings;
        }
        
        public override bool useColumnIndexForGroupBy() {
            bool result = true;
            return result;
        }
        
        /// <summary>
        /// Returns true. customizeForServer is the only place after construction that sets the
        /// version fields and refConstraintsNotSupported.
        /// </summary>
        public override bool isCustomizeForServerRequired() {
            bool result = true;
            return result;
        }
        
        /// <summary>
        /// Reads the server version, which decides whether reference constraints are generated.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptionsAttribute("1;OpenAccess/RT/sql/SQLException;")]
        public override void customizeForServer(OpenAccess.RT.sql.Connection con) {
            // The version must be read before it is parsed, and parsing is what sets
            // refConstraintsNotSupported.
            this.rawVersion = this.getVersion(con);
            this.extractVersionInfo(this.rawVersion);
        }
        
        /// <summary>
        /// XOR with true negates the flag. Foreign-key indexes count as visible only once a server
        /// of version 5 or later has been detected, so this returns false before
        /// customizeForServer.
        /// </summary>
        public override bool isFKIndexUserVisible() {
            bool flip = true;
            bool result = (this.refConstraintsNotSupported ^ flip);
            return result;
        }
        
        /// <summary>
        /// Splits the string at its first two dots; 46 is the ASCII code for '.'. For "5.7.33-log":
        /// dot = 1, major = 5; dot2 = 3, minor = 7; minorPatchLevel = "33-log";
        /// refConstraintsNotSupported = false. With fewer than two dots, indexOf yields -1 and the
        /// substring or parseInt call throws, keeping any field already set before that point.
        /// </summary>
        private void extractVersionInfo(string s) {
            int dot = com.ms.vjsharp.lang.StringImpl.indexOf(s, 46);
            this.major = java.lang.Integer.parseInt(com.ms.vjsharp.lang.StringImpl.substring(s, 0, dot));
            int dot2 = com.ms.vjsharp.lang.StringImpl.indexOf(s, 46, (dot + 1));
            this.minor = java.lang.Integer.parseInt(com.ms.vjsharp.lang.StringImpl.substring(s, (dot + 1), dot2));
            this.minorPatchLevel = com.ms.vjsharp.lang.StringImpl.substring(s, (dot2 + 1));
            // Only the major number decides: any 4.x gives true and any 5.x or higher gives false,
            // whatever the minor part.
            this.refConstraintsNotSupported = (this.major < 5);
        }
        
        /// <summary>
        /// Runs SELECT version() on the given connection and returns the first column of the first
        /// row. The finally block closes the result set, then the statement, each in its own try,
        /// so a failing close neither hides the method's result or exception nor stops the other
        /// close.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptionsAttribute("1;OpenAccess/RT/sql/SQLException;")]
        private string getVersion(OpenAccess.RT.sql.Connection con) {
            OpenAccess.RT.sql.Statement stat = null;
            OpenAccess.RT.sql.ResultSet rs = null;
            try {
                stat = con.createStatement();
                rs = stat.executeQuery("SELECT version()");
                rs.next();
                string version = rs.getString(1);
                // Commits right after the read, so the version query leaves no pending work on the
                // connection the caller passed in.
                con.commit();
                return version;
            }
            finally {
                if ((rs != null)) {
                    try {
                        rs.close();
                    }
                    catch (OpenAccess.RT.sql.SQLException) {
                    }
                }
                if ((stat != null)) {
                    try {
                        stat.close();
                    }
                    catch (OpenAccess.RT.sql.SQLException) {
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets all four identifier limits to 64 characters. The same 64 is passed to
        /// getTempTableName when the sequence-column methods rebuild a table.
        /// </summary>
        public override com.valvirel.core.jdbc.sql.JdbcNameGenerator createJdbcNameGenerator() {
            com.valvirel.core.jdbc.sql.DefaultJdbcNameGenerator generator = this.createDefaultJdbcNameGenerator();
            generator.setMaxColumnNameLength(64);
            generator.setMaxTableNameLength(64);
            generator.setMaxConstraintNameLength(64);
            generator.setMaxIndexNameLength(64);
            com.valvirel.core.jdbc.sql.JdbcNameGenerator result = generator;
            return result;
        }
        
        /// <summary>
        /// Inline clause for a CREATE TABLE body, naming the constraint with t.pkConstraintName and
        /// listing the columns of t.pk. dropSequenceColumn and addSequenceColumn reuse it when they
        /// rebuild a table.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendPrimaryKeyConstraint(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.util.CharBuf s) {
            s.append("CONSTRAINT ");
            s.append(t.pkConstraintName);
            s.append(" PRIMARY KEY (");
            this.appendColumnNameList(t.pk, s);
            s.append(')');
        }
        
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendTableType(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.util.CharBuf s) {
            // ENGINE = InnoDB selects the storage engine that enforces foreign keys and
            // transactions (servers from 5.5 on reject the older TYPE = spelling).
            s.append(" ENGINE = InnoDB");
        }
        
        /// <summary>
        /// Writes nothing, so no index definitions appear inside CREATE TABLE text built through
        /// this driver.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendIndexesInCreateTable(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.util.CharBuf s) {
        }
        
        /// <summary>
        /// Builds a single ALTER TABLE ... ADD UNIQUE or ADD INDEX statement, preceded by the index
        /// comment on its own line when comments are wanted and supported. idx.cols[0] is read
        /// without a check, so the index must have at least one column. An index ix on columns a
        /// and b of table t yields "ALTER TABLE t ADD INDEX ix(a, b)".
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendCreateIndex(com.valvirel.core.util.CharBuf s, com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcIndex idx, bool comments) {
            if ((comments && this.isCommentSupported() && (idx.comment != null))) {
                s.append(this.comment(idx.comment));
                s.append('\n');
            }
            s.append("ALTER TABLE ");
            s.append(t.name);
            if (idx.unique) {
                s.append(" ADD UNIQUE ");
            }
            else {
                s.append(" ADD INDEX ");
            }
            s.append(idx.name);
            s.append('(');
            s.append(idx.cols[0].name);
            int colCount = idx.cols.Length;
            // Starts at 1 because the first column was written above without a leading separator.
            for (int i = 1; (i < colCount); i++) {
                s.append(',');
                s.append(' ');
                s.append(idx.cols[i].name);
            }
            s.append(')');
        }
        
        /// <summary>
        /// Skips every constraint of the table while refConstraintsNotSupported holds, which
        /// includes the state before customizeForServer.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptionsAttribute("1;OpenAccess/RT/sql/SQLException;")]
        public override void generateConstraints(com.valvirel.core.jdbc.metadata.JdbcTable t, OpenAccess.RT.sql.Statement stat, java.io.PrintWriter @out, bool comments) {
            if ((this.refConstraintsNotSupported == false)) {
                base.generateConstraints(t, stat, @out, comments);
            }
        }
        
        /// <summary>
        /// The constraint name is written twice: once as the constraint name and once as the name
        /// of the key that FOREIGN KEY creates. The referenced columns are always the destination
        /// table's primary key, so c.srcCols must match that key in count and order.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendRefConstraint(com.valvirel.core.util.CharBuf s, com.valvirel.core.jdbc.metadata.JdbcConstraint c) {
            s.append("ALTER TABLE ");
            s.append(c.src.name);
            s.append(" ADD CONSTRAINT `");
            s.append(c.name);
            s.append("` FOREIGN KEY `");
            s.append(c.name);
            s.append("` (");
            this.appendColumnNameList(c.srcCols, s);
            s.append(") REFERENCES `");
            s.append(c.dest.name);
            s.append("` (");
            this.appendColumnNameList(c.dest.pk, s);
            s.append(")");
        }
        
        /// <summary>
        /// Foreign key checks are turned off for the session so the server does not refuse the drop
        /// while other tables still reference this one. They are turned back on right after the
        /// DROP. The table name is wrapped in backticks.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptionsAttribute("1;OpenAccess/RT/sql/SQLException;")]
        public override void dropTable(OpenAccess.RT.sql.Connection con, string table, OpenAccess.RT.sql.Statement stat) {
            stat.execute("SET FOREIGN_KEY_CHECKS=0");
            stat.execute((("DROP TABLE `" + table) 
                            + "`"));
            stat.execute("SET FOREIGN_KEY_CHECKS=1");
        }
        
        /// <summary>
        /// A null join expression means no condition, which gives CROSS JOIN and no ON clause.
        /// Otherwise outer picks LEFT JOIN over INNER JOIN. The expression is written in
        /// parentheses after ON and is given this driver, so its parts use the same dialect.
        /// </summary>
        public override void appendSqlFromJoin(com.valvirel.core.jdbc.metadata.JdbcTable table, string alias, com.valvirel.core.jdbc.sql.exp.SqlExp exp, bool outer, com.valvirel.core.util.CharBuf s) {
            if ((exp == null)) {
                s.append(" CROSS JOIN ");
            }
            else {
                if (outer) {
                    s.append(" LEFT JOIN ");
                }
                else {
                    s.append(" INNER JOIN ");
                }
            }
            s.append(table.name);
            if ((alias != null)) {
                s.append(" AS ");
                s.append(alias);
            }
            if ((exp != null)) {
                s.append(" ON (");
                exp.appendSQL(this, s, null);
                s.append(')');
            }
        }
        
        /// <summary>
        /// Writes only the equality, for example "a.id = b.owner_id"; the outer flag does not
        /// change the text.
        /// </summary>
        public override void appendSqlJoin(string leftAlias, com.valvirel.core.jdbc.metadata.JdbcColumn left, string rightAlias, com.valvirel.core.jdbc.metadata.JdbcColumn right, bool outer, com.valvirel.core.util.CharBuf s) {
            s.append(leftAlias);
            s.append('.');
            s.append(left.name);
            s.append(' ');
            s.append('=');
            s.append(' ');
            s.append(rightAlias);
            s.append('.');
            s.append(right.name);
        }
        
        /// <summary>
        /// Fixed capability answers for MySQL. Like the flags above, none of them depends on the
        /// detected server version.
        /// </summary>
        public override bool isInsertBatchingSupported() {
            bool result = true;
            return result;
        }
        
        public override bool isUpdateBatchingSupported() {
            bool result = true;
            return result;
        }
        
        public override bool isScrollableResultSetSupported() {
            bool result = true;
            return result;
        }
        
        public override bool isAnsiJoinSyntax() {
            bool result = true;
            return result;
        }
        
        public override bool isConvertExistsToDistinctJoin() {
            bool result = true;
            return result;
        }
        
        public override bool isLikeStupid() {
            bool result = true;
            return result;
        }
        
        public override bool isExtraParens() {
            bool result = true;
            return result;
        }
        
        /// <summary>
        /// Always writes an explicit NULL or NOT NULL instead of leaving nullability to the server
        /// default.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendCreateColumnNulls(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s) {
            if (c.nulls) {
                s.append(" NULL");
            }
            else {
                s.append(" NOT NULL");
            }
        }
        
        /// <summary>
        /// Uses the same query as the version read, so validation needs only a server that answers
        /// SELECT version().
        /// </summary>
        public override string getConnectionValidateSQL() {
            string sql = "SELECT version()";
            return sql;
        }
        
        public override bool isAutoIncSupported() {
            bool result = true;
            return result;
        }
        
        /// <summary>
        /// Appends only the keyword. The column's type and null rule are written by the caller
        /// before it, as appendAddNewColumn and appendModifyColumn do.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendCreateColumnAutoInc(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s) {
            s.append(" AUTO_INCREMENT");
        }
        
        /// <summary>
        /// Looks up a public LastInsertId property on the statement's runtime type by reflection
        /// and throws a RuntimeException when there is none. The long value is boxed into the Java
        /// wrapper chosen by the type code of the table's first primary-key column: 2 and 10 give
        /// Byte, 3 and 11 Short, 5 and 13 Long, 18 BigDecimal, 19 BigInteger, and every other code
        /// Integer. For id 42 and code 3 the result is a Short holding 42.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptionsAttribute("1;OpenAccess/RT/sql/SQLException;")]
        public override object getAutoIncColumnValue(com.valvirel.core.jdbc.metadata.JdbcTable classTable, OpenAccess.RT.sql.Connection con, OpenAccess.RT.sql.Statement stat) {
            System.Reflection.PropertyInfo lastInsertIdProperty = stat.GetType().GetProperty("LastInsertId");
            if ((lastInsertIdProperty == null)) {
                throw new java.lang.RuntimeException("MySqlDriver.getAutoIncColumnValue not implemented yet.");
            }
            long id;
            // The unboxing cast needs the property value to be a boxed long; any other runtime
            // type makes it throw InvalidCastException.
            id = ((long)(lastInsertIdProperty.GetValue(stat, null)));
            int javaTypeCode = classTable.pk[0].javaTypeCode;
            object v;
            switch (javaTypeCode) {
                    
                case 2:
                case 10:
                    v = new java.lang.Byte(((sbyte)(id)));
                    break;
                    
                case 3:
                case 11:
                    v = new java.lang.Short(((short)(id)));
                    break;
                    
                case 5:
                case 13:
                    v = new java.lang.Long(id);
                    break;
                    
                case 18:
                    v = new java.math.BigDecimal(((double)(id)));
                    break;
                    
                case 19:
                    // Built from the decimal text of the id, so the whole long value is carried
                    // over.
                    v = new java.math.BigInteger(java.lang.Long.toString(id));
                    break;
                    
                default:
                    v = new java.lang.Integer(((int)(id)));
                    break;
            }
            return v;
        }
        
        /// <summary>
        /// The schema as the base reads it, with the AUTO_INCREMENT columns marked autoinc (the
        /// driver's column list does not tell them).
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptionsAttribute("1;OpenAccess/RT/sql/SQLException;")]
        public override java.util.HashMap getDBSchema(OpenAccess.RT.sql.Connection con, com.valvirel.core.jdbc.sql.diff.ControlParams @params) {
            // Rows are matched to the base schema map by table name exactly as information_schema
            // returns it. A table missing from the map, or one with no column array, is passed
            // over. A column is flagged only when its name equals the returned name with an
            // ordinal, case-sensitive comparison.
            java.util.HashMap schema = base.getDBSchema(con, @params);
            OpenAccess.RT.sql.Statement stat = con.createStatement();
            // DATABASE() limits the search to the connection's current schema, and the LIKE on
            // EXTRA keeps columns whose extra attributes mention auto_increment.
            OpenAccess.RT.sql.ResultSet rs = stat.executeQuery("SELECT TABLE_NAME, COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND EXTRA LIKE '%auto_increment%'");
            while (rs.next()) {
                com.valvirel.core.jdbc.metadata.JdbcTable t = (com.valvirel.core.jdbc.metadata.JdbcTable)schema.get(rs.getString(1));
                for (int i = 0; t != null && t.cols != null && i < t.cols.Length; i++) {
                    if (t.cols[i].name.Equals(rs.getString(2)))
                        t.cols[i].autoinc = true;
                }
            }
            rs.close();
            stat.close();
            return schema;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptionsAttribute("1;OpenAccess/RT/sql/SQLException;")]
        public override bool checkDDL(java.util.ArrayList tables, OpenAccess.RT.sql.Connection con, java.io.PrintWriter errors, java.io.PrintWriter fix, com.valvirel.core.jdbc.sql.diff.ControlParams @params) {
            // For a server treated as lacking reference constraints, constraint checking is
            // switched off in the caller's params before the base check runs. The change stays on
            // that params object after the call.
            if ((this.refConstraintsNotSupported == true)) {
                @params.setCheckConstraint(false);
            }
            bool result = base.checkDDL(tables, con, errors, fix, @params);
            return result;
        }
        
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        [com.ms.vjsharp.cor.JavaThrownExceptionsAttribute("1;OpenAccess/RT/sql/SQLException;")]
        public override string getCatalog(OpenAccess.RT.sql.Connection con) {
            string catalog = null;
            OpenAccess.RT.sql.Statement stat = null;
            OpenAccess.RT.sql.ResultSet rs = null;
            try {
                stat = con.createStatement();
                rs = stat.executeQuery("SELECT DATABASE()");
                if (rs.next()) {
                    catalog = rs.getString(1);
                }
            }
            finally {
                if ((rs != null)) {
                    try {
                        rs.close();
                    }
                    catch (OpenAccess.RT.sql.SQLException) {
                    }
                }
                if ((stat != null)) {
                    try {
                        stat.close();
                    }
                    catch (OpenAccess.RT.sql.SQLException) {
                    }
                }
            }
            string result = catalog;
            return result;
        }
        
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendAddNewColumn(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s, bool comments) {
            if ((comments && this.isCommentSupported() && (c.comment != null))) {
                s.append(this.comment(("add column for field " + c.comment)));
            }
            s.append("\n");
            if ((this.isAddSequenceColumn(c) == true)) {
                this.addSequenceColumn(t, c, s, comments);
            }
            else {
                s.append("ALTER TABLE ");
                s.append(t.name);
                s.append(" ADD COLUMN ");
                s.append(c.name);
                s.append(' ');
                this.appendColumnType(c, s);
                s.append(" NULL");
                if (c.autoinc) {
                    this.appendCreateColumnAutoInc(t, c, s);
                }
                s.append(this.getRunCommand());
                // The UPDATE must run before the NOT NULL redefinition; otherwise the ALTER would
                // meet rows still holding NULL.
                if (c.nulls == false) {
                    s.append("UPDATE ");
                    s.append(t.name);
                    s.append(" SET ");
                    s.append(c.name);
                    s.append(" = ");
                    s.append(this.getDefaultForType(c));
                    s.append(this.getRunCommand());
                    s.append("ALTER TABLE ");
                    s.append(t.name);
                    s.append(" CHANGE COLUMN ");
                    s.append(c.name);
                    s.append(' ');
                    s.append(c.name);
                    s.append(' ');
                    this.appendColumnType(c, s);
                    this.appendCreateColumnNulls(t, c, s);
                    if (c.autoinc) {
                        this.appendCreateColumnAutoInc(t, c, s);
                    }
                    s.append(this.getRunCommand());
                }
            }
        }
        
        /// <summary>
        /// CHANGE COLUMN takes an old and a new name, and writing the same name twice redefines
        /// type, null rule and auto-increment without renaming. At most one comment line is
        /// written: the field comment when there is one, otherwise the column name.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendModifyColumn(com.valvirel.core.jdbc.sql.diff.TableDiff tableDiff, com.valvirel.core.jdbc.sql.diff.ColumnDiff diff, com.valvirel.core.util.CharBuf s, bool comments) {
            com.valvirel.core.jdbc.metadata.JdbcTable t = tableDiff.getOurTable();
            com.valvirel.core.jdbc.metadata.JdbcColumn column = diff.getOurCol();
            if ((comments && this.isCommentSupported() && (column.comment != null))) {
                s.append(this.comment(("modify column for field " + column.comment)));
            }
            if ((comments && this.isCommentSupported() && (column.comment == null))) {
                s.append(this.comment(("modify column " + column.name)));
            }
            s.append("\n");
            s.append("ALTER TABLE `");
            s.append(t.name);
            s.append("` CHANGE COLUMN `");
            s.append(column.name);
            s.append("` `");
            s.append(column.name);
            s.append("` ");
            this.appendColumnType(column, s);
            this.appendCreateColumnNulls(t, column, s);
            if (column.autoinc) {
                this.appendCreateColumnAutoInc(t, column, s);
            }
        }
        
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendDropColumn(com.valvirel.core.jdbc.sql.diff.TableDiff tableDiff, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s, bool comments) {
            if ((comments && this.isCommentSupported())) {
                s.append(this.comment(("dropping unknown column " + c.name)));
            }
            s.append("\n");
            // Columns that isDropSequenceColumn selects need the whole table rebuilt by
            // dropSequenceColumn; any other column is removed with one ALTER TABLE statement.
            if ((this.isDropSequenceColumn(tableDiff, c) == true)) {
                this.dropSequenceColumn(tableDiff.getOurTable(), c, s, comments);
            }
            else {
                s.append("ALTER TABLE `");
                s.append(tableDiff.getOurTable().name);
                s.append("` DROP COLUMN `");
                s.append(c.name);
                s.append("`");
            }
        }
        
        /// <summary>
        /// Removes a foreign key by its constraint name, the same name appendRefConstraint gave it.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendRefDropConstraint(com.valvirel.core.util.CharBuf s, com.valvirel.core.jdbc.metadata.JdbcConstraint c, bool comments) {
            s.append("ALTER TABLE `");
            s.append(c.src.name);
            s.append("` DROP FOREIGN KEY `");
            s.append(c.name);
            s.append("`");
        }
        
        /// <summary>
        /// Drops by index name within the table; unlike appendCreateIndex, it writes no comment
        /// line even when comments is true.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void appendDropIndex(com.valvirel.core.util.CharBuf s, com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcIndex idx, bool comments) {
            s.append("ALTER TABLE `");
            s.append(t.name);
            s.append("` DROP INDEX ");
            s.append(idx.name);
        }
        
        /// <summary>
        /// Statement form of appendPrimaryKeyConstraint for an existing table; no constraint name
        /// is written here.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void addPrimaryKeyConstraint(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.util.CharBuf s) {
            s.append("ALTER TABLE `");
            s.append(t.name);
            s.append("` ADD PRIMARY KEY (");
            this.appendColumnNameList(t.pk, s);
            s.append(')');
        }
        
        /// <summary>
        /// Needs no key name, since the statement drops the table's single primary key.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public override void dropPrimaryKeyConstraint(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.util.CharBuf s) {
            s.append("ALTER TABLE `");
            s.append(t.name);
            s.append("` DROP PRIMARY KEY");
        }
        
        /// <summary>
        /// Rebuilds t from t.getColsForCreateTable(). It creates a temp table with those columns
        /// and t's primary key, copies the distinct rows of those columns from t, drops t and
        /// renames the temp table to t's name. DISTINCT collapses rows that are identical across
        /// all kept columns. The final rename gets no getRunCommand(), so terminating it is up to
        /// the caller.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public void dropSequenceColumn(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s, bool comments) {
            // The limit of 64 matches the identifier lengths set in createJdbcNameGenerator.
            string tempTableName = this.getTempTableName(t, 64);
            s.append(this.comment("create a temp table to store old table values."));
            s.append("\n");
            s.append("CREATE TABLE ");
            s.append(tempTableName);
            s.append(" (\n");
            com.valvirel.core.jdbc.metadata.JdbcColumn[] cols = t.getColsForCreateTable();
            int colCount = cols.Length;
            bool first = true;
            // Puts a newline before every column definition except the first.
            for (int i = 0; (i < colCount); i++) {
                if (first) {
                    first = false;
                }
                else {
                    s.append("\n");
                }
                s.append("    ");
                this.appendCreateColumn(t, cols[i], s, comments);
            }
            s.append("\n    ");
            this.appendPrimaryKeyConstraint(t, s);
            s.append("\n)");
            this.appendTableType(t, s);
            s.append(this.getRunCommand());
            s.append(this.comment("insert a distinct list into the temp table."));
            s.append("\n");
            s.append("INSERT INTO ");
            s.append(tempTableName);
            s.append("(");
            for (int i = 0; (i < colCount); i++) {
                s.append(cols[i].name);
                if ((i + 1) != colCount) {
                    s.append(", ");
                }
            }
            s.append(")");
            // Column list and select list are written from the same cols array in the same order,
            // so each value lands in the column of the same name.
            s.append("\nSELECT DISTINCT ");
            for (int i = 0; (i < colCount); i++) {
                if (i != 0) {
                    s.append("\n       ");
                }
                s.append(cols[i].name);
                if ((i + 1) != colCount) {
                    s.append(", ");
                }
            }
            s.append("\n  FROM ");
            s.append(t.name);
            s.append(this.getRunCommand());
            s.append(this.comment("drop main table."));
            s.append("\n");
            s.append("DROP TABLE `");
            s.append(t.name);
            s.append("`");
            s.append(this.getRunCommand());
            s.append(this.comment("rename temp table to main table."));
            s.append("\n");
            s.append("ALTER TABLE `");
            s.append(tempTableName);
            s.append("` RENAME TO `");
            s.append(t.name);
            s.append("`");
        }
        
        /// <summary>
        /// Fills a new list-position column, numbered from 0 within each primary-key value. All
        /// rows are copied into a temp table with an extra BIGINT AUTO_INCREMENT key, with 0
        /// written in the new column and rows ordered by pk. A second temp table records the
        /// smallest temp id for each pk value. t is then dropped, recreated and refilled with the
        /// temp id minus that minimum as the sequence value. Example: rows of pk 7 get temp ids 4,
        /// 5 and 6, min_id is 4, and their sequence values become 0, 1 and 2.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlagsAttribute(4)]
        public void addSequenceColumn(com.valvirel.core.jdbc.metadata.JdbcTable t, com.valvirel.core.jdbc.metadata.JdbcColumn c, com.valvirel.core.util.CharBuf s, bool comments) {
            string tempTableName = this.getTempTableName(t, 64);
            string tempTileTable = this.getTempTableName(t, 64);
            string tempColName = this.getTempColumnName(t);
            com.valvirel.core.jdbc.metadata.JdbcColumn pk = null;
            com.valvirel.core.jdbc.metadata.JdbcColumn sc = null;
            com.valvirel.core.jdbc.metadata.JdbcColumn[] cols = t.getColsForCreateTable();
            int colCount = cols.Length;
            int i;
            // After the scan, sc holds the last column that isAddSequenceColumn accepts, and pk
            // holds the last other column in the primary key. pk is read below without a null
            // check, so the table needs a primary-key column besides the sequence column.
            for (i = 0; (i < colCount); i++) {
                if ((this.isAddSequenceColumn(cols[i]) == true)) {
                    sc = cols[i];
                }
                else {
                    if ((t.isInPrimaryKey(cols[i].name) == true)) {
                        pk = cols[i];
                    }
                }
            }
            s.append(this.comment("Generate a sequence number so that we can implement a List."));
            s.append("\n");
            s.append(this.comment("create a temp table with a extra identity column."));
            s.append("\n");
            s.append("CREATE TABLE `");
            s.append(tempTableName);
            s.append("` (\n    ");
            s.append(tempColName);
            // The temp column is the temp table's whole primary key, and its auto-increment values
            // number the copied rows.
            s.append(" BIGINT NOT NULL AUTO_INCREMENT,");
            for (i = 0; (i < colCount); i++) {
                s.append("\n    ");
                this.appendCreateColumn(t, cols[i], s, comments);
            }
            s.append("\n    CONSTRAINT ");
            s.append(t.pkConstraintName);
            s.append(" PRIMARY KEY (");
            s.append(tempColName);
            s.append(")\n)");
            s.append(this.getRunCommand());
            s.append(this.comment("insert a \'0\' in the sequence column and copy the rest of the old table into the temp table."));
            s.append("\n");
            s.append("INSERT INTO ");
            s.append(tempTableName);
            s.append("(");
            for (i = 0; (i < colCount); i++) {
                s.append(cols[i].name);
                if ((i + 1) != colCount) {
                    s.append(", ");
                }
            }
            s.append(")");
            s.append("\nSELECT ");
            for (i = 0; (i < colCount); i++) {
                if (i != 0) {
                    s.append("\n       ");
                }
                // The new column gets a placeholder 0 in the temp copy; its real values are
                // computed in the final INSERT.
                if ((this.isAddSequenceColumn(cols[i]) == true)) {
                    s.append('0');
                }
                else {
                    s.append(cols[i].name);
                }
                if ((i + 1) != colCount) {
                    s.append(", ");
                }
            }
            s.append("\n  FROM ");
            s.append(t.name);
            // Ordering by pk makes rows that share a pk value receive their temp ids one after
            // another, which the later subtraction of min_id relies on.
            s.append("\n ORDER BY ");
            s.append(pk.name);
            s.append(this.getRunCommand());
            s.append(this.comment("create a temp table to store the minimum id."));
            s.append("\n");
            // This second temp table holds one row per pk value, paired with the smallest temp id
            // that value received.
            s.append("CREATE TABLE ");
            s.append(tempTileTable);
            s.append(" (\n    ");
            s.append(pk.name);
            s.append(' ');
            this.appendColumnType(pk, s);
            this.appendCreateColumnNulls(t, pk, s);
            s.append(",\n    ");
            s.append("min_id");
            s.append(" INTEGER\n)");
            s.append(this.getRunCommand());
            s.append(this.comment("store the minimum id."));
            s.append("\n");
            s.append("INSERT INTO ");
            s.append(tempTileTable);
            s.append(" (");
            s.append(pk.name);
            s.append(", ");
            s.append("min_id");
            s.append(")\n");
            s.append("SELECT ");
            s.append(pk.name);
            s.append(",\n       ");
            s.append("MIN(");
            s.append(tempColName);
            s.append(")\n");
            s.append("  FROM ");
            s.append(tempTableName);
            s.append("\n");
            s.append(" GROUP BY ");
            s.append(pk.name);
            s.append(this.getRunCommand());
            s.append(this.comment((("drop main table " + t.name) 
                            + ".")));
            s.append("\n");
            s.append("DROP TABLE ");
            s.append(t.name);
            s.append(this.getRunCommand());
            s.append(this.comment((("recreate table " + t.name) 
                            + ".")));
            s.append("\n");
            // t is recreated with its own primary key and table type, as in dropSequenceColumn,
            // now including the new column.
            s.append("CREATE TABLE ");
            s.append(t.name);
            s.append(" (\n");
            bool first = true;
            for (i = 0; (i < colCount); i++) {
                if (first) {
                    first = false;
                }
                else {
                    s.append("\n");
                }
                s.append("    ");
                this.appendCreateColumn(t, cols[i], s, comments);
            }
            s.append("\n    ");
            this.appendPrimaryKeyConstraint(t, s);
            s.append("\n)");
            this.appendTableType(t, s);
            s.append(this.getRunCommand());
            s.append(this.comment((("populate table " + t.name) 
                            + " with the new sequence column.")));
            s.append("\n");
            s.append("INSERT INTO ");
            s.append(t.name);
            s.append("(");
            for (i = 0; (i < colCount); i++) {
                s.append(cols[i].name);
                if ((i + 1) != colCount) {
                    s.append(", ");
                }
            }
            s.append(")");
            // The join on pk pairs every temp row with its group's min_id, and subtracting the two
            // gives the row's 0-based position within its group.
            s.append("\nSELECT ");
            for (i = 0; (i < colCount); i++) {
                if (i != 0) {
                    s.append("\n       ");
                }
                if ((this.isAddSequenceColumn(cols[i]) == true)) {
                    s.append("(a.");
                    s.append(tempColName);
                    s.append(" - b.min_id)");
                }
                else {
                    s.append("a.");
                    s.append(cols[i].name);
                }
                if ((i + 1) != colCount) {
                    s.append(", ");
                }
            }
            s.append("\n  FROM ");
            s.append(tempTableName);
            s.append(" a,\n       ");
            s.append(tempTileTable);
            s.append(" b\n WHERE a.");
            s.append(pk.name);
            s.append(" = b.");
            s.append(pk.name);
            s.append(this.getRunCommand());
            s.append(this.comment("drop temp tables."));
            s.append("\n");
            // Both temp tables are dropped only after the refill, since the final INSERT reads
            // from both of them.
            s.append("DROP TABLE ");
            s.append(tempTableName);
            s.append(this.getRunCommand());
            s.append("DROP TABLE ");
            s.append(tempTileTable);
            s.append(this.getRunCommand());
        }
        
        public override java.util.List getSQLTypeList() {
            java.util.List types = MySqlSqlDriver.SQL_SERVER_TYPES;
            return types;
        }
        
        /// <summary>
        /// Maps selected server error codes of an SQLException to the framework's exception kinds
        /// and leaves everything else, including causes of other types, to the base class. 1045
        /// becomes an authentication error, 1044 and 1049 database-not-found, 1062 duplicate key,
        /// and 1205 lock-not-granted. Only the lock case uses the message argument, falling back to
        /// the text of the cause when it is null; the other cases take cause.getMessage().
        /// </summary>
        public override java.lang.RuntimeException mapException(java.lang.Throwable cause, string message, bool isFatal) {
            if ((cause is OpenAccess.RT.sql.SQLException)) {
                OpenAccess.RT.sql.SQLException e = ((OpenAccess.RT.sql.SQLException)(cause));
                int code = e.getErrorCode();
                if ((code == 1045)) {
                    java.lang.RuntimeException authEx = com.valvirel.core.common.BindingSupportImpl.getInstance().authentication(cause.getMessage(), cause);
                    return authEx;
                }
                if (((code == 1044) 
                            || (code == 1049))) {
                    java.lang.RuntimeException notFoundEx = com.valvirel.core.common.BindingSupportImpl.getInstance().databaseNotFound(cause.getMessage(), cause);
                    return notFoundEx;
                }
                if ((code == 1062)) {
                    java.lang.RuntimeException duplicateEx = com.valvirel.core.common.BindingSupportImpl.getInstance().duplicateKey(cause.getMessage(), cause, null);
                    return duplicateEx;
                }
                if ((code == 1205)) {
                    java.lang.Throwable[] causes = new java.lang.Throwable[1];
                    causes[0] = cause;
                    java.lang.RuntimeException lockEx = com.valvirel.core.common.BindingSupportImpl.getInstance().lockNotGranted(((message != null) ? message : com.valvirel.core.jdbc.JdbcUtils.toString(cause)), causes, null);
                    return lockEx;
                }
            }
            java.lang.RuntimeException mapped = base.mapException(cause, message, isFatal);
            return mapped;
        }
        
        /// <summary>
        /// Checks the same code 1205 that mapException turns into a lock-not-granted error, so both
        /// methods agree on which failures count as lock timeouts.
        /// </summary>
        public override bool isLockTimeout(java.lang.Throwable cause) {
            if ((cause is OpenAccess.RT.sql.SQLException)) {
                OpenAccess.RT.sql.SQLException e = ((OpenAccess.RT.sql.SQLException)(cause));
                int code = e.getErrorCode();
                if ((code == 1205)) {
                    bool timeout = true;
                    return timeout;
                }
            }
            bool result = false;
            return result;
        }
        
        /// <summary>
        /// Checks the same code 1062 that mapException turns into a duplicate-key error.
        /// </summary>
        public override bool isDuplicateKey(java.lang.Throwable cause) {
            if ((cause is OpenAccess.RT.sql.SQLException)) {
                OpenAccess.RT.sql.SQLException e = ((OpenAccess.RT.sql.SQLException)(cause));
                int code = e.getErrorCode();
                if ((code == 1062)) {
                    bool duplicate = true;
                    return duplicate;
                }
            }
            bool result = false;
            return result;
        }
        
        /// <summary>
        /// Takes the database name from the "Database=" part of a semicolon-separated URL, writes a
        /// CREATE DATABASE statement for it to out, and returns the URL without that part and with
        /// ";dbrequired=false;" appended; nothing is executed here. A URL without "Database="
        /// throws. For "Server=h;Database=shop;Port=3306": p1 = 9, the name starts at p1 + 9 = 18
        /// (9 being the length of "Database="), sp = 22, dbname = "shop", and the result is
        /// "Server=h;Port=3306;dbrequired=false;".
        /// </summary>
        public override string createDatabase(string url, java.util.Properties p, OpenAccess.RT.sql.Driver drv, java.io.PrintWriter @out) {
            int p1 = com.ms.vjsharp.lang.StringImpl.indexOf(url, "Database=");
            if ((p1 < 0)) {
                throw new java.lang.RuntimeException("MySqlDriver.createDatabase");
            }
            // 59 is the ASCII code for ';'. The search starts at p1, so the first ';' after
            // "Database=" ends the name.
            int sp = com.ms.vjsharp.lang.StringImpl.indexOf(url, 59, p1);
            string dbname = ((sp != -1) ? com.ms.vjsharp.lang.StringImpl.substring(url, (p1 + 9), sp) : com.ms.vjsharp.lang.StringImpl.substring(url, (p1 + 9)));
            string newURL = com.ms.vjsharp.lang.StringImpl.substring(url, 0, p1);
            if ((sp != -1)) {
                newURL = (newURL + com.ms.vjsharp.lang.StringImpl.substring(url, (sp + 1)));
            }
            newURL = (newURL + ";dbrequired=false;");
            @out.write(("CREATE DATABASE " + dbname));
            string result = newURL;
            return result;
        }
        
        /// <summary>
        /// Creates the converter factories. refConstraintsNotSupported starts true, so constraints
        /// stay off until customizeForServer has seen a server of version 5 or later.
        /// </summary>
        public MySqlSqlDriver() {
            this.asciiStreamConverterFactory = new com.valvirel.core.jdbc.sql.conv.AsciiStreamConverter.Factory();
            this.inputStreamConverterFactory = new com.valvirel.core.jdbc.sql.conv.InputStreamConverter.Factory();
            this.guidConverterFactory = new com.valvirel.core.jdbc.sql.conv.GuidConverter.Factory();
            this.refConstraintsNotSupported = true;
        }
    }
}
