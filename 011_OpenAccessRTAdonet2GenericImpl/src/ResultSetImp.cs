/*
 * Adapts an ADO.NET IDataReader to the ResultSet interface, whose getters take 1-based column
 * indexes and return Java-style values such as Date, Timestamp and java.math.BigDecimal. The
 * constructor picks the reader to read from: a ScrollableDataReader wrapper when scrolling is
 * requested or the factory asks for immediate resolution, otherwise the raw reader. next()
 * advances rows under an optional maxRows cap. Each working typed getter turns the index into a
 * 0-based one, stores it in lastCol for wasNull, returns a default on database NULL, and then
 * converts according to GetFieldType. Most calls route failures through factory.MapException.
 * Name-based overloads resolve the column with findColumn, and close hands the underlying reader
 * back to its owner.
 */
using System;
using System.Data;
using OpenAccess.RT.sql;


namespace OpenAccess.RT.Adonet2Generic.Impl
{
	using Array=global::OpenAccess.RT.sql.Array;
	using Blob=global::OpenAccess.RT.sql.Blob;
	class ResultSetImp: ResultSet
	{
		/// <summary>
		/// Used for parsing and formatting float, double and decimal text, so the decimal separator
		/// is always '.' whatever the thread culture is.
		/// </summary>
		internal static System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
		/// <summary>
		/// Used for integer parsing and formatting and for the case-insensitive column-name
		/// comparison in findColumn.
		/// </summary>
		internal static System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;

		/// <summary>
		/// The reader every getter reads from. When the wrapper is in use, this is the same object
		/// as scrollableReader. It is set to null by close.
		/// </summary>
		IDataReader reader;
		/// <summary>
		/// Non-null only when the constructor created the wrapper. close uses it to reach the
		/// wrapped provider reader.
		/// </summary>
		ScrollableDataReader scrollableReader;
		/// <summary>
		/// 0-based index of the column most recently read by a getter. wasNull checks this column,
		/// and it stays 0 until the first getter runs.
		/// </summary>
		int lastCol;
		bool scrollable;
		/// <summary>
		/// Row cap for next(), where 0 means no cap.
		/// </summary>
		int maxRows;
		/// <summary>
		/// Number of next() calls made so far, including a call that returns false. getRow reports
		/// it for non-scrollable sets.
		/// </summary>
		int count;
		IADOFactory factory;
		IReaderOwner owner;

		public ResultSetImp(IDataReader reader, bool scrollable, int maxRows, IADOFactory factory, IReaderOwner owner)
		{
			this.owner = owner;
			this.factory = factory;
			this.scrollable = scrollable;
			this.maxRows = maxRows;
			// ResolveImmediately alone also installs the wrapper. The scrollable flag, not the
			// wrapper's presence, still decides whether absolute, relative and last are allowed.
			if (scrollable || factory.ResolveImmediately)
			{
				this.reader = scrollableReader = new ScrollableDataReader(reader, factory);
			}
			else
			{
				this.reader = reader;
			}
		}

		/// <summary>
		/// Returns the exception rather than throwing it, so callers can write `throw
		/// NotImplementedYet(...)`. The method name is appended to the message.
		/// </summary>
		static Exception NotImplementedYet(string s)
		{
			return new SQLException("Not implemented yet: ResultSetImp."+s);
		}

		#region ResultSet Members

		public bool next()
		{
			try
			{
				// count is raised before the cap check. With maxRows=2, calls 1 and 2 read rows,
				// and call 3 sees count=3>2 and returns false without touching the reader.
				count ++;
				if (maxRows!=0 && count > maxRows)
					return false;
				return reader.Read();
			}
			catch (Exception e)
			{
				// Any provider exception is replaced by whatever the factory maps it to. The same
				// pattern is used by the getters and the positioning methods.
				throw factory.MapException(e);
			}
		}

