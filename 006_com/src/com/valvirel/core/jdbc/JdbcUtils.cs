/*
 * Converts values between objects and the OpenAccess prepared statement and result set, choosing
 * each conversion by a numeric javaTypeCode. Both set overloads bind a parameter: the object
 * overload also binds nulls with length, scale and unicode defaults taken from an optional
 * JdbcColumn, and the int overload binds integral codes without boxing. The get overloads read a
 * column back, returning either java.lang wrappers or boxed .NET primitives, and map SQL NULL to
 * null for the _NULL codes. toArrayNoNulls turns a list of wrappers into a typed array, and
 * toString and getPreparedStatementInfo build diagnostic text. The shared formatProvider is set
 * once in the static constructor and is used for every round trip of System.Decimal through
 * strings.
 */
namespace com.valvirel.core.jdbc {

using System.Runtime.CompilerServices;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.util;
using com.valvirel.core.metadata;

[JavaInterfaces("1;com/valvirel/core/metadata/MDStatics;")]
public class JdbcUtils : MDStatics {
    static private OpenAccess.RT.DecimalHelper decHelper;
    /// <summary>
    /// Invariant number format, so a decimal-to-string-to-BigDecimal round trip always uses '.' as
    /// the separator whatever the current culture; for example 12.5m becomes "12.5", never "12,5".
    /// </summary>
    static private System.IFormatProvider formatProvider;

    /// <summary>
    /// Compared with the jdbcType argument only when a null is bound without column metadata: these
    /// two codes get a default length of 255, and every other type gets 38.
    /// </summary>
    private const int SQL_TYPE_CHAR = 1;
    private const int SQL_TYPE_VARCHAR = 12;

    /// <summary>
    /// Type codes that select a conversion in set, get and toArrayNoNulls. In set, a JAVA_ code
    /// accepts either a java.lang wrapper or a boxed .NET value, while a DOTNET_ code of the same
    /// base type is cast straight to the wrapper. In get, the _NULL codes check wasNull and return
    /// null for SQL NULL.
    /// </summary>
    private const int JAVA_TYPE_JAVA_BOOLEAN = 1;
    private const int JAVA_TYPE_JAVA_BYTE = 2;
    private const int JAVA_TYPE_JAVA_SHORT = 3;
    private const int JAVA_TYPE_JAVA_INT = 4;
    private const int JAVA_TYPE_JAVA_LONG = 5;
    private const int JAVA_TYPE_JAVA_FLOAT = 6;
    private const int JAVA_TYPE_JAVA_DOUBLE = 7;
    private const int JAVA_TYPE_DOTNET_BOOLEAN = 9;
    private const int JAVA_TYPE_DOTNET_BYTE = 10;
    private const int JAVA_TYPE_DOTNET_SHORT = 11;
    private const int JAVA_TYPE_DOTNET_INT = 12;
    private const int JAVA_TYPE_DOTNET_LONG = 13;
    private const int JAVA_TYPE_DOTNET_FLOAT = 14;
    private const int JAVA_TYPE_DOTNET_DOUBLE = 15;
    private const int JAVA_TYPE_STRING = 17;
    private const int JAVA_TYPE_BIGDECIMAL = 18;
    private const int JAVA_TYPE_BIGINTEGER = 19;
    private const int JAVA_TYPE_DATE = 43;
    private const int JAVA_TYPE_DOTNET_UINT = 44;
    private const int JAVA_TYPE_DOTNET_ULONG = 45;
    private const int JAVA_TYPE_DOTNET_USHORT = 46;
    private const int JAVA_TYPE_DOTNET_UBYTE = 47;
    private const int JAVA_TYPE_DOTNET_DECIMAL = 48;
    private const int JAVA_TYPE_JAVA_BOOLEAN_NULL = 70;
    private const int JAVA_TYPE_JAVA_BYTE_NULL = 71;
    private const int JAVA_TYPE_DOTNET_SHORT_NULL = 72;
    private const int JAVA_TYPE_JAVA_INT_NULL = 73;
    private const int JAVA_TYPE_JAVA_LONG_NULL = 74;
    private const int JAVA_TYPE_JAVA_FLOAT_NULL = 75;
    private const int JAVA_TYPE_JAVA_DOUBLE_NULL = 76;
    private const int JAVA_TYPE_JAVAOBJECT = 77;
    private const int JAVA_TYPE_DOTNETOBJECT = 78;
    private const int JAVA_TYPE_DOTNET_UINT_NULL = 79;
    private const int JAVA_TYPE_DOTNET_ULONG_NULL = 80;
    private const int JAVA_TYPE_DOTNET_USHORT_NULL = 81;
    private const int JAVA_TYPE_DOTNET_UBYTE_NULL = 82;
    private const int JAVA_TYPE_DOTNET_DECIMAL_NULL = 83;
    private const int JAVA_TYPE_OBJECTID = 84;

