/*
 * Describes a cursor over rows returned by a query, such as the one PreparedStatement.executeQuery
 * returns. No getter, updater or navigation member takes a row, so the current row is state held
 * by the implementing object. next, previous, first, last, absolute and relative move that row.
 * The get* members read one of its columns by int index or by name, and the update* members change
 * it. Every method lists SQLException as thrown. The int constants fall into three prefixes,
 * FETCH_, TYPE_ and CONCUR_, named to go with setFetchDirection, getType and getConcurrency.
 */
namespace OpenAccess.RT.sql
{
	using System;
	using System.Runtime.CompilerServices;
	[com.ms.vjsharp.cor.JavaInterface]
	public interface ResultSet
	{
		/// <summary>
		/// The eight constants across the three prefixes have distinct values: 1000 to 1005, then
		/// 1007 and 1008. A code from one group therefore never equals one from another, and a new
		/// constant should keep clear of these values. Being const, each value is copied into
		/// calling code when that code is built, so changing one needs every caller rebuilt.
		/// </summary>
		const int FETCH_FORWARD = 1000;
		
		const int FETCH_REVERSE = 1001;
		
		const int FETCH_UNKNOWN = 1002;
		
		const int TYPE_FORWARD_ONLY = 1003;
		
		const int TYPE_SCROLL_INSENSITIVE = 1004;
		
		const int TYPE_SCROLL_SENSITIVE = 1005;
		
		const int CONCUR_READ_ONLY = 1007;
		
		const int CONCUR_UPDATABLE = 1008;
		
		/// <summary>
		/// Returns Boolean rather than void, so a read loop can be written as while (rs.next()) and
		/// stop on the first false. The get* members that follow read whatever row this call leaves
		/// current.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean next();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  close();
		
		/// <summary>
		/// The int, long, double and other value-type getters cannot return null, so a null column
		/// and a real 0 look alike in their results. This member is the only one here that can tell
		/// them apart. Since it takes no column, it has to refer to state left by an earlier read.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean wasNull();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.String getString(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean getBoolean(int columnIndex);
		
		/// <summary>
		/// SByte spans -128 to 127; a caller wanting 0 to 255 converts with value &amp; 0xFF, for
		/// example -56 &amp; 0xFF = 200. getBytes returns SByte[] with the same range.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.SByte getByte(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		short getShort(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getInt(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		long getLong(int columnIndex);
		
		/// <summary>
		/// Has no column-name overload, unlike the getters around it. A caller holding only a name
		/// must first turn it into an index with findColumn; getDateTime is the same.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ulong getUInt64(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		float getFloat(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		double getDouble(int columnIndex);
		
