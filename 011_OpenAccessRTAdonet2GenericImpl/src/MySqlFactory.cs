/*
 * Implements the MySQL side of IADOFactory. It builds MySQL connection strings and connections,
 * names parameters ?p0, ?p1 and so on, and turns driver exceptions into SQLException. It answers
 * catalog queries (tables, columns, primary keys, indexes, foreign keys) by running SHOW
 * statements and copying their rows into InMemoryResultSetImp tables with fixed column layouts.
 * Foreign keys take a two-step path: ExtractForeignKeyFromCreateTable reads SHOW CREATE TABLE, and
 * ExtractForeignKeyForTable packs each table's FOREIGN KEY clauses into one semicolon-separated
 * comment string. GetImportedKeys then splits that string, and GetResultsImpl parses each piece
 * into one row per column pair. The only shared state is static fields that nothing in the class
 * changes, such as quotedId and capitalizeDBMDTypes.
 */
using System;
using System.Collections;
using System.Data;
using DBType = System.Data.DbType;
using System.Data.Common;
using System.Data.Odbc;
using System.Text;
using System.Globalization;


using SQLException = OpenAccess.RT.sql.SQLException;
using ResultSet = OpenAccess.RT.sql.ResultSet;
using java.util;
using Map = System.Collections.IDictionary;
using ArrayList = System.Collections.ArrayList;
using MySql.Data.MySqlClient;

namespace OpenAccess.RT.Adonet2Generic.Impl{
	/// <summary>
	/// Keeps no per-connection state; every metadata method creates its commands on the
	/// ConnectionImp it is given.
	/// </summary>
	internal class MySqlFactory : IADOFactory {
		/// <summary>
		/// Used for the case-insensitive key-name compares and for number formatting and parsing,
		/// so results don't depend on the thread's culture.
		/// </summary>
		private static CultureInfo invariant = CultureInfo.InvariantCulture;

		/// <summary>
		/// Precomputed names for positions 0 to 39; ParamName builds names past that on demand with
		/// the same pattern.
		/// </summary>
		private static readonly string[] paramNames = new String[]{"?p0","?p1","?p2","?p3","?p4","?p5","?p6","?p7","?p8","?p9",
		                                                           		"?p10","?p11","?p12","?p13","?p14","?p15","?p16","?p17","?p18","?p19",
		                                                           		"?p20","?p21","?p22","?p23","?p24","?p25","?p26","?p27","?p28","?p29",
		                                                           		"?p30","?p31","?p32","?p33","?p34","?p35","?p36","?p37","?p38","?p39",
		}; 
		/// <summary>
		/// For example, 7 gives "?p7" from the table and 40 gives "?p40" by concatenation. A
		/// negative position passes the length test and throws IndexOutOfRangeException.
		/// </summary>
		public  string ParamName(int i){
			if (i<paramNames.Length){
				return paramNames[i];
			}
			return "?p"+i;
		}

		/// <summary>
		/// Reports false; CreateParameter gets each parameter's name from ParamName.
		/// </summary>
		bool IADOFactory.ParamNameQuestionMark(){
			return false;
		}

		/// <summary>
		/// The connection is wrapped together with this factory, so ConnectionImp can call back
		/// into it for the dialect choices below.
		/// </summary>
		ConnectionImp IADOFactory.PrepareConnection (IDbConnection con,java.util.Properties props,string id){
			return new ConnectionImp(con,this,id);
		}

		/// <summary>
		/// Defaults by SQLTYPE code: 255 for the three character types, precision 38 for NUMERIC
		/// and DECIMAL, and 0 for everything else.
		/// </summary>
		int IADOFactory.GetDefaultLengthOrPrecision (int type){
			switch (type) {
				case SQLTYPE_LONGVARCHAR:
				case SQLTYPE_CHAR:
				case SQLTYPE_VARCHAR: return 255;
				case SQLTYPE_NUMERIC:
				case SQLTYPE_DECIMAL: return 38;
				default: return 0;
			}
		}

		/// <summary>
		/// Same idea keyed by ADO.NET DbType: Binary gets int.MaxValue, String and AnsiString get
		/// 255, and anything else gets 0.
		/// </summary>
		int IADOFactory.GetDefaultLengthOrPrecision(DBType type) {
			switch(type) {
				case DBType.Binary: return int.MaxValue;
				case DBType.String: return 255;
				case DBType.AnsiString: return 255;
				default: return 0;
			}
		}

		bool IADOFactory.ResolveImmediately {
			get { return true; }
		}
		
		/// <summary>
		/// Decimals go to the MySQL provider as plain decimal values, with no wrapper.
		/// </summary>
		object IADOFactory.WrapDecimal (decimal dec){
			return dec;
		}
		
		/// <summary>
		/// Returns the value as text in the caller's culture, so 12.5 with de-DE gives "12,5". SQL
		/// NULL gives null instead of reaching GetDecimal, which would throw.
		/// </summary>
		string IADOFactory.ReadDecimal(IDataReader reader,int colIdx,CultureInfo culture) {
			if (reader.IsDBNull(colIdx)) {
				return null;
			}
			return reader.GetDecimal(colIdx).ToString(culture);
		}
		bool IADOFactory.HasRows(IDataReader rdr){
			// The cast throws InvalidCastException for a reader that is not a MySqlDataReader. The
			// same applies to GetLastInsertId, which needs a MySqlCommand.
			return ((MySqlDataReader)rdr).HasRows;
		}
		/// <summary>
		/// Builds a semicolon-separated key=value string. For example, server db1, database shop
		/// and port 1433 with user u give
		/// "server=db1;database=shop;port=3306;pooling=false;convertzerodatetime=true;user
		/// id=u;password=...;". Pooling is always switched off.
		/// </summary>
		public string MapConnectionString(OpenAccess.Config.Sql.ConnectionString conString)
		{
			string port = conString.Port;
			if (port == "1433") //if the port is unchanged from Microsoft Server specified, then we set it to the default for MySQL
				port = "3306";

			string connectionString = String.Format(CultureInfo.InvariantCulture, @"server={0};database={1};port={2};pooling=false;convertzerodatetime=true;", new object[]{conString.Server, conString.Database, port});
			// With integrated security, no user or password is written.
			if (conString.IntegratedSecurity)
				connectionString = connectionString + @"Integrated Security=true;";
			else
				connectionString = connectionString + @"user id=" + conString.User + ";password=" + conString.Password + ";";
				
			// ConnectionParams is appended verbatim after the trailing ';', so it must supply its
			// own key=value; form.
			if (conString.ConnectionParams.Length != 0)
				connectionString += conString.ConnectionParams;

			return connectionString;  
		}

		/// <summary>
		/// A connection string the provider refuses surfaces as whatever exception MapException
		/// produces, not as the raw provider exception.
		/// </summary>
		IDbConnection IADOFactory.CreateConnection (OpenAccess.Config.Sql.ConnectionString conString){
			try {
				return new MySql.Data.MySqlClient.MySqlConnection(MapConnectionString(conString));
			} catch(Exception exc) {
				throw MapException(exc);
			}
		}

