/*
 * Wraps a callable statement so it can be used wherever a PooledPreparedStatement is expected,
 * while still offering the CallableStatement calls for OUT parameters and named parameters. The
 * constructor passes the connection, the wrapped statement and the event store to the base class,
 * then keeps its own reference to the statement in cstat. Each member forwards straight to cstat,
 * returns its result unchanged and lets any SQLException pass up. No member calls the base
 * implementation, and none uses the event store, which reaches only the base constructor. Casts to
 * PreparedStatement or Statement choose which interface's member a call goes through, and calls
 * reach cstat in the order the caller makes them.
 */
using System;

namespace com.valvirel.core.jdbc.conn {
	
	using OpenAccess.RT.sql;
	
	/// <summary>
	/// The attribute records CallableStatement as the interface this class carries, matching its
	/// declaration. The casts below to PreparedStatement and Statement succeed only if cstat's
	/// runtime type also implements those interfaces; otherwise they throw InvalidCastException.
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterfaces("1;OpenAccess/RT/sql/CallableStatement;")]
	public sealed class LoggingCallableStatement : PooledPreparedStatement, CallableStatement {
		
		/// <summary>
		/// Every call made on this object goes to this statement. The field is public and writable,
		/// so assigning it redirects all later calls, including OUT reads and execution, to the new
		/// object. The object already handed to the base constructor is not changed by such an
		/// assignment.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public OpenAccess.RT.sql.CallableStatement cstat;
		
		/// <summary>
		/// The base constructor runs first, receiving the same statement and event store plus null
		/// for its last two arguments. Only after that is cstat set, so cstat is still null while
		/// the base constructor runs. If statement is null, cstat stays null and every later call
		/// throws NullReferenceException.
		/// </summary>
		public LoggingCallableStatement(LoggingConnection con, OpenAccess.RT.sql.CallableStatement statement, com.valvirel.core.logging.LogEventStore pes) : base(con, statement, pes, null, null) {
			// Clearing the field and then assigning it ends in the same state as the assignment
			// alone: cstat refers to the statement argument.
			this.cstat = null;
			this.cstat = statement;
		}
		
		/// <summary>
		/// Registers an OUT parameter by position on cstat. The index getters below read from the
		/// same cstat, so registering a parameter and reading it back always happen on one object.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void registerOutParameter(int parameterIndex, int sqlType) {
			this.cstat.registerOutParameter(parameterIndex, sqlType);
		}
		
		/// <summary>
		/// The scale is forwarded untouched for numeric OUT types. For example, a decimal type with
		/// scale 2 asks cstat for two digits after the point, and this wrapper neither checks nor
		/// adjusts that number.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void registerOutParameter(int parameterIndex, int sqlType, int scale) {
			this.cstat.registerOutParameter(parameterIndex, sqlType, scale);
		}
		
		/// <summary>
		/// Reports on whichever getter last ran on cstat, so it must follow the read it refers to.
		/// Every getter here goes to the same cstat, so a getInt followed by wasNull answers for
		/// that getInt. A read made directly on cstat in between would change the answer.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public bool wasNull() {
			bool a = this.cstat.wasNull();
			return a;
		}
		
		/// <summary>
		/// Each index getter returns exactly what cstat returns, with no conversion. Whether a NULL
		/// OUT value comes back as null or as a default value is decided by cstat, so use wasNull
		/// to tell the two apart.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public System.String getString(int parameterIndex) {
			System.String a = this.cstat.getString(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// A bool cannot carry NULL by itself, so pair this call with wasNull when the OUT value
		/// may be NULL.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public bool getBoolean(int parameterIndex) {
			bool a = this.cstat.getBoolean(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// The value arrives already as sbyte, which holds -128 to 127, and this wrapper does no
		/// widening or range check.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public sbyte getByte(int parameterIndex) {
			sbyte a = this.cstat.getByte(parameterIndex);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public short getShort(int parameterIndex) {
			short a = this.cstat.getShort(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// The integer getters hand back cstat's value directly; no range or overflow check happens
		/// in this class.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public int getInt(int parameterIndex) {
			int a = this.cstat.getInt(parameterIndex);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public long getLong(int parameterIndex) {
			long a = this.cstat.getLong(parameterIndex);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public float getFloat(int parameterIndex) {
			float a = this.cstat.getFloat(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// The floating-point getters likewise pass cstat's value through, with no rounding done
		/// here.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public double getDouble(int parameterIndex) {
			double a = this.cstat.getDouble(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// The scale argument goes to cstat unchanged; this wrapper neither rounds nor validates
		/// it. The overload without a scale leaves the scale entirely to cstat.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public java.math.BigDecimal getBigDecimal(int parameterIndex, int scale) {
			java.math.BigDecimal a = this.cstat.getBigDecimal(parameterIndex, scale);
			return a;
		}
		
		/// <summary>
		/// The array returned is whatever cstat hands back. This wrapper makes no copy of its own.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public sbyte[] getBytes(int parameterIndex) {
			sbyte[] a = this.cstat.getBytes(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// Time zone handling for the date and time reads without a Calendar is left to cstat. The
		/// Calendar overloads further down pass the caller's calendar through instead.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Date getDate(int parameterIndex) {
			OpenAccess.RT.sql.Date a = this.cstat.getDate(parameterIndex);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Time getTime(int parameterIndex) {
			OpenAccess.RT.sql.Time a = this.cstat.getTime(parameterIndex);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Timestamp getTimestamp(int parameterIndex) {
			OpenAccess.RT.sql.Timestamp a = this.cstat.getTimestamp(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// The runtime type of the returned object is chosen by cstat, so callers must check it
		/// before casting.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public System.Object getObject(int parameterIndex) {
			System.Object a = this.cstat.getObject(parameterIndex);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public java.math.BigDecimal getBigDecimal(int parameterIndex) {
			java.math.BigDecimal a = this.cstat.getBigDecimal(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// The map goes straight to cstat; this wrapper neither reads nor copies it.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public System.Object getObject(int i, java.util.Map map) {
			System.Object a = this.cstat.getObject(i, map);
			return a;
		}
		
		/// <summary>
		/// Ref, Blob, Clob and Array results are cstat's own objects, not wrapped here. Calls on
		/// them go directly to the returned object and bypass this class.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Ref getRef(int i) {
			OpenAccess.RT.sql.Ref a = this.cstat.getRef(i);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Blob getBlob(int i) {
			OpenAccess.RT.sql.Blob a = this.cstat.getBlob(i);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Clob getClob(int i) {
			OpenAccess.RT.sql.Clob a = this.cstat.getClob(i);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Array getArray(int i) {
			OpenAccess.RT.sql.Array a = this.cstat.getArray(i);
			return a;
		}
		
		/// <summary>
		/// The calendar is forwarded unchanged, and a null calendar is passed on as null for cstat
		/// to handle.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Date getDate(int parameterIndex, java.util.Calendar cal) {
			OpenAccess.RT.sql.Date a = this.cstat.getDate(parameterIndex, cal);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Time getTime(int parameterIndex, java.util.Calendar cal) {
			OpenAccess.RT.sql.Time a = this.cstat.getTime(parameterIndex, cal);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Timestamp getTimestamp(int parameterIndex, java.util.Calendar cal) {
			OpenAccess.RT.sql.Timestamp a = this.cstat.getTimestamp(parameterIndex, cal);
			return a;
		}
		
		/// <summary>
		/// This is the registration form that takes a type name. The name string is passed through
		/// without trimming or case change.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void registerOutParameter(int paramIndex, int sqlType, System.String typeName) {
			this.cstat.registerOutParameter(paramIndex, sqlType, typeName);
		}
		
		/// <summary>
		/// Named registration. Both the by-name and by-index forms go to the same cstat, so mixing
		/// the two forms on one call follows whatever cstat allows.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void registerOutParameter(System.String parameterName, int sqlType) {
			this.cstat.registerOutParameter(parameterName, sqlType);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void registerOutParameter(System.String parameterName, int sqlType, int scale) {
			this.cstat.registerOutParameter(parameterName, sqlType, scale);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void registerOutParameter(System.String parameterName, int sqlType, System.String typeName) {
			this.cstat.registerOutParameter(parameterName, sqlType, typeName);
		}
		
		/// <summary>
		/// The URL object is returned exactly as cstat produced it.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public java.net.URL getURL(int parameterIndex) {
			java.net.URL a = this.cstat.getURL(parameterIndex);
			return a;
		}
		
		/// <summary>
		/// The named setters from here on bind input values by parameter name on cstat. Nothing is
		/// recorded or checked here, so a misspelt name shows up only as whatever cstat throws.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setURL(System.String parameterName, java.net.URL val) {
			this.cstat.setURL(parameterName, val);
		}
		
		/// <summary>
		/// Binds SQL NULL of the given type code by name; the code is forwarded without validation.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setNull(System.String parameterName, int sqlType) {
			this.cstat.setNull(parameterName, sqlType);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setBoolean(System.String parameterName, bool x) {
			this.cstat.setBoolean(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setByte(System.String parameterName, sbyte x) {
			this.cstat.setByte(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setShort(System.String parameterName, short x) {
			this.cstat.setShort(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setInt(System.String parameterName, int x) {
			this.cstat.setInt(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setLong(System.String parameterName, long x) {
			this.cstat.setLong(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setFloat(System.String parameterName, float x) {
			this.cstat.setFloat(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setDouble(System.String parameterName, double x) {
			this.cstat.setDouble(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setBigDecimal(System.String parameterName, java.math.BigDecimal x) {
			this.cstat.setBigDecimal(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setString(System.String parameterName, System.String x) {
			this.cstat.setString(parameterName, x);
		}
		
		/// <summary>
		/// Unlike the named setters around it, this override reaches cstat through a
		/// PreparedStatement cast. The int first argument and the isUnicode flag are forwarded as
		/// is.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setChar(int parameterName, char x, bool isUnicode) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setChar(parameterName, x, isUnicode);
		}
		
		/// <summary>
		/// The byte array is passed by reference, and this wrapper makes no copy of it.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setBytes(System.String parameterName, sbyte[] x) {
			this.cstat.setBytes(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setDate(System.String parameterName, OpenAccess.RT.sql.Date x) {
			this.cstat.setDate(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setTime(System.String parameterName, OpenAccess.RT.sql.Time x) {
			this.cstat.setTime(parameterName, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setTimestamp(System.String parameterName, OpenAccess.RT.sql.Timestamp x) {
			this.cstat.setTimestamp(parameterName, x);
		}
		
		/// <summary>
		/// The stream and length go to cstat as given. The stream is not read, buffered or closed
		/// here, so the caller must keep it usable for as long as cstat may read it.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setAsciiStream(System.String parameterName, java.io.InputStream x, int length) {
			this.cstat.setAsciiStream(parameterName, x, length);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setBinaryStream(System.String parameterName, java.io.InputStream x, int length) {
			this.cstat.setBinaryStream(parameterName, x, length);
		}
		
		/// <summary>
		/// targetSqlType and scale are both forwarded untouched.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setObject(System.String parameterName, System.Object x, int targetSqlType, int scale) {
			this.cstat.setObject(parameterName, x, targetSqlType, scale);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setObject(System.String parameterName, System.Object x, int targetSqlType) {
			this.cstat.setObject(parameterName, x, targetSqlType);
		}
		
		/// <summary>
		/// No SQL type is given here, so mapping x's runtime type to a SQL type is left entirely to
		/// cstat.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setObject(System.String parameterName, System.Object x) {
			this.cstat.setObject(parameterName, x);
		}
		
		/// <summary>
		/// The reader follows the same rule as the streams: this class does not consume or close
		/// it.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setCharacterStream(System.String parameterName, java.io.Reader reader, int length) {
			this.cstat.setCharacterStream(parameterName, reader, length);
		}
		
		/// <summary>
		/// The named date and time setters that take a Calendar forward it unchanged, including
		/// null.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setDate(System.String parameterName, OpenAccess.RT.sql.Date x, java.util.Calendar cal) {
			this.cstat.setDate(parameterName, x, cal);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setTime(System.String parameterName, OpenAccess.RT.sql.Time x, java.util.Calendar cal) {
			this.cstat.setTime(parameterName, x, cal);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setTimestamp(System.String parameterName, OpenAccess.RT.sql.Timestamp x, java.util.Calendar cal) {
			this.cstat.setTimestamp(parameterName, x, cal);
		}
		
		/// <summary>
		/// The type name travels with the type code for NULLs of user-defined or reference types.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setNull(System.String parameterName, int sqlType, System.String typeName) {
			this.cstat.setNull(parameterName, sqlType, typeName);
		}
		
		/// <summary>
		/// The named getters mirror the index getters, passing values through with no conversion.
		/// After any of them, wasNull reports on that last read.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public System.String getString(System.String parameterName) {
			System.String a = this.cstat.getString(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public bool getBoolean(System.String parameterName) {
			bool a = this.cstat.getBoolean(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public sbyte getByte(System.String parameterName) {
			sbyte a = this.cstat.getByte(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public short getShort(System.String parameterName) {
			short a = this.cstat.getShort(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public int getInt(System.String parameterName) {
			int a = this.cstat.getInt(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public long getLong(System.String parameterName) {
			long a = this.cstat.getLong(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public float getFloat(System.String parameterName) {
			float a = this.cstat.getFloat(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public double getDouble(System.String parameterName) {
			double a = this.cstat.getDouble(parameterName);
			return a;
		}
		
		/// <summary>
		/// As with the index form, the returned array is cstat's, not a copy made here.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public sbyte[] getBytes(System.String parameterName) {
			sbyte[] a = this.cstat.getBytes(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Date getDate(System.String parameterName) {
			OpenAccess.RT.sql.Date a = this.cstat.getDate(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Time getTime(System.String parameterName) {
			OpenAccess.RT.sql.Time a = this.cstat.getTime(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Timestamp getTimestamp(System.String parameterName) {
			OpenAccess.RT.sql.Timestamp a = this.cstat.getTimestamp(parameterName);
			return a;
		}
		
		/// <summary>
		/// The runtime type of the result is chosen by cstat; check it before casting.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public System.Object getObject(System.String parameterName) {
			System.Object a = this.cstat.getObject(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public java.math.BigDecimal getBigDecimal(System.String parameterName) {
			java.math.BigDecimal a = this.cstat.getBigDecimal(parameterName);
			return a;
		}
		
		/// <summary>
		/// The map is handed to cstat by reference and is neither read nor copied here.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public System.Object getObject(System.String parameterName, java.util.Map map) {
			System.Object a = this.cstat.getObject(parameterName, map);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Ref getRef(System.String parameterName) {
			OpenAccess.RT.sql.Ref a = this.cstat.getRef(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Blob getBlob(System.String parameterName) {
			OpenAccess.RT.sql.Blob a = this.cstat.getBlob(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Clob getClob(System.String parameterName) {
			OpenAccess.RT.sql.Clob a = this.cstat.getClob(parameterName);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Array getArray(System.String parameterName) {
			OpenAccess.RT.sql.Array a = this.cstat.getArray(parameterName);
			return a;
		}
		
		/// <summary>
		/// The calendar is forwarded unchanged, as in the index overloads.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Date getDate(System.String parameterName, java.util.Calendar cal) {
			OpenAccess.RT.sql.Date a = this.cstat.getDate(parameterName, cal);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Time getTime(System.String parameterName, java.util.Calendar cal) {
			OpenAccess.RT.sql.Time a = this.cstat.getTime(parameterName, cal);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public OpenAccess.RT.sql.Timestamp getTimestamp(System.String parameterName, java.util.Calendar cal) {
			OpenAccess.RT.sql.Timestamp a = this.cstat.getTimestamp(parameterName, cal);
			return a;
		}
		
		/// <summary>
		/// The named URL getter returns cstat's object unchanged.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public java.net.URL getURL(System.String parameterName) {
			java.net.URL a = this.cstat.getURL(parameterName);
			return a;
		}
		
		/// <summary>
		/// Runs the prepared call on cstat through its PreparedStatement interface. The result set
		/// returned is cstat's own, not wrapped, so nothing in this class sees the rows read from
		/// it.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override OpenAccess.RT.sql.ResultSet executeQuery() {
			OpenAccess.RT.sql.ResultSet a = ((OpenAccess.RT.sql.PreparedStatement)this.cstat).executeQuery();
			return a;
		}
		
		/// <summary>
		/// The update count is returned exactly as cstat reports it. OUT values are read afterwards
		/// through the getters above, all on the same cstat.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int executeUpdate() {
			int a = ((OpenAccess.RT.sql.PreparedStatement)this.cstat).executeUpdate();
			return a;
		}
		
		/// <summary>
		/// This extended setNull carries a length, a scale and a Unicode flag along with the type
		/// code, and passes all of them to cstat in the same order.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setNull(int parameterIndex, int sqlType, int length, int scale, bool isUnicode) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setNull(parameterIndex, sqlType, length
				, scale, isUnicode);
		}
		
		/// <summary>
		/// The index setters from here on override the base class and reach cstat through a
		/// PreparedStatement cast. As a result, the base class's own setter code does not run for
		/// calls made on this object.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setBoolean(int parameterIndex, bool x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setBoolean(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setByte(int parameterIndex, sbyte x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setByte(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setShort(int parameterIndex, short x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setShort(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setInt(int parameterIndex, int x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setInt(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setLong(int parameterIndex, long x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setLong(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setFloat(int parameterIndex, float x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setFloat(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setDouble(int parameterIndex, double x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setDouble(parameterIndex, x);
		}
		
		/// <summary>
		/// The length and scale travel with the value. For example, x = 12.345 with length 10 and
		/// scale 2 reaches cstat with all three unchanged, and nothing in this class rounds x.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setBigDecimal(int parameterIndex, java.math.BigDecimal x, int length
			, int scale) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setBigDecimal(parameterIndex, x, length
				, scale);
		}
		
		/// <summary>
		/// This two-argument setString is not an override and calls cstat directly without a cast.
		/// The four-argument form below overrides the base class and goes through
		/// PreparedStatement.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public void setString(int parameterIndex, System.String x) {
			this.cstat.setString(parameterIndex, x);
		}
		
		/// <summary>
		/// The Unicode flag and the length are forwarded with the string without being enforced
		/// here. For example, "abcdef" with length 3 reaches cstat as six characters along with the
		/// 3.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setString(int parameterIndex, System.String x, bool isUnicode, int 
			length) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setString(parameterIndex, x, isUnicode
				, length);
		}
		
		/// <summary>
		/// The length is passed alongside the array and is not checked against the array's actual
		/// size.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setBytes(int parameterIndex, sbyte[] x, int length) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setBytes(parameterIndex, x, length);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setDate(int parameterIndex, OpenAccess.RT.sql.Date x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setDate(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setTime(int parameterIndex, OpenAccess.RT.sql.Time x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setTime(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setTimestamp(int parameterIndex, OpenAccess.RT.sql.Timestamp x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setTimestamp(parameterIndex, x);
		}
		
		/// <summary>
		/// Takes a .NET DateTime rather than a Timestamp and forwards it as is, with no time zone
		/// conversion in this class.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setDateTime(int parameterIndex, System.DateTime x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setDateTime(parameterIndex, x);
		}
		
		/// <summary>
		/// The unsigned 64-bit value is forwarded without narrowing. A value above long.MaxValue,
		/// such as 18446744073709551615, reaches cstat intact instead of being cast to long here.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setUInt64(int parameterIndex, ulong x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setUInt64(parameterIndex, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setAsciiStream(int parameterIndex, java.io.InputStream x, int length
			) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setAsciiStream(parameterIndex, x, 
				length);
		}
		
		/// <summary>
		/// The stream is forwarded unread, with the same lifetime rule as the other stream setters.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setUnicodeStream(int parameterIndex, java.io.InputStream x, int 
			length) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setUnicodeStream(parameterIndex, 
				x, length);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setBinaryStream(int parameterIndex, java.io.InputStream x, int 
			length) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setBinaryStream(parameterIndex, 
				x, length);
		}
		
		/// <summary>
		/// This class keeps no parameter values of its own, so clearing cstat is all the reset
		/// there is.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void clearParameters() {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).clearParameters();
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setObject(int parameterIndex, System.Object x, int targetSqlType
			, int scale) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setObject(parameterIndex, x, targetSqlType
				, scale);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setObject(int parameterIndex, System.Object x, int targetSqlType
			) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setObject(parameterIndex, x, targetSqlType
				);
		}
		
		/// <summary>
		/// With no SQL type given, cstat alone maps x's runtime type.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setObject(int parameterIndex, System.Object x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setObject(parameterIndex, x);
		}
		
		/// <summary>
		/// Returns cstat's flag unchanged. Under JDBC rules, true means the first result is a
		/// result set to fetch with getResultSet, and false sends the caller to getUpdateCount.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override bool execute() {
			bool a = ((OpenAccess.RT.sql.PreparedStatement)this.cstat).execute();
			return a;
		}
		
		/// <summary>
		/// Adds the currently bound parameters to cstat's batch. That batch lives on cstat, so
		/// executeBatch and clearBatch below act on the same batch.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void addBatch() {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).addBatch();
		}
		
		/// <summary>
		/// The reader is passed on unread and left open.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setCharacterStream(int parameterIndex, java.io.Reader reader, int 
			length) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setCharacterStream(parameterIndex, 
				reader, length);
		}
		
		/// <summary>
		/// setRef, setBlob and setClob call cstat directly without a cast, while setArray casts to
		/// PreparedStatement. Both routes end at the same object.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setRef(int i, OpenAccess.RT.sql.Ref x) {
			this.cstat.setRef(i, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setBlob(int i, OpenAccess.RT.sql.Blob x) {
			this.cstat.setBlob(i, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setClob(int i, OpenAccess.RT.sql.Clob x) {
			this.cstat.setClob(i, x);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setArray(int i, OpenAccess.RT.sql.Array x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setArray(i, x);
		}
		
		/// <summary>
		/// The result set metadata comes straight from cstat, not from any state kept here.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override OpenAccess.RT.sql.ResultSetMetaData getMetaData() {
			OpenAccess.RT.sql.ResultSetMetaData a = ((OpenAccess.RT.sql.PreparedStatement)this.cstat).getMetaData();
			return a;
		}
		
		/// <summary>
		/// The index date and time setters that take a Calendar forward it unchanged, including
		/// null.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setDate(int parameterIndex, OpenAccess.RT.sql.Date x, java.util.Calendar 
			cal) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setDate(parameterIndex, x, cal);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setTime(int parameterIndex, OpenAccess.RT.sql.Time x, java.util.Calendar 
			cal) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setTime(parameterIndex, x, cal);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setTimestamp(int parameterIndex, OpenAccess.RT.sql.Timestamp 
			x, java.util.Calendar cal) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setTimestamp(parameterIndex, x, cal
				);
		}
		
		/// <summary>
		/// This override sends the type name form of setNull through the PreparedStatement
		/// interface.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setNull(int paramIndex, int sqlType, System.String typeName) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setNull(paramIndex, sqlType, typeName
				);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setURL(int parameterIndex, java.net.URL x) {
			((OpenAccess.RT.sql.PreparedStatement)this.cstat).setURL(parameterIndex, x);
		}
		
		/// <summary>
		/// Parameter metadata is read from cstat without a cast, so it describes cstat's
		/// parameters, including any registered OUT ones.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override OpenAccess.RT.sql.ParameterMetaData getParameterMetaData() {
			OpenAccess.RT.sql.ParameterMetaData a = this.cstat.getParameterMetaData();
			return a;
		}
		
		/// <summary>
		/// Runs a SQL string given here instead of the prepared call, through cstat's Statement
		/// interface. The string goes through unchanged, and no parameter binding applies to it in
		/// this class.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override OpenAccess.RT.sql.ResultSet executeQuery(System.String sql) {
			OpenAccess.RT.sql.ResultSet a = ((OpenAccess.RT.sql.Statement)this.cstat).executeQuery(sql);
			return a;
		}
		
		/// <summary>
		/// The update count for the given SQL is returned exactly as cstat reports it.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int executeUpdate(System.String sql) {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).executeUpdate(sql);
			return a;
		}
		
		/// <summary>
		/// Closes cstat directly. base.close is not called, so any close handling in
		/// PooledPreparedStatement does not run through this override. cstat stays assigned
		/// afterwards, so later calls still go to the closed statement.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void close() {
			((OpenAccess.RT.sql.Statement)this.cstat).close();
		}
		
		/// <summary>
		/// Limits such as max field size, max rows, query timeout and fetch size live only on
		/// cstat. This class keeps no copy, so each getter reads back cstat's current value.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getMaxFieldSize() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getMaxFieldSize();
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setMaxFieldSize(int max) {
			((OpenAccess.RT.sql.Statement)this.cstat).setMaxFieldSize(max);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getMaxRows() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getMaxRows();
			return a;
		}
		
		/// <summary>
		/// Zero is forwarded like any other value; under JDBC rules a max rows of 0 means no limit.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setMaxRows(int max) {
			((OpenAccess.RT.sql.Statement)this.cstat).setMaxRows(max);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setEscapeProcessing(bool enable) {
			((OpenAccess.RT.sql.Statement)this.cstat).setEscapeProcessing(enable);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getQueryTimeout() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getQueryTimeout();
			return a;
		}
		
		/// <summary>
		/// The timeout in seconds is forwarded unchanged. JDBC treats 0 as no timeout, and since
		/// nothing is checked here, any rejection of a negative value must come from cstat.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setQueryTimeout(int seconds) {
			((OpenAccess.RT.sql.Statement)this.cstat).setQueryTimeout(seconds);
		}
		
		/// <summary>
		/// This class adds no locking around cancel, so the call reaches cstat whatever else is
		/// running on this object.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void cancel() {
			((OpenAccess.RT.sql.Statement)this.cstat).cancel();
		}
		
		/// <summary>
		/// Warnings are read from cstat without a cast; this class collects none of its own.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override OpenAccess.RT.sql.SQLWarning getWarnings() {
			OpenAccess.RT.sql.SQLWarning a = this.cstat.getWarnings();
			return a;
		}
		
		/// <summary>
		/// Clears cstat's warning chain, the same chain getWarnings reads.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void clearWarnings() {
			((OpenAccess.RT.sql.Statement)this.cstat).clearWarnings();
		}
		
		/// <summary>
		/// The cursor name is forwarded unchanged.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setCursorName(System.String name) {
			((OpenAccess.RT.sql.Statement)this.cstat).setCursorName(name);
		}
		
		/// <summary>
		/// The flag returned for a SQL string has the same meaning as for execute().
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override bool execute(System.String sql) {
			bool a = ((OpenAccess.RT.sql.Statement)this.cstat).execute(sql);
			return a;
		}
		
		/// <summary>
		/// Returns cstat's current result set, unwrapped. After execute() returns true, this is
		/// where the rows are read.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override OpenAccess.RT.sql.ResultSet getResultSet() {
			OpenAccess.RT.sql.ResultSet a = this.cstat.getResultSet();
			return a;
		}
		
		/// <summary>
		/// Under JDBC rules, -1 means the current result is a result set or there are no more
		/// results; the value is passed on unchanged.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getUpdateCount() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getUpdateCount();
			return a;
		}
		
		/// <summary>
		/// Advances cstat to its next result. Afterwards getResultSet and getUpdateCount describe
		/// that new result.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override bool getMoreResults() {
			bool a = ((OpenAccess.RT.sql.Statement)this.cstat).getMoreResults();
			return a;
		}
		
		/// <summary>
		/// The fetch direction and fetch size act only as hints stored on cstat, and the matching
		/// getters read them back from there.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setFetchDirection(int direction) {
			((OpenAccess.RT.sql.Statement)this.cstat).setFetchDirection(direction);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getFetchDirection() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getFetchDirection();
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void setFetchSize(int rows) {
			((OpenAccess.RT.sql.Statement)this.cstat).setFetchSize(rows);
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getFetchSize() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getFetchSize();
			return a;
		}
		
		/// <summary>
		/// The concurrency and type are whatever cstat was created with, as this class sets
		/// neither.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getResultSetConcurrency() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getResultSetConcurrency();
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getResultSetType() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getResultSetType();
			return a;
		}
		
		/// <summary>
		/// Adds a plain SQL string to cstat's batch, alongside any parameter sets added by
		/// addBatch(). Both kinds share the one batch on cstat.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void addBatch(System.String sql) {
			((OpenAccess.RT.sql.Statement)this.cstat).addBatch(sql);
		}
		
		/// <summary>
		/// Empties cstat's batch, dropping both plain SQL entries and parameter sets.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void clearBatch() {
			((OpenAccess.RT.sql.Statement)this.cstat).clearBatch();
		}
		
		/// <summary>
		/// The array holds one count per batched entry, in order, as cstat reports it. For example,
		/// three entries that update 1, 0 and 2 rows give [1, 0, 2].
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int[] executeBatch() {
			int[] a = ((OpenAccess.RT.sql.Statement)this.cstat).executeBatch();
			return a;
		}
		
		/// <summary>
		/// The connection comes from cstat. The LoggingConnection given to the constructor is not
		/// consulted here, so the object returned is whatever cstat reports.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override OpenAccess.RT.sql.Connection getConnection() {
			OpenAccess.RT.sql.Connection a = this.cstat.getConnection();
			return a;
		}
		
		/// <summary>
		/// The int telling cstat what to do with open result sets is forwarded without being
		/// checked against any constants.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override bool getMoreResults(int current) {
			bool a = ((OpenAccess.RT.sql.Statement)this.cstat).getMoreResults(current);
			return a;
		}
		
		/// <summary>
		/// The generated keys are read from cstat without a cast and returned unwrapped.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override OpenAccess.RT.sql.ResultSet getGeneratedKeys() {
			OpenAccess.RT.sql.ResultSet a = this.cstat.getGeneratedKeys();
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int executeUpdate(System.String sql, int autoGeneratedKeys) {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).executeUpdate(sql, autoGeneratedKeys);
			return a;
		}
		
		/// <summary>
		/// The index and name arrays are handed over by reference, and this wrapper neither copies
		/// nor checks them, so an empty or null array is left to cstat.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int executeUpdate(System.String sql, int[] columnIndexes) {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).executeUpdate(sql, columnIndexes);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int executeUpdate(System.String sql, System.String[] columnNames) {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).executeUpdate(sql, columnNames);
			return a;
		}
		
		/// <summary>
		/// The execute forms that take key options return the same result-set flag as execute(sql).
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override bool execute(System.String sql, int autoGeneratedKeys) {
			bool a = ((OpenAccess.RT.sql.Statement)this.cstat).execute(sql, autoGeneratedKeys);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override bool execute(System.String sql, int[] columnIndexes) {
			bool a = ((OpenAccess.RT.sql.Statement)this.cstat).execute(sql, columnIndexes);
			return a;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override bool execute(System.String sql, System.String[] columnNames) {
			bool a = ((OpenAccess.RT.sql.Statement)this.cstat).execute(sql, columnNames);
			return a;
		}
		
		/// <summary>
		/// Like the other Statement getters, this reads cstat, so a holdability cstat was given
		/// elsewhere is what comes back here.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override int getResultSetHoldability() {
			int a = ((OpenAccess.RT.sql.Statement)this.cstat).getResultSetHoldability();
			return a;
		}
	}
}