		/// <summary>
		/// Both scale-taking getBigDecimal overloads are Obsolete, so calls to them warn at build
		/// time. getBigDecimal(int) and getBigDecimal(String) take no scale and carry no mark.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		[System.Obsolete]
		java.math.BigDecimal getBigDecimal(int columnIndex, int scale);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.SByte[] getBytes(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Date getDate(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Time getTime(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Timestamp getTimestamp(int columnIndex);
		
		/// <summary>
		/// Returns a System.DateTime, a value type that cannot be null, so a null column read here
		/// can only be detected through wasNull.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.DateTime getDateTime(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		java.io.InputStream getAsciiStream(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		[System.Obsolete]
		java.io.InputStream getUnicodeStream(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		java.io.InputStream getBinaryStream(int columnIndex);
		
		/// <summary>
		/// Each name-based overload from here on mirrors an index-based one above. findColumn gives
		/// the int index for a name, so either form can be used.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.String getString(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean getBoolean(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.SByte getByte(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		short getShort(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getInt(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		long getLong(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		float getFloat(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		double getDouble(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		[System.Obsolete]
		java.math.BigDecimal getBigDecimal(System.String columnName, int scale);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.SByte[] getBytes(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Date getDate(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Time getTime(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Timestamp getTimestamp(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		java.io.InputStream getAsciiStream(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		[System.Obsolete]
		java.io.InputStream getUnicodeStream(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		java.io.InputStream getBinaryStream(System.String columnName);
		
		/// <summary>
		/// getWarnings returns a SQLWarning, while clearWarnings takes nothing and returns nothing.
		/// Any warnings are therefore kept on this object between the two calls.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		SQLWarning getWarnings();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  clearWarnings();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.String getCursorName();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		ResultSetMetaData getMetaData();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Object getObject(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Object getObject(System.String columnName);
		
		/// <summary>
		/// Returns int, the type every index-based member takes, so the result can be passed
		/// straight to getUInt64 or getDateTime. Those are the two getters without a name overload.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int findColumn(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		java.io.Reader getCharacterStream(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		java.io.Reader getCharacterStream(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		java.math.BigDecimal getBigDecimal(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		java.math.BigDecimal getBigDecimal(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean isBeforeFirst();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean isAfterLast();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean isFirst();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean isLast();
		
		/// <summary>
		/// beforeFirst and afterLast move the cursor but return void, so a caller confirms where it
		/// landed with isBeforeFirst or isAfterLast. first, last, absolute, relative and previous
		/// report through their own Boolean result instead.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  beforeFirst();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  afterLast();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean first();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean last();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getRow();
		
		/// <summary>
		/// row and rows are plain ints, and the signature allows negative values and 0; which of
		/// them an implementation accepts is not fixed by this interface.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean absolute(int row);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean relative(int rows);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean previous();
		
		/// <summary>
		/// direction is a plain int, so nothing in the type limits it to the FETCH_ constants. A
		/// call passing TYPE_FORWARD_ONLY (1003) builds just as well.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setFetchDirection(int direction);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getFetchDirection();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  setFetchSize(int rows);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getFetchSize();
		
		/// <summary>
		/// getType and getConcurrency return plain ints for comparing with the TYPE_ and CONCUR_
		/// constants, for example getConcurrency() == CONCUR_UPDATABLE, which is 1008.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getType();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getConcurrency();
		
		/// <summary>
		/// These three Booleans take no column or row, so they can describe only the current row.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean rowUpdated();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean rowInserted();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Boolean rowDeleted();
		
		/// <summary>
		/// Every update* member takes a column and a value but no row, so it changes the row left
		/// current by navigation or moveToInsertRow.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateNull(int columnIndex);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateBoolean(int columnIndex, System.Boolean x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateByte(int columnIndex, System.SByte x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateShort(int columnIndex, short x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateInt(int columnIndex, int x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateLong(int columnIndex, long x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateFloat(int columnIndex, float x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateDouble(int columnIndex, double x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateBigDecimal(int columnIndex, java.math.BigDecimal x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateString(int columnIndex, System.String x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateBytes(int columnIndex, System.SByte[] x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateDate(int columnIndex, Date x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateTime(int columnIndex, Time x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateTimestamp(int columnIndex, Timestamp x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateAsciiStream(int columnIndex, java.io.InputStream x, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateBinaryStream(int columnIndex, java.io.InputStream x, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateCharacterStream(int columnIndex, java.io.Reader x, int length);
		
		/// <summary>
		/// There is no updateUInt64 or updateDateTime. A ulong or DateTime value can reach a column
		/// through the update* members only via updateObject, which takes System.Object.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateObject(int columnIndex, System.Object x, int scale);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateObject(int columnIndex, System.Object x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateNull(System.String columnName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateBoolean(System.String columnName, System.Boolean x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateByte(System.String columnName, System.SByte x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateShort(System.String columnName, short x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateInt(System.String columnName, int x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateLong(System.String columnName, long x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateFloat(System.String columnName, float x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateDouble(System.String columnName, double x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateBigDecimal(System.String columnName, java.math.BigDecimal x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateString(System.String columnName, System.String x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateBytes(System.String columnName, System.SByte[] x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateDate(System.String columnName, Date x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateTime(System.String columnName, Time x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateTimestamp(System.String columnName, Timestamp x);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateAsciiStream(System.String columnName, java.io.InputStream x, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateBinaryStream(System.String columnName, java.io.InputStream x, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateCharacterStream(System.String columnName, java.io.Reader reader, int length);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateObject(System.String columnName, System.Object x, int scale);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateObject(System.String columnName, System.Object x);
		
		/// <summary>
		/// insertRow, updateRow, deleteRow, refreshRow and cancelRowUpdates all take nothing and
		/// return nothing. Each acts on whatever row is current and can signal failure only by
		/// throwing SQLException.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  insertRow();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  updateRow();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  deleteRow();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  refreshRow();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  cancelRowUpdates();
		
		/// <summary>
		/// moveToInsertRow and moveToCurrentRow change which row the update* members and insertRow
		/// see. That row is held as object state, since none of those members take a row.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  moveToInsertRow();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		void  moveToCurrentRow();
		
		/// <summary>
		/// The return type is Statement, so a result from PreparedStatement.executeQuery gives back
		/// only the base type here. Reaching the set* members needs a cast, which succeeds only if
		/// the object is a PreparedStatement.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Statement getStatement();
		
		/// <summary>
		/// The Map argument has no type parameters, so any key and value types compile; this
		/// signature does not fix what the map holds.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Object getObject(int i, java.util.Map map);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Ref getRef(int i);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Blob getBlob(int i);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Clob getClob(int i);
		
		/// <summary>
		/// Array resolves as in PreparedStatement.setArray: a type named Array in OpenAccess.RT.sql
		/// is found before System.Array from the using directive.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Array getArray(int i);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		System.Object getObject(System.String colName, java.util.Map map);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Ref getRef(System.String colName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Blob getBlob(System.String colName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Clob getClob(System.String colName);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Array getArray(System.String colName);
		
		/// <summary>
		/// These Calendar overloads sit beside the plain getDate, getTime and getTimestamp.
		/// PreparedStatement has matching Calendar overloads of setDate, setTime and setTimestamp,
		/// so a value can be written and read with the same Calendar.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Date getDate(int columnIndex, java.util.Calendar cal);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Date getDate(System.String columnName, java.util.Calendar cal);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Time getTime(int columnIndex, java.util.Calendar cal);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Time getTime(System.String columnName, java.util.Calendar cal);
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Timestamp getTimestamp(int columnIndex, java.util.Calendar cal);
		
		/// <summary>
		/// Last of six Calendar overloads. Index and name forms are given for each of Date, Time
		/// and Timestamp, unlike getDateTime.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		Timestamp getTimestamp(System.String columnName, java.util.Calendar cal);
	}
}
