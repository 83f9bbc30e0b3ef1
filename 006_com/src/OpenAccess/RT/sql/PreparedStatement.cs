/*
 * Describes a statement that is prepared once and then run with positional parameter values.
 * Callers bind values slot by slot with the set* members. Each setter takes the slot number first
 * and returns nothing, so the bound values stay in the implementing object until executeQuery,
 * executeUpdate or execute runs. The three run methods take no arguments and differ only in what
 * they return: a ResultSet to iterate, an int or a Boolean. The interface extends Statement, and
 * its getMetaData returns the same ResultSetMetaData type that ResultSet.getMetaData does.
 */
namespace OpenAccess.RT.sql
{
	using System;
	using System.Runtime.CompilerServices;
	[com.ms.vjsharp.cor.JavaInterfaces("1;OpenAccess/RT/sql/Statement;")]
	[com.ms.vjsharp.cor.JavaInterface]
	public interface PreparedStatement : Statement
	{
		/// <summary>
		/// Every member of this interface carries this attribute naming SQLException, setters
		/// included, so callers written against it should expect that exception from any call.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSet executeQuery();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int executeUpdate();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean execute();
		
		/// <summary>
		/// Adds the parameters bound so far to the batch run by executeBatch.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  addBatch();
		
		/// <summary>
		/// Unlike the typeName overload further down, this null setter also takes length, scale and
		/// isUnicode. These are the sizing details setString and setBigDecimal take with a value,
		/// so a null can be bound with the size its slot would have held.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setNull(int parameterIndex, int sqlType, int length, int scale, bool isUnicode);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setBoolean(int parameterIndex, bool x);
		
		/// <summary>
		/// sbyte holds -128 to 127, so an unsigned byte above 127 must be passed in
		/// two's-complement form: 200 becomes unchecked((sbyte)200), which is -56. setBytes takes
		/// SByte[] for the same reason.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setByte(int parameterIndex, sbyte x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setShort(int parameterIndex, short x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setInt(int parameterIndex, int x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setLong(int parameterIndex, long x);
		
		/// <summary>
		/// ulong reaches 18,446,744,073,709,551,615, past long's top of 9,223,372,036,854,775,807.
		/// Values above that limit can be bound here but not through setLong.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setUInt64(int parameterIndex, ulong x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setFloat(int parameterIndex, float x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setDouble(int parameterIndex, double x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setBigDecimal(int parameterIndex, java.math.BigDecimal x, int length, int scale);
		
		/// <summary>
		/// isUnicode and length are given on each call, so the same slot can be bound as Unicode
		/// text in one call and not in another. setChar takes the flag too, but no length.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setString(int parameterIndex, System.String x, bool isUnicode, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setChar(int parameterIndex, char x, bool isUnicode);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setBytes(int parameterIndex, System.SByte[] x, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setDate(int parameterIndex, Date x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setTime(int parameterIndex, Time x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setTimestamp(int parameterIndex, Timestamp x);
		
		/// <summary>
		/// Takes a .NET System.DateTime, a value type that cannot be null, beside the Date, Time
		/// and Timestamp overloads. A null date cannot come through here, and setNull is the typed
		/// way to bind one.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setDateTime(int parameterIndex, System.DateTime x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setAsciiStream(int parameterIndex, java.io.InputStream x, int length);
		
		/// <summary>
		/// Marked Obsolete, so any call builds with a warning; setAsciiStream and
		/// setCharacterStream are the unmarked stream setters for text.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		[System.Obsolete]
		void  setUnicodeStream(int parameterIndex, java.io.InputStream x, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setBinaryStream(int parameterIndex, java.io.InputStream x, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  clearParameters();
		
		/// <summary>
		/// The three setObject overloads differ in how much the caller fixes: this one gives both
		/// the target SQL type and the scale, the next gives only the type, and the last only the
		/// value.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setObject(int parameterIndex, System.Object x, int targetSqlType, int scale);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setObject(int parameterIndex, System.Object x, int targetSqlType);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setObject(int parameterIndex, System.Object x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setCharacterStream(int parameterIndex, java.io.Reader reader, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setRef(int i, Ref x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setBlob(int i, Blob x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setClob(int i, Clob x);
		
		/// <summary>
		/// Name lookup checks OpenAccess.RT.sql before the using System directive inside it, so
		/// Array here binds to a type of that name in this namespace ahead of System.Array.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setArray(int i, Array x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSetMetaData getMetaData();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setDate(int parameterIndex, Date x, java.util.Calendar cal);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setTime(int parameterIndex, Time x, java.util.Calendar cal);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setTimestamp(int parameterIndex, Timestamp x, java.util.Calendar cal);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setNull(int paramIndex, int sqlType, System.String typeName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ParameterMetaData getParameterMetaData();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setURL(int parameterIndex, java.net.URL value);
	}
}
