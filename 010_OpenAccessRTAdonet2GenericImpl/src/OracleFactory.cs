namespace OpenAccess.RT.Adonet2Generic.Impl {
    using System;
    using System.Collections;
    using System.Data;
    using System.Globalization;
    using OpenAccess.RT.sql;

    /// <summary>
    /// Implementation of the AdoFactory interface for Oracle through Microsoft's provider,
    /// System.Data.OracleClient. OracleODPFactory derives from it for Oracle's own provider and
    /// replaces the provider specific parts: the connection, the parameters, error mapping and the
    /// reader details. Metadata is read from the ALL_ dictionary views.
    /// </summary>
    internal class OracleFactory : IADOFactory {

        /// <summary>
        /// Parameter names and numeric conversions must not depend on the thread's current culture.
        /// </summary>
        private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// Parameters are named ":pN" in the SQL text.
        /// </summary>
        bool IADOFactory.ParamNameQuestionMark() {
            return false;
        }

        public string ParamName(int i) {
            // For example, 3 gives ":p3". The metadata queries below write :p0, :p1, ... and pass
            // their arguments in that same order.
            return ":p" + i.ToString(invariant);
        }

        /// <summary>
        /// Virtual, so a derived factory can return its own provider's connection type.
        /// </summary>
        internal virtual IDbConnection _CreateConnection(string cs) {
            return new System.Data.OracleClient.OracleConnection(cs);
        }

        /// <summary>
        /// The connection string part that asks for operating system authentication.
        /// </summary>
        internal virtual string IntegratedSecurityString() {
            return "Integrated Security=yes;";
        }

        /// <summary>
        /// The server is addressed as //server:port/database (Oracle's easy connect naming), the
        /// database being the service name. Pooling is off, since the runtime pools its connections
        /// itself.
        /// </summary>
        public string MapConnectionString(OpenAccess.Config.Sql.ConnectionString conString) {
            // For example, server "db", port 1521 and database "orcl" give "Data
            // Source=//db:1521/orcl;Pooling=false;".
            string connectionString = String.Format(invariant, "Data Source=//{0}:{1}/{2};Pooling=false;",
                conString.Server, conString.Port, conString.Database);
            // With integrated security, no user or password is written.
            if (conString.IntegratedSecurity)
                connectionString += IntegratedSecurityString();
            else
                connectionString += "User Id=" + conString.User + ";Password=" + conString.Password + ";";
            // ConnectionParams is appended as it stands, so it must bring its own ";" separators.
            // It is read through Length, so it cannot be null.
            if (conString.ConnectionParams.Length != 0)
                connectionString += conString.ConnectionParams;
            return connectionString;
        }

        IDbConnection IADOFactory.CreateConnection(OpenAccess.Config.Sql.ConnectionString conString) {
            try {
                // Failures in building the string and in creating the connection both pass through
                // MapException.
                return _CreateConnection(MapConnectionString(conString));
            } catch (Exception exc) {
                throw MapException(exc);
            }
        }

        ConnectionImp IADOFactory.PrepareConnection(IDbConnection con, java.util.Properties props, string id) {
            return new ConnectionImp(con, this, id);
        }

        IDbDataParameter IADOFactory.CreateParameter(int pos, object parameterValue, DbType dbType, int sqlType) {
            return CreateParameter(ParamName(pos), parameterValue, dbType, sqlType);
        }

        /// <summary>
        /// UInt64 leaves the type to be inferred from the value, which AdaptParameterType has made a
        /// decimal.
        /// </summary>
        public virtual IDbDataParameter CreateParameter(string parameterName, object parameterValue, DbType dbType, int sqlType) {
            System.Data.OracleClient.OracleParameter op = new System.Data.OracleClient.OracleParameter(parameterName, parameterValue);
            if (dbType != DbType.UInt64)
                op.DbType = dbType;
            return op;
        }

        /// <summary>
        /// Server errors keep their message and ORA- number, with an empty SQL state. Every other
        /// exception is left to the shared helper.
        /// </summary>
        public virtual Exception MapException(Exception exc) {
            System.Data.OracleClient.OracleException oe = exc as System.Data.OracleClient.OracleException;
            if (oe != null)
                return new OpenAccess.RT.sql.SQLException(oe.Message, "", oe.Code);
            return IADOFactoryHelper.MapException(exc);
        }

        /// <summary>
        /// This provider has no fetch size.
        /// </summary>
        void IADOFactory.SetFetchSize(CommandImp command, int rowNum) {
        }

        object IADOFactory.WrapDecimal(decimal dec) {
            // Decimals go to the provider unwrapped.
            return dec;
        }

        string IADOFactory.ReadDecimal(IDataReader reader, int colIdx, CultureInfo culture) {
            if (reader.IsDBNull(colIdx))
                return null;
            // The caller's culture decides the decimal separator in the returned text.
            return reader.GetDecimal(colIdx).ToString(culture);
        }

        object IADOFactory.AdaptParameterType(ulong x) {
            // Every ulong fits a decimal exactly, so no digits are lost (18446744073709551615 has
            // 20 digits).
            return (decimal)x;
        }

        /// <summary>
        /// A REF CURSOR output parameter comes back as a reader.
        /// </summary>
        IDataReader IADOFactory.OutputParamReader(object x) {
            return (IDataReader)x;
        }

        int IADOFactory.GetDefaultLengthOrPrecision(int type) {
            // 0 means there is no default length or precision for the type.
            switch (type) {
                case Types.CHAR:
                case Types.VARCHAR:
                case Types.LONGVARCHAR:
                    return 4000;
                case Types.NUMERIC:
                case Types.DECIMAL:
                    return 38;
                default:
                    return 0;
            }
        }

        int IADOFactory.GetDefaultLengthOrPrecision(DbType type) {
            switch (type) {
                case DbType.Binary:
                    return int.MaxValue;
                case DbType.String:
                case DbType.AnsiString:
                    return 4000;
                default:
                    return 0;
            }
        }

        bool IADOFactory.HasRows(IDataReader rdr) {
            // The reader must derive from DbDataReader; any other reader fails this cast.
            return ((System.Data.Common.DbDataReader)rdr).HasRows;
        }

        /// <summary>
        /// Oracle serves several open readers on one connection, so rows are read as they are
        /// asked for.
        /// </summary>
        bool IADOFactory.ResolveImmediately {
            get { return false; }
        }

        /// <summary>
        /// Oracle keys come from sequences, read by the SQL driver; the command carries none.
        /// </summary>
        object IADOFactory.GetLastInsertId(IDbCommand command) {
            return null;
        }

        bool IADOFactory.UpdateNeedsReader() {
            return false;
        }

        #region Metadata

        public ResultSet GetTables(ConnectionImp conImp, string catalog, string schemaPattern, string tableNamePattern, string[] types) {
            // The schema and table patterns each go in twice, one pair for each half of the UNION.
            // ORDER BY 3, 1, 2 sorts tables before views, then by owner and name.
            ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
                "SELECT OWNER, TABLE_NAME, 'TABLE' FROM ALL_TABLES WHERE OWNER LIKE :p0 AND TABLE_NAME LIKE :p1" +
                " UNION ALL SELECT OWNER, VIEW_NAME, 'VIEW' FROM ALL_VIEWS WHERE OWNER LIKE :p2 AND VIEW_NAME LIKE :p3" +
                " ORDER BY 3, 1, 2",
                new object[] { IADOFactoryHelper.Pattern(schemaPattern), IADOFactoryHelper.Pattern(tableNamePattern), IADOFactoryHelper.Pattern(schemaPattern), IADOFactoryHelper.Pattern(tableNamePattern) });
            InMemoryResultSetImp result = new InMemoryResultSetImp();
            result.SetColumnNamesAndTypes(new string[] { "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "TABLE_TYPE", "REMARKS" },
                new int[] { Types.VARCHAR, Types.VARCHAR, Types.VARCHAR, Types.VARCHAR, Types.VARCHAR });
            foreach (object[] row in rows) {
                // An empty or null types list selects every kind of table.
                if (types != null && types.Length != 0 && System.Array.IndexOf(types, row[2]) < 0)
                    continue;
                // TABLE_CAT and REMARKS are always null.
                result.AddRow(new object[] { null, row[0], row[1], row[2], null });
            }
            return result;
        }

        public ResultSet GetColumns(ConnectionImp conImp, string catalog, string schemaPattern, string tableName, string columnNamePattern) {
            ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
                "SELECT OWNER, TABLE_NAME, COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, COLUMN_ID" +
                " FROM ALL_TAB_COLUMNS WHERE OWNER LIKE :p0 AND TABLE_NAME LIKE :p1 AND COLUMN_NAME LIKE :p2" +
                " ORDER BY OWNER, TABLE_NAME, COLUMN_ID",
                new object[] { IADOFactoryHelper.Pattern(schemaPattern), IADOFactoryHelper.Pattern(tableName), IADOFactoryHelper.Pattern(columnNamePattern) });
            InMemoryResultSetImp result = new InMemoryResultSetImp();
            result.SetColumnNamesAndTypes(new string[] { "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "COLUMN_NAME", "DATA_TYPE",
                    "TYPE_NAME", "COLUMN_SIZE", "BUFFER_LENGTH", "DECIMAL_DIGITS", "NUM_PREC_RADIX", "NULLABLE", "REMARKS",
                    "COLUMN_DEF", "SQL_DATA_TYPE", "SQL_DATETIME_SUB", "CHAR_OCTET_LENGTH", "ORDINAL_POSITION", "IS_NULLABLE" },
                new int[] { Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.SMALLINT, Types.CHAR, Types.INTEGER, Types.INTEGER,
                    Types.INTEGER, Types.INTEGER, Types.INTEGER, Types.CHAR, Types.CHAR, Types.INTEGER, Types.INTEGER,
                    Types.INTEGER, Types.INTEGER, Types.CHAR });
            foreach (object[] row in rows) {
                string typeName = (string)row[3];
                // NUMBER gives its precision as the size (38 when it was declared without one),
                // every other type its length in bytes.
                int size = row[5] != null ? Convert.ToInt32(row[5], invariant)
                    : typeName == "NUMBER" ? 38 : Convert.ToInt32(row[4], invariant);
                // A missing scale counts as 0, so NUMBER(10) and an unconstrained NUMBER become
                // NUMERIC, while NUMBER(10,2) becomes DECIMAL with size 10 and scale 2.
                int scale = row[6] != null ? Convert.ToInt32(row[6], invariant) : 0;
                // Any NULLABLE value other than "Y" is reported as not nullable.
                bool nullable = "Y".Equals(row[7]);
                // COLUMN_SIZE is repeated as CHAR_OCTET_LENGTH, and the radix is always 10.
                result.AddRow(new object[] { null, row[0], row[1], row[2], OracleToJavaType(typeName, scale), typeName,
                    size, 0, scale, 10, nullable ? 1 : 0, null, null, 0, 0, size,
                    Convert.ToInt32(row[8], invariant), nullable ? "YES" : "NO" });
            }
            return result;
        }

        /// <summary>
        /// Maps Oracle's type names to the Types codes; NUMBER is DECIMAL when it has a scale and
        /// NUMERIC otherwise, and unknown names give OTHER (1111).
        /// </summary>
        private static int OracleToJavaType(string typeName, int scale) {
            // This is checked before the switch because the dictionary shows precision and zone in
            // the name, as in "TIMESTAMP(6) WITH TIME ZONE", which no case label would match.
            if (typeName.StartsWith("TIMESTAMP"))
                return Types.TIMESTAMP;
            switch (typeName) {
                case "NUMBER": return scale != 0 ? Types.DECIMAL : Types.NUMERIC;
                case "FLOAT": return Types.FLOAT;
                case "BINARY_FLOAT": return Types.REAL;
                case "BINARY_DOUBLE": return Types.DOUBLE;
                case "CHAR":
                case "NCHAR": return Types.CHAR;
                case "VARCHAR2":
                case "NVARCHAR2": return Types.VARCHAR;
                case "LONG": return Types.LONGVARCHAR;
                // Oracle's DATE also holds a time of day, so it maps to TIMESTAMP, not DATE.
                case "DATE": return Types.TIMESTAMP;
                case "RAW": return Types.VARBINARY;
                case "LONG RAW": return Types.LONGVARBINARY;
                case "BLOB": return Types.BLOB;
                case "CLOB":
                case "NCLOB": return Types.CLOB;
                default: return 1111;
            }
        }

        public ResultSet GetPrimaryKeys(ConnectionImp conImp, string catalog, string schema, string table) {
            // The table name is matched exactly, while the schema is a LIKE pattern.
            if (table == null)
                throw new OpenAccess.RT.sql.SQLException("Table not specified.");
            ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
                "SELECT c.OWNER, c.TABLE_NAME, cc.COLUMN_NAME, cc.POSITION, c.CONSTRAINT_NAME" +
                " FROM ALL_CONSTRAINTS c JOIN ALL_CONS_COLUMNS cc ON cc.OWNER = c.OWNER AND cc.CONSTRAINT_NAME = c.CONSTRAINT_NAME" +
                " WHERE c.CONSTRAINT_TYPE = 'P' AND c.TABLE_NAME = :p0 AND c.OWNER LIKE :p1 ORDER BY cc.COLUMN_NAME",
                new object[] { table, IADOFactoryHelper.Pattern(schema) });
            InMemoryResultSetImp result = new InMemoryResultSetImp();
            result.SetColumnNamesAndTypes(new string[] { "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "COLUMN_NAME", "KEY_SEQ", "PK_NAME" },
                new int[] { Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.SMALLINT, Types.CHAR });
            foreach (object[] row in rows) {
                result.AddRow(new object[] { null, row[0], row[1], row[2], Convert.ToInt32(row[3], invariant), row[4] });
            }
            return result;
        }

        /// <summary>
        /// Every index is reported with TYPE 3 (tableIndexOther).
        /// </summary>
        public ResultSet GetIndexInfo(ConnectionImp conImp, string catalog, string schema, string table, bool unique, bool approximate) {
            // UNIQUENESS DESC puts "UNIQUE" before "NONUNIQUE", so unique indexes come first.
            ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
                "SELECT i.TABLE_OWNER, i.TABLE_NAME, i.UNIQUENESS, i.INDEX_NAME, ic.COLUMN_POSITION, ic.COLUMN_NAME, ic.DESCEND" +
                " FROM ALL_INDEXES i JOIN ALL_IND_COLUMNS ic ON ic.INDEX_OWNER = i.OWNER AND ic.INDEX_NAME = i.INDEX_NAME" +
                " WHERE i.TABLE_NAME = :p0 AND i.TABLE_OWNER LIKE :p1 ORDER BY i.UNIQUENESS DESC, i.INDEX_NAME, ic.COLUMN_POSITION",
                new object[] { table, IADOFactoryHelper.Pattern(schema) });
            InMemoryResultSetImp result = new InMemoryResultSetImp();
            result.SetColumnNamesAndTypes(new string[] { "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "NON_UNIQUE", "INDEX_QUALIFIER", "INDEX_NAME", "TYPE",
                    "ORDINAL_POSITION", "COLUMN_NAME", "ASC_OR_DESC", "CARDINALITY", "PAGES", "FILTER_CONDITION" },
                new int[] { Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.SMALLINT,
                    Types.SMALLINT, Types.CHAR, Types.CHAR, Types.INTEGER, Types.INTEGER, Types.CHAR });
            foreach (object[] row in rows) {
                bool indexIsUnique = "UNIQUE".Equals(row[2]);
                // With unique set, non-unique indexes are dropped; otherwise every index is
                // returned.
                if (unique && !indexIsUnique)
                    continue;
                // NON_UNIQUE is the string "true" or "false" to match its CHAR column type.
                // INDEX_QUALIFIER is an empty string, and cardinality and pages are 0.
                result.AddRow(new object[] { null, row[0], row[1], indexIsUnique ? "false" : "true", "", row[3],
                    (int)DatabaseMetaData.tableIndexOther, Convert.ToInt32(row[4], invariant), row[5],
                    "DESC".Equals(row[6]) ? "D" : "A", 0, 0, null });
            }
            return result;
        }

        public ResultSet GetImportedKeys(ConnectionImp conImp, string catalog, string schema, string table) {
            if (table == null)
                throw new OpenAccess.RT.sql.SQLException("Table not specified.");
            // Joining pc.POSITION = fc.POSITION pairs each foreign key column with the referenced
            // column at the same position, so a composite key yields one row per column.
            ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
                "SELECT p.OWNER, p.TABLE_NAME, pc.COLUMN_NAME, f.OWNER, f.TABLE_NAME, fc.COLUMN_NAME, fc.POSITION," +
                " f.DELETE_RULE, f.CONSTRAINT_NAME, p.CONSTRAINT_NAME, f.DEFERRABLE, f.DEFERRED" +
                " FROM ALL_CONSTRAINTS f JOIN ALL_CONS_COLUMNS fc ON fc.OWNER = f.OWNER AND fc.CONSTRAINT_NAME = f.CONSTRAINT_NAME" +
                " JOIN ALL_CONSTRAINTS p ON p.OWNER = f.R_OWNER AND p.CONSTRAINT_NAME = f.R_CONSTRAINT_NAME" +
                " JOIN ALL_CONS_COLUMNS pc ON pc.OWNER = p.OWNER AND pc.CONSTRAINT_NAME = p.CONSTRAINT_NAME AND pc.POSITION = fc.POSITION" +
                " WHERE f.CONSTRAINT_TYPE = 'R' AND f.TABLE_NAME = :p0 AND f.OWNER LIKE :p1" +
                " ORDER BY p.OWNER, p.TABLE_NAME, f.CONSTRAINT_NAME, fc.POSITION",
                new object[] { table, IADOFactoryHelper.Pattern(schema) });
            InMemoryResultSetImp result = new InMemoryResultSetImp();
            result.SetColumnNamesAndTypes(new string[] { "PKTABLE_CAT", "PKTABLE_SCHEM", "PKTABLE_NAME", "PKCOLUMN_NAME",
                    "FKTABLE_CAT", "FKTABLE_SCHEM", "FKTABLE_NAME", "FKCOLUMN_NAME", "KEY_SEQ", "UPDATE_RULE", "DELETE_RULE",
                    "FK_NAME", "PK_NAME", "DEFERRABILITY" },
                new int[] { Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR,
                    Types.SMALLINT, Types.SMALLINT, Types.SMALLINT, Types.CHAR, Types.CHAR, Types.INTEGER });
            foreach (object[] row in rows) {
                // Oracle has no ON UPDATE actions, and ON DELETE is CASCADE, SET NULL or NO ACTION.
                string deleteRule = (string)row[7];
                int deleteAction = "CASCADE".Equals(deleteRule) ? DatabaseMetaData.importedKeyCascade
                    : "SET NULL".Equals(deleteRule) ? DatabaseMetaData.importedKeySetNull : DatabaseMetaData.importedKeyNoAction;
                // A constraint that is not DEFERRABLE reports importedKeyNotDeferrable, whatever
                // DEFERRED holds.
                int deferrability = !"DEFERRABLE".Equals(row[10]) ? DatabaseMetaData.importedKeyNotDeferrable
                    : "DEFERRED".Equals(row[11]) ? DatabaseMetaData.importedKeyInitiallyDeferred : DatabaseMetaData.importedKeyInitiallyImmediate;
                result.AddRow(new object[] { null, row[0], row[1], row[2], null, row[3], row[4], row[5],
                    Convert.ToInt32(row[6], invariant), DatabaseMetaData.importedKeyNoAction, deleteAction, row[8], row[9], deferrability });
            }
            return result;
        }

        #endregion
    }
}
