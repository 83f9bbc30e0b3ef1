/*
 * Turns a SQL string with '?' placeholders into an ADO.NET command whose parameters are bound
 * through 1-based setters, then runs it through the provider factory. Until the first execution,
 * each setter creates a parameter, appends it to the command and records its CLR type in
 * paramTypes. Prepare() then prepares the command once and sets the prepared flag. After that,
 * setters only look up the existing parameter by name, replace its value and, when checkTypes is
 * on, compare the CLR type with the recorded one. Every public path passes caught exceptions
 * through factory.MapException.
 */
using System;
using System.Data;
using System.Text;
using java.sql;
using java.io;
using java.math;
using java.util;
using RT = OpenAccess.RT;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	internal class PreparedStatementImp : StatementImp, OpenAccess.RT.sql.PreparedStatement
	{
		/// <summary>
		/// One slot per placeholder counted by PrepareQueryString, indexed from 0. Each slot is
		/// filled on first binding and compared with the incoming type on later bindings when
		/// checkTypes is set.
		/// </summary>
		protected Type[] paramTypes;

		/// <summary>
		/// Builds the command, rewrites the placeholders and sizes paramTypes to the placeholder
		/// count, so every setter index must lie between 1 and that count.
		/// </summary>
		public PreparedStatementImp(ConnectionImp conImp, string sql, IADOFactory factory, bool scrollable)
			: base(conImp, factory, scrollable)
		{
			try
			{
				command = CreateCommand();
				int n;
				this.command.CommandText = PrepareQueryString(sql, out n);
				this.paramTypes = new Type[n];
				
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}

		}

		protected override string GetTypeString()
		{
			return "PS";
		}

		protected virtual void Prepare()
		{
			// Finish(false) runs first on every execution, before the command is re-bound.
			this.Finish(false);
			// Connection and transaction are reassigned on every execution, so a statement
			// prepared earlier picks up the connection's current transaction rather than the one
			// in force when it was built.
			this.command.Connection = conImp.ADO;
			this.command.Transaction = conImp.CurrentTransaction;
			// command.Prepare() runs only the first time. Setting prepared switches every setter
			// to the value-only branch that looks parameters up by name.
			if (!this.prepared) {
				this.command.Prepare();
				prepared = true;
			}
		}

		/// <summary>
		/// Copies sql one character at a time and counts each '?' in number, including any '?' that
		/// sits inside a quoted literal. Example: "a = ? AND b = ?" gives number = 2. Each '?' is
		/// kept as-is when the factory uses question-mark parameters, and otherwise becomes
		/// factory.ParamName(0) and factory.ParamName(1).
		/// </summary>
		protected virtual string PrepareQueryString(string sql, out int number)
		{
			number = 0;
			char[] ca = sql.ToCharArray();
			// The extra 150 characters leave room for parameter names that are longer than the
			// single '?' they replace.
			StringBuilder sb = new StringBuilder(sql.Length + 150);
			foreach (char c in ca)
			{
				if (c == '?') // only one char for the placeholder
				{
					if (factory.ParamNameQuestionMark())
					{
						sb.Append(c);
					}
					else
					{
						sb.Append(factory.ParamName(number));
					}
					++number;
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Finds a parameter by the name factory.ParamName gives for the 0-based index, so the
		/// prepared branch of each setter depends on that name matching the parameter added before
		/// preparation.
		/// </summary>
		protected virtual IDataParameter Parameter(int index)
		{
			return (IDataParameter)command.Parameters[factory.ParamName(index)];
		}

		protected virtual string ParamName(int index)
		{
			return factory.ParamName(index);
		}

		/// <summary>
		/// Virtual hook over the factory. Setters pass -1 or -2 as sqlType, except setNull, which
		/// passes the caller's SQL type code.
		/// </summary>
		protected virtual IDbDataParameter CreateParameter(int pos, object val, DbType dbt, int sqlType)
		{
			return factory.CreateParameter(pos, val, dbt, sqlType);
		}

		#region OpenAccess.RT.sql.PreparedStatement Members



		public void setInt(int parameterIndex, int x)
		{
			try
			{
				// Turns the caller's 1-based index into the 0-based slot used by paramTypes and
				// ParamName. Example: setInt(1, 5) fills slot 0. An index of 0 or past the
				// placeholder count fails on the array access and is mapped by the catch.
				parameterIndex--;
				if (prepared) 
				{
					// Runs only when checkTypes is on. A slot first bound with another type, such
					// as long, is reported through InvalidType before the value is written.
					if (checkTypes && paramTypes[parameterIndex] != typeof(int)) {
						InvalidType("int");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					paramTypes[parameterIndex] = typeof(int);
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Int32, -1 /* rdb Int */));
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}
		/// <summary>
		/// culture is shared with ResultSetImp and used for decimal and floating-point text.
		/// invariant is used when setObject parses integer text.
		/// </summary>
		internal static System.Globalization.CultureInfo culture = ResultSetImp.culture;
		internal static System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;

		public void setFloat(int parameterIndex, float x)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(float)) {
						InvalidType("float");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					// In this setter the parameter is added before the type is recorded, so a
					// failure in CreateParameter leaves the slot's type unset.
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Single, -1 /* rdb Float */));
					paramTypes[parameterIndex] = typeof(float);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// Prepares or re-binds the command and returns the provider's affected-row count from
		/// ExecuteNonQuery.
		/// </summary>
		public int executeUpdate()
		{
			try
			{
				Prepare();
				return command.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				// The command is traced only when tracing is enabled, and the exception is mapped
				// either way.
				if (Trace.Enabled) Trace.WriteLine(command, ex);
				throw factory.MapException(ex);
			}
		}

		public void setLong(int parameterIndex, long x)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(long)) {
						InvalidType("long");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					paramTypes[parameterIndex] = typeof(long);
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Int64, -1 /* rdb Bigint */));
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// Binds DBNull. After preparation the value is replaced without any type check. Before
		/// preparation, sqlType chooses the recorded CLR type and DbType, and length and scale
		/// shape the parameter.
		/// </summary>
		public void setNull(int parameterIndex, int sqlType, int length, int scale, bool isUnicode)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					Parameter(parameterIndex).Value = DBNull.Value;
				}
				else 
				{
					Type t = null;
					DbType dbu = DbType.Object;
					IDbDataParameter param;
					switch (sqlType)
					{
						case (int)RT.sql.DBType.Bit:
							t = typeof(bool);
							dbu = DbType.Boolean;
							break;
						// TinyInt is stored as short/Int16, matching setByte, which widens sbyte
						// to short.
						case (int)RT.sql.DBType.TinyInt:
							t = typeof(short);
							dbu = DbType.Int16;
							break;
						case (int)RT.sql.DBType.SmallInt:
							t = typeof(short);
							dbu = DbType.Int16;
							break;
						case (int)RT.sql.DBType.Integer:
							t = typeof(int);
							dbu = DbType.Int32;
							break;
						case (int)RT.sql.DBType.BigInt:
							t = typeof(long);
							dbu = DbType.Int64;
							break;
						case (int)RT.sql.DBType.Real:
							t = typeof(float);
							dbu = DbType.Single;
							break;
						case (int)RT.sql.DBType.Float:
						case (int)RT.sql.DBType.Double:
							t = typeof(double);
							dbu = DbType.Double;
							break;
						case (int)RT.sql.DBType.Char:
						case (int)RT.sql.DBType.VarChar:
						case (int)RT.sql.DBType.LongVarChar:
							t = typeof(string);
							// Character types become String or AnsiString depending on isUnicode,
							// matching the choice setString makes.
							dbu = isUnicode ? DbType.String : DbType.AnsiString;
							break;
						case (int)RT.sql.DBType.Time:
						case (int)RT.sql.DBType.Date:
						case (int)RT.sql.DBType.Timestamp:
							t = typeof(DateTime);
							dbu = DbType.DateTime;
							break;
						case (int)RT.sql.DBType.LongVarBinary:
						case (int)RT.sql.DBType.VarBinary:
						case (int)RT.sql.DBType.Binary:
						case (int)RT.sql.DBType.Blob:
							t = typeof(byte[]);
							dbu = DbType.Binary;
							break;
						case (int)RT.sql.DBType.Decimal:
						case (int)RT.sql.DBType.Numeric:
							t = typeof(decimal);
							dbu = DbType.Decimal;
							break;
						case (int)RT.sql.DBType.UniqueIdentifier:
							t = typeof(Guid);
							dbu = DbType.Guid;
							break;
						// This code maps to ulong/UInt64, the same pairing setUInt64 records, so a
						// later setUInt64 on a prepared slot passes the type check.
						case 2009: // MySql
							t = typeof(ulong);
							dbu = DbType.UInt64;
							break;
						default:
							// For an unlisted type, t stays null and DbType stays Object, so the
							// check below does not add a parameter.
							SQLException("SQL: Type #" + sqlType + " not nullable!");
							break;
					}
					if (t != null && dbu != DbType.Object)
					{
						this.paramTypes[parameterIndex] = t;
						param = CreateParameter(parameterIndex, DBNull.Value, dbu, sqlType);
						if (dbu == DbType.String || dbu == DbType.AnsiString || dbu == DbType.Binary)
						{
							// A length of 0 is replaced by the factory default for the DbType
							// before it becomes Size.
							if (length == 0) // didn't specify length - set appropriate value
							{
								length = factory.GetDefaultLengthOrPrecision(dbu);
							}
							param.Size = length;
						}
						else if (dbu == DbType.Decimal)
						{
							// For decimals, length and scale become Precision and Scale, each cast
							// to byte.
							param.Precision = (byte)length;
							param.Scale = (byte)scale;
						}
						command.Parameters.Add(param);
					}
					else
					{
						SQLException("PS.setNull: sysType OR dbType missing for #" + sqlType);
					}
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		public void setUnicodeStream(int parameterIndex, InputStream x, int length)
		{
			NotImplementedYet("setUnicodeStream");
		}


		/// <summary>
		/// Builds the message naming the expected type and hands it to SQLException.
		/// </summary>
		private static void InvalidType(string t)
		{
			SQLException("Invalid type for parameter, expected " + t);
		}

		private static void NotImplementedYet(string t)
		{
			SQLException("Not implemented yet: " + t);
		}

		public void setShort(int parameterIndex, short x)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(short)) {
						InvalidType("short");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					paramTypes[parameterIndex] = typeof(short);
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Int16, -1 /* rdb SmallInt */));
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		public void setByte(int parameterIndex, sbyte x)
		{
			// Widens to short, so the slot is recorded as short. On a prepared statement, setByte
			// and setShort are interchangeable for the same index.
			setShort(parameterIndex, (short)x);
		}

		/// <summary>
		/// Returns true only when the factory asks for a reader on updates and that reader has
		/// rows. Otherwise it returns false.
		/// </summary>
		public bool execute()
		{
			try
			{
				Prepare();
				if (factory.UpdateNeedsReader())
				{
					reader = command.ExecuteReader();
					// The last insert id is read from the reader before the row check, so it is
					// recorded even when no result set follows.
					setLastInsertId(factory.GetLastInsertId(reader));
					if (factory.HasRows(reader)) // adonet 2 reader has rows is slow
					{
						// The reader is registered with the connection and wrapped in a
						// ResultSetImp limited by maxRows, which becomes the current result set.
						this.conImp.OpenReader(reader, command);
						setCurrentResultSet(new ResultSetImp(reader, false, maxRows, factory, this));
						return true;
					}
					else
					{
						// With no rows the statement is finished here, so the reader is not left
						// open.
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
			catch (Exception ex)
			{
				if (Trace.Enabled) Trace.WriteLine(command, ex);
				// SafeFinish runs before the mapped exception leaves, both here and in
				// executeQuery.
				SafeFinish(false);
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// Converts the BigDecimal through its text. Example: "12.50" is parsed with culture into
		/// 12.50m and passed through factory.WrapDecimal before it is stored. length and scale
		/// become Precision and Scale only when the parameter is first created.
		/// </summary>
		public void setBigDecimal(int parameterIndex, BigDecimal x, int length, int scale)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(decimal)) {
						InvalidType("System.Decimal");
					}
					decimal d = decimal.Parse(x.ToString(), culture);
					Parameter(parameterIndex).Value = factory.WrapDecimal(d);
				}
				else 
				{
					decimal d = decimal.Parse(x.ToString(), culture);
					IDbDataParameter @param = CreateParameter(parameterIndex, factory.WrapDecimal(d), DbType.Decimal, -1 /* rdb Decimal */);
					param.Precision = (byte)length;
					param.Scale = (byte)scale;
					command.Parameters.Add(param);
					paramTypes[parameterIndex] = typeof(decimal);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		public void setDecimal(int parameterIndex, decimal x, int length, int scale)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(decimal)) {
						InvalidType("System.Decimal");
					}
					// The prepared branch replaces only the value, so Precision and Scale stay as
					// set on first binding.
					Parameter(parameterIndex).Value = factory.WrapDecimal(x);
				}
				else 
				{
					IDbDataParameter param = CreateParameter(parameterIndex, factory.WrapDecimal(x), DbType.Decimal, -1 /* rdb Decimal */);
					param.Precision = (byte)length;
					param.Scale = (byte)scale;
					command.Parameters.Add(param);
					paramTypes[parameterIndex] = typeof(decimal);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// Converts the sbyte array with BlobImp.CopyToByteArray. On MySqlFactory the parameter's
		/// Size follows the actual array length on both branches. Other factories use length, or
		/// the factory default when length is 0, and do not resize later.
		/// </summary>
		public void setBytes(int parameterIndex, sbyte[] x, int length)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(byte[])) {
						InvalidType("byte[]");
					}
					System.Data.IDataParameter param = Parameter(parameterIndex);
					param.Value = BlobImp.CopyToByteArray(x);
					if (factory is MySqlFactory && param is System.Data.IDbDataParameter)
					{
						// not nice, but MySQL needs this
						((System.Data.IDbDataParameter)param).Size = x.Length;
					}
				}
				else 
				{
					IDbDataParameter param = CreateParameter(parameterIndex, BlobImp.CopyToByteArray(x), DbType.Binary, -1 /* rdb VarBin */);
					if (factory is MySqlFactory)
					{
						param.Size = x.Length;
					}
					else
					{
						if (length == 0) // didn't specify length - set appropriate value
						{
							length = factory.GetDefaultLengthOrPrecision(DbType.Binary);
						}
						param.Size = length;
					}
					command.Parameters.Add(param);
					paramTypes[parameterIndex] = typeof(byte[]);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		public void setDouble(int parameterIndex, double x)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(double)) {
						InvalidType("double");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Double, -1 /* rdb Double */));
					paramTypes[parameterIndex] = typeof(double);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}


		public void setTimestamp(int parameterIndex, java.sql.Timestamp x)
		{
			NotImplementedYet("setTimestamp");
			command = command;
		}

		/// <summary>
		/// Unlike execute, this method always reads, clears the last insert id and registers the
		/// reader with the connection before checking for rows.
		/// </summary>
		public RT.sql.ResultSet executeQuery()
		{
			try
			{
				Prepare();
				this.reader = command.ExecuteReader();
				setLastInsertId(null);
				this.conImp.OpenReader(reader, command);
				if (factory.HasRows(reader)) // adonet 2 reader has rows is slow
				{
					return this.GenerateResultSet(false);
				}
				else
				{
					// With no rows the caller gets an EmptyResultSetImp that still holds the
					// reader and the connection.
					return new EmptyResultSetImp(this.reader, conImp);
				}

			}
			catch (Exception ex)
			{
				if (Trace.Enabled) Trace.WriteLine(command, ex);
				SafeFinish(false);
				throw factory.MapException(ex);
			}
		}

		public void setTime(int parameterIndex, java.sql.Time x)
		{
			NotImplementedYet("setTime");
			command = command;
		}

		public void setBoolean(int parameterIndex, bool x)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(bool)) {
						InvalidType("bool");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.Boolean, -1 /* rdb Bit */));
					paramTypes[parameterIndex] = typeof(bool);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// A length of -2 leaves Size at whatever CreateParameter set. Any other value, including
		/// 0, is written to Size on first binding.
		/// </summary>
		public void setString(int parameterIndex, string x, bool isUnicode, int length)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(string)) {
						InvalidType("string");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					DbType t = isUnicode ? DbType.String : DbType.AnsiString;
					IDbDataParameter param = CreateParameter(parameterIndex, x, t, -1 /* rdb Vchar */);
					if (length != -2)
					{
						param.Size = length;
					}
					command.Parameters.Add(param);
					paramTypes[parameterIndex] = typeof(string);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// The slot is recorded as string with Size 1, so setString and setChar pass each other's
		/// type check on a prepared index.
		/// </summary>
		public void setChar(int parameterIndex, char x, bool isUnicode)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(string)) {
						InvalidType("string");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					IDbDataParameter param = CreateParameter(parameterIndex, x, isUnicode ? DbType.StringFixedLength : DbType.AnsiStringFixedLength, -1 /* rdb Char */);
					param.Size = 1;
					command.Parameters.Add(param);
					paramTypes[parameterIndex] = typeof(string);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		public void setBinaryStream(int parameterIndex, InputStream x, int length)
		{
			NotImplementedYet("setBinaryStream");
		}

		public void clearParameters()
		{
			NotImplementedYet("clearParameters");
		}

		public void setObject(int parameterIndex, object x)
		{
			NotImplementedYet("setObject(int,object)");
		}

		/// <summary>
		/// Dispatches on targetSqlType, not on the value's type. A value of the exact CLR type is
		/// cast directly. Anything else goes through ToString and a parse. Example: x = "42" with
		/// Integer gives int.Parse("42") and then setInt. The index is passed on unchanged, because
		/// each setter decrements it itself.
		/// </summary>
		public void setObject(int parameterIndex, object x, int targetSqlType, int scale)
		{
			try
			{
				if (x == null) // special case!
				{
					// A null value becomes setNull, with the factory's default length or precision
					// for the SQL type and a non-Unicode string type.
					setNull(parameterIndex, targetSqlType, this.factory.GetDefaultLengthOrPrecision(targetSqlType), scale, false);
				}
				else
				{
					Type t = x.GetType();
					switch (targetSqlType)
					{
						case (int)OpenAccess.RT.sql.DBType.Bit:
							if (t == typeof(bool))
								setBoolean(parameterIndex, (bool)x);
							else
								setBoolean(parameterIndex, bool.Parse(x.ToString()));
							break;
						case (int)OpenAccess.RT.sql.DBType.TinyInt:
							if (t == typeof(sbyte))
								setByte(parameterIndex, (sbyte)x);
							else
								setByte(parameterIndex, sbyte.Parse(x.ToString(), RT.Adonet2Generic.Impl.PreparedStatementImp.invariant));
							break;
						case (int)OpenAccess.RT.sql.DBType.SmallInt:
							if (t == typeof(short))
								setShort(parameterIndex, (short)x);
							else
								setShort(parameterIndex, short.Parse(x.ToString(), RT.Adonet2Generic.Impl.PreparedStatementImp.invariant));
							break;
						case (int)OpenAccess.RT.sql.DBType.Integer:
							if (t == typeof(int))
								setInt(parameterIndex, (int)x);
							else
								setInt(parameterIndex, int.Parse(x.ToString(), RT.Adonet2Generic.Impl.PreparedStatementImp.invariant));
							break;
						case (int)OpenAccess.RT.sql.DBType.BigInt:
							if (t == typeof(long))
								setLong(parameterIndex, (long)x);
							else
								setLong(parameterIndex, long.Parse(x.ToString(), RT.Adonet2Generic.Impl.PreparedStatementImp.invariant));
							break;

						// Double and Float both go through setDouble, with float widened. Real
						// goes through setFloat below, with double narrowed.
						case (int)OpenAccess.RT.sql.DBType.Double:
						case (int)OpenAccess.RT.sql.DBType.Float:
							if (t == typeof(float))
								setDouble(parameterIndex, (float)x);
							else if (t == typeof(double))
								setDouble(parameterIndex, (double)x);
							else
								setDouble(parameterIndex, double.Parse(x.ToString(), RT.Adonet2Generic.Impl.PreparedStatementImp.culture));
							break;
						case (int)OpenAccess.RT.sql.DBType.Real:
							if (t == typeof(float))
								setFloat(parameterIndex, (float)x);
							else if (t == typeof(double))
								setFloat(parameterIndex, (float)((double)x));
							else
								setFloat(parameterIndex, float.Parse(x.ToString(), RT.Adonet2Generic.Impl.PreparedStatementImp.culture));
							break;
						case (int)OpenAccess.RT.sql.DBType.Decimal:
						case (int)OpenAccess.RT.sql.DBType.Numeric:
							if (t == typeof(decimal))
								setDecimal(parameterIndex, (decimal)x, this.factory.GetDefaultLengthOrPrecision(targetSqlType), scale);
							else
								setDecimal(parameterIndex, decimal.Parse(x.ToString(), RT.Adonet2Generic.Impl.PreparedStatementImp.culture), this.factory.GetDefaultLengthOrPrecision(targetSqlType), scale);
							break;

						case (int)OpenAccess.RT.sql.DBType.Char:
						case (int)OpenAccess.RT.sql.DBType.VarChar:
						case (int)OpenAccess.RT.sql.DBType.LongVarChar:
							// Character targets are always bound as non-Unicode, with the
							// factory's default length for the SQL type.
							setString(parameterIndex, x.ToString(), false, this.factory.GetDefaultLengthOrPrecision(targetSqlType));
							break;

						case (int)OpenAccess.RT.sql.DBType.Time:
						case (int)OpenAccess.RT.sql.DBType.Timestamp:
						case (int)OpenAccess.RT.sql.DBType.Date:
							// DateTime is used directly. A java.util.Date and any other value's
							// text both go through Utilities.Convert.
							if (t == typeof(DateTime))
								setDateTime(parameterIndex, (DateTime)x);
							else if (x is java.util.Date)
								setDateTime(parameterIndex, RT.Adonet2Generic.Impl.Utilities.Convert((java.util.Date)x));
							else
								setDateTime(parameterIndex, RT.Adonet2Generic.Impl.Utilities.Convert(x.ToString()));
							break;

						case 2009: // MySql
							if (t == typeof(ulong))
								setUInt64(parameterIndex, (ulong)x);
							else
								setUInt64(parameterIndex, ulong.Parse(x.ToString(), RT.Adonet2Generic.Impl.PreparedStatementImp.invariant));
							break;

						case (int)OpenAccess.RT.sql.DBType.UniqueIdentifier:
							if (t == typeof(Guid))
								setGuid(parameterIndex, (Guid)x);
							else
								setGuid(parameterIndex, new Guid(x.ToString()));
							break;

						default:
							SQLException("Type not supported for setObject: " + targetSqlType);
							break;

					}
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// Follows the same two-branch pattern as the public setters. It is reachable only through
		/// setObject.
		/// </summary>
		private void setGuid(int parameterIndex, Guid guid)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(Guid)) {
						InvalidType("System.Guid");
					}
					Parameter(parameterIndex).Value = guid;
				}
				else 
				{
					paramTypes[parameterIndex] = typeof(Guid);
					command.Parameters.Add(CreateParameter(parameterIndex, guid, DbType.Guid, -1 /* rdb Guid */));
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		/// <summary>
		/// Calls made through the interface for this signature reach the working setObject with
		/// scale 0, not the public three-argument overload further down.
		/// </summary>
		void OpenAccess.RT.sql.PreparedStatement.setObject(int parameterIndex, object x, int targetSqlType)
		{
			setObject(parameterIndex, x, targetSqlType, 0);
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setDate(int parameterIndex, java.sql.Date x)
		{
			NotImplementedYet("setDate");
			command = command;
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setAsciiStream(int parameterIndex, java.io.InputStream x, int length)
		{
			NotImplementedYet("setAsciiStream");
		}

		#endregion

		#region OpenAccess.RT.sql.Statement Members

		/// <summary>
		/// Wraps base.close so that failures leave as the factory's mapped exception.
		/// </summary>
		public override void close()
		{
			try
			{
				base.close ();
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		public virtual void addBatch()
		{
			NotImplementedYet("addBatch");
		}

		public override void clearBatch()
		{
			base.clearBatch ();
		}

		/// <summary>
		/// Reports through SQLException and returns null if that call comes back.
		/// </summary>
		public OpenAccess.RT.sql.ResultSetMetaData getMetaData()
		{
			NotImplementedYet("getMetaData");
			return null;
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


        public OpenAccess.RT.sql.ParameterMetaData getParameterMetaData()
		{
			NotImplementedYet("getParameterMetaData");
			return null;
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setArray(int i, OpenAccess.RT.sql.Array x)
		{
			NotImplementedYet("setArray");
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setBlob(int i, OpenAccess.RT.sql.Blob x)
		{
			NotImplementedYet("setBlob");
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setCharacterStream(int parameterIndex, java.io.Reader reader, int length)
		{
			NotImplementedYet("setCharacterStream");
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setClob(int i, OpenAccess.RT.sql.Clob x)
		{
			NotImplementedYet("setClobStream");
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setDate(int parameterIndex, OpenAccess.RT.sql.Date x, java.util.Calendar cal)
		{
			NotImplementedYet("setDate");
		}

		public void setDate(int parameterIndex, OpenAccess.RT.sql.Date x)
		{
			NotImplementedYet("setDate");
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		/// <summary>
		/// This overload only reports through SQLException. Only the five-argument setNull binds
		/// anything.
		/// </summary>
		public void setNull(int paramIndex, int sqlType, string typeName)
		{
			NotImplementedYet("setNull");
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setObject(int parameterIndex, object x, int targetSqlType)
		{
			NotImplementedYet("setObject(int,object,int)");
			command = command;
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setRef(int i, OpenAccess.RT.sql.Ref x)
		{
			NotImplementedYet("setRef");
		}

		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		public void setTime(int parameterIndex, OpenAccess.RT.sql.Time x, java.util.Calendar cal)
		{
			NotImplementedYet("setTime(Time,Calendar)");
		}

		public void setTime(int parameterIndex, OpenAccess.RT.sql.Time x)
		{
			NotImplementedYet("setTime");
		}

		public void setTimestamp(int parameterIndex, OpenAccess.RT.sql.Timestamp x, java.util.Calendar cal)
		{
			NotImplementedYet("setTimestamp");
		}

		/// <summary>
		/// Casts x to java.util.Date and converts it with Utilities.Convert. The slot is recorded
		/// as DateTime, so this method and setDateTime share one type check.
		/// </summary>
		public void setTimestamp(int parameterIndex, OpenAccess.RT.sql.Timestamp x)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(DateTime)) {
						InvalidType("System.DateTime");
					}
					DateTime d = RT.Adonet2Generic.Impl.Utilities.Convert((java.util.Date)x);
					System.Data.IDataParameter param = Parameter(parameterIndex);
					param.Value = d;
				}
				else 
				{
					DateTime d = RT.Adonet2Generic.Impl.Utilities.Convert((java.util.Date)x);
					// Passes -2 as sqlType, like setDateTime, instead of the -1 most other setters
					// use.
					command.Parameters.Add(CreateParameter(parameterIndex, d, DbType.DateTime, -2));
					paramTypes[parameterIndex] = typeof(DateTime);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		public void setDateTime(int parameterIndex, DateTime x)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(DateTime)) {
						InvalidType("System.DateTime");
					}
					Parameter(parameterIndex).Value = x;
				}
				else 
				{
					command.Parameters.Add(CreateParameter(parameterIndex, x, DbType.DateTime, -2 /* rdb Timestamp */));
					paramTypes[parameterIndex] = typeof(DateTime);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}

		/// <summary>
		/// The value goes through factory.AdaptParameterType on both branches, so the stored object
		/// may differ from the ulong passed in, while the recorded slot type stays ulong.
		/// </summary>
		public void setUInt64(int parameterIndex, ulong x)
		{
			try
			{
				parameterIndex--;
				if (prepared) 
				{
					if (checkTypes && paramTypes[parameterIndex] != typeof(ulong)) {
						InvalidType("System.UInt64");
					}
					Parameter(parameterIndex).Value = factory.AdaptParameterType(x);
				}
				else 
				{
					command.Parameters.Add(CreateParameter(parameterIndex, factory.AdaptParameterType(x), DbType.UInt64, -1 /* rdb Bigint */));
					paramTypes[parameterIndex] = typeof(ulong);
				}
			}
			catch (Exception ex)
			{
				throw factory.MapException(ex);
			}
		}



		#endregion

		#region OpenAccess.RT.sql.PreparedStatement Members


		/// <summary>
		/// Reports through SQLException without binding a parameter.
		/// </summary>
		public void setURL(int parameterIndex, java.net.URL value)
		{
			NotImplementedYet("setURL");
		}

		#endregion
	}
}
