using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// Adapts the runtime to Microsoft SQL Server 2005 and later through System.Data.SqlClient.
	/// Metadata is read from the INFORMATION_SCHEMA and sys catalog views of the connection's
	/// database and returned as JDBC-shaped in-memory result sets.
	/// </summary>
	internal class Sql2005Factory : IADOFactory
	{
		private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

		/// <summary>
		/// Parameters are named "@pN", not positional question marks.
		/// </summary>
		bool IADOFactory.ParamNameQuestionMark()
		{
			return false;
		}

		public String ParamName(int i)
		{
			// The invariant culture keeps the digits plain whatever the thread culture: 3 gives
			// "@p3".
			return "@p" + i.ToString(invariant);
		}

		/// <summary>
		/// Data Source is server\instance when an instance is named, else server,port. Pooling is
		/// off, since the runtime pools its connections itself.
		/// </summary>
		public String MapConnectionString(OpenAccess.Config.Sql.ConnectionString conString)
		{
			String dataSource = conString.Server;
			// The instance wins over the port. Server "db" with instance "X" gives "db\X", and
			// with only port 1433 gives "db,1433".
			if (conString.Instance != null)
				dataSource = dataSource + "\\" + conString.Instance;
			else if (conString.Port != null)
				dataSource = dataSource + "," + conString.Port;

			SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();
			b.DataSource = dataSource;
			b.InitialCatalog = conString.Database;
			b.Pooling = false;
			// With integrated security, User and Password are not put in the string.
			if (conString.IntegratedSecurity)
			{
				b.IntegratedSecurity = true;
			}
			else
			{
				b.UserID = conString.User;
				b.Password = conString.Password;
			}
			// The trailing ";" lets ConnectionParams be appended as given, after the builder's
			// keys and outside the builder. ConnectionParams must not be null; when it is empty,
			// nothing is added.
			String connectionString = b.ConnectionString + ";";
			if (conString.ConnectionParams.Length != 0)
				connectionString += conString.ConnectionParams;
			return connectionString;
		}

		IDbConnection IADOFactory.CreateConnection(OpenAccess.Config.Sql.ConnectionString conString)
		{
			try
			{
				// Building the connection can throw on a malformed string, so that error is mapped
				// like a server error.
				return new SqlConnection(MapConnectionString(conString));
			}
			catch (Exception exc)
			{
				throw MapException(exc);
			}
		}

		ConnectionImp IADOFactory.PrepareConnection(IDbConnection con, java.util.Properties props, String id)
		{
			return new ConnectionImp(con, this, id);
		}

		IDbDataParameter IADOFactory.CreateParameter(int pos, object parameterValue, DbType dbType, int sqlType)
		{
			return CreateParameter(ParamName(pos), parameterValue, dbType, sqlType);
		}

		/// <summary>
		/// SqlClient has no unsigned 64 bit type: such values come as decimals (AdaptParameterType)
		/// and are bound as decimals.
		/// </summary>
		public IDbDataParameter CreateParameter(String name, object parameterValue, DbType dbType, int sqlType)
		{
			SqlParameter param = new SqlParameter();
			param.ParameterName = name;
			param.DbType = dbType == DbType.UInt64 ? DbType.Decimal : dbType;
			param.Value = parameterValue;
			return param;
		}

		void IADOFactory.SetFetchSize(CommandImp command, int rowNum)
		{
		}

		/// <summary>
		/// Server errors keep their message and error number, with an empty SQL state. Every other
		/// exception is left to the shared helper.
		/// </summary>
		public Exception MapException(Exception exc)
		{
			SqlException se = exc as SqlException;
			if (se != null)
				return new SQLException(se.Message, "", se.Number);
			return IADOFactoryHelper.MapException(exc);
		}

		object IADOFactory.WrapDecimal(decimal dec)
		{
			return dec;
		}

		String IADOFactory.ReadDecimal(IDataReader reader, int colIdx, CultureInfo culture)
		{
			// GetDecimal throws on DBNull, so null is checked first. The culture decides the
			// separator: 1.5 becomes "1,5" under a comma culture.
			if (reader.IsDBNull(colIdx))
				return null;
			return reader.GetDecimal(colIdx).ToString(culture);
		}

		object IADOFactory.AdaptParameterType(ulong x)
		{
			// Exact, since decimal holds every ulong up to 18446744073709551615.
			return (decimal) x;
		}

		IDataReader IADOFactory.OutputParamReader(object x)
		{
			return (IDataReader) x;
		}

		int IADOFactory.GetDefaultLengthOrPrecision(int type)
		{
			switch (type)
			{
				case Types.CHAR:
				case Types.VARCHAR:
				case Types.LONGVARCHAR:
					// 4000 is the largest explicit nvarchar length, and 38 is the largest decimal
					// precision.
					return 4000;
				case Types.NUMERIC:
				case Types.DECIMAL:
					return 38;
				default:
					return 0;
			}
		}

		int IADOFactory.GetDefaultLengthOrPrecision(DbType type)
		{
			switch (type)
			{
				case DbType.Binary:
					return int.MaxValue;
				case DbType.String:
				case DbType.AnsiString:
					return 4000;
				default:
					return 0;
			}
		}

		bool IADOFactory.HasRows(IDataReader rdr)
		{
			// Only SqlDataReader is accepted; any other reader fails the cast.
			return ((SqlDataReader) rdr).HasRows;
		}

		/// <summary>
		/// Without MARS a connection serves one open reader at a time, so results are read
		/// completely at once.
		/// </summary>
		bool IADOFactory.ResolveImmediately
		{
			get { return true; }
		}

		/// <summary>
		/// Identity values are read by the SQL driver with its own query, not from the command.
		/// </summary>
		object IADOFactory.GetLastInsertId(IDbCommand command)
		{
			return null;
		}

		bool IADOFactory.UpdateNeedsReader()
		{
			return false;
		}

		#region Metadata

		public ResultSet GetTables(ConnectionImp conImp, String catalog, String schemaPattern, String tableNamePattern, String[] types)
		{
			// The CASE turns 'BASE TABLE' into 'TABLE', so the types filter below compares against
			// names like "TABLE" and "VIEW". ORDER BY 4 sorts on that mapped type. A null catalog
			// matches every catalog.
			ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
				"SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, CASE TABLE_TYPE WHEN 'BASE TABLE' THEN 'TABLE' ELSE TABLE_TYPE END" +
				" FROM INFORMATION_SCHEMA.TABLES WHERE (@p0 IS NULL OR TABLE_CATALOG = @p0) AND TABLE_SCHEMA LIKE @p1 AND TABLE_NAME LIKE @p2" +
				" ORDER BY 4, TABLE_SCHEMA, TABLE_NAME",
				new object[] { catalog, IADOFactoryHelper.Pattern(schemaPattern), IADOFactoryHelper.Pattern(tableNamePattern) });
			InMemoryResultSetImp result = new InMemoryResultSetImp();
			result.SetColumnNamesAndTypes(new String[] { "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "TABLE_TYPE", "REMARKS" },
				new int[] { Types.VARCHAR, Types.VARCHAR, Types.VARCHAR, Types.VARCHAR, Types.VARCHAR });
			// The types filter runs in memory after the query. It is exact and case sensitive.
			foreach (object[] row in rows)
			{
				// An empty or null types list selects every kind of table.
				if (types != null && types.Length != 0 && System.Array.IndexOf(types, row[3]) < 0)
					continue;
				result.AddRow(new object[] { row[0], row[1], row[2], row[3], null });
			}
			return result;
		}

		public ResultSet GetColumns(ConnectionImp conImp, String catalog, String schemaPattern, String tableName, String columnNamePattern)
		{
			// COLUMN_SIZE takes the first non-null of length, numeric precision and datetime
			// precision. nvarchar(50) gives 50, decimal(10,2) gives 10, datetime2(7) gives 7, and
			// a (max) column gives -1. tableName is matched as a pattern too.
			ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
				"SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME, DATA_TYPE," +
				" COALESCE(CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, DATETIME_PRECISION, 0), COALESCE(NUMERIC_SCALE, 0)," +
				" IS_NULLABLE, COLUMN_DEFAULT, ORDINAL_POSITION" +
				" FROM INFORMATION_SCHEMA.COLUMNS WHERE (@p0 IS NULL OR TABLE_CATALOG = @p0) AND TABLE_SCHEMA LIKE @p1" +
				" AND TABLE_NAME LIKE @p2 AND COLUMN_NAME LIKE @p3 ORDER BY TABLE_SCHEMA, TABLE_NAME, ORDINAL_POSITION",
				new object[] { catalog, IADOFactoryHelper.Pattern(schemaPattern), IADOFactoryHelper.Pattern(tableName), IADOFactoryHelper.Pattern(columnNamePattern) });
			InMemoryResultSetImp result = new InMemoryResultSetImp();
			result.SetColumnNamesAndTypes(new String[] { "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "COLUMN_NAME", "DATA_TYPE",
					"TYPE_NAME", "COLUMN_SIZE", "BUFFER_LENGTH", "DECIMAL_DIGITS", "NUM_PREC_RADIX", "NULLABLE", "REMARKS",
					"COLUMN_DEF", "SQL_DATA_TYPE", "SQL_DATETIME_SUB", "CHAR_OCTET_LENGTH", "ORDINAL_POSITION", "IS_NULLABLE" },
				new int[] { Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.SMALLINT, Types.CHAR, Types.INTEGER, Types.INTEGER,
					Types.INTEGER, Types.INTEGER, Types.INTEGER, Types.CHAR, Types.CHAR, Types.INTEGER, Types.INTEGER,
					Types.INTEGER, Types.INTEGER, Types.CHAR });
			foreach (object[] row in rows)
			{
				String typeName = (String) row[4];
				bool nullable = "YES".Equals(row[7]);
				int size = Convert.ToInt32(row[5], invariant);
				// BUFFER_LENGTH, SQL_DATA_TYPE and SQL_DATETIME_SUB are 0 and NUM_PREC_RADIX is
				// 10. CHAR_OCTET_LENGTH repeats COLUMN_SIZE.
				result.AddRow(new object[] { row[0], row[1], row[2], row[3], SqlServerToJavaType(typeName), typeName,
					size, 0, Convert.ToInt32(row[6], invariant), 10, nullable ? 1 : 0, null, row[8], 0, 0, size,
					Convert.ToInt32(row[9], invariant), nullable ? "YES" : "NO" });
			}
			return result;
		}

		/// <summary>
		/// Maps SQL Server's type names to the Types codes; uniqueidentifier gets the code -11 the
		/// statements use for Guid values, and unknown names give OTHER (1111).
		/// </summary>
		private static int SqlServerToJavaType(String typeName)
		{
			// Lower-casing makes the match case insensitive. Types not listed, such as
			// datetimeoffset or sql_variant, fall to OTHER.
			switch (typeName.ToLower(invariant))
			{
				case "bit": return Types.BIT;
				case "tinyint": return Types.TINYINT;
				case "smallint": return Types.SMALLINT;
				case "int": return Types.INTEGER;
				case "bigint": return Types.BIGINT;
				case "real": return Types.REAL;
				// SQL Server's float is the 8 byte type.
				case "float": return Types.DOUBLE;
				case "decimal":
				case "money":
				case "smallmoney": return Types.DECIMAL;
				case "numeric": return Types.NUMERIC;
				case "char":
				case "nchar": return Types.CHAR;
				case "varchar":
				case "nvarchar":
				case "sysname": return Types.VARCHAR;
				case "text":
				case "ntext":
				case "xml": return Types.LONGVARCHAR;
				case "binary":
				case "timestamp": return Types.BINARY;
				case "varbinary": return Types.VARBINARY;
				case "image": return Types.LONGVARBINARY;
				case "date": return Types.DATE;
				case "time": return Types.TIME;
				case "datetime":
				case "smalldatetime":
				case "datetime2": return Types.TIMESTAMP;
				case "uniqueidentifier": return -11;
				default: return 1111;
			}
		}

		public ResultSet GetPrimaryKeys(ConnectionImp conImp, String catalog, String schema, String table)
		{
			// Only the table is required. A null catalog or schema matches any.
			if (table == null)
				throw new SQLException("Table not specified.");
			// Rows are ordered by column name. KEY_SEQ comes from the key's ordinal position.
			ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
				"SELECT k.TABLE_CATALOG, k.TABLE_SCHEMA, k.TABLE_NAME, k.COLUMN_NAME, k.ORDINAL_POSITION, k.CONSTRAINT_NAME" +
				" FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS t JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE k" +
				" ON k.CONSTRAINT_SCHEMA = t.CONSTRAINT_SCHEMA AND k.CONSTRAINT_NAME = t.CONSTRAINT_NAME" +
				" WHERE t.CONSTRAINT_TYPE = 'PRIMARY KEY' AND (@p0 IS NULL OR t.TABLE_CATALOG = @p0)" +
				" AND (@p1 IS NULL OR t.TABLE_SCHEMA = @p1) AND t.TABLE_NAME = @p2 ORDER BY k.COLUMN_NAME",
				new object[] { catalog, schema, table });
			InMemoryResultSetImp result = new InMemoryResultSetImp();
			result.SetColumnNamesAndTypes(new String[] { "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "COLUMN_NAME", "KEY_SEQ", "PK_NAME" },
				new int[] { Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.SMALLINT, Types.CHAR });
			foreach (object[] row in rows)
			{
				result.AddRow(new object[] { row[0], row[1], row[2], row[3], Convert.ToInt32(row[4], invariant), row[5] });
			}
			return result;
		}

		/// <summary>
		/// TYPE is 1 (tableIndexClustered) for the clustered index and 3 (tableIndexOther) for the
		/// others; heaps and included columns are left out.
		/// </summary>
		public ResultSet GetIndexInfo(ConnectionImp conImp, String catalog, String schema, String table, bool unique, bool approximate)
		{
			// The catalog is not used: DB_NAME() always reports the connection's database. A null
			// table matches no row and gives an empty result, not an error. Unique indexes sort
			// first.
			ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
				"SELECT DB_NAME(), s.name, t.name, i.is_unique, i.name, i.type, ic.key_ordinal, c.name, ic.is_descending_key" +
				" FROM sys.indexes i JOIN sys.tables t ON t.object_id = i.object_id JOIN sys.schemas s ON s.schema_id = t.schema_id" +
				" JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id" +
				" JOIN sys.columns c ON c.object_id = ic.object_id AND c.column_id = ic.column_id" +
				" WHERE t.name = @p0 AND (@p1 IS NULL OR s.name = @p1) AND ic.key_ordinal > 0" +
				" ORDER BY i.is_unique DESC, i.name, ic.key_ordinal",
				new object[] { table, schema });
			InMemoryResultSetImp result = new InMemoryResultSetImp();
			result.SetColumnNamesAndTypes(new String[] { "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "NON_UNIQUE", "INDEX_QUALIFIER", "INDEX_NAME", "TYPE",
					"ORDINAL_POSITION", "COLUMN_NAME", "ASC_OR_DESC", "CARDINALITY", "PAGES", "FILTER_CONDITION" },
				new int[] { Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.SMALLINT,
					Types.SMALLINT, Types.CHAR, Types.CHAR, Types.INTEGER, Types.INTEGER, Types.CHAR });
			foreach (object[] row in rows)
			{
				bool indexIsUnique = (bool) row[3];
				if (unique && !indexIsUnique)
					continue;
				// NON_UNIQUE is the text "false" or "true". INDEX_QUALIFIER is empty, and
				// CARDINALITY and PAGES are 0.
				result.AddRow(new object[] { row[0], row[1], row[2], indexIsUnique ? "false" : "true", "", row[4],
					Convert.ToInt32(row[5], invariant) == 1 ? 1 : 3, Convert.ToInt32(row[6], invariant), row[7],
					(bool) row[8] ? "D" : "A", 0, 0, null });
			}
			return result;
		}

		public ResultSet GetImportedKeys(ConnectionImp conImp, String catalog, String schema, String table)
		{
			if (table == null)
				throw new SQLException("Table not specified.");
			// The catalog is not used, and both sides carry the current database name. The LEFT
			// JOIN leaves PK_NAME null when no referenced index row is found. constraint_column_id
			// is 1-based and gives KEY_SEQ.
			ArrayList rows = IADOFactoryHelper.ReadRows(this, conImp,
				"SELECT DB_NAME(), rs.name, rt.name, rc.name, DB_NAME(), fs.name, ft.name, fc.name, fkc.constraint_column_id," +
				" fk.update_referential_action, fk.delete_referential_action, fk.name, ki.name" +
				" FROM sys.foreign_keys fk JOIN sys.foreign_key_columns fkc ON fkc.constraint_object_id = fk.object_id" +
				" JOIN sys.tables ft ON ft.object_id = fk.parent_object_id JOIN sys.schemas fs ON fs.schema_id = ft.schema_id" +
				" JOIN sys.columns fc ON fc.object_id = fkc.parent_object_id AND fc.column_id = fkc.parent_column_id" +
				" JOIN sys.tables rt ON rt.object_id = fk.referenced_object_id JOIN sys.schemas rs ON rs.schema_id = rt.schema_id" +
				" JOIN sys.columns rc ON rc.object_id = fkc.referenced_object_id AND rc.column_id = fkc.referenced_column_id" +
				" LEFT JOIN sys.indexes ki ON ki.object_id = fk.referenced_object_id AND ki.index_id = fk.key_index_id" +
				" WHERE ft.name = @p0 AND (@p1 IS NULL OR fs.name = @p1) ORDER BY rs.name, rt.name, fk.name, fkc.constraint_column_id",
				new object[] { table, schema });
			InMemoryResultSetImp result = new InMemoryResultSetImp();
			result.SetColumnNamesAndTypes(new String[] { "PKTABLE_CAT", "PKTABLE_SCHEM", "PKTABLE_NAME", "PKCOLUMN_NAME",
					"FKTABLE_CAT", "FKTABLE_SCHEM", "FKTABLE_NAME", "FKCOLUMN_NAME", "KEY_SEQ", "UPDATE_RULE", "DELETE_RULE",
					"FK_NAME", "PK_NAME", "DEFERRABILITY" },
				new int[] { Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR, Types.CHAR,
					Types.SMALLINT, Types.SMALLINT, Types.SMALLINT, Types.CHAR, Types.CHAR, Types.INTEGER });
			foreach (object[] row in rows)
			{
				result.AddRow(new object[] { row[0], row[1], row[2], row[3], row[4], row[5], row[6], row[7],
					Convert.ToInt32(row[8], invariant), ReferentialAction(row[9]), ReferentialAction(row[10]), row[11], row[12],
					(int) DatabaseMetaData.importedKeyNotDeferrable });
			}
			return result;
		}

		/// <summary>
		/// sys.foreign_keys codes 0 no action, 1 cascade, 2 set null, 3 set default as the
		/// DatabaseMetaData importedKey codes.
		/// </summary>
		private static int ReferentialAction(object action)
		{
			switch (Convert.ToInt32(action, invariant))
			{
				case 1: return DatabaseMetaData.importedKeyCascade;
				case 2: return DatabaseMetaData.importedKeySetNull;
				case 3: return DatabaseMetaData.importedKeySetDefault;
				// Code 0 and any unknown code map to no action.
				default: return DatabaseMetaData.importedKeyNoAction;
			}
		}

		#endregion
	}
}
