/*
 * Wraps an ADO.NET command as a JDBC-style prepared statement: the SQL's '?' markers are rewritten
 * into the factory's parameter syntax, values are bound through typed setters, and the command
 * runs through executeUpdate, execute or executeQuery. Binding has two phases keyed on the
 * inherited prepared flag. Before the first Prepare, each setter appends a new parameter and
 * records its CLR type in paramTypes. After it, setters look up the existing parameter by name and
 * only replace its Value, with an optional check against the recorded type. Every failure is
 * passed through factory.MapException, so callers see the factory's exception type.
 */
using System;
using OpenAccess.RT.sql;
using System.Data;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	using Blob=global::OpenAccess.RT.sql.Blob;
	
	/// <summary> This class provide a db agnostic layer for all PreparedStatements of
	/// OA. PreparedStatements are easier to use and avoid some nasty problems
	/// with quoting.
	/// </summary>
	internal class PreparedStatementImp:StatementImp, PreparedStatement
	{
		/// <summary>
		/// Shared with ResultSetImp so that decimals and floating values turned into text are
		/// parsed with the same culture when writing as when reading.
		/// </summary>
		internal static System.Globalization.CultureInfo culture = ResultSetImp.culture;
		internal static System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
		
		/// <summary>
		/// Holds the CLR type recorded by the first binding of each parameter, indexed from 0; its
		/// length is the number of '?' markers found in the SQL.
		/// </summary>
		protected System.Type[] paramTypes;
		
		/// <summary>
		/// The command is created and its text rewritten here, so paramTypes is sized before any
		/// setter can run.
		/// </summary>
		public PreparedStatementImp(ConnectionImp conImp, System.String sql, IADOFactory factory, bool scrollable):base(conImp, factory, scrollable)
		{
			try
			{
				command = CreateCommand();
				int number;
				command.CommandText = PrepareQueryString(sql, out number);
				paramTypes = new System.Type[number];
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// Short tag identifying prepared statements, supplied to the base class.
		/// </summary>
		protected override System.String GetTypeString()
		{
			return "PS";
		}

		/// <summary> Calls command.Prepare(), but only if necessary.</summary>
		protected virtual void  Prepare()
		{
			// Finish(false) runs first so that any reader left open by an earlier execution is
			// dealt with before the command runs again.
			Finish(false);
			// Connection and transaction are attached on every call, not only the first, so a
			// reused statement runs in whichever transaction the connection currently has.
			command.Connection = conImp.ADO;
			command.Transaction = conImp.CurrentTransaction;
			// command.Prepare() runs only once; afterwards the setters switch from adding
			// parameters to overwriting their values.
			if (!prepared)
			{
				command.Prepare();
				prepared = true;
			}
		}
		
		/// <summary>Convert the query into provider specific syntax</summary>
		protected virtual System.String PrepareQueryString(System.String sql, out int number)
		{
			// Each '?' is either kept or replaced by factory.ParamName(n), with n counting from 0.
			// For example, "UPDATE t SET a=? WHERE b=?" gives number 2 and, for a named-parameter
			// provider, the names for 0 and 1 in place of the markers.
			number = 0;
            char[] strings = sql.ToCharArray();
			// The 150 extra characters leave room for the longer parameter names that replace
			// single '?' characters.
			System.Text.StringBuilder buffer = new System.Text.StringBuilder(sql.Length + 150);
			foreach(char theChar in strings)
			{
				if (theChar == '?')
				{
					if (factory.ParamNameQuestionMark())
					{
						buffer.Append(theChar);
					}
					else
					{
						buffer.Append(factory.ParamName(number));
					}
					number++;
				}
				else
				{
					buffer.Append(theChar);
				}
			}
			return buffer.ToString();
		}

		/// <summary> Get a parameter</summary>
		protected virtual IDataParameter Parameter(int index)
		{
			// these index from 0
			return (IDataParameter) command.Parameters[factory.ParamName(index)];
		}
		
		/// <summary>
		/// Exposes the factory's naming so subclasses can override how parameter names are
		/// produced.
		/// </summary>
		protected virtual System.String ParamName(int index)
		{
			return factory.ParamName(index);
		}
		
		/// <summary>
		/// The sqlType argument passes through to the factory; the setters pass -1, setNull passes
		/// the caller's SQL type, and the date setters pass -2.
		/// </summary>
		protected virtual IDbDataParameter CreateParameter(int pos, System.Object val, System.Data.DbType dbt, int sqlType)
		{
			return factory.CreateParameter(pos, val, dbt, sqlType);
		}
		
		/// <summary>
		/// Parameter indexes arrive 1-based, as in JDBC, and are decremented to the 0-based form
		/// used by paramTypes and ParamName. An index outside the marker count surfaces as a mapped
		/// array exception.
		/// </summary>
		public void  setInt(int parameterIndex, int x)
		{
			try
			{
				parameterIndex--;
				
				if (prepared)
				{
					// The type check only runs when the inherited checkTypes flag is set;
					// otherwise a value of another type is simply assigned to the parameter.
					if (checkTypes && paramTypes[parameterIndex] != typeof(int))
						InvalidType("int");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					paramTypes[parameterIndex] = typeof(int);
					// Parameters.Add appends, so the collection's order follows the order of the
					// first set calls.
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Int32, -1));
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		public void  setFloat(int parameterIndex, float x)
		{
			try
			{
				parameterIndex--;
				
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(float))
						InvalidType("float");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Single, -1));
					paramTypes[parameterIndex] = typeof(float);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// Prepares and runs the command as a non-query and returns the affected-row count reported
		/// by the provider. On failure the command is traced when tracing is enabled before the
		/// exception is mapped.
		/// </summary>
		public int executeUpdate()
		{
			try
			{
				Prepare();
				return command.ExecuteNonQuery();
			}
			catch (System.Exception e)
			{
				if (Trace.Enabled)
					Trace.WriteLine(command, e);
				throw factory.MapException(e);
			}
		}
		
		public void  setLong(int parameterIndex, long x)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(long))
						InvalidType("long");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					paramTypes[parameterIndex] = typeof(long);
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Int64, -1));
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// Binds a typed database NULL. On first binding, the SQL type code picks both the CLR type
		/// recorded for later checks and the DbType of the new parameter.
		/// </summary>
		public void  setNull(int parameterIndex, int sqlType, int length, int scale, bool isUnicode)
		{
			try
			{
				parameterIndex--;
				
				if (prepared)
				{
					// Once prepared, the parameter already carries its type, so only the value
					// becomes DBNull, with no type check.
					Parameter(parameterIndex).Value = System.DBNull.Value;
				}
				else
				{
					System.Type sysType = null;
					System.Data.DbType dbType = DbType.Object;
					IDbDataParameter parm;
					switch (sqlType)
					{
						
						case Types.BIT: 
							sysType = typeof(bool);
							dbType = DbType.Boolean;
							break;
						
						
						case Types.TINYINT: 
						case Types.SMALLINT: 
							sysType = typeof(short);
							dbType = DbType.Int16;
							break;
						
						
						case Types.INTEGER: 
							sysType = typeof(int);
							dbType = DbType.Int32;
							break;
						
						
						case Types.BIGINT: 
							sysType = typeof(long);
							dbType = DbType.Int64;
							break;
						
						
						case Types.REAL: 
							sysType = typeof(float);
							dbType = DbType.Single;
							break;
						
						
						case Types.FLOAT: 
						case Types.DOUBLE: 
							sysType = typeof(double);
							dbType = DbType.Double;
							break;
						
						
						case Types.NUMERIC: 
						case Types.DECIMAL: 
							sysType = typeof(decimal);
							dbType = DbType.Decimal;
							break;
						
						
						case Types.CHAR: 
						case Types.VARCHAR: 
						case Types.LONGVARCHAR: 
							sysType = typeof(System.String);
							// The isUnicode flag chooses between DbType.String and
							// DbType.AnsiString, which decides how the provider sends the text.
							dbType = (isUnicode)?DbType.String:DbType.AnsiString;
							break;
						
						
						case Types.DATE: 
						case Types.TIME: 
						case Types.TIMESTAMP: 
							sysType = typeof(System.DateTime);
							dbType = DbType.DateTime;
							break;
						
						case Types.BINARY: 
						case Types.VARBINARY: 
						case Types.LONGVARBINARY: 
						case Types.BLOB: 
							sysType = typeof(System.Byte[]);
							dbType = DbType.Binary;
							break;
						
						
						// This code has no named constant here; the statement binds it as a Guid,
						// and setObject handles it the same way.
						case -11: 
							sysType = typeof(System.Guid);
							dbType = DbType.Guid;
							break;
						
						
						// Bound as UInt64, matching the same code in setObject and setUInt64.
						case 2009: 
							sysType = typeof(System.UInt64);
							dbType = DbType.UInt64;
							break;
						
						default: 
							// For an unlisted type sysType stays null, so if this call returns,
							// the else branch below reports a second time.
							StatementImp.SQLException("SQL: Type #" + sqlType + " not nullable!");
							break;
						
					}
					
					if (sysType != null && dbType != System.Data.DbType.Object)
					{
						paramTypes[parameterIndex] = sysType;
						parm = CreateParameter(parameterIndex, System.DBNull.Value, dbType, sqlType);
						if (dbType == System.Data.DbType.String || dbType == System.Data.DbType.AnsiString || dbType == System.Data.DbType.Binary)
						{
							// A length of 0 means none was given, so the factory's default size
							// for the DbType is used. For example, a VARCHAR null with length 0
							// gets the factory default rather than size 0.
							if (length == 0)
								length = factory.GetDefaultLengthOrPrecision(dbType);
							parm.Size = length;
						}
						else if (dbType == System.Data.DbType.Decimal)
						{
							// Precision and scale are narrowed to byte, as IDbDataParameter
							// requires; values above 255 do not keep their value.
							parm.Precision = (System.Byte) length;
							parm.Scale = (System.Byte) scale;
						}
						command.Parameters.Add(parm);
					}
					else
					{
						StatementImp.SQLException("PS.setNull: sysType OR dbType missing for #" + sqlType);
					}
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		public void  setUnicodeStream(int parameterIndex, java.io.InputStream x, int length)
		{
			// Like the other NotImplementedYet callers, this binds nothing and only reports
			// through StatementImp.SQLException.
			NotImplementedYet("setUnicodeStream");
		}
		
		/// <summary>
		/// Reports through StatementImp.SQLException; the setters call it before assigning the
		/// value.
		/// </summary>
		private static void  InvalidType(System.String t)
		{
			StatementImp.SQLException("Invalid type for parameter, expected " + t);
		}
		
		private static void  NotImplementedYet(System.String t)
		{
			StatementImp.SQLException("Not implemented yet: " + t);
		}
		
		public void  setShort(int parameterIndex, short x)
		{
			try
			{
				parameterIndex--;
				
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(short))
						InvalidType("short");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					paramTypes[parameterIndex] = typeof(short);
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Int16, -1));
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// The sbyte is widened to short, so the parameter is an Int16 and paramTypes records
		/// short, not sbyte.
		/// </summary>
		public void  setByte(int parameterIndex, sbyte x)
		{
			setShort(parameterIndex, x);
		}
		
		/// <summary>
		/// Returns true only when a result set with rows is available. Whether a reader is used
		/// depends on factory.UpdateNeedsReader.
		/// </summary>
		public bool execute()
		{
			try
			{
				Prepare();
				if (factory.UpdateNeedsReader())
				{
					// With a reader, the last insert id is read from the command right after
					// execution so later calls can retrieve it.
					reader = command.ExecuteReader(CommandBehavior.Default);
					setLastInsertId(factory.GetLastInsertId(command.ADO));
					if (factory.HasRows(reader))
					{
						// The open reader is registered with the connection before the result set
						// is built, so the connection knows a reader is active.
						conImp.OpenReader(reader, command);
						setCurrentResultSet(new ResultSetImp(reader, false, maxRows, factory, this));
						return true;
					}
					else
					{
						// A reader with no rows is closed at once and false is returned.
						Finish(false);
						return false;
					}
				}
				else
				{
					command.ExecuteNonQuery();
					return false;
				}
			}
			catch (System.Exception e)
			{
				if (Trace.Enabled)
					Trace.WriteLine(command, e);
				// SafeFinish is used in the error path so cleanup does not replace the original
				// exception, which is then mapped.
				SafeFinish(false);
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// The BigDecimal is converted by formatting it as text and parsing that text with the
		/// shared culture. For example, a value printed as "12.50" becomes the decimal 12.50,
		/// assuming the culture uses '.' as the decimal separator.
		/// </summary>
		public void  setBigDecimal(int parameterIndex, java.math.BigDecimal x, int length, int scale)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(decimal))
						InvalidType("System.Decimal");
					System.Decimal dec = System.Decimal.Parse(x.ToString(), culture);
					// factory.WrapDecimal lets the provider substitute its own representation of
					// the decimal before it is assigned.
					Parameter(parameterIndex).Value = factory.WrapDecimal(dec);
				}
				else
				{
					System.Decimal dec = System.Decimal.Parse(x.ToString(), culture);
					IDbDataParameter parm = CreateParameter(parameterIndex, factory.WrapDecimal(dec), System.Data.DbType.Decimal, -1);
					// Precision and scale come from the caller's length and scale, narrowed to
					// byte.
					parm.Precision = (System.Byte) length;
					parm.Scale = (System.Byte) scale;
					command.Parameters.Add(parm);
					paramTypes[parameterIndex] = typeof(decimal);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		public void  setDecimal(int parameterIndex, decimal x, int length, int scale)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(decimal))
						InvalidType("System.Decimal");
					Parameter(parameterIndex).Value = factory.WrapDecimal(x);
				}
				else
				{
					IDbDataParameter parm = CreateParameter(parameterIndex, factory.WrapDecimal(x), System.Data.DbType.Decimal, -1);
					parm.Precision = (System.Byte) length;
					parm.Scale = (System.Byte) scale;
					command.Parameters.Add(parm);
					paramTypes[parameterIndex] = typeof(decimal);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// The signed bytes are copied into a byte array by BlobImp.CopyToByteArray before binding.
		/// </summary>
		public void  setBytes(int parameterIndex, sbyte[] x, int length)
		{
			try
			{
				parameterIndex--;
				
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(System.Byte[]))
						InvalidType("byte[]");
					IDataParameter parameter = Parameter(parameterIndex);
					parameter.Value = BlobImp.CopyToByteArray(x);
					// For MySqlFactory the size follows the actual array length on every binding.
					// For other providers the size set at first binding is kept.
					if (factory is MySqlFactory)
					{
						if (parameter is IDbDataParameter)
						//check to be sure that the cast will succeed
                        ((IDbDataParameter) parameter).Size = x.Length;
					}
				}
				else
				{
					IDbDataParameter parameter = CreateParameter(parameterIndex, BlobImp.CopyToByteArray(x), DbType.Binary, -1);
					if (factory is MySqlFactory)
					{
						parameter.Size = x.Length;
					}
					else
					{
						// A length of 0 falls back to the factory's default binary size, as in
						// setNull.
						if (length == 0)
							length = factory.GetDefaultLengthOrPrecision(DbType.Binary);
						parameter.Size = length;
					}
					command.Parameters.Add(parameter);
					paramTypes[parameterIndex] = typeof(System.Byte[]);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		public void  setDouble(int parameterIndex, double x)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(double))
						InvalidType("double");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Double, -1));
					paramTypes[parameterIndex] = typeof(double);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		public void  setTimestamp(int parameterIndex, java.sql.Timestamp x)
		{
			NotImplementedYet("setTimestamp");
			command = command;
		}
		
		/// <summary>
		/// Unlike execute, this always uses a reader and clears the last insert id. A query with no
		/// rows still returns an EmptyResultSetImp over the reader instead of null.
		/// </summary>
		public ResultSet executeQuery()
		{
			try
			{
				Prepare();
				reader = command.ExecuteReader();
				setLastInsertId(null);
				// The reader is registered with the connection before the rows check, so the
				// empty-result object also wraps a registered reader.
				conImp.OpenReader(reader, command);
				if(factory.HasRows(reader))
					return GenerateResultSet(false);
				else
					return new EmptyResultSetImp(reader, conImp);
			}
			catch (System.Exception e)
			{
				if (Trace.Enabled)
					Trace.WriteLine(command, e);
				SafeFinish(false);
				throw factory.MapException(e);
			}
		}
		
		public void  setTime(int parameterIndex, java.sql.Time x)
		{
			NotImplementedYet("setTime");
			command = command;
		}
		
		public void  setBoolean(int parameterIndex, bool x)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(bool))
						InvalidType("bool");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Boolean, -1));
					paramTypes[parameterIndex] = typeof(bool);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// A length of -2 turns the parameter into DbType.Xml and leaves its size unset. Any other
		/// length, including 0, becomes the size directly, unlike setNull and setBytes, which use
		/// the factory default for 0.
		/// </summary>
		public void  setString(int parameterIndex, System.String x, bool isUnicode, int length)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(System.String))
						InvalidType("string");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					System.Data.DbType type = (System.Data.DbType) (isUnicode?DbType.String:DbType.AnsiString);
					if (length == -2)
						type = DbType.Xml;
					IDbDataParameter parameter = CreateParameter(parameterIndex, x, type, -1);
					if (length != -2)
						parameter.Size = length;
					command.Parameters.Add(parameter);
					paramTypes[parameterIndex] = typeof(System.String);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		public void  setChar(int parameterIndex, System.Char x, bool isUnicode)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(System.Char))
						InvalidType("char");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					// A char is bound as fixed-length text of size 1, Unicode or ANSI according to
					// isUnicode.
					IDbDataParameter parameter = CreateParameter(parameterIndex, x, (isUnicode)?DbType.StringFixedLength:DbType.AnsiStringFixedLength, -1);
					parameter.Size = 1;
					
					command.Parameters.Add(parameter);
					paramTypes[parameterIndex] = typeof(System.Char);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		public void  setBinaryStream(int parameterIndex, java.io.InputStream x, int length)
		{
			NotImplementedYet("setBinaryStream");
		}
		
		public void  clearParameters()
		{
			NotImplementedYet("clearParameters");
		}
		
		public void  setObject(int parameterIndex, System.Object x)
		{
			NotImplementedYet("setObject(int,object)");
		}
		
		/// <summary>
		/// Converts an arbitrary value to the setter for the target SQL type. A value already of
		/// the matching CLR type is cast directly; anything else is formatted with ToString and
		/// parsed. For example, the string "42" with INTEGER is parsed with the invariant culture
		/// and bound through setInt as 42.
		/// </summary>
		public void  setObject(int parameterIndex, System.Object x, int targetSqlType, int scale)
		{
			try
			{
				if (x == null)
				{
					// A null value becomes a typed NULL through setNull, with the factory's
					// default length for the target type and isUnicode false.
					setNull(parameterIndex, targetSqlType, factory.GetDefaultLengthOrPrecision(targetSqlType), scale, false);
					return;
				}
				System.Type t = x.GetType();
				switch (targetSqlType)
				{
					
					case Types.BIT: 
						if (t == typeof(bool))
							setBoolean(parameterIndex, (System.Boolean) x);
						else
							setBoolean(parameterIndex, Boolean.Parse(x.ToString()));
						break;
					
					
					case Types.TINYINT: 
						// Integer targets parse with the invariant culture, while floating and
						// decimal targets below use the shared culture.
						if (t == typeof(sbyte))
							setByte(parameterIndex, ((sbyte) x));
						else
							setByte(parameterIndex, SByte.Parse(x.ToString(), invariant));
						break;
					
					
					case Types.SMALLINT: 
						if (t == typeof(short))
							setShort(parameterIndex, (System.Int16) x);
						else
							setShort(parameterIndex, System.Int16.Parse(x.ToString(), invariant));
						break;
					
					
					case Types.INTEGER: 
						if (t == typeof(int))
							setInt(parameterIndex, (System.Int32) x);
						else
							setInt(parameterIndex, System.Int32.Parse(x.ToString(), invariant));
						break;
					
					
					case Types.BIGINT: 
						if (t == typeof(long))
							setLong(parameterIndex, (System.Int64) x);
						else
							setLong(parameterIndex, System.Int64.Parse(x.ToString(), invariant));
						break;
					
					
					case Types.FLOAT: 
					case Types.DOUBLE: 
						// FLOAT and DOUBLE both bind a double; a float value is widened first.
						if (t == typeof(float))
							setDouble(parameterIndex, (System.Single) x);
						else if (t == typeof(double))
							setDouble(parameterIndex, (System.Double) x);
						else
							setDouble(parameterIndex, System.Double.Parse(x.ToString(), culture));
						break;
					
					
					case Types.REAL: 
						if (t == typeof(float))
							setFloat(parameterIndex, (System.Single) x);
						else if (t == typeof(double))
							setFloat(parameterIndex, (System.Single) (double) x);
						else
							setFloat(parameterIndex, System.Single.Parse(x.ToString(), culture));
						break;
					
					
					case Types.NUMERIC: 
					case Types.DECIMAL: 
						if (t == typeof(decimal))
							setDecimal(parameterIndex, (System.Decimal) x, factory.GetDefaultLengthOrPrecision(targetSqlType), scale);
						else
							setDecimal(parameterIndex, System.Decimal.Parse(x.ToString(), culture), factory.GetDefaultLengthOrPrecision(targetSqlType), scale);
						break;
					
					
					case Types.CHAR: 
					case Types.VARCHAR: 
					case Types.LONGVARCHAR: 
						// Text targets are always bound as ANSI strings with the factory's default
						// length.
						setString(parameterIndex, x.ToString(), false, factory.GetDefaultLengthOrPrecision(targetSqlType));
						break;
					
					
					case Types.DATE: 
					case Types.TIME: 
					case Types.TIMESTAMP: 
						// Date, time and timestamp targets all become DateTime; java dates and
						// strings are converted through Utilities.Convert.
						if (t == typeof(System.DateTime))
							setDateTime(parameterIndex, (System.DateTime) x);
						else if (x is java.util.Date)
							setDateTime(parameterIndex, Utilities.Convert((java.util.Date) x));
						else
							setDateTime(parameterIndex, Utilities.Convert(x.ToString()));
						break;
					
					
					case -11: 
						if (t == typeof(Guid))
							setGuid(parameterIndex, (Guid) x);
						else
							setGuid(parameterIndex, new Guid(x.ToString()));
						break;
					
					
					case 2009: 
						if (t == typeof(System.UInt64))
							setUInt64(parameterIndex, (System.UInt64) (System.Object) x);
						else
							setUInt64(parameterIndex, System.UInt64.Parse(x.ToString(), invariant));
						break;
					
					default: 
						StatementImp.SQLException("Type not supported for setObject: " + targetSqlType);
						break;
					
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}

		/// <summary>
		/// Follows the same two-phase pattern as the public setters; it is reached through
		/// setObject.
		/// </summary>
		private void setGuid(int parameterIndex, System.Guid guid)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(Guid))
						InvalidType("System.Guid");
					Parameter(parameterIndex).Value = guid;
				}
				else
				{
					paramTypes[parameterIndex] = typeof(Guid);
					command.Parameters.Add(CreateParameter(parameterIndex, guid, DbType.Guid, -1));
				}
			}
			catch (System.Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// Calls made through the PreparedStatement interface resolve to this explicit
		/// implementation, which forwards with scale 0, while calls made on the class type reach
		/// the public three-argument setObject below instead.
		/// </summary>
		void OpenAccess.RT.sql.PreparedStatement.setObject(int parameterIndex, object x, int targetSqlType)
		{
			setObject(parameterIndex, x, targetSqlType, 0);
		}

		public void  setDate(int parameterIndex, java.sql.Date x)
		{
			NotImplementedYet("setDate");
			command = command;
		}
		
		public void  setAsciiStream(int parameterIndex, java.io.InputStream x, int length)
		{
			NotImplementedYet("setAsciiStream");
		}


		/// <summary>
		/// Exceptions from the base close are mapped like those of every other member.
		/// </summary>
		public override void  close()
		{
			try
			{
				base.close();
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}



		public virtual void  addBatch()
		{
			NotImplementedYet("addBatch");
		}


		public override void  clearBatch()
		{
			base.clearBatch();
		}



		/// <summary>
		/// Only reports through NotImplementedYet; the null return is reached only if that call
		/// returns.
		/// </summary>
		public ResultSetMetaData getMetaData()
		{
			NotImplementedYet("getMetaData");
			return null;
		}

		public ParameterMetaData getParameterMetaData()
		{
			NotImplementedYet("getParameterMetaData");
			return null;
		}

		public void  setArray(int i, OpenAccess.RT.sql.Array x)
		{
			NotImplementedYet("setArray");
		}
		
		public void  setBlob(int i, Blob x)
		{
			NotImplementedYet("setBlob");
		}
		
		public void  setCharacterStream(int parameterIndex, java.io.Reader reader, int length)
		{
			NotImplementedYet("setCharacterStream");
		}
		
		public void  setClob(int i, Clob x)
		{
			NotImplementedYet("setClobStream");
		}
		
		public void  setDate(int parameterIndex, Date x, java.util.Calendar cal)
		{
			NotImplementedYet("setDate");
		}
		
		public void  setDate(int parameterIndex, Date x)
		{
			NotImplementedYet("setDate");
		}
		
		public void  setNull(int paramIndex, int sqlType, System.String typeName)
		{
			NotImplementedYet("setNull");
		}
		
		public void  setObject(int parameterIndex, System.Object x, int targetSqlType)
		{
			NotImplementedYet("setObject(int,object,int)");
			command = command;
		}
		
		public void  setRef(int i, Ref x)
		{
			NotImplementedYet("setRef");
		}
		
		public void  setTime(int parameterIndex, Time x, java.util.Calendar cal)
		{
			NotImplementedYet("setTime(Time,Calendar)");
		}
		
		public void  setTime(int parameterIndex, Time x)
		{
			NotImplementedYet("setTime");
		}
		
		public void  setTimestamp(int parameterIndex, Timestamp x, java.util.Calendar cal)
		{
			NotImplementedYet("setTimestamp");
		}
		
		/// <summary>
		/// Converts the timestamp to a DateTime with Utilities.Convert on each binding and passes
		/// -2 as the SQL type, the same as setDateTime.
		/// </summary>
		public void  setTimestamp(int parameterIndex, Timestamp x)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(System.DateTime))
						InvalidType("System.DateTime");
					System.DateTime dt = Utilities.Convert((java.util.Date) x);
					Parameter(parameterIndex).Value = dt;
				}
				else
				{
					System.DateTime dt = Utilities.Convert((java.util.Date) x);
					command.Parameters.Add(CreateParameter(parameterIndex, dt, System.Data.DbType.DateTime, -2));
					paramTypes[parameterIndex] = typeof(System.DateTime);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// setObject routes every DATE, TIME and TIMESTAMP target here.
		/// </summary>
		public void  setDateTime(int parameterIndex, System.DateTime x)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(System.DateTime))
						InvalidType("System.DateTime");
					Parameter(parameterIndex).Value = x;
				}
				else
				{
					command.Parameters.Add(CreateParameter(parameterIndex, x, System.Data.DbType.DateTime, -2));
					paramTypes[parameterIndex] = typeof(System.DateTime);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		/// <summary>
		/// factory.AdaptParameterType may turn the unsigned value into another form the provider
		/// accepts. It is applied on both the first binding and later rebindings.
		/// </summary>
		public void  setUInt64(int parameterIndex, System.UInt64 x)
		{
			try
			{
				parameterIndex--;
				if (prepared)
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(System.UInt64))
						InvalidType("System.UInt64");
					Parameter(parameterIndex).Value = factory.AdaptParameterType(x);
				}
				else
				{
					command.Parameters.Add(CreateParameter(parameterIndex, factory.AdaptParameterType(x), DbType.UInt64, -1));
					paramTypes[parameterIndex] = typeof(System.UInt64);
				}
			}
			catch (System.Exception e)
			{
				throw factory.MapException(e);
			}
		}
		
		public void  setURL(int parameterIndex, java.net.URL value)
		{
			NotImplementedYet("setURL");
		}
	}
}
