/*
 * Records one bound parameter as text instead of running SQL. The numeric, boolean, character,
 * string and date setters overwrite the public value field with the argument converted by
 * StringImpl.valueOf, and the string and character setters also raise toQuote. The parameter index
 * is never read, so only the last supported setter call survives. All other setters leave the
 * state as it was, and the execute and getter methods only return null, zero, false or an empty
 * array. The object can be passed wherever a PreparedStatement is expected, for example as the ps
 * argument of a converter's set method, and value and toQuote can be read afterwards.
 */
using com.ms.vjsharp.cor;
using com.valvirel.core.jdbc;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using OpenAccess.RT.sql;
using System;
using System.Runtime.CompilerServices;
namespace com.valvirel.core.jdbc.sql.conv
{
	[JavaInterfaces("1;OpenAccess/RT/sql/PreparedStatement;")]
	public class DummyPreparedStmt : PreparedStatement
	{
		/// <summary>
		/// Text of the most recent value given to a supported setter. It is null until one runs,
		/// and each later call replaces it rather than appending to it.
		/// </summary>
		public String value;

		/// <summary>
		/// Set to true by setString and setChar to mark character data. Only the constructor sets
		/// it to false and no other member clears it, so on a reused instance it stays true even
		/// after a later numeric setter.
		/// </summary>
		public bool toQuote;

		/// <summary>
		/// parameterIndex is ignored here and in every other setter. The float is rendered by
		/// StringImpl.valueOf and replaces value, and toQuote is left as it was.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setFloat(int parameterIndex, float x)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf(x);
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setDouble(int parameterIndex, double x)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf(x);
		}

		/// <summary>
		/// Stores nothing, like every other setter with an empty body (refs, streams, LOBs,
		/// timestamps, times, DateTime, UInt64, bytes, arrays, URLs, BigDecimal, objects and both
		/// setNull overloads). After such a call, value and toQuote still hold whatever an earlier
		/// setter stored.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setRef(int i, Ref x)
		{
		}

