/*
 * Declares the contract for a callable database statement, extending PreparedStatement and
 * following the shape of JDBC's CallableStatement. Callers register output parameters by position
 * or by name, giving an int SQL type code and optionally a scale or type name. They then read
 * results back through typed getters, again by position or by name. Name-keyed setters mirror
 * those getters. The interface holds no state of its own, so any call order or shared state
 * belongs to whatever implements it.
 */
using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// Marks the interface for the J# runtime as a Java-style interface.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterface()]
	public interface CallableStatement : PreparedStatement
	{
		/// <summary>
		/// The SQL type is passed as a plain int, and this interface declares no constants for it.
		/// </summary>
		void registerOutParameter(int parameterIndex, int sqlType);
		/// <summary>
		/// Same as the two-argument form, with an extra scale for numeric types.
		/// </summary>
		void registerOutParameter(int parameterIndex, int sqlType, int scale);
		void registerOutParameter(String parameterName, int sqlType);
		void registerOutParameter(String parameterName, int sqlType, int scale);
		/// <summary>
		/// Name-keyed form that takes a type name. The index-keyed twin appears further down,
		/// beside the URL getters.
		/// </summary>
		void registerOutParameter(String parameterName, int sqlType, String typeName);
		/// <summary>
		/// Takes no argument, so it can only answer for a value the implementation has already
		/// read, not for a parameter named in the call.
		/// </summary>
		bool wasNull();
		String getString(int parameterIndex);
		bool getBoolean(int parameterIndex);
		/// <summary>
		/// Returns sbyte because the Java-style byte is signed: a stored 0xFF comes back as -1, not
		/// 255.
		/// </summary>
		sbyte getByte(int parameterIndex);
		short getShort(int parameterIndex);
		int getInt(int parameterIndex);
		long getLong(int parameterIndex);
		float getFloat(int parameterIndex);
		double getDouble(int parameterIndex);
		/// <summary>
		/// Marked obsolete with no message, and false makes it a warning rather than an error. The
		/// overload without scale, declared below, takes its place.
		/// </summary>
		[System.Obsolete(null, false)]
		java.math.BigDecimal getBigDecimal(int parameterIndex, int scale);
		/// <summary>
		/// Raw bytes come back as sbyte[], so each element lies in -128..127.
		/// </summary>
		sbyte[] getBytes(int parameterIndex);
		OpenAccess.RT.sql.Date getDate(int parameterIndex);
		OpenAccess.RT.sql.Time getTime(int parameterIndex);
		OpenAccess.RT.sql.Timestamp getTimestamp(int parameterIndex);
		Object getObject(int parameterIndex);
		java.math.BigDecimal getBigDecimal(int parameterIndex);
		Object getObject(int i, java.util.Map map);
		OpenAccess.RT.sql.Ref getRef(int i);
		OpenAccess.RT.sql.Blob getBlob(int i);
		OpenAccess.RT.sql.Clob getClob(int i);
		OpenAccess.RT.sql.Array getArray(int i);
		/// <summary>
		/// Calendar overloads let the caller choose the calendar used to build the date, time or
		/// timestamp value.
		/// </summary>
		OpenAccess.RT.sql.Date getDate(int parameterIndex, java.util.Calendar cal);
		OpenAccess.RT.sql.Time getTime(int parameterIndex, java.util.Calendar cal);
		OpenAccess.RT.sql.Timestamp getTimestamp(int parameterIndex, java.util.Calendar cal);
		/// <summary>
		/// Index-keyed counterpart of the name-keyed type-name registration above.
		/// </summary>
		void registerOutParameter(int paramIndex, int sqlType, String typeName);
		java.net.URL getURL(int parameterIndex);
		java.net.URL getURL(String parameterName);
		void setURL(String parameterName, java.net.URL value);
		/// <summary>
		/// Name-keyed null setters carry the SQL type code, and the second overload adds a string
		/// argument.
		/// </summary>
		void setNull(String parameterName, int sqlType);
		void setNull(String parameterName, int sqlType, String str);
		void setBoolean(String parameterName, bool value);
		bool getBoolean(String parameterName);
		void setByte(String parameterName, sbyte value);
		sbyte getByte(String parameterName);
		void setBytes(String parameterName, sbyte[] value);
		sbyte[] getBytes(String parameterName);
		void setShort(String parameterName, short value);
		short getShort(String parameterName);
		void setInt(String parameterName, int value);
		int getInt(String parameterName);
		void setLong(String parameterName, long value);
		long getLong(String parameterName);
		void setFloat(String parameterName, float value);
		float getFloat(String parameterName);
		void setDouble(String parameterName, double value);
		double getDouble(String parameterName);
		void setBigDecimal(String parameterName, java.math.BigDecimal value);
		java.math.BigDecimal getBigDecimal(String parameterName);
		void setString(String parameterName, String value);
		String getString(String parameterName);
		void setDate(String parameterName, OpenAccess.RT.sql.Date value);
		OpenAccess.RT.sql.Date getDate(String parameterName);
		OpenAccess.RT.sql.Date getDate(String parameterName, java.util.Calendar cal);
		void setDate(String parameterName, OpenAccess.RT.sql.Date value, java.util.Calendar cal);
		void setTime(String parameterName, OpenAccess.RT.sql.Time value);
		OpenAccess.RT.sql.Time getTime(String parameterName);
		OpenAccess.RT.sql.Time getTime(String parameterName, java.util.Calendar cal);
		void setTime(String parameterName, OpenAccess.RT.sql.Time value, java.util.Calendar cal);
		void setTimestamp(String parameterName, OpenAccess.RT.sql.Timestamp value);
		void setTimestamp(String parameterName, OpenAccess.RT.sql.Timestamp value, java.util.Calendar cal);
		OpenAccess.RT.sql.Timestamp getTimestamp(String parameterName, java.util.Calendar cal);
		OpenAccess.RT.sql.Timestamp getTimestamp(String parameterName);
		/// <summary>
		/// Each stream setter takes the stream plus an extra int x.
		/// </summary>
		void setAsciiStream(String parameterName, java.io.InputStream value, int x);
		void setBinaryStream(String parameterName, java.io.InputStream value, int x);
		void setCharacterStream(String parameterName, java.io.Reader value, int x);
		void setObject(String parameterName, Object value);
		void setObject(String parameterName, Object value, int x);
		Object getObject(String parameterName);
		Object getObject(String parameterName, java.util.Map map);
		/// <summary>
		/// Widest setObject overload, with two extra ints x and y beyond the value.
		/// </summary>
		void setObject(String parameterName, Object value, int x, int y);
		OpenAccess.RT.sql.Ref getRef(String parameterName);
		OpenAccess.RT.sql.Blob getBlob(String parameterName);
		OpenAccess.RT.sql.Clob getClob(String parameterName);
		OpenAccess.RT.sql.Array getArray(String parameterName);
		/// <summary>
		/// The only index-keyed setter this interface declares itself; every other setter here is
		/// keyed by parameter name.
		/// </summary>
		void setString(int index, String value);
	}
}