		public bool wasNull()
		{
			try
			{
				// Reports NULL for the column read last, so it is meaningful only after a getter
				// has been called on the current row.
				return reader.IsDBNull(lastCol);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public ResultSetMetaData getMetaData()
		{
			// A new metadata object is built on each call over the current reader, which may be
			// the wrapper.
			return new ResultSetMetaDataImp(reader);
		}

		public SQLWarning getWarnings()
		{
			throw NotImplementedYet("getWarnings");
		}

		public string getCursorName()
		{
			throw NotImplementedYet("getCursorName");
		}

		public void close()
		{
			if (owner!=null)
			{
				// The wrapper is not passed to the owner. Its Reader property supplies the
				// provider reader the owner handed out.
				if (scrollableReader!=null)
				{
					owner.CloseReader(scrollableReader.Reader);
				}
				else
				{
					owner.CloseReader(reader);
				}
				// Clearing owner makes a second close do nothing. If owner was null from the
				// start, nothing is closed here and reader is kept.
				owner=null;
				reader=null;
			}
		}

		public void clearWarnings()
		{
			throw NotImplementedYet("clearWarnings");
		}

		public bool absolute(int row)
		{
			// Checks the flag given at construction. A reader wrapped only because of
			// ResolveImmediately still gets this exception.
			if (!scrollable)
			{
				throw new SQLException("only supported in scrollable ResultSets");
			}
			try
			{
				return scrollableReader.SetAbsPosition(row);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public void afterLast()
		{
			throw NotImplementedYet("afterLast");
		}

		public void beforeFirst()
		{
			throw NotImplementedYet("beforeFirst");
		}

		public void cancelRowUpdates()
		{
			throw NotImplementedYet("cancelRowUpdates");
		}

		public void deleteRow()
		{
			throw NotImplementedYet("deleteRow");
		}

		public bool first()
		{
			// Rows are numbered from 1 here, so first() is absolute(1) and carries the same
			// scrollable requirement.
			return absolute(1);
		}

		public int getConcurrency()
		{
			throw NotImplementedYet("getConcurrency");
		}

		public int getFetchDirection()
		{
			throw NotImplementedYet("getFetchDirection");
		}

		public int getFetchSize()
		{
			throw NotImplementedYet("getFetchSize");
		}

		public int getRow()
		{
			if (!scrollable)
			{
				// Forward-only sets report the next() call count. After the end has been passed
				// this count is one past the last row: with maxRows=2, three calls leave count at
				// 3.
				return count;
			}
			try
			{
				return scrollableReader.AbsPosition;
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public Statement getStatement()
		{
			throw NotImplementedYet("getStatement");
		}

		public int getType()
		{
			throw NotImplementedYet("getType");
		}

		public void insertRow()
		{
			throw NotImplementedYet("insertRow");
		}

		public bool isAfterLast()
		{
			throw NotImplementedYet("isAfterLast");
		}

		public bool isBeforeFirst()
		{
			throw NotImplementedYet("isBeforeFirst");
		}

		public bool isFirst()
		{
			throw NotImplementedYet("isFirst");
		}

		public bool isLast()
		{
			throw NotImplementedYet("isLast");
		}

		public bool last()
		{
			if (!scrollable)
			{
				throw new SQLException("only supported in scrollable ResultSets");
			}
			try
			{
				return scrollableReader.SetLastPosition();
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public void moveToCurrentRow()
		{
			throw NotImplementedYet("moveToCurrentRow");
		}

		public void moveToInsertRow()
		{
			throw NotImplementedYet("moveToInsertRow");
		}

		public bool previous()
		{
			throw NotImplementedYet("previous");
		}

		public void refreshRow()
		{
			throw NotImplementedYet("refreshRow");
		}

		public bool relative(int rows)
		{
			if (!scrollable)
			{
				throw new SQLException("only supported in scrollable ResultSets");
			}
			try
			{
				return scrollableReader.SetRelPosition(rows);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public bool rowDeleted()
		{
			throw NotImplementedYet("rowDeleted");
		}

		public bool rowInserted()
		{
			throw NotImplementedYet("rowInserted");
		}

		public bool rowUpdated()
		{
			throw NotImplementedYet("rowUpdated");
		}

		public void setFetchDirection(int direction)
		{
			throw NotImplementedYet("setFetchDirection");
		}

		public void setFetchSize(int rows)
		{
			throw NotImplementedYet("setFetchSize");
		}

		public sbyte getByte(int columnIndex)
		{
			try
			{
				// Converts the 1-based caller index to the reader's 0-based index and records it
				// for wasNull in the same statement.
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return 0;
				Type type = reader.GetFieldType(idx);
				if (type == typeof(decimal))
				{
					decimal dec = reader.GetDecimal(idx);
					// decimal.ToSByte rounds toward zero and throws OverflowException outside
					// -128..127. That exception is then mapped below.
					return decimal.ToSByte(dec);
				}
				if (type == typeof(byte))
				{
					return (sbyte)reader.GetByte(idx);
				}
				if (type == typeof(short))
				{
					return (sbyte)reader.GetInt16(idx);
				}
				if (type == typeof(int))
				{
					return (sbyte)reader.GetInt32(idx);
				}
				if (type == typeof(long))
				{
					return (sbyte)reader.GetInt64(idx);
				}
				if (type == typeof(float))
				{
					// Casting a float or double truncates the fraction toward zero: 3.9 becomes 3
					// and -3.9 becomes -3.
					return (sbyte)reader.GetFloat(idx);
				}
				if (type == typeof(double))
				{
					return (sbyte)reader.GetDouble(idx);
				}
				if (type == typeof(string))
				{
					// Parsed with the invariant culture and default integer style, so " 12 " gives
					// 12, while "12.0" throws FormatException, which is mapped.
					return sbyte.Parse(reader.GetString(idx),invariant);
				}
				// Any column type not listed above is read with GetByte, so the provider decides
				// whether that conversion works.
				return (sbyte)reader.GetByte(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public short getShort(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return 0;
				Type type = reader.GetFieldType(idx);
				if (type == typeof(decimal))
				{
					decimal dec = reader.GetDecimal(idx);
					// Same type dispatch as getByte, with a 16-bit target. The decimal path throws
					// outside -32768..32767.
					return decimal.ToInt16(dec);
				}
				if (type == typeof(short))
				{
					return reader.GetInt16(idx);
				}
				if (type == typeof(int))
				{
					return (short)reader.GetInt32(idx);
				}
				if (type == typeof(long))
				{
					return (short)reader.GetInt64(idx);
				}
				if (type == typeof(float))
				{
					return (short)reader.GetFloat(idx);
				}
				if (type == typeof(double))
				{
					return (short)reader.GetDouble(idx);
				}
				if (type == typeof(byte))
				{
					return (short)reader.GetByte(idx);
				}
				if (type == typeof(string))
				{
					return short.Parse(reader.GetString(idx),invariant);
				}
				// Unlisted column types fall back to the provider's GetInt16.
				return reader.GetInt16(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public int getInt(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return 0;
				Type type = reader.GetFieldType(idx);
				// Decimal values go through decimal.ToInt32, which truncates 7.8 to 7 and throws
				// when the value does not fit in 32 bits.
				if (type == typeof(decimal))
				{
					decimal dec = reader.GetDecimal(idx);
					return decimal.ToInt32(dec);
				}
				if (type == typeof(short))
				{
					return reader.GetInt16(idx);
				}
				if (type == typeof(int))
				{
					return reader.GetInt32(idx);
				}
				if (type == typeof(long))
				{
					return (int)reader.GetInt64(idx);
				}
				if (type == typeof(float))
				{
					return (int)reader.GetFloat(idx);
				}
				if (type == typeof(double))
				{
					return (int)reader.GetDouble(idx);
				}
				if (type == typeof(byte))
				{
					return reader.GetByte(idx);
				}
				if (type == typeof(string))
				{
					return int.Parse(reader.GetString(idx),invariant);
				}
				// getInt is the only integer getter in this class that accepts a bool column,
				// mapping true to 1 and false to 0.
				if (type == typeof(bool))
				{
					return reader.GetBoolean(idx)?1:0;
				}
				// Unlisted types fall back to GetInt32.
				return reader.GetInt32(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public long getLong(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return 0;
				Type type = reader.GetFieldType(idx);
				if (type == typeof(decimal))
				{
					decimal dec = reader.GetDecimal(idx);
					// decimal.ToInt64 truncates toward zero, so -2.5 becomes -2.
					return decimal.ToInt64(dec);
				}
				if (type == typeof(short))
				{
					return reader.GetInt16(idx);
				}
				if (type == typeof(int))
				{
					return reader.GetInt32(idx);
				}
				if (type == typeof(long))
				{
					return reader.GetInt64(idx);
				}
				if (type == typeof(float))
				{
					return (long)reader.GetFloat(idx);
				}
				if (type == typeof(double))
				{
					return (long)reader.GetDouble(idx);
				}
				if (type == typeof(byte))
				{
					return reader.GetByte(idx);
				}
				if (type == typeof(string))
				{
					// Integer text only. "42" parses, but "42.0" fails with a FormatException that
					// is then mapped.
					return long.Parse(reader.GetString(idx),invariant);
				}
				return reader.GetInt64(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public float getFloat(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return 0;
				Type type = reader.GetFieldType(idx);
				if (type == typeof(decimal))
				{
					decimal dec = reader.GetDecimal(idx);
					// decimal.ToSingle keeps only about 7 significant digits, so long decimals
					// come back rounded.
					return decimal.ToSingle(dec);
				}
				if (type == typeof(short))
				{
					return reader.GetInt16(idx);
				}
				if (type == typeof(int))
				{
					return reader.GetInt32(idx);
				}
				if (type == typeof(long))
				{
					// Implicit long-to-float conversion. Values above 2^24 may not be exact, for
					// example 16777217 becomes 16777216.
					return reader.GetInt64(idx);
				}
				if (type == typeof(float))
				{
					return (float)reader.GetFloat(idx);
				}
				if (type == typeof(double))
				{
					return (float)reader.GetDouble(idx);
				}
				if (type == typeof(byte))
				{
					return reader.GetByte(idx);
				}
				if (type == typeof(string))
				{
					// Parsed with en-US rules (float style plus thousands separators), so
					// "1,234.5" gives 1234.5.
					return (float)float.Parse(reader.GetString(idx), culture);
				}
				return reader.GetFloat(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public double getDouble(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return 0;
				Type type = reader.GetFieldType(idx);
				if (type == typeof(decimal))
				{
					decimal dec = reader.GetDecimal(idx);
					return decimal.ToDouble(dec);
				}
				if (type == typeof(short))
				{
					return reader.GetInt16(idx);
				}
				if (type == typeof(int))
				{
					return reader.GetInt32(idx);
				}
				if (type == typeof(long))
				{
					return reader.GetInt64(idx);
				}
				if (type == typeof(float))
				{
					return reader.GetFloat(idx);
				}
				if (type == typeof(double))
				{
					return (double)reader.GetDouble(idx);
				}
				if (type == typeof(byte))
				{
					return reader.GetByte(idx);
				}
				if (type == typeof(string))
				{
					// Same en-US parsing as getFloat, so a comma-decimal string such as "1,5" is
					// read as 15, because the comma is treated as a group separator.
					return (double)double.Parse(reader.GetString(idx), culture);
				}
				return reader.GetDouble(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public java.math.BigDecimal getBigDecimal(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				// Unlike the numeric getters, NULL yields null here, so no wasNull call is needed.
				if (reader.IsDBNull(idx))
					return null;
				Type type = reader.GetFieldType(idx);
				double ret = double.NaN;
				if (type == typeof(decimal))
				{
					// Decimal columns are read through the factory with the en-US culture. This
					// path is separate from the double path below, which every other type takes.
					return new java.math.BigDecimal(factory.ReadDecimal(reader, idx, culture));
				}
				if (type == typeof(short))
				{
					ret = (double)reader.GetInt16(idx);
				}
				else
					if (type == typeof(int))
				{
					ret = (double)reader.GetInt32(idx);
				}
				else
					if (type == typeof(long))
				{
					// Longs pass through double first, so values beyond 2^53 are rounded:
					// 9007199254740993 becomes 9007199254740992.
					ret = (double)reader.GetInt64(idx);
				}
				else
					if (type == typeof(float))
				{
					ret = (double)reader.GetFloat(idx);
				}
				else
					if (type == typeof(double))
				{
					ret = (double)reader.GetDouble(idx);
				}
				else
					if (type == typeof(byte))
				{
					ret = reader.GetByte(idx);
				}
				else
					if (type == typeof(string))
				{
					ret = (double)double.Parse(reader.GetString(idx), culture);
				}
				else
				{
					// Unlisted types are read with GetDouble and then wrapped.
					ret = (double)reader.GetDouble(idx);
				}
				return new java.math.BigDecimal(ret);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public java.math.BigDecimal getBigDecimal(int columnIndex, int scale)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getBigDecimal");
		}

		public bool getBoolean(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				// NULL yields false.
				if (reader.IsDBNull(idx))
					return false;
				Type type = reader.GetFieldType(idx);
				if (type == typeof(decimal))
				{
					decimal dec = reader.GetDecimal(idx);
					// Any numeric type is true when it is non-zero, so 0.5 and -1 are both true.
					return (dec != 0);
				}
				if (type == typeof(byte))
				{
					return reader.GetByte(idx) != 0;
				}
				if (type == typeof(short))
				{
					return reader.GetInt16(idx) != 0;
				}
				if (type == typeof(int))
				{
					return reader.GetInt32(idx) != 0;
				}
				if (type == typeof(long))
				{
					return reader.GetInt64(idx) != 0;
				}
				if (type == typeof(float))
				{
					return (double)reader.GetFloat(idx) != 0;
				}
				if (type == typeof(double))
				{
					return (double)reader.GetDouble(idx) != 0;
				}
				if (type == typeof(string))
				{
					// bool.Parse accepts only "True"/"False" in any letter case, with surrounding
					// spaces. Text such as "1" or "Y" throws FormatException, which is mapped.
					return bool.Parse(reader.GetString(idx));
				}
				// Columns of other types, including native bool, are read with GetBoolean.
				return reader.GetBoolean(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public string getString(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				// NULL yields null.
				if (reader.IsDBNull(idx))
					return null;
				Type type = reader.GetFieldType(idx);
				if (type == typeof(string))
				{
					return reader.GetString(idx);
				}
				if (type == typeof(decimal))
				{
					// Decimals are formatted through double with en-US rules, so the text shows at
					// most double precision, with '.' as the separator.
					return decimal.ToDouble(reader.GetDecimal(idx)).ToString(culture);
				}
				if (type == typeof(short))
				{
					// Integer types are formatted with the invariant culture, so no group
					// separators appear, for example 1234 becomes "1234".
					return reader.GetInt16(idx).ToString(invariant);
				}
				if (type == typeof(int))
				{
					return reader.GetInt32(idx).ToString(invariant);
				}
				if (type == typeof(long))
				{
					return reader.GetInt64(idx).ToString(invariant);
				}
				if (type == typeof(float))
				{
					return reader.GetFloat(idx).ToString(culture);
				}
				if (type == typeof(double))
				{
					return reader.GetDouble(idx).ToString(culture);
				}
				if (type == typeof(byte))
				{
					return reader.GetByte(idx).ToString(invariant);
				}
				// Any other type is requested as a string from the provider, which may throw for
				// non-text columns.
				return reader.GetString(idx);			
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public sbyte[] getBytes(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return null;
				// The value must be a byte[]; any other type raises InvalidCastException, which is
				// mapped. The result comes from BlobImp.CopyToSByteArray.
				return BlobImp.CopyToSByteArray((byte[])reader.GetValue(idx));
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public Date getDate(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return null;
				Type type = reader.GetFieldType(idx);
				System.DateTime dt;
				if (type == typeof(System.DateTime))
				{
					dt = reader.GetDateTime(idx);
				}
				else
					if (type == typeof(string))
				{
					// Text columns are turned into DateTime by Utilities.Convert. The same helper
					// serves getTime, getTimestamp and getDateTime.
					dt = Utilities.Convert(reader.GetString(idx));
				}
				else
				{
					throw new SQLException("conversion from "+type.FullName+" to Date not supported.");
				}
				// Date takes the year as an offset from 1900 and a 0-based month, so January
				// (Month 1) is passed as 0. The time of day is dropped.
				return new Date(dt.Year-1900,dt.Month-1,dt.Day);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public Date getDate(int columnIndex, java.util.Calendar cal)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getDate");
		}

		public Time getTime(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return null;
				Type type = reader.GetFieldType(idx);
				System.DateTime dt;
				if (type == typeof(System.DateTime))
				{
					dt = reader.GetDateTime(idx);
				}
				else
					if (type == typeof(string))
				{
					dt = Utilities.Convert(reader.GetString(idx));
				}
				else
				{
					throw new SQLException("conversion from "+type.FullName+" to Time not supported.");
				}
				// Only hour, minute and second are kept; the date part and any fraction of a
				// second are dropped.
				return new Time(dt.Hour,dt.Minute,dt.Second);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public Time getTime(int columnIndex, java.util.Calendar cal)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getTime");
		}

		public Timestamp getTimestamp(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return null;
				Type type = reader.GetFieldType(idx);
				System.DateTime dt;
				if (type == typeof(System.DateTime))
				{
					dt = reader.GetDateTime(idx);
				}
				else
					if (type == typeof(string))
				{
					dt = Utilities.Convert(reader.GetString(idx));
				}
				else
				{
					throw new SQLException("conversion from "+type.FullName+" to Timestamp not supported.");
				}
				// Milliseconds become nanoseconds, so 250 ms gives 250000000. Ticks below a
				// millisecond are dropped.
				int nsec = dt.Millisecond==0?0:dt.Millisecond*1000000;
				// Uses the same year-1900 and 0-based-month convention as getDate.
				return new Timestamp(dt.Year-1900,dt.Month-1,dt.Day,dt.Hour,dt.Minute,dt.Second,nsec);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public Timestamp getTimestamp(int columnIndex, java.util.Calendar cal)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getTimestamp");
		}

		public DateTime getDateTime(int columnIndex)
		{
			try
			{
				// Adjusts the parameter in place instead of using a separate idx, but lastCol
				// still receives the 0-based index.
				columnIndex --;
				lastCol = columnIndex;
				if (reader.IsDBNull(columnIndex))
					return DateTime.MinValue;
				Type type = reader.GetFieldType(columnIndex);
				System.DateTime dt;
				if (type == typeof(System.DateTime))
				{
					dt = reader.GetDateTime(columnIndex);
				}
				else
					if (type == typeof(string))
				{
					dt = Utilities.Convert(reader.GetString(columnIndex));
				}
				else
				{
					throw new SQLException("conversion from "+type.FullName+" to DateTime not supported.");
				}
				return dt;
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}
		public ulong getUInt64(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return 0;
				Type type = reader.GetFieldType(idx);
				if (type == typeof(decimal))
				{
					decimal dec = reader.GetDecimal(idx);
					// decimal.ToUInt64 throws OverflowException for negative values, for example
					// -1.
					return decimal.ToUInt64(dec);
				}
				if (type == typeof(short))
				{
					return (ulong)reader.GetInt16(idx);
				}
				if (type == typeof(int))
				{
					return (ulong)reader.GetInt32(idx);
				}
				if (type == typeof(long))
				{
					return (ulong)reader.GetInt64(idx);
				}
				if (type == typeof(float))
				{
					return (ulong)reader.GetFloat(idx);
				}
				if (type == typeof(double))
				{
					return (ulong)reader.GetDouble(idx);
				}
				if (type == typeof(byte))
				{
					return reader.GetByte(idx);
				}
				if (type == typeof(string))
				{
					// Parsed with the invariant culture, so "-5" throws OverflowException, which
					// is mapped.
					return ulong.Parse(reader.GetString(idx),invariant);
				}
				return (ulong)reader.GetInt64(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public java.io.InputStream getAsciiStream(int columnIndex)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getAsciiStream");
		}

		public java.io.InputStream getUnicodeStream(int columnIndex)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getUnicodeStream");
		}

		public java.io.InputStream getBinaryStream(int columnIndex)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getBinaryStream");
		}

		public object getObject(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return null;
				Type type = reader.GetFieldType(idx);
				// DateTime columns are read with GetDateTime explicitly. All other types come back
				// boxed in the provider's own type from GetValue.
				if (type == typeof(DateTime))
				{
					return reader.GetDateTime(idx);
				}
				return reader.GetValue(idx);			
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public uint getUInt(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return 0;
				Type type = reader.GetFieldType(idx);
				// Whatever the column type, the value is read with GetInt32 and reinterpreted as
				// uint, so the provider must be able to supply the column as Int32.
				return (uint)reader.GetInt32(idx);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public Array getArray(int columnIndex)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getArray");
		}

		public Blob getBlob(int columnIndex)
		{
			try
			{
				int idx = lastCol = columnIndex - 1;
				if (reader.IsDBNull(idx))
					return null;
				// The column value must be a byte[], which is handed to BlobImp for wrapping.
				byte[] barr = (byte[])reader.GetValue(idx);
				return new BlobImp(barr);
			}
			catch (Exception e)
			{
				throw factory.MapException(e);
			}
		}

		public java.io.Reader getCharacterStream(int columnIndex)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getCharacterStream");
		}

		public Clob getClob(int columnIndex)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getClob");
		}

		public object getObject(int columnIndex, java.util.Map map)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getObject");
		}

		public Ref getRef(int columnIndex)
		{
			int idx = lastCol = columnIndex - 1;
			if (reader.IsDBNull(idx))
				return null;
			Type type = reader.GetFieldType(idx);
			throw NotImplementedYet("getRef");
		}

		#endregion

		#region UpdateableResultSet Members

		public int findColumn(string columnName)
		{
			// Performs a linear scan on every call. Because the loop stops at the first match,
			// duplicate column names resolve to the lowest index.
			for (int i = 0; i < reader.FieldCount; i++)
			{
				// The comparison ignores case under invariant rules, so "Name" and "NAME" match
				// the same column.
				if (string.Compare(reader.GetName(i), columnName, true, invariant) == 0)
					return i+1;
			}
			// 0 means no column matched. A getter then passes index -1 to the reader, and the
			// provider's error for that index is mapped.
			return 0;
		}

		public java.io.InputStream getBinaryStream(string columnName)
		{
			// Each name-based overload repeats the findColumn scan and then applies the rules of
			// the matching index-based overload.
			return getBinaryStream(findColumn(columnName));
		}

		public java.io.InputStream getUnicodeStream(string columnName)
		{
			return getUnicodeStream(findColumn(columnName));
		}

		/// <summary>
		/// On a frequently read column, resolving the index once and calling getInt(int) avoids
		/// repeating the scan for every row.
		/// </summary>
		public int getInt(string columnName)
		{
			return getInt(findColumn(columnName));
		}

		public uint getUInt(string columnName)
		{
			return getUInt(findColumn(columnName));
		}

		public long getLong(string columnName)
		{
			return getLong(findColumn(columnName));
		}

		public object getObject(string columnName)
		{
			return getObject(findColumn(columnName));
		}

		public sbyte[] getBytes(string columnName)
		{
			return getBytes(findColumn(columnName));
		}

		public sbyte getByte(string columnName)
		{
			return getByte(findColumn(columnName));
		}

		public double getDouble(string columnName)
		{
			return getDouble(findColumn(columnName));
		}

		public float getFloat(string columnName)
		{
			return getFloat(findColumn(columnName));
		}

		public java.io.InputStream getAsciiStream(string columnName)
		{
			return getAsciiStream(findColumn(columnName));
		}

		public Timestamp getTimestamp(string columnName)
		{
			return getTimestamp(findColumn(columnName));
		}

		public short getShort(string columnName)
		{
			return getShort(findColumn(columnName));
		}

		public bool getBoolean(string columnName)
		{
			return getBoolean(findColumn(columnName));
		}

		public java.math.BigDecimal getBigDecimal(string columnName, int scale)
		{
			return getBigDecimal(findColumn(columnName), scale);
		}

		public string getString(string columnName)
		{
			return getString(findColumn(columnName));
		}

		public Time getTime(string columnName)
		{
			return getTime(findColumn(columnName));
		}

		public Date getDate(string columnName)
		{
			return getDate(findColumn(columnName));
		}

		public Array getArray(string columnName)
		{
			return getArray(findColumn(columnName));
		}

		public java.math.BigDecimal getBigDecimal(string columnName)
		{
			return getBigDecimal(findColumn(columnName));
		}

		public Blob getBlob(string columnName)
		{
			return getBlob(findColumn(columnName));
		}

		public java.io.Reader getCharacterStream(string columnName)
		{
			return getCharacterStream(findColumn(columnName));
		}

		public Clob getClob(string columnName)
		{
			return getClob(findColumn(columnName));
		}

		public Date getDate(string columnName, java.util.Calendar cal)
		{
			return getDate(findColumn(columnName), cal);
		}

		public object getObject(string columnName, java.util.Map map)
		{
			return getObject(findColumn(columnName), map);
		}

		public Ref getRef(string columnName)
		{
			return getRef(findColumn(columnName));
		}

		public Time getTime(string columnName, java.util.Calendar cal)
		{
			return getTime(findColumn(columnName), cal);
		}

		public Timestamp getTimestamp(string columnName, java.util.Calendar cal)
		{
			return getTimestamp(findColumn(columnName), cal);
		}

		public void updateAsciiStream(string columnName, java.io.InputStream x, int length)
		{
			updateAsciiStream(findColumn(columnName), x, length);
		}

		public void updateAsciiStream(int columnIndex, java.io.InputStream x, int length)
		{
			throw NotImplementedYet("updateAsciiStream");
		}

		public void updateBigDecimal(string columnName, java.math.BigDecimal x)
		{
			updateBigDecimal(findColumn(columnName), x);
		}

		public void updateBigDecimal(int columnIndex, java.math.BigDecimal x)
		{
			throw NotImplementedYet("updateBigDecimal");
		}

		public void updateBinaryStream(string columnName, java.io.InputStream x, int length)
		{
			updateBinaryStream(findColumn(columnName), x, length);
		}

		public void updateBinaryStream(int columnIndex, java.io.InputStream x, int length)
		{
			throw NotImplementedYet("updateBinaryStream");
		}

		public void updateBoolean(string columnName, bool x)
		{
			updateBoolean(findColumn(columnName), x);
		}

		public void updateBoolean(int columnIndex, bool x)
		{
			throw NotImplementedYet("updateBoolean");
		}

		public void updateByte(string columnName, sbyte x)
		{
			updateByte(findColumn(columnName), x);
		}

		public void updateByte(int columnIndex, sbyte x)
		{
			throw NotImplementedYet("updateByte");
		}

		public void updateBytes(string columnName, sbyte[] x)
		{
			updateBytes(findColumn(columnName), x);
		}

		public void updateBytes(int columnIndex, sbyte[] x)
		{
			throw NotImplementedYet("updateBytes");
		}

		public void updateCharacterStream(string columnName, java.io.Reader reader, int length)
		{
			// Inside this overload, `reader` is the parameter, not the reader field, because the
			// parameter name hides the field.
			updateCharacterStream(findColumn(columnName), reader, length);
		}

		public void updateCharacterStream(int columnIndex, java.io.Reader x, int length)
		{
			throw NotImplementedYet("updateCharacterStream");
		}

		public void updateDate(string columnName, Date x)
		{
			updateDate(findColumn(columnName), x);
		}

		public void updateDate(int columnIndex, Date x)
		{
			throw NotImplementedYet("updateDate");
		}

		public void updateDouble(string columnName, double x)
		{
			updateDouble(findColumn(columnName), x);
		}

		public void updateDouble(int columnIndex, double x)
		{
			throw NotImplementedYet("updateDouble");
		}

		public void updateFloat(string columnName, float x)
		{
			updateFloat(findColumn(columnName), x);
		}

		public void updateFloat(int columnIndex, float x)
		{
			throw NotImplementedYet("updateFloat");
		}

		public void updateInt(string columnName, int x)
		{
			updateInt(findColumn(columnName), x);
		}

		public void updateInt(int columnIndex, int x)
		{
			throw NotImplementedYet("updateInt");
		}

		public void updateLong(string columnName, long x)
		{
			updateLong(findColumn(columnName), x);
		}

		public void updateLong(int columnIndex, long x)
		{
			throw NotImplementedYet("updateLong");
		}

		public void updateNull(string columnName)
		{
			updateNull(findColumn(columnName));
		}

		public void updateNull(int columnIndex)
		{
			throw NotImplementedYet("updateNull");
		}

		public void updateObject(string columnName, object x)
		{
			updateObject(findColumn(columnName), x);
		}

		public void updateObject(string columnName, object x, int scale)
		{
			updateObject(findColumn(columnName), x , scale);
		}

		public void updateObject(int columnIndex, object x)
		{
			throw NotImplementedYet("updateObject");
		}

		public void updateObject(int columnIndex, object x, int scale)
		{
			throw NotImplementedYet("updateObject(scale)");
		}

		public void updateRow()
		{
			throw NotImplementedYet("updateRow");
		}

		public void updateShort(string columnName, short x)
		{
			updateShort(findColumn(columnName), x);
		}

		public void updateShort(int columnIndex, short x)
		{
			throw NotImplementedYet("updateShort");
		}

		public void updateString(string columnName, string x)
		{
			updateString(findColumn(columnName), x);
		}

		public void updateString(int columnIndex, string x)
		{
			throw NotImplementedYet("updateString");
		}

		public void updateTime(string columnName, Time x)
		{
			updateTime(findColumn(columnName), x);
		}

		public void updateTime(int columnIndex, Time x)
		{
			throw NotImplementedYet("updateTime");
		}

		public void updateTimestamp(string columnName, Timestamp x)
		{
			updateTimestamp(findColumn(columnName), x);
		}

		public void updateTimestamp(int columnIndex, Timestamp x)
		{
			throw NotImplementedYet("updateTimestamp");
		}

		#endregion
	}
}