		/// <summary>
		/// The position becomes the name through ParamName, so position 2 is bound as "?p2", the
		/// same placeholder ParamName gives for the command text.
		/// </summary>
		IDbDataParameter IADOFactory.CreateParameter (int pos, object parameterValue, DBType dbType, int sqlType){
			return CreateParameter(ParamName(pos), parameterValue, dbType, sqlType);	
		}

		/// <summary>
		/// Only the name, DbType and value are set; size, precision and direction keep the
		/// provider's defaults.
		/// </summary>
		public IDbDataParameter CreateParameter(string name, object parameterValue, DBType dbType, int sqlType) {
			MySqlParameter param = new MySqlParameter();
			param.ParameterName = name;
			param.DbType = dbType;
			param.Value = parameterValue;

			return param;
		}

		/// <summary>
		/// Does nothing with rowNum.
		/// </summary>
		void IADOFactory.SetFetchSize (CommandImp command, int rowNum){
		}
		
		/// <summary>
		/// A MySqlException becomes an SQLException carrying the driver message, an empty state
		/// string and the error number. Every other exception goes to the shared helper.
		/// </summary>
		public Exception MapException(Exception exc) {
			if(exc is MySqlException) {
				MySqlException mysqlexc = (MySqlException)exc;
				// A server error met while logging in (1045 access denied, 1049 unknown database)
				// comes wrapped in a driver exception numbered 0; the server's number is the one
				// that tells.
				int number = mysqlexc.Number;
				if (number == 0 && mysqlexc.InnerException is MySqlException)
					number = ((MySqlException)mysqlexc.InnerException).Number;
				return new SQLException(mysqlexc.Message,"",number);
			}
			
			return IADOFactoryHelper.MapException(exc);
		}
		/// <summary>
		/// Lists the primary-key columns of one table from SHOW KEYS. The catalog rule shared with
		/// GetTables, GetColumns and GetIndexInfo is: null uses the connection's current database,
		/// "" adds no FROM clause, and any other value names that database. TABLE_SCHEM is always
		/// null.
		/// </summary>
		public ResultSet GetPrimaryKeys(ConnectionImp conImp, String catalog, String schema, String table) {
			InMemoryResultSetImp result = new InMemoryResultSetImp();
			result.SetColumnNamesAndTypes(new String[] { "TABLE_CAT","TABLE_SCHEM","TABLE_NAME","COLUMN_NAME","KEY_SEQ","PK_NAME"},
			                            new int[] { SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_SMALLINT,SQLTYPE_CHAR});
			
			String database = "";
			if (catalog != null) {
				if (catalog.Length > 0) {
					// Since quotedId is empty, catalog "shop" gives " FROM shop".
					database = " FROM "+quotedId+catalog+quotedId;
				}
			} else {
				database = " FROM "+quotedId+conImp.ADO.Database+quotedId;
			}

			// A null table fails with SQLException before any SQL runs.
			if (table == null)
				throw new SQLException("Table not specified.");

			IDbCommand command = null;
			IDataReader rs = null;

			try {
				command = conImp.ADO.CreateCommand();
				StringBuilder queryBuf = new StringBuilder("SHOW KEYS FROM ");
				queryBuf.Append(quotedId);
				queryBuf.Append(table);
				queryBuf.Append(quotedId);
				queryBuf.Append(database);
				command.CommandText = queryBuf.ToString();
				rs = command.ExecuteReader();
				// TreeMap keys rows by column name, so they come out in alphabetical column order,
				// not KEY_SEQ order. For example, key (id, code) yields code first with KEY_SEQ 2,
				// then id with KEY_SEQ 1.
				java.util.TreeMap sortedRows = new java.util.TreeMap();
				
				while (rs.Read()) {
					String keyType = rs.GetString(rs.GetOrdinal("Key_name"));

					if (keyType != null) {
						// Key_name is compared without regard to case against both spellings; rows
						// of other indexes on the table are skipped.
						if (String.Compare(keyType,"PRIMARY",true,invariant) == 0 ||
						    String.Compare(keyType,"PRI",true,invariant) == 0) {
							object[] tuple = new object[6];
							tuple[0] = catalog;
							tuple[1] = null;
							tuple[2] = table;
							String columnName = rs.GetString(rs.GetOrdinal("Column_name"));					
							tuple[3] = columnName;
							// KEY_SEQ keeps the text read from Seq_in_index.
							tuple[4] = rs.GetString(rs.GetOrdinal("Seq_in_index"));
							// PK_NAME receives the key name as the server spelled it, for example
							// "PRIMARY".
							tuple[5] = keyType;
							sortedRows.put(columnName, tuple);
						}
					}
				}
				
				// Iterate over the results map, and add all the rows.
				java.util.Iterator rows = sortedRows.values().iterator();

				while (rows.hasNext()) {
					result.AddRow((object[])rows.next());
				}
				
				return result;
			} finally {
				// Each disposal swallows its own exception, so a failing Dispose cannot replace
				// the method's result or its original exception.
				if (rs != null) {
					try {
						rs.Dispose();
					}
					catch(Exception) {}
					
					rs = null;
				}

				if (command != null) {
					try {
						command.Dispose();
					} catch(Exception) {
					}

					command = null;
				}
			}
		}
		/// <summary>
		/// Lists tables whose names match tableNamePattern as a LIKE pattern, with null meaning
		/// "%". Every row reports TABLE_TYPE "TABLE", and TABLE_CAT echoes the catalog argument,
		/// which may be null.
		/// </summary>
		public ResultSet GetTables(ConnectionImp conImp,String catalog, String schemaPattern, String tableNamePattern, String[] types) {
			String database = "";
			if (catalog != null) {
				if (catalog.Length > 0) {
					database = " FROM "+quotedId+catalog+quotedId;
				}
			} else {
				database = " FROM "+quotedId+conImp.ADO.Database+quotedId;
			}

			if (tableNamePattern == null) {
				tableNamePattern = "%";
			}

			IDbCommand com;
			com = conImp.ADO.CreateCommand();
			// For example, pattern "o'rd%" with catalog "shop" gives SHOW TABLES  FROM shop LIKE
			// 'o''rd%'.
			com.CommandText = "SHOW TABLES "+database+" LIKE '"+EscapeLiteral(tableNamePattern)+"'";

			IDataReader rs;
			rs = com.ExecuteReader();

			InMemoryResultSetImp localResult;
			localResult = new InMemoryResultSetImp();
			localResult.SetColumnNamesAndTypes(new String[] { "TABLE_CAT","TABLE_SCHEM","TABLE_NAME","TABLE_TYPE", "REMARKS" },
			                                    new int[] { SQLTYPE_VARCHAR, SQLTYPE_VARCHAR, SQLTYPE_VARCHAR, SQLTYPE_VARCHAR, SQLTYPE_VARCHAR });

			while (rs.Read()) {
				// Column 0 of SHOW TABLES holds the table name.
				localResult.AddRow(new object[] { catalog, null, rs.GetString(0), "TABLE", null });
			}
			rs.Dispose();
			return localResult;
		}