		/// <summary>
		/// The boolean is kept as its valueOf text, and toQuote is not changed.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setBoolean(int parameterIndex, bool x)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf(x);
		}

		/// <summary>
		/// isUnicode and length are ignored, so the text is not cut to the column length. x goes
		/// through the Object overload of valueOf, and toQuote is raised to mark character data.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setString(int parameterIndex, String x, bool isUnicode, int length)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf((Object)x);
			toQuote = true;
		}

		/// <summary>
		/// The char becomes a one-character string. As with setString, toQuote is raised and
		/// isUnicode is ignored.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setChar(int parameterIndex, char x, bool isUnicode)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf(x);
			toQuote = true;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setLong(int parameterIndex, long x)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf(x);
		}

		/// <summary>
		/// The short is widened to int before conversion, so -5 goes through the int overload and
		/// is stored as the text -5.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setShort(int parameterIndex, short x)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf((int)x);
		}

		/// <summary>
		/// The Date is converted through the Object overload of valueOf, and toQuote is left
		/// unchanged for dates.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setDate(int parameterIndex, Date x)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf((Object)x);
		}

		/// <summary>
		/// The Calendar is ignored, so the result is the same as with the two-argument setDate.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setDate(int parameterIndex, Date x, java.util.Calendar cal)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf((Object)x);
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setInt(int parameterIndex, int x)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf(x);
		}

		/// <summary>
		/// The signed byte is widened to int, so a byte of -1 is stored as the text -1, not 255.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setByte(int parameterIndex, sbyte x)
		{
			value = com.ms.vjsharp.lang.StringImpl.valueOf((int)x);
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setCharacterStream(int parameterIndex, java.io.Reader reader, int length)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setBlob(int i, Blob x)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setBinaryStream(int parameterIndex, java.io.InputStream x, int length)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setTimestamp(int parameterIndex, Timestamp x)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setDateTime(int parameterIndex, System.DateTime x)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setUInt64(int parameterIndex, ulong x)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setTimestamp(int parameterIndex, Timestamp x, java.util.Calendar cal)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setBytes(int parameterIndex, sbyte[] x, int length)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setClob(int i, Clob x)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setAsciiStream(int parameterIndex, java.io.InputStream x, int length)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setURL(int parameterIndex, java.net.URL x)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setArray(int i, OpenAccess.RT.sql.Array x)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setObject(int parameterIndex, Object x, int targetSqlType)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setObject(int parameterIndex, Object x, int targetSqlType, int scale)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setBigDecimal(int parameterIndex, java.math.BigDecimal x, int length, int scale)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setUnicodeStream(int parameterIndex, java.io.InputStream x, int length)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setTime(int parameterIndex, Time x)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setTime(int parameterIndex, Time x, java.util.Calendar cal)
		{
		}

		/// <summary>
		/// No SQL is run. This method and the other execute and executeUpdate overloads return
		/// null, zero or false and leave value untouched.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual ResultSet executeQuery()
		{
			ResultSet result = null;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int executeUpdate()
		{
			int result = 0;
			return result;
		}

		/// <summary>
		/// Does not reset value or toQuote, so only a new instance starts with value null and
		/// toQuote false.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void clearParameters()
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void addBatch()
		{
		}

		/// <summary>
		/// A null binding is not recorded. After setNull, value still holds any earlier value and
		/// toQuote is unchanged.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setNull(int parameterIndex, int sqlType, int length, int scale, bool isUnicode)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setNull(int paramIndex, int sqlType, String typeName)
		{
		}

		/// <summary>
		/// The metadata, connection, result set and warning getters all return null, so a caller
		/// must not dereference what they give.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual ParameterMetaData getParameterMetaData()
		{
			ParameterMetaData result = null;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual ResultSetMetaData getMetaData()
		{
			ResultSetMetaData result = null;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual bool execute()
		{
			bool result = false;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setObject(int parameterIndex, Object x)
		{
		}

		/// <summary>
		/// Configuration setters such as setQueryTimeout, setMaxRows, setFetchSize and
		/// setFetchDirection store nothing.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setQueryTimeout(int seconds)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setCursorName(String name)
		{
		}

		/// <summary>
		/// The numeric getters report 0 whatever the matching setters received, because those
		/// setters keep nothing.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getFetchSize()
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getUpdateCount()
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual ResultSet getGeneratedKeys()
		{
			ResultSet result = null;
			return result;
		}

		/// <summary>
		/// The sql text is ignored as well; nothing is parsed or recorded.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual ResultSet executeQuery(String sql)
		{
			ResultSet result = null;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual Connection getConnection()
		{
			Connection result = null;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void cancel()
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setMaxFieldSize(int max)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setEscapeProcessing(bool enable)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setMaxRows(int max)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual SQLWarning getWarnings()
		{
			SQLWarning result = null;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getResultSetConcurrency()
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int executeUpdate(String sql)
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int executeUpdate(String sql, int autoGeneratedKeys)
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int executeUpdate(String sql, int[] columnIndexes)
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int executeUpdate(String sql, String[] columnNames)
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getFetchDirection()
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setFetchDirection(int direction)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getQueryTimeout()
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getResultSetType()
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void clearWarnings()
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void addBatch(String sql)
		{
		}

		/// <summary>
		/// Releases nothing and does not clear value, which can still be read after close.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void close()
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getMaxFieldSize()
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void clearBatch()
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual bool getMoreResults()
		{
			bool result = false;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual bool getMoreResults(int current)
		{
			bool result = false;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getMaxRows()
		{
			int result = 0;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual bool execute(String sql)
		{
			bool result = false;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual bool execute(String sql, int autoGeneratedKeys)
		{
			bool result = false;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual bool execute(String sql, int[] columnIndexes)
		{
			bool result = false;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual bool execute(String sql, String[] columnNames)
		{
			bool result = false;
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void setFetchSize(int rows)
		{
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual ResultSet getResultSet()
		{
			ResultSet result = null;
			return result;
		}

		/// <summary>
		/// Returns a new zero-length array rather than null, so a caller can read its Length or
		/// loop over it without a null check.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int[] executeBatch()
		{
			int[] result = new int[0];
			return result;
		}

		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual int getResultSetHoldability()
		{
			int result = 0;
			return result;
		}

		/// <summary>
		/// ObjectImpl.clone is called first and its result is dropped. The returned copy comes from
		/// base.MemberwiseClone, a shallow copy that shares the same value string.
		/// </summary>
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[JavaFlags(4227076)]
		public virtual Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone((Object)this);
			Object result;
			result = base.MemberwiseClone();
			return result;
		}

		/// <summary>
		/// Only toQuote is set explicitly; value stays null until a supported setter runs.
		/// </summary>
		public DummyPreparedStmt()
		{
			toQuote = false;
		}

		/// <summary>
		/// The text comes from ObjectImpl.jloToString and does not include value or toQuote.
		/// </summary>
		[JavaFlags(4227073)]
		public override String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString((Object)this);
		}
	}
}