    /// <summary>
    /// Private constructor: every member is static, so the class is never instantiated.
    /// </summary>
    private JdbcUtils(
        )
    {
    }

    /// <summary>
    /// Binds value at the 1-based-or-driver-defined index. A null value goes to setNull and returns
    /// early; otherwise the switch picks a setter by javaTypeCode, and each case returns. Codes
    /// with no case fall through to setObject. Column metadata (col) is optional, and each case
    /// that needs a length or scale has its own default for when col is null.
    /// </summary>
    [JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
    static public void set(
        OpenAccess.RT.sql.PreparedStatement ps,
        int index,
        System.Object value,
        int javaTypeCode,
        int jdbcType,
        com.valvirel.core.jdbc.metadata.JdbcColumn col)
    {
        if (value == null) {
            if (col == null) {
                // Without column metadata a null bind uses scale 9 and non-unicode, with length
                // 255 for CHAR/VARCHAR and 38 otherwise; for example jdbcType 12 gives
                // setNull(index, 12, 255, 9, false).
                ps.setNull(index, jdbcType, jdbcType == SQL_TYPE_CHAR || jdbcType == SQL_TYPE_VARCHAR ? 255 : 38, 9, false);
            }
            else {
                // With column metadata, the column's own length, scale and unicode flag describe
                // the null parameter.
                ps.setNull(index, jdbcType, col.length, col.scale, col.isUnicode);
            }
            return;
        }
        switch (javaTypeCode) {
            case JAVA_TYPE_JAVA_INT:
            case JAVA_TYPE_JAVA_INT_NULL:
            {
                // The value may arrive as a java.lang.Number wrapper or as a boxed Int32. Anything
                // that is not a Number is unboxed directly, so a boxed value of another type, such
                // as Int64, throws InvalidCastException here.
                if (!(value is java.lang.Number)) {
                    ps.setInt(index, ((System.Int32)value));
                } else {
                    ps.setInt(index, ((java.lang.Number)value).intValue());
                }
                return;
            }

            case JAVA_TYPE_DOTNET_INT:
            {
                // Unlike the JAVA_ variant, this code expects a java.lang.Number and casts to it
                // with no type test.
                ps.setInt(index, ((java.lang.Number)value).intValue());
                return;
            }

            case JAVA_TYPE_JAVA_SHORT:
            case JAVA_TYPE_DOTNET_SHORT_NULL:
            {
                // Same two-way pattern as the int case: a boxed Int16 is unboxed, and a Number
                // wrapper is narrowed through shortValue.
                if (!(value is java.lang.Number)) {
                    ps.setShort(index, ((System.Int16)value));
                } else {
                    ps.setShort(index, ((java.lang.Number)value).shortValue());
                }
                return;
            }

            case JAVA_TYPE_DOTNET_SHORT:
            {
                ps.setShort(index, ((java.lang.Number)value).shortValue());
                return;
            }

            case JAVA_TYPE_STRING:
            {
                // Strings take the column's unicode flag and length. Without a column they bind as
                // non-unicode with length 255, matching the null default for CHAR/VARCHAR.
                if (col != null) {
                    ps.setString(index, (System.String)value, col.isUnicode, col.length);
                }
                else {
                    ps.setString(index, (System.String)value, false, 255);
                }
                return;
            }

            case JAVA_TYPE_JAVA_BOOLEAN:
            case JAVA_TYPE_JAVA_BOOLEAN_NULL:
            {
                // Here the type test is on the .NET type, not on the wrapper: a System.Boolean is
                // unboxed, and anything else must be a java.lang.Boolean.
                if (value is System.Boolean) {
                    ps.setBoolean(index, ((System.Boolean)value));
                } else {
                    ps.setBoolean(index, ((java.lang.Boolean)value).booleanValue());
                }
                return;
            }

            case JAVA_TYPE_DOTNET_BOOLEAN:
            {
                ps.setBoolean(index, ((java.lang.Boolean)value).booleanValue());
                return;
            }

            case JAVA_TYPE_JAVA_BYTE:
            case JAVA_TYPE_JAVA_BYTE_NULL:
            {
                // A boxed SByte is unboxed; a Number wrapper is narrowed through byteValue.
                if (!(value is java.lang.Number)) {
                    ps.setByte(index, ((System.SByte)value));
                } else {
                    ps.setByte(index, ((java.lang.Number)value).byteValue());
                }
                return;
            }

            case JAVA_TYPE_DOTNET_BYTE:
            {
                ps.setByte(index, ((java.lang.Number)value).byteValue());
                return;
            }

            case JAVA_TYPE_BIGDECIMAL:
            {
                if (col != null) {
                    // Precision and scale come from the column, or default to 38 and 9, the same
                    // defaults used for a null bind.
                    ps.setBigDecimal(index, ((java.math.BigDecimal)value), col.length, col.scale);
                }
                else {
                    ps.setBigDecimal(index, ((java.math.BigDecimal)value), 38, 9);
                }
                return;
            }

            case JAVA_TYPE_BIGINTEGER:
            {
                // The BigInteger is wrapped in a BigDecimal and bound with scale 0, because an
                // integer has no fractional digits. Only the precision comes from the column (or
                // 38), and the column's scale is not used.
                ps.setBigDecimal(index, new java.math.BigDecimal(((java.math.BigInteger)value)), col == null ? 38 : col.length, 0);
                return;
            }

            case JAVA_TYPE_JAVA_DOUBLE:
            case JAVA_TYPE_JAVA_DOUBLE_NULL:
            {
                // A boxed Double binds unchanged; any other Number is widened through doubleValue,
                // so a java.lang.Integer 3 binds as 3.0.
                if (value is System.Double) {
                    ps.setDouble(index, ((System.Double) value));
                } else {
                    ps.setDouble(index, ((java.lang.Number) value).doubleValue());
                }
                return;
            }

            case JAVA_TYPE_DOTNET_DOUBLE:
            {
                ps.setDouble(index, ((java.lang.Number) value).doubleValue());
                return;
            }

            case JAVA_TYPE_JAVA_FLOAT:
            case JAVA_TYPE_JAVA_FLOAT_NULL:
            {
                // A boxed Single binds directly; any other Number goes through floatValue.
                if (value is System.Single) {
                    ps.setFloat(index, ((System.Single)value));
                } else {
                    ps.setFloat(index, ((java.lang.Number)value).floatValue());
                }
                return;
            }

            case JAVA_TYPE_DOTNET_FLOAT:
            {
                ps.setFloat(index, ((java.lang.Number)value).floatValue());
                return;
            }

            case JAVA_TYPE_JAVA_LONG:
            case JAVA_TYPE_JAVA_LONG_NULL:
            {
                // A boxed Int64 is unboxed; a Number wrapper is read through longValue.
                if (!(value is java.lang.Number)) {
                    ps.setLong(index, ((System.Int64)value));
                } else {
                    ps.setLong(index, ((java.lang.Number)value).longValue());
                }
                return;
            }

            case JAVA_TYPE_DOTNET_LONG:
            {
                ps.setLong(index, ((java.lang.Number)value).longValue());
                return;
            }

            case JAVA_TYPE_DOTNET_DECIMAL:
            case JAVA_TYPE_DOTNET_DECIMAL_NULL:
            {
                if (col != null) {
                    // The decimal crosses into BigDecimal through its invariant string, which
                    // keeps its scale: 1234.50m becomes "1234.50", a BigDecimal with scale 2. It
                    // is then bound with the column's precision and scale, or 38 and 9.
                    ps.setBigDecimal(index, new java.math.BigDecimal(((System.Decimal)value).ToString(formatProvider)), col.length, col.scale);
                }
                else {
                    ps.setBigDecimal(index, new java.math.BigDecimal(((System.Decimal)value).ToString(formatProvider)), 38, 9);
                }
                return;
            }

            case JAVA_TYPE_DOTNET_ULONG:
            case JAVA_TYPE_DOTNET_ULONG_NULL:
            {
                // Unsigned 64-bit values bind through setUInt64. A Number wrapper's signed long is
                // first converted by DecimalHelper.LongToUnsigned, and a boxed UInt64 is unboxed
                // as is.
                if (value is java.lang.Number) {
                    ps.setUInt64(index, OpenAccess.RT.DecimalHelper.LongToUnsigned(((java.lang.Number)value).longValue()));
                } else {
                    ps.setUInt64(index, ((System.UInt64)value));
                }
                return;
            }

            case JAVA_TYPE_DOTNET_UINT:
            case JAVA_TYPE_DOTNET_UINT_NULL:
            {
                if (value is java.lang.Number) {
                    // Unsigned 32-bit values bind through setLong, a wider signed type, so the
                    // whole unsigned range fits. DecimalHelper converts both the signed int of a
                    // wrapper and a boxed UInt32.
                    ps.setLong(index, OpenAccess.RT.DecimalHelper.IntToUnsigned(((java.lang.Number)value).intValue()));
                } else {
                    ps.setLong(index, OpenAccess.RT.DecimalHelper.UIntToUnsigned(((System.UInt32)value)));
                }
                return;
            }

            case JAVA_TYPE_DOTNET_USHORT:
            case JAVA_TYPE_DOTNET_USHORT_NULL:
            {
                if (value is java.lang.Number) {
                    // Unsigned 16-bit values are widened the same way and bound through setInt.
                    ps.setInt(index, OpenAccess.RT.DecimalHelper.ShortToUnsigned(((java.lang.Number)value).shortValue()));
                } else {
                    ps.setInt(index, OpenAccess.RT.DecimalHelper.UShortToUnsigned(((System.UInt16)value)));
                }
                return;
            }

            case JAVA_TYPE_DOTNET_UBYTE:
            case JAVA_TYPE_DOTNET_UBYTE_NULL:
            {
                if (value is java.lang.Number) {
                    // Unsigned 8-bit values are widened and bound through setShort.
                    ps.setShort(index, OpenAccess.RT.DecimalHelper.ByteToUnsigned(((java.lang.Number)value).byteValue()));
                } else {
                    ps.setShort(index, OpenAccess.RT.DecimalHelper.UByteToUnsigned(value));
                }
                return;
            }

			default:
            {
                // Without column metadata the fallback uses scale 9.
                ps.setObject(index, value, jdbcType, col == null ? 9 : col.scale);
                return;
            }
        }
    }

    /// <summary>
    /// Overload for callers that already hold a primitive int, which avoids boxing. Narrower codes
    /// cast the int, and C#'s default unchecked casts keep only the low bits, so (short)70000 binds
    /// 4464. There is no null handling and no column metadata. Codes not listed, such as long,
    /// string or decimal, throw.
    /// </summary>
    [JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
    static public void set(
        OpenAccess.RT.sql.PreparedStatement ps,
        int index,
        int value,
        int javaTypeCode,
        int jdbcType)
    {
        switch (javaTypeCode) {
            case JAVA_TYPE_JAVA_INT:
            case JAVA_TYPE_DOTNET_INT:
            case JAVA_TYPE_JAVA_INT_NULL:
            {
                ps.setInt(index, value);
                break;
            }

            case JAVA_TYPE_JAVA_SHORT:
            case JAVA_TYPE_DOTNET_SHORT:
            {
                ps.setShort(index, (short) value);
                break;
            }

            case JAVA_TYPE_JAVA_BYTE:
            case JAVA_TYPE_DOTNET_BYTE:
            {
                ps.setByte(index, (sbyte) value);
                break;
            }

            case JAVA_TYPE_DOTNET_UINT:
            case JAVA_TYPE_DOTNET_UINT_NULL:
            {
                // Unsigned codes take the same widened setters as the object overload: uint binds
                // through setLong, ushort through setInt and ubyte through setShort.
                ps.setLong(index, OpenAccess.RT.DecimalHelper.IntToUnsigned(value));
                break;
            }

            case JAVA_TYPE_DOTNET_USHORT:
            case JAVA_TYPE_DOTNET_USHORT_NULL:
            {
                ps.setInt(index, OpenAccess.RT.DecimalHelper.ShortToUnsigned((short) value));
                break;
            }

            case JAVA_TYPE_DOTNET_UBYTE:
            case JAVA_TYPE_DOTNET_UBYTE_NULL:
            {
                ps.setShort(index, OpenAccess.RT.DecimalHelper.ByteToUnsigned((sbyte) value));
                break;
            }

            case JAVA_TYPE_DOTNET_SHORT_NULL:
            {
                ps.setShort(index, (short) value);
                break;
            }

            case JAVA_TYPE_JAVA_BYTE_NULL: {
                ps.setByte(index, (sbyte) value);
                break;
            }
			default: {
                // Reaching this point means the caller used this overload for a type code it does
                // not support. The message includes the code to help diagnose the call.
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal("set(...int...) called for javaTypeCode " + javaTypeCode);
            }
        }
    }

    /// <summary>
    /// Reads a column with createJavaWrapper set to true, so primitive codes return java.lang
    /// wrapper objects.
    /// </summary>
    [JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
    static public System.Object get(
        OpenAccess.RT.sql.ResultSet rs,
        int index,
        int javaTypeCode,
        int scale)
    {
        return get(rs, index, javaTypeCode, scale, true);
    }

    /// <summary>
    /// Reads column index and converts it by javaTypeCode. When createJavaWrapper is true, JAVA_
    /// codes return java.lang wrappers; when false, they return boxed .NET primitives. DOTNET_
    /// codes return wrappers either way. Codes without _NULL return whatever the driver's primitive
    /// getter gives for SQL NULL, not null. The _NULL codes call wasNull straight after the read,
    /// because wasNull reports on the most recently read column.
    /// </summary>
    [JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
    static public System.Object get(
        OpenAccess.RT.sql.ResultSet rs,
        int index,
        int javaTypeCode,
        int scale,
        bool createJavaWrapper)
    {
        switch (javaTypeCode) {
            case JAVA_TYPE_JAVA_INT: {
                if (createJavaWrapper) {
                    return new java.lang.Integer(rs.getInt(index));
                }
                return rs.getInt(index);
            }
            case JAVA_TYPE_DOTNET_INT: {
                return new java.lang.Integer(rs.getInt(index));
            }
            case JAVA_TYPE_JAVA_SHORT:{
                if (createJavaWrapper) {
                    return new java.lang.Short(rs.getShort(index));
                }
                return rs.getShort(index);
            }
            case JAVA_TYPE_DOTNET_SHORT: {
                return new java.lang.Short(rs.getShort(index));
            }
            case JAVA_TYPE_STRING:{
                return rs.getString(index);
            }
            case JAVA_TYPE_JAVA_BOOLEAN: {
                if (createJavaWrapper) {
                    return rs.getBoolean(index) ? java.lang.Boolean.TRUE : java.lang.Boolean.FALSE;
                }
                // Returns a boxed System.Boolean instead of the shared java.lang.Boolean
                // constants.
                return rs.getBoolean(index) ? true : false;
            }
            case JAVA_TYPE_DOTNET_BOOLEAN: {
                return rs.getBoolean(index) ? java.lang.Boolean.TRUE : java.lang.Boolean.FALSE;
            }
            case JAVA_TYPE_JAVA_BYTE:{
                if (createJavaWrapper) {
                    return new java.lang.Byte(rs.getByte(index));
                }
                return rs.getByte(index);
            }
            case JAVA_TYPE_DOTNET_BYTE:{
                return new java.lang.Byte(rs.getByte(index));
            }
            case JAVA_TYPE_BIGDECIMAL:{
                return rs.getBigDecimal(index);
            }
            case JAVA_TYPE_BIGINTEGER: {
                java.math.BigDecimal v = rs.getBigDecimal(index);
                // A null BigDecimal means SQL NULL and is passed through as null. Otherwise
                // toBigInteger drops any fractional part.
                return v == null ? (System.Object)null : v.toBigInteger();
            }
            case JAVA_TYPE_JAVA_DOUBLE:{
                if (createJavaWrapper) {
                    return new java.lang.Double(rs.getDouble(index));
                }
                return rs.getDouble(index);
            }
            case JAVA_TYPE_DOTNET_DOUBLE: {
                return new java.lang.Double(rs.getDouble(index));
            }
            case JAVA_TYPE_JAVA_FLOAT:{
                if (createJavaWrapper) {
                    return new java.lang.Float(rs.getFloat(index));
                }
                return rs.getFloat(index);
            }
            case JAVA_TYPE_DOTNET_FLOAT:{
                return new java.lang.Float(rs.getFloat(index));
            }
            case JAVA_TYPE_JAVA_LONG:{
                if (createJavaWrapper) {
                    return new java.lang.Long(rs.getLong(index));
                }
                return rs.getLong(index);
            }
            case JAVA_TYPE_DOTNET_LONG: {
                return new java.lang.Long(rs.getLong(index));
            }
            case JAVA_TYPE_DOTNET_ULONG:{
                // The column is read as UInt64. The wrapper path reinterprets its bits as a signed
                // long, so 18446744073709551615 comes back as java.lang.Long -1, while the
                // unwrapped path keeps the unsigned value.
                return createJavaWrapper ? (System.Object) new java.lang.Long((System.Int64) rs.getUInt64(index)) : rs.getUInt64(index);
            }
            case JAVA_TYPE_DATE:{
                return rs.getDateTime(index);
            }
            case JAVA_TYPE_DOTNET_DECIMAL: {
                java.math.BigDecimal v = rs.getBigDecimal(index);
                // Parsed with the same invariant provider that set used to format the decimal, so
                // the separator matches in both directions.
                return v == null ? (System.Object)null : System.Decimal.Parse(v.ToString(), JdbcUtils.formatProvider);
            }
            case JAVA_TYPE_DOTNET_UINT: {
                // Stored wider as a long. The long-to-int-to-uint casts keep the low 32 bits:
                // 4294967295 becomes int -1 and then uint 4294967295. The wrapper path stops at
                // the signed int, giving Integer -1.
                return createJavaWrapper ? (System.Object) new java.lang.Integer( (System.Int32) rs.getLong(index))
                        : ( System.UInt32) (System.Int32) rs.getLong(index);
            }
            case JAVA_TYPE_DOTNET_USHORT: {
                // Same idea at 16 bits: an int of 65535 becomes short -1, then ushort 65535. The
                // wrapper carries the signed -1.
                return createJavaWrapper ? (System.Object) new java.lang.Short( (System.Int16) rs.getInt(index))
                        : ( System.UInt16) (System.Int16) rs.getInt(index);
            }
            case JAVA_TYPE_DOTNET_UBYTE: {
                // Read as a short. The wrapper narrows to SByte (255 becomes -1), and the
                // unwrapped path to Byte (255 stays 255).
                return createJavaWrapper ? (System.Object) new java.lang.Byte( (System.SByte) rs.getShort(index))
                        : (System.Byte) rs.getShort(index);
            }
            case JAVA_TYPE_JAVAOBJECT: {
                System.Object val = rs.getObject(index);
                // wasNull is checked after getObject so that SQL NULL reliably comes back as null,
                // whatever object the driver returned.
                System.Object result = rs.wasNull() ? (System.Object)null : val;
                return result;
            }
            case JAVA_TYPE_DOTNETOBJECT: {
                // Read through getDateTime, which yields a non-nullable DateTime, so wasNull is
                // the only way this code can detect SQL NULL.
                System.DateTime val = rs.getDateTime(index);
                System.Object result = rs.wasNull() ? (System.Object)null : val;
                return result;
            }
            case JAVA_TYPE_JAVA_INT_NULL: {
                System.Int32 val = rs.getInt(index);
                System.Object result = rs.wasNull() ? (System.Object)null : (System.Object) val;
                return result;
            }
            case JAVA_TYPE_DOTNET_UINT_NULL: {
                System.Int64 val = rs.getLong(index);
                // Same low-32-bit cast chain as DOTNET_UINT, but null when the column was SQL
                // NULL.
                System.Object result = rs.wasNull() ? (System.Object)null : (System.UInt32) (System.Int32) val;
                return result;
            }
            case JAVA_TYPE_DOTNET_SHORT_NULL: {
                System.Int16 val = rs.getShort(index);
                System.Object result = rs.wasNull() ? (System.Object)null : (System.Object) val;
                return result;
            }
            case JAVA_TYPE_DOTNET_USHORT_NULL: {
                System.Int32 val = rs.getInt(index);
                // Same int-to-short-to-ushort chain as DOTNET_USHORT, applied only when the column
                // was not NULL.
                System.Object result = rs.wasNull() ? (System.Object)null : (System.UInt16) (System.Int16) val;
                return result;
            }
            case JAVA_TYPE_JAVA_LONG_NULL: {
                System.Int64 val = rs.getLong(index);
                System.Object result = rs.wasNull() ? (System.Object)null : (System.Object) val;
                return result;
            }
            case JAVA_TYPE_DOTNET_ULONG_NULL: {
                java.math.BigDecimal val = rs.getBigDecimal(index);
                // The ternary tests wasNull before val is dereferenced, so a NULL column never
                // calls longValue on null. BigDecimal.longValue keeps the low 64 bits, and the
                // ulong cast reinterprets them, so 18446744073709551615 survives the round trip.
                System.Object result = rs.wasNull() ? (System.Object)null : (System.UInt64) val.longValue();
                return result;
            }
            case JAVA_TYPE_DOTNET_DECIMAL_NULL: {
                java.math.BigDecimal val = rs.getBigDecimal(index);
                System.Object result = rs.wasNull() ? (System.Object)null : System.Decimal.Parse(val.ToString(), JdbcUtils.formatProvider);
                return result;
            }
            case JAVA_TYPE_OBJECTID: {
                // Returns the driver's object without a wasNull check.
                System.Object val = rs.getObject(index);
                return val;
            }
            case JAVA_TYPE_JAVA_FLOAT_NULL: {
                System.Single val = rs.getFloat(index);
                System.Object result = rs.wasNull() ? (System.Object)null : (System.Object) val;
                return result;
            }
            case JAVA_TYPE_JAVA_DOUBLE_NULL: {
                System.Double val = rs.getDouble(index);
                System.Object result = rs.wasNull() ? (System.Object)null : (System.Object) val;
                return result;
            }
            case JAVA_TYPE_JAVA_BOOLEAN_NULL: {
                System.Boolean val = rs.getBoolean(index);
                System.Object result = rs.wasNull() ? (System.Object)null : (object) val;
                return result;
            }
            case JAVA_TYPE_JAVA_BYTE_NULL: {
                System.SByte val = rs.getByte(index);
                System.Object result = rs.wasNull() ? (System.Object)null : (System.Object) val;
                return result;
            }
            case JAVA_TYPE_DOTNET_UBYTE_NULL: {
                System.Int16 val = rs.getShort(index);
                // Read widened as a short and cast down to Byte when not NULL.
                System.Object result = rs.wasNull() ? (System.Object)null : (System.Byte) val;
                return result;
            }
            default: {
                // Codes without a case, for example JAVA_TYPE_DATE is handled above but any
                // unlisted code is not, fall back to the driver's own object mapping.
                return rs.getObject(index);
            }
        }
    }

    /// <summary>
    /// Copies a list of non-null wrappers into an array typed by javaTypeCode. Each element is cast
    /// to the wrapper that code expects, so a null or a differently typed element throws. The
    /// expected wrapper is the widened one for unsigned codes: Integer for ushort, Short for ubyte,
    /// Long for uint. An empty list gives an empty array.
    /// </summary>
    [JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
    static public System.Object toArrayNoNulls(
        java.util.ArrayList values,
        int javaTypeCode)
    {
        int size = values.size();
        switch (javaTypeCode) {
            case JAVA_TYPE_JAVA_INT:
            case JAVA_TYPE_DOTNET_INT:
            case JAVA_TYPE_DOTNET_USHORT: {
                int[] a = new int[size];
                // Filling from the last index down is order-independent: each slot i takes element
                // i.
                for (int i = a.Length - 1; i >= 0; i--) {
                    a[i] = ((java.lang.Integer) values.get(i)).intValue();
                }
                return a;
            }
            case JAVA_TYPE_JAVA_SHORT:
            case JAVA_TYPE_DOTNET_SHORT:
            case JAVA_TYPE_DOTNET_UBYTE: {
                short[] a = new short[size];
                for (int i = a.Length - 1; i >= 0; i--) {
                    a[i] = ((java.lang.Short) values.get(i)).shortValue();
                }
                return a;
            }
            case JAVA_TYPE_STRING: {
                System.String[] a = new System.String[size];
                // The array is presized to the list's size, so toArray fills this array in place,
                // and returning a is equivalent to returning toArray's result.
                values.toArray(a);
                return a;
            }
            case JAVA_TYPE_JAVA_BOOLEAN:
            case JAVA_TYPE_DOTNET_BOOLEAN: {
                System.Boolean[] a = new System.Boolean[size];
                for (int i = a.Length - 1; i >= 0; i--) {
                    a[i] = ((java.lang.Boolean) values.get(i)).booleanValue();
                }
                return a;
            }
            case JAVA_TYPE_JAVA_BYTE:
            case JAVA_TYPE_DOTNET_BYTE: {
                System.SByte[] a = new System.SByte[size];
                for (int i = a.Length - 1; i >= 0; i--) {
                    a[i] = ((java.lang.Byte) values.get(i)).byteValue();
                }
                return a;
            }
            case JAVA_TYPE_BIGDECIMAL: {
                java.math.BigDecimal[] a = new java.math.BigDecimal[size];
                values.toArray(a);
                return a;
            }
            case JAVA_TYPE_BIGINTEGER: {
                java.math.BigInteger[] a = new java.math.BigInteger[size];
                values.toArray(a);
                return a;
            }
            case JAVA_TYPE_JAVA_DOUBLE:
            case JAVA_TYPE_DOTNET_DOUBLE: {
                System.Double[] a = new System.Double[size];
                for (int i = a.Length - 1; i >= 0; i--) {
                    a[i] = ((java.lang.Double) values.get(i)).doubleValue();
                }
                return a;
            }
            case JAVA_TYPE_JAVA_FLOAT:
            case JAVA_TYPE_DOTNET_FLOAT: {
                System.Single[] a = new System.Single[size];
                for (int i = a.Length - 1; i >= 0; i--) {
                    a[i] = ((java.lang.Float) values.get(i)).floatValue();
                }
                return a;
            }
            case JAVA_TYPE_DOTNET_UINT: {
                System.Int64[] a = new System.Int64[size];
                for (int i = a.Length - 1; i >= 0; i--) {
                    a[i] = ((java.lang.Long) values.get(i)).longValue();
                }
                return a;
            }
            case JAVA_TYPE_JAVA_LONG:
            case JAVA_TYPE_DOTNET_LONG:
            case JAVA_TYPE_DOTNET_ULONG:
            case JAVA_TYPE_DOTNET_DECIMAL: {
                throw new java.lang.RuntimeException(
                        "not implemented: JdbcUtils.toArrayNoNulls for System.Int64 and System.Decimal");
            }
            default: {
                // Other codes get a plain object array.
                return values.toArray();
            }
        }
    }

    /// <summary>
    /// Formats an exception for logs. An SQLException is followed by every exception chained
    /// through getNextException, each on its own line, so a chain e1 to e2 gives "e1\ne2". Any
    /// other Throwable uses its own ToString.
    /// </summary>
    static public System.String toString(
        java.lang.Throwable x)
    {
        if (x is OpenAccess.RT.sql.SQLException) {
            java.lang.StringBuffer sb = new java.lang.StringBuffer();
            sb.append(x);
            OpenAccess.RT.sql.SQLException e = (OpenAccess.RT.sql.SQLException) x;
            for (e = e.getNextException(); e != null; e = e.getNextException()) {
                sb.append('\n');
                sb.append(e);
                // If the appended exception text already ended with a newline, that one trailing
                // character is removed so chained entries stay one line apart.
                int n = sb.length() - 1;
                if (sb.charAt(n) == '\n') {
                    sb.setLength(n);
                }
            }
            return sb.ToString();
        }
        else {
            return x.ToString();
        }
    }

    /// <summary>
    /// Builds the SQL text plus a parameter section. Parameter values are only available when the
    /// statement is the logging pooled subtype. With a batch count of 3, three lines follow for
    /// entries 0, 1 and 2; with a count of 0, the single last-executed parameter string is used.
    /// </summary>
    static public System.String getPreparedStatementInfo(
        System.String sql,
        OpenAccess.RT.sql.PreparedStatement ps)
    {
        java.lang.StringBuffer sb = new java.lang.StringBuffer();
        sb.append(sql);
        sb.append('\n');
        if (ps is com.valvirel.core.jdbc.conn.PooledPSWithParamLogging) {
            sb.append("Params: ");
            com.valvirel.core.jdbc.conn.PooledPSWithParamLogging lps = (com.valvirel.core.jdbc.conn.PooledPSWithParamLogging)
                    ps;
            int paramSets = lps.getLastBatchCount();
            if (paramSets > 0) {
                for (int i = 0; i < paramSets; i++) {
                    sb.append('\n');
                    sb.append(lps.getLastExecParamsString(i));
                }
            }
            else {
                sb.append(lps.getLastExecParamsString());
            }
        }
        else {
            sb.append("(set event logging to all to see parameter values)");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Like the two-argument form, but reports only the parameters of one batch entry, given by
    /// batchEntry.
    /// </summary>
    static public System.String getPreparedStatementInfo(
        System.String sql,
        OpenAccess.RT.sql.PreparedStatement ps,
        int batchEntry)
    {
        java.lang.StringBuffer sb = new java.lang.StringBuffer();
        sb.append(sql);
        sb.append('\n');
        if (ps is com.valvirel.core.jdbc.conn.PooledPSWithParamLogging) {
            sb.append("Params: ");
            com.valvirel.core.jdbc.conn.PooledPSWithParamLogging lps = (com.valvirel.core.jdbc.conn.PooledPSWithParamLogging)
                ps;
            sb.append(lps.getLastExecParamsString(batchEntry));
        }
        else {
            sb.append("(set event logging to all to see parameter data)");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Runs before any static member is used, so formatProvider is already set when set or get
    /// first converts a decimal.
    /// </summary>
    static JdbcUtils() {
        decHelper = new OpenAccess.RT.DecimalHelper();
        formatProvider = System.Globalization.NumberFormatInfo.InvariantInfo;
    }
}
}