		/// <summary>
		/// Builds one row per column of every table matching tableName, with null matching all
		/// tables. tableName is used as a LIKE pattern, so wildcards in it match several tables.
		/// Each table gets its own SHOW COLUMNS query, and its Type text is translated into
		/// DATA_TYPE, TYPE_NAME, COLUMN_SIZE and DECIMAL_DIGITS.
		/// </summary>
		public ResultSet GetColumns(ConnectionImp conImp, String catalog,String schemaPattern,String tableName,String columnNamePattern){
			String database = "";
			if (columnNamePattern == null) {
				columnNamePattern = "%";
			}
			if (catalog != null) {
				if (catalog.Length > 0) {
					database = " FROM "+quotedId+catalog+quotedId;
				}
			} else {
				database = " FROM "+quotedId+conImp.ADO.Database+quotedId;
			}

			ArrayList tableList = new ArrayList();
			int maxTableNameLength = 0;
			String colPattern = columnNamePattern;
			
			// Both branches collect names through GetTables and differ only in the pattern they
			// pass.
			if (tableName == null) {
				ResultSet tables = null;

				try {
					tables = GetTables(conImp, catalog, schemaPattern, "%",
							new String[0]);

					while (tables.next()) {
						String tableNameFromList = tables.getString("TABLE_NAME");
						tableList.Add(tableNameFromList);

						if (tableNameFromList.Length > maxTableNameLength) {
							maxTableNameLength = tableNameFromList.Length;
						}
					}
				} finally {
					// The nested result set is closed in finally, and a failure in close is
					// rethrown.
					if (tables != null) {
						try {
							tables.close();
						} catch (Exception sqlEx) {
							throw;
						}

						tables = null;
					}
				}
			} else {
				ResultSet tables = null;

				try {
					tables = GetTables(conImp, catalog, schemaPattern,
							tableName, new String[0]);

					while (tables.next()) {
						String tableNameFromList = tables.getString("TABLE_NAME");
						tableList.Add(tableNameFromList);

						if (tableNameFromList.Length > maxTableNameLength) {
							maxTableNameLength = tableNameFromList.Length;
						}
					}
				} finally {
					if (tables != null) {
						try {
							tables.close();
						} catch (Exception sqlEx) {
							throw;
						}

						tables = null;
					}
				}
			}

			InMemoryResultSetImp result = new InMemoryResultSetImp();
			result.SetColumnNamesAndTypes(new String[]{"TABLE_CAT",
					"TABLE_SCHEM", "TABLE_NAME", "COLUMN_NAME", "DATA_TYPE",
					"TYPE_NAME", "COLUMN_SIZE", "BUFFER_LENGTH", "DECIMAL_DIGITS",
					"NUM_PREC_RADIX", "NULLABLE", "REMARKS", "COLUMN_DEF",
					"SQL_DATA_TYPE", "SQL_DATETIME_SUB", "CHAR_OCTET_LENGTH",
					"ORDINAL_POSITION", "IS_NULLABLE" },
					new int[]{SQLTYPE_CHAR, SQLTYPE_CHAR, 
						SQLTYPE_CHAR, SQLTYPE_CHAR, SQLTYPE_SMALLINT,
						SQLTYPE_CHAR, SQLTYPE_INTEGER, SQLTYPE_INTEGER,SQLTYPE_INTEGER,
						SQLTYPE_INTEGER, SQLTYPE_INTEGER, SQLTYPE_CHAR, SQLTYPE_CHAR,
						SQLTYPE_INTEGER, SQLTYPE_INTEGER, SQLTYPE_INTEGER,
						SQLTYPE_INTEGER, SQLTYPE_CHAR});

			// Each table gets its own command and reader, both disposed before the next table.
			IEnumerator it = tableList.GetEnumerator();

			while (it.MoveNext()) {
				String stName = (String) it.Current;

				IDbCommand com = null;
				IDataReader rs = null;

				try {
					com = conImp.ADO.CreateCommand();
					StringBuilder query = new StringBuilder("SHOW COLUMNS FROM ");
					query.Append(quotedId);
					query.Append(stName);
					query.Append(quotedId);
					query.Append(database);
					query.Append(" LIKE '");
					query.Append(EscapeLiteral(columnNamePattern));
					query.Append("'");
					com.CommandText = query.ToString();
					rs = com.ExecuteReader();
					// ORDINAL_POSITION restarts at 1 for each table and follows the order SHOW
					// COLUMNS returns.
					int ordPos = 1;

					while (rs.Read()) {
						object[] tuple = new object[18];
						tuple[0] = catalog;
						tuple[1] = null;
						tuple[2] = stName;
						tuple[3] = rs.GetString(rs.GetOrdinal("Field"));
						String full_type = rs.GetString(rs.GetOrdinal("Type"));

						String Mysql_type = "";
						String JavaType = null;

						// The base type is the text before '(', so "int(11) unsigned" gives "int";
						// a type without parentheses, such as "text", is kept whole.
						if (full_type.IndexOf("(")!=-1)	Mysql_type = full_type.Substring(0,full_type.IndexOf("("));
						else Mysql_type = full_type;

						// Strips an " unsigned" suffix written without parentheses, so "bigint
						// unsigned" gives "bigint"; idx-1 also drops the space before it.
						int idx = Mysql_type.ToLower(CultureInfo.InvariantCulture).IndexOf("unsigned");

						if (idx != -1) {
							Mysql_type = Mysql_type.Substring(0,idx-1);
						}

						// Short spellings are widened so TYPE_NAME reads INTEGER or DECIMAL;
						// mysqlToJavaType accepts both forms.
						if (Mysql_type.Equals("int"))
						  Mysql_type="INTEGER";
						else 
						  if (Mysql_type.Equals("dec"))
						    Mysql_type="DECIMAL";
						
						// Unsignedness is read from the full text, so "int(11) unsigned" gives
						// TYPE_NAME "INTEGER unsigned".
						if (full_type.ToLower(CultureInfo.InvariantCulture).IndexOf("unsigned")!= -1) {
							JavaType = Mysql_type+" unsigned";
						} else JavaType = Mysql_type;

						if (capitalizeDBMDTypes) {
							JavaType = JavaType.ToUpper(CultureInfo.InvariantCulture);
						}

						// DATA_TYPE comes from the base name only, so "INTEGER" gives
						// SQLTYPE_INTEGER (4).
						tuple[4] = mysqlToJavaType(Mysql_type);						
						tuple[5] = JavaType;

						if (full_type != null) {
							int size_idx = full_type.IndexOf("(");

							String typeName = full_type.ToLower(CultureInfo.InvariantCulture);
							
							// For ENUM and SET, COLUMN_SIZE is the longest comma-separated token's
							// length minus 2. For example, "enum('x','yz')" gives valueList
							// "('x','yz'", whose tokens "('x'" and "'yz'" both have length 4, so
							// the size is 2.
							if (typeName.StartsWith("enum") || typeName.StartsWith("set")) {
								String valueList = full_type.Substring(size_idx, full_type.LastIndexOf(")") - size_idx);
								StringTokenizer enumerationTokenizer = new StringTokenizer(valueList, ",");

								int numValues = 0;

								while (enumerationTokenizer.hasMoreTokens()) {
									numValues = Math.Max(numValues, enumerationTokenizer.nextToken().Length - 2);
								}

								tuple[6] = numValues;
								tuple[8] = "0";
							} else if (full_type.IndexOf(",") != -1) {
								String precision = full_type.Substring(size_idx + 1, full_type.IndexOf(",") - (size_idx + 1));
								String scale = full_type.Substring(full_type.IndexOf(",") + 1, full_type.IndexOf(")") - (full_type.IndexOf(",") + 1));
								tuple[6] = precision;
								tuple[8] = scale; //NUMERIC_SCALE
							} else {
								String MySQLtypeName = typeName;

								String length = "0";
								String type = MySQLtypeName;

								// An explicit size wins, so "varchar(40)" gives "40". Otherwise
								// the chain below supplies a default by lower-case type name, and
								// an unlisted name keeps "0".
								if (full_type.IndexOf("(") != -1) {
									length = full_type.Substring(size_idx + 1,full_type.IndexOf(")") - (size_idx + 1));
								} else if (type == "tinyint") {
									length = "1";
								} else if (type == "smallint") {
									length = "6";
								} else if (type == "mediumint") {
									length = "6";
								} else if (type == "int") {
									length = "11";
								} else if (type == "integer") {
									length = "11";
								} else if (type == "bigint") {
									length = "25";
								} else if (type == "int24") {
									length = "25";
								} else if (type == "real") {
									length = "12";
								} else if (type == "float") {
									length = "12";
								} else if (type == "decimal") {
									length = "12";
								} else if (type == "numeric") {
									length = "12";
								} else if (type == "double") {
									length = "22";
								} else if (type == "char") {
									length = "1";
								} else if (type == "varchar") {
									length = "255";
								} else if (type == "date") {
									length = "10";
								} else if (type == "time") {
									length = "8";
								} else if (type == "timestamp") {
									length = "19";
								} else if (type == "datetime") {
									length = "19";
								} else if (type == "tinyblob") {
									length = "255";
								} else if (type == "blob") {
									length = "65535";
								} else if (type == "mediumblob") {
									length = "16277215";
								} else if (type == "longblob") {
									length = "" + int.MaxValue;
								} else if (type == "tinytext") {
									length = "255";
								} else if (type == "text") {
									length = "65535";
								} else if (type == "mediumtext") {
									length = "16277215";
								} else if (type == "longtext") {
									length = "" + int.MaxValue;
								} else if (type == "enum") {
									length = "255";
								} else if (type == "set") {
									length = "255";
								}

								tuple[6] = length;
								tuple[8] = "0";

								// A BIT wider than one bit is reported as BIGINT; "bit(8)" gives
								// length 8, which is greater than 1.
								if (((int)tuple[4] == SQLTYPE_BIT) && (int.Parse(length, invariant) > 1)) {
									tuple[4] = SQLTYPE_BIGINT;
								}
							}
						} else {
							tuple[8] = "0";
							tuple[6] = "0";
						}

						// BUFFER_LENGTH is fixed at 65535 and NUM_PREC_RADIX at "10" for every
						// column.
						tuple[7] = 65535;
						tuple[9] = "10";
						String Nullable = rs.GetString(rs.GetOrdinal("Null"));

						// Only the exact text "YES" counts as nullable. Anything else, including
						// null, gives NULLABLE 0 and IS_NULLABLE "NO".
						if (Nullable != null) {
							if (Nullable == "YES") {
								tuple[10] = 1;
								tuple[17] = "YES";
							} else {
								tuple[10] = 0;
								tuple[17] = "NO";
							}
						} else {
							tuple[10] = 0;
							tuple[17] = "NO";
						}

						// REMARKS carries the Extra column, such as auto_increment, and becomes ""
						// if it cannot be read.
						try {
							tuple[11] = rs.GetString(rs.GetOrdinal("Extra"));
						} catch(Exception) {
							tuple[11] = "";
						}


						// A column without a default has NULL here, which GetString refuses.
						int defaultIdx = rs.GetOrdinal("Default");
						tuple[12] = rs.IsDBNull(defaultIdx) ? null : rs.GetString(defaultIdx);
						tuple[13] = "0";
						tuple[14] = "0";
						// CHAR_OCTET_LENGTH repeats COLUMN_SIZE.
						tuple[15] = tuple[6];
						tuple[16] = ordPos++;		

						result.AddRow(tuple);
					}

				} finally {
					if (rs != null) {
						try {
							rs.Dispose();
						}
						catch(Exception) {}
						rs = null;
					}

					if (com != null) {
						try {
							com.Dispose();
						}
						catch(Exception) {}
						com = null;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Maps a FIELD_TYPE_* code to an SQLTYPE_* code. DATETIME and TIMESTAMP both give
		/// TIMESTAMP, and YEAR and NEWDATE give DATE. Tiny blobs give VARBINARY and the other blobs
		/// LONGVARBINARY, and any unlisted code falls back to VARCHAR.
		/// </summary>
		private static int mysqlToJavaType(int mysqlType) {
			switch (mysqlType) {
				case FIELD_TYPE_DECIMAL: {
						return SQLTYPE_DECIMAL;
					}

				case FIELD_TYPE_TINY: {
						return SQLTYPE_TINYINT;
					}

				case FIELD_TYPE_SHORT: {
						return SQLTYPE_SMALLINT;
					}

				case FIELD_TYPE_LONG: {
						return SQLTYPE_INTEGER;
					}

				case FIELD_TYPE_FLOAT: {
						return SQLTYPE_REAL;
					}

				case FIELD_TYPE_DOUBLE: {
						return SQLTYPE_DOUBLE;
					}

				case FIELD_TYPE_NULL: {
						return SQLTYPE_NULL;
					}

				case FIELD_TYPE_TIMESTAMP: {
						return SQLTYPE_TIMESTAMP;
					}

				case FIELD_TYPE_LONGLONG: {
						return SQLTYPE_BIGINT;
					}

				case FIELD_TYPE_INT24: {
						return SQLTYPE_INTEGER;
					}

				case FIELD_TYPE_DATE: {
						return SQLTYPE_DATE;
					}

				case FIELD_TYPE_TIME: {
						return SQLTYPE_TIME;
					}

				case FIELD_TYPE_DATETIME: {
						return SQLTYPE_TIMESTAMP;
					}

				case FIELD_TYPE_YEAR: {
						return SQLTYPE_DATE;
					}

				case FIELD_TYPE_NEWDATE: {
						return SQLTYPE_DATE;
					}

				case FIELD_TYPE_ENUM: {
						return SQLTYPE_CHAR;
					}

				case FIELD_TYPE_SET: {
						return SQLTYPE_CHAR;
					}

				case FIELD_TYPE_TINY_BLOB: {
						return SQLTYPE_VARBINARY;
					}

				case FIELD_TYPE_MEDIUM_BLOB: {
						return SQLTYPE_LONGVARBINARY;
					}

				case FIELD_TYPE_LONG_BLOB: {
						return SQLTYPE_LONGVARBINARY;
					}

				case FIELD_TYPE_BLOB: {
						return SQLTYPE_LONGVARBINARY;
					}

				case FIELD_TYPE_VARCHAR:
				case FIELD_TYPE_VAR_STRING: {
						return SQLTYPE_VARCHAR;
					}

				case FIELD_TYPE_STRING: {
						return SQLTYPE_CHAR;
					}

				case FIELD_TYPE_BIT: {
						return SQLTYPE_BIT;
					}

				default: {
						return SQLTYPE_VARCHAR;
					}
			}
		}

		/// <summary>
		/// Maps a type name after upper-casing it, so "int" goes through FIELD_TYPE_LONG to
		/// SQLTYPE_INTEGER. Blob and text names return SQLTYPE codes directly, and REAL goes
		/// through DOUBLE. A name not listed yields SQLTYPE_OTHER rather than the int overload's
		/// VARCHAR.
		/// </summary>
		private static int mysqlToJavaType(String mysqlType) {
			mysqlType = mysqlType.ToUpper(CultureInfo.InvariantCulture);
			
			if (mysqlType == "TINYINT") {
				return mysqlToJavaType(FIELD_TYPE_TINY);
			} else if (mysqlType == "SMALLINT") {
				return mysqlToJavaType(FIELD_TYPE_SHORT);
			} else if (mysqlType == "MEDIUMINT") {
				return mysqlToJavaType(FIELD_TYPE_INT24);
			} else if (mysqlType == "INT" || mysqlType == "INTEGER") {
				return mysqlToJavaType(FIELD_TYPE_LONG);
			} else if (mysqlType == "BIGINT") {
				return mysqlToJavaType(FIELD_TYPE_LONGLONG);
			} else if (mysqlType == "INT24") {
				return mysqlToJavaType(FIELD_TYPE_INT24);
			} else if (mysqlType == "REAL") {
				return mysqlToJavaType(FIELD_TYPE_DOUBLE);
			} else if (mysqlType == "FLOAT") {
				return mysqlToJavaType(FIELD_TYPE_FLOAT);
			} else if (mysqlType == "DECIMAL") {
				return mysqlToJavaType(FIELD_TYPE_DECIMAL);
			} else if (mysqlType == "NUMERIC") {
				return mysqlToJavaType(FIELD_TYPE_DECIMAL);
			} else if (mysqlType == "DOUBLE") {
				return mysqlToJavaType(FIELD_TYPE_DOUBLE);
			} else if (mysqlType == "CHAR") {
				return mysqlToJavaType(FIELD_TYPE_STRING);
			} else if (mysqlType == "VARCHAR") {
				return mysqlToJavaType(FIELD_TYPE_VAR_STRING);
			} else if (mysqlType == "DATE") {
				return mysqlToJavaType(FIELD_TYPE_DATE);
			} else if (mysqlType == "TIME") {
				return mysqlToJavaType(FIELD_TYPE_TIME);
			} else if (mysqlType == "YEAR") {
				return mysqlToJavaType(FIELD_TYPE_YEAR);
			} else if (mysqlType == "TIMESTAMP") {
				return mysqlToJavaType(FIELD_TYPE_TIMESTAMP);
			} else if (mysqlType == "DATETIME") {
				return mysqlToJavaType(FIELD_TYPE_DATETIME);
			} else if (mysqlType == "TINYBLOB") {
				return SQLTYPE_BINARY;
			} else if (mysqlType == "BLOB") {
				return SQLTYPE_LONGVARBINARY;
			} else if (mysqlType == "MEDIUMBLOB") {
				return SQLTYPE_LONGVARBINARY;
			} else if (mysqlType == "LONGBLOB") {
				return SQLTYPE_LONGVARBINARY;
			} else if (mysqlType == "TINYTEXT") {
				return SQLTYPE_VARCHAR;
			} else if (mysqlType == "TEXT") {
				return SQLTYPE_LONGVARCHAR;
			} else if (mysqlType == "MEDIUMTEXT") {
				return SQLTYPE_LONGVARCHAR;
			} else if (mysqlType == "LONGTEXT") {
				return SQLTYPE_LONGVARCHAR;
			} else if (mysqlType == "ENUM") {
				return mysqlToJavaType(FIELD_TYPE_ENUM);
			} else if (mysqlType == "SET") {
				return mysqlToJavaType(FIELD_TYPE_SET);
			} else if (mysqlType == "BIT") {
				return mysqlToJavaType(FIELD_TYPE_BIT);
			} 
		    
		    return SQLTYPE_OTHER;
		}
		/// <summary>
		/// Builds one row per index column from SHOW INDEX. With unique set, only rows whose index
		/// has Non_unique 0 are kept. NON_UNIQUE is written as the text "true" or "false", TYPE is
		/// always TABLE_INDEX_OTHER, PAGES is "0" and FILTER_CONDITION is null.
		/// </summary>
		public ResultSet GetIndexInfo(ConnectionImp conImp,String catalog, String schema, String table,bool unique,bool approximate){
			String database = "";

			if (catalog != null) {
				if (catalog.Length > 0) {
					database = " FROM "+quotedId+catalog+quotedId;
				}
			} else {
				database = " FROM "+quotedId+conImp.ADO.Database+quotedId;
			}


			IDbCommand command = null;
			IDataReader rs = null;
			
			try {
				command = conImp.ADO.CreateCommand();
				StringBuilder queryBuf = new StringBuilder("SHOW INDEX FROM ");
				queryBuf.Append(quotedId);
				queryBuf.Append(table);
				queryBuf.Append(quotedId);
				queryBuf.Append(database);
				command.CommandText = queryBuf.ToString();
				rs = command.ExecuteReader();
				InMemoryResultSetImp result = new InMemoryResultSetImp();
				result.SetColumnNamesAndTypes(new String[] { "TABLE_CAT","TABLE_SCHEM","TABLE_NAME","NON_UNIQUE","INDEX_QUALIFIER","INDEX_NAME","TYPE","ORDINAL_POSITION","COLUMN_NAME","ASC_OR_DESC","CARDINALITY","PAGES","FILTER_CONDITION" },
				                            new int[] { SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,
				                             				  SQLTYPE_SMALLINT,SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_INTEGER,SQLTYPE_INTEGER,SQLTYPE_CHAR});
				while (rs.Read()) {
					object[] tuple = new object[13];
					tuple[0] = catalog;
					tuple[1] = null;
					tuple[2] = rs.GetString(rs.GetOrdinal("Table"));
					// Non_unique is read as an int, and 0 means the index is unique.
					bool indexIsUnique = rs.GetInt32(rs.GetOrdinal("Non_unique")) == 0;
					tuple[3] = indexIsUnique?"false":"true";
					tuple[4] = "";
					tuple[5] = rs.GetString(rs.GetOrdinal("Key_name"));
					tuple[6] = TABLE_INDEX_OTHER;
					// ORDINAL_POSITION and, below, CARDINALITY keep the reader's text form.
					tuple[7] = rs.GetString(rs.GetOrdinal("Seq_in_index"));
					tuple[8] = rs.GetString(rs.GetOrdinal("Column_name"));
					// A full-text, hash or unanalyzed index has NULL here, which GetString refuses.
					int collationIdx = rs.GetOrdinal("Collation");
					tuple[9] = rs.IsDBNull(collationIdx) ? null : rs.GetString(collationIdx);
					int cardinalityIdx = rs.GetOrdinal("Cardinality");
					tuple[10] = rs.IsDBNull(cardinalityIdx) ? null : rs.GetString(cardinalityIdx);
					tuple[11] = "0";
					tuple[12] = null;

					if(unique)
					{
						if(indexIsUnique)
							result.AddRow(tuple);
					}
					else
						result.AddRow(tuple);
				}
				return result;
			} finally {
				if (rs != null) {
					try {
						rs.Dispose();
					}
					catch(Exception) {}
					
					rs = null;
				}

				if (command != null) {
					try {
						command.Dispose();
					} catch(Exception) {
					}

					command = null;
				}
			}
		}
		/// <summary>
		/// Rebuilds foreign keys from table DDL. ExtractForeignKeyFromCreateTable yields a row
		/// whose Comment looks like "comment; fk1(a) REFER shop/t2(b) ON DELETE CASCADE". The first
		/// ';' token is dropped, and each remaining token becomes rows through GetResultsImpl.
		/// </summary>
		public ResultSet GetImportedKeys(ConnectionImp conImp,string catalog,string schema,string table){
			if (table == null) {
				throw new SQLException("Table not specified.");
			}
			
			InMemoryResultSetImp result = new InMemoryResultSetImp();
			result.SetColumnNamesAndTypes(new string[]{"PKTABLE_CAT", "PKTABLE_SCHEM", "PKTABLE_NAME", "PKCOLUMN_NAME", 
														   "FKTABLE_CAT", "FKTABLE_SCHEM", "FKTABLE_NAME", "FKCOLUMN_NAME",
														   "KEY_SEQ", "UPDATE_RULE", "DELETE_RULE", "FK_NAME", "PK_NAME",
			"DEFERRABILITY"}, new int[]{SQLTYPE_CHAR, SQLTYPE_CHAR,SQLTYPE_CHAR,
				SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_CHAR,
				SQLTYPE_CHAR,SQLTYPE_SMALLINT,SQLTYPE_SMALLINT,SQLTYPE_SMALLINT,
				SQLTYPE_CHAR,SQLTYPE_CHAR,SQLTYPE_INTEGER});

			IDbCommand com = null;
			ResultSet rs = null;

			try {
				// The lookup database is the connection's own unless a non-empty catalog is given;
				// FKTABLE_CAT still receives the original catalog argument.
				String db = conImp.ADO.Database;

				if ((catalog != null) && (catalog.Length > 0)) {
					db = catalog;
				}

				rs = ExtractForeignKeyFromCreateTable(conImp, db, table);

				while (rs.next()) {
					String keysComment = rs.getString("Type");

					if (keysComment != null) {
						// Rows built by ExtractForeignKeyForTable carry Type "SUPPORTS_FK", so
						// they pass this test.
						if (String.Compare(keysComment,"innodb",true,invariant) == 0 ||
						    String.Compare(keysComment,SUPPORTS_FK,true,invariant) == 0) {
							String comment = rs.getString("Comment").Trim();

							if (comment != null) {
								StringTokenizer commentTokens = new StringTokenizer(comment, ";", false);

								if (commentTokens.hasMoreTokens()) {
									commentTokens.nextToken(); // Skip InnoDB comment

									while (commentTokens.hasMoreTokens()) {
										String keyComment = commentTokens.nextToken();
										// get the results here...
										GetResultsImpl(catalog, table, keyComment, result, null, false);
									}
								}
							}
						}
					}
				}
				return result;
			} finally {
				if (rs != null) {
					try {
						rs.close();
					} catch (Exception sqlEx) {
						throw;
					}

					rs = null;
				}

				if (com != null) {
					try {
						com.Dispose();
					} catch (Exception sqlEx) {
						throw;
					}

					com = null;
				}
			}
		}

		/// <summary>
		/// Parses one key comment, such as " fk1(a, c) REFER shop/t2(b, d) ON DELETE CASCADE", into
		/// one row per column pair. The constraint name is the text before the first '('. Splitting
		/// the rest on parentheses gives the local columns, the REFER clause and the referenced
		/// columns; trailing options are not read. Column lists split on spaces and commas, and
		/// their counts must match or SQLException is thrown.
		/// </summary>
		private static void GetResultsImpl(String catalog, String table,
				String keysComment, InMemoryResultSetImp result, String fkTableName,
				bool isExport) {
			int commentIndex = keysComment.IndexOf('(');
			String constraintName = keysComment.Substring(0, commentIndex).Trim();
			keysComment = keysComment.Substring(commentIndex, keysComment.Length - commentIndex);

			StringTokenizer parsedKeyComment = new StringTokenizer(keysComment.Trim(), "()", false);

			String localColNamesToken = parsedKeyComment.nextToken();
			StringTokenizer localColNames = new StringTokenizer(localColNamesToken, " ,");

			String referencedColumnsToken = parsedKeyComment.nextToken();
			StringTokenizer referCols = new StringTokenizer(referencedColumnsToken, " /");

			String referCols2Token = parsedKeyComment.nextToken();
			StringTokenizer referColNames = new StringTokenizer(referCols2Token, " ,");
			// Drops the REFER word; the next two tokens, split on '/', are the referenced catalog
			// and table.
			referCols.nextToken();

			String referCatalogName = referCols.nextToken();
			String referTableName = referCols.nextToken();

			// With isExport set, comments that point at another table produce no rows.
			if (isExport && referTableName != table) {
				// exported key only if the referenced table is ours.
				return;
			}

			if (localColNames.countTokens() != referColNames.countTokens()) {
				throw new SQLException(
						"Error parsing foriegn keys definition");
			}

			int keySeq = 1;

			while (localColNames.hasMoreTokens()) {
				object[] tuple = new object[14];
				String localColumnName = localColNames.nextToken();
				String referColumnName = referColNames.nextToken();
				tuple[4] = catalog;
				tuple[5] = null;
				// this is really bad for export, but can't be too clever here
				tuple[6] = isExport ? fkTableName : table;
				tuple[7] = localColumnName;
				tuple[0] = referCatalogName;
				tuple[1] = null;
				tuple[2] = isExport ? table : referTableName;
				tuple[3] = referColumnName;
				// KEY_SEQ counts 1, 2 and so on across the column pairs, written as invariant
				// text.
				tuple[8] = (keySeq++).ToString(invariant);
				// UPDATE_RULE and DELETE_RULE are fixed at "3", whatever options the comment held.
				tuple[9] = "3";
				tuple[10] = "3";
				tuple[11] = constraintName;
				tuple[12] = null;
				tuple[13] = "7"; // not deferrable
				result.AddRow(tuple);
			}
		}
		/// <summary>
		/// Returns a three-column result (Name, Type, Comment) with one row per table: the named
		/// table, or, when tableName is null, every table GetTables finds in catalog.
		/// </summary>
		public ResultSet ExtractForeignKeyFromCreateTable(ConnectionImp conImp, String catalog, String tableName) {

		  ArrayList tableList = new ArrayList();
		  ResultSet tables = null;

		  if(tableName != null) {
		    tableList.Add(tableName);
		  } else {
		    try {
		      tables = GetTables(conImp, catalog, "", "%",
		          new String[] { "TABLE" });
		      while(tables.next()) {
		        tableList.Add(tables.getString("TABLE_NAME"));
		      }
		    }
		    finally {
		      if(tables != null) {
		        tables.close();
		      }

		      tables = null;
		    }
		  }

		  InMemoryResultSetImp keysComment = new InMemoryResultSetImp();
		  keysComment.SetColumnNamesAndTypes(new String[] { "Name", "Type", "Comment" },
		                        new int[] { SQLTYPE_CHAR, SQLTYPE_CHAR, SQLTYPE_CHAR });

		  int tableNameListSize = tableList.Count;
		  IDbCommand com = null;
		  IDataReader rs = null;

		  try {
		    com = conImp.ADO.CreateCommand();
		    StringBuilder queryBuf = new StringBuilder(100);
		    for(int i = 0; i < tableNameListSize; i++) {
		      String tableNameStr = (String)tableList[i];

		      // Names are backtick-quoted with inner backticks doubled, so table a`b in shop gives
		      // `shop`.`a``b`.
		      queryBuf.Append("SHOW CREATE TABLE ").Append("`").Append(EscapeBackticks(catalog)).Append("`.`").Append(EscapeBackticks(tableNameStr)).Append("`");
		      com.CommandText = (queryBuf.ToString());
		      rs = com.ExecuteReader();

		      // Each SHOW CREATE TABLE row yields one result row.
		      while(rs.Read()) {
		        ExtractForeignKeyForTable(conImp, keysComment, rs, catalog);
		      }

		      rs.Dispose();
		      rs = null;

		      // Clears the buffer so the next table's query doesn't append to this one; the single
		      // command is reused for every table.
		      queryBuf.Length = 0;
		    }
		  } finally {
		    if(rs != null) {
		      try {
		        rs.Dispose();
		      }
		      catch(Exception) {
		        throw;
		      }

		      rs = null;
		    }

		    if(com != null) {
		      try {
		        com.Dispose();
		      } catch(Exception) {
		        throw;
		      }

		      com = null;
		    }
		  }

		  return keysComment;
		}

		
		/// <summary>
		/// Turns one SHOW CREATE TABLE row into a result row; column 0 holds the name and column 1
		/// the DDL. The Comment starts with "comment; ", followed by each FOREIGN KEY clause in
		/// REFER form, joined by "; ". A table without foreign keys still gets a row whose comment
		/// is just "comment; ".
		/// </summary>
		public static void ExtractForeignKeyForTable(ConnectionImp conImp, InMemoryResultSetImp result, IDataReader reader,
		                                                    		 String catalog) {
		  object[] row = new object[3];
		  row[0] = reader.GetString(0);
		  row[1] = "SUPPORTS_FK";
		  String createTableString = reader.GetString(1);

		  StringTokenizer lineTokenizer = new StringTokenizer(createTableString, "\n");
		  StringBuilder commentBuf = new StringBuilder("comment; ");
		  bool firstTime = true;

		  while(lineTokenizer.hasMoreTokens()) {
		    String line = lineTokenizer.nextToken().Trim();

		    String constraintName = null;

		    // A CONSTRAINT line yields its name from the first span quoted in backticks or double
		    // quotes. The line is then cut to the text after that span, so the FOREIGN KEY test
		    // below can match it.
		    if(line.ToUpper(CultureInfo.InvariantCulture).StartsWith("CONSTRAINT")) {
		      bool usingBackTicks = true;

		      int beginPos = line.IndexOf("`");

		      if(beginPos == -1) {
		        beginPos = line.IndexOf("\"");
		        usingBackTicks = false;
		      }
		      if(beginPos != -1) {
		        int endPos = -1;

		        if(usingBackTicks) {
		          endPos = line.IndexOf("`", (beginPos + 1));
		        } else {
		          endPos = line.IndexOf("\"", (beginPos + 1));
		        }

		        if(endPos != -1) {
		          constraintName = line.Substring((beginPos + 1), (endPos) - (beginPos + 1));
		          line = line.Substring(endPos + 1, line.Length - (endPos + 1)).Trim();
		        }
		      }
		    }

		    // This test is case-sensitive, unlike the CONSTRAINT test above.
		    if(line.StartsWith("FOREIGN KEY")) {
		      // The comma between clauses is dropped so it doesn't end up in the kept options.
		      if(line.EndsWith(",")) {
		        line = line.Substring(0, line.Length - 1);
		      }

		      int startPos = line.Length;
		      StringBuilder cleanedUp = new StringBuilder(startPos);
		      // Backticks are removed so the tokens hold bare names.
		      for(int pos = 0; pos < startPos; pos++) {
		        char c = line[pos];

		        if(c != '`') cleanedUp.Append(c);
		      }
		      line = cleanedUp.ToString();

		      // For example, "FOREIGN KEY (a) REFERENCES t2 (b) ON DELETE CASCADE" splits on
		      // parentheses into "FOREIGN KEY ", "a", " REFERENCES t2 ", "b" and " ON DELETE
		      // CASCADE".
		      StringTokenizer keyTokens = new StringTokenizer(line, "()", false);

		      keyTokens.nextToken(); //Ignore "Foreign Key" term

		      String columnNamesString = keyTokens.nextToken();
		      String referenceClause = keyTokens.nextToken();

		      StringTokenizer referenceTokens = new StringTokenizer(referenceClause.Trim(), " .");

		      String referColumnNamesString = keyTokens.nextToken();

		      // referenceTokens.nextToken() == "REFERENCES"
		      referenceTokens.nextToken();

		      int tokensLeft = referenceTokens.countTokens();

		      String refCatalog = null;
		      String tableReferencesName = null;

		      // Two tokens after REFERENCES mean "db.table"; a single token means a table in the
		      // given catalog.
		      if(tokensLeft == 2) {
		        refCatalog = referenceTokens.nextToken();
		        tableReferencesName = referenceTokens.nextToken();
		      } else {
		        tableReferencesName = referenceTokens.nextToken();
		        refCatalog = catalog;
		      }

		      if(!firstTime) {
		        commentBuf.Append("; ");
		      } else {
		        firstTime = false;
		      }

		      if(constraintName != null) {
		        commentBuf.Append(constraintName);
		      } else {
		        // A key without a named constraint is recorded as not_available.
		        commentBuf.Append("not_available");
		      }
		      commentBuf.Append("(");
		      commentBuf.Append(columnNamesString);
		      commentBuf.Append(") REFER ");
		      commentBuf.Append(refCatalog);
		      commentBuf.Append("/");
		      commentBuf.Append(tableReferencesName);
		      commentBuf.Append("(");
		      commentBuf.Append(referColumnNamesString);
		      commentBuf.Append(")");

		      // Text after the last ')' is kept, such as the ON DELETE and ON UPDATE actions. With
		      // the example above and catalog shop, this appends "fk1(a) REFER shop/t2(b)  ON
		      // DELETE CASCADE".
		      int lastParenIndex = line.LastIndexOf(")");

		      if(lastParenIndex != (line.Length - 1)) {
		        String cascadeOptions = line.Substring(lastParenIndex + 1);
		        commentBuf.Append(" ");
		        commentBuf.Append(cascadeOptions);
		      }
		    }
		  }

		  row[2] = commentBuf.ToString();

		  result.AddRow(row);
		}

		object IADOFactory.GetLastInsertId(IDbCommand command) {
			// Reads the id the provider recorded for the last insert done through that command.
			return ((MySqlCommand)command).LastInsertedId;
		}	

		bool IADOFactory.UpdateNeedsReader() {
			return true;
		}

		/// <summary>
		/// ulong values are passed on boxed and unchanged.
		/// </summary>
		object IADOFactory.AdaptParameterType(ulong x) {
			return x;
		}

		IDataReader IADOFactory.OutputParamReader(object x) {
			// The output object is used directly as a reader; any other kind of object throws
			// InvalidCastException.
			return (IDataReader)x;
		}

		/// <summary>
		/// Prepares text for single-quoted LIKE patterns: O'Br\x becomes O''Br\\x. Null passes
		/// through as null.
		/// </summary>
		private static string EscapeLiteral(string value) {
			if (value == null) {
				return value;
			}
			return value.Replace("\\", "\\\\").Replace("'", "''");
		}

		/// <summary>
		/// Prepares names for backtick quoting: a`b becomes a``b. Null passes through as null.
		/// </summary>
		private static string EscapeBackticks(string value) {
			if (value == null) {
				return value;
			}
			return value.Replace("`", "``");
		}

		/// <summary>
		/// Being empty, it leaves names in SHOW KEYS, SHOW TABLES, SHOW COLUMNS and SHOW INDEX
		/// unquoted.
		/// </summary>
		private static string quotedId = "";
		/// <summary>
		/// Being false, it keeps TYPE_NAME in the case derived from SHOW COLUMNS, such as
		/// "varchar".
		/// </summary>
		private static bool capitalizeDBMDTypes = false;
		/// <summary>
		/// Type codes that the string overload of mysqlToJavaType hands to the int overload.
		/// </summary>
		private const int FIELD_TYPE_DECIMAL = 0;
		private const int FIELD_TYPE_TINY = 1;
		private const int FIELD_TYPE_SHORT = 2;
		private const int FIELD_TYPE_LONG = 3;
		private const int FIELD_TYPE_FLOAT = 4;
		private const int FIELD_TYPE_DOUBLE = 5;
		private const int FIELD_TYPE_NULL = 6;
		private const int FIELD_TYPE_TIMESTAMP = 7;
		private const int FIELD_TYPE_LONGLONG = 8;
		private const int FIELD_TYPE_INT24 = 9;
		private const int FIELD_TYPE_DATE = 10;
		private const int FIELD_TYPE_TIME = 11;
		private const int FIELD_TYPE_DATETIME = 12;
		private const int FIELD_TYPE_YEAR = 13;
		private const int FIELD_TYPE_NEWDATE = 14;
		private const int FIELD_TYPE_VARCHAR = 15;
		private const int FIELD_TYPE_BIT = 16;
		private const int FIELD_TYPE_ENUM = 247;
		private const int FIELD_TYPE_SET = 248;
		private const int FIELD_TYPE_TINY_BLOB = 249;
		private const int FIELD_TYPE_MEDIUM_BLOB = 250;
		private const int FIELD_TYPE_LONG_BLOB = 251;
		private const int FIELD_TYPE_BLOB = 252;
		private const int FIELD_TYPE_VAR_STRING = 253;
		private const int FIELD_TYPE_STRING = 254;
		/// <summary>
		/// Column positions of GetImportedKeys rows; GetResultsImpl fills the same positions by
		/// literal index.
		/// </summary>
		private const int PKTABLE_CAT = 0;
		private const int PKTABLE_SCHEM = 1;
		private const int PKTABLE_NAME = 2;
		private const int PKCOLUMN_NAME = 3;
		private const int FKTABLE_CAT = 4;
		private const int FKTABLE_SCHEM = 5;
		private const int FKTABLE_NAME = 6;
		private const int FKCOLUMN_NAME = 7;
		private const int KEY_SEQ = 8;
		private const int UPDATE_RULE = 9;
		private const int DELETE_RULE = 10;
		private const int FK_NAME = 11;
		private const int PK_NAME = 12;
		private const int DEFERRABILITY = 13;
		/// <summary>
		/// Equals the Type text that ExtractForeignKeyForTable writes, which GetImportedKeys
		/// compares against.
		/// </summary>
		private const String SUPPORTS_FK = "SUPPORTS_FK";
		/// <summary>
		/// SQL type codes written to DATA_TYPE and used in the column type declarations of every
		/// result built here.
		/// </summary>
		private const int SQLTYPE_BIT = -7;
		private const int SQLTYPE_TINYINT = -6;
		private const int SQLTYPE_BIGINT = -5;
		private const int SQLTYPE_LONGVARBINARY = -4;
		private const int SQLTYPE_VARBINARY = -3;
		private const int SQLTYPE_BINARY = -2;
		private const int SQLTYPE_LONGVARCHAR = -1;
		private const int SQLTYPE_NULL = 0;
		private const int SQLTYPE_CHAR = 1;
		private const int SQLTYPE_NUMERIC = 2;
		private const int SQLTYPE_DECIMAL = 3;
		private const int SQLTYPE_INTEGER = 4;
		private const int SQLTYPE_SMALLINT = 5;
		private const int SQLTYPE_REAL = 7;
		private const int SQLTYPE_DOUBLE = 8;
		private const int SQLTYPE_VARCHAR = 12;
		private const int SQLTYPE_DATE = 91;
		private const int SQLTYPE_TIME = 92;
		private const int SQLTYPE_TIMESTAMP = 93;
		private const int SQLTYPE_OTHER = 1111;
		/// <summary>
		/// The TYPE value GetIndexInfo writes into every index row.
		/// </summary>
		private const int TABLE_INDEX_OTHER = 3;
	}
}
