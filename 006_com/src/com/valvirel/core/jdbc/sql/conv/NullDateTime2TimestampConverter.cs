using System;
using java.lang;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.sql.conv {
/**
 * Converter for java.sql.Timestamp fields that can allow nulls.
 */
public class NullDateTime2TimestampConverter : JdbcConverterBase {

	/// <summary>
	/// Cached on first call to getValueType and shared by all instances.
	/// </summary>
	private static OpenAccess.Reflect.Class typ;

	public class Factory : NoArgJdbcConverterFactory {
		private NullDateTime2TimestampConverter converter;

		public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, object args, JdbcTypeRegistry jdbcTypeRegistry) {
			if (converter == null) {
				converter = new NullDateTime2TimestampConverter();
			}
			return converter;
		}
	}
	
	/**
	 * Gets the java.sql.Timestamp value at the specified index in rs.
	 * Returns null if the DB value is null.
	 */
	public override object get(OpenAccess.RT.sql.ResultSet rs, int index, 
		com.valvirel.core.jdbc.metadata.JdbcColumn col) 
	{
		OpenAccess.RT.sql.Timestamp value = rs.getTimestamp(index);
		// Returns null for a database null; otherwise the value is clamped and converted by
		// DateTime2TimestampConverter.getDateTime.
		return (value == null || rs.wasNull() ? null : (object)DateTime2TimestampConverter.getDateTime(value));
	}
		
	/**
	 * Updates field at the specified in ps to value which may be null.
	 */
	public override void set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
	{
		if (value == null) {
			ps.setNull(index, col.jdbcType, col.length, col.scale, false);
		} else {
			// Non-null values reuse the shared setter, so the same type rules apply.
			DateTime2TimestampConverter.setDateTime(ps, index, col, value);
		}
	}

	public override OpenAccess.Reflect.Class getValueType()
	{
		// Resolves the nullable DateTime type once; if the lookup returns null, plain DateTime is
		// reported instead.
		if (typ == null)
		{
			if (OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(
				"System.Nullable`1[[System.DateTime") == null)
				typ = OpenAccess.RT.ClassHelper.FromClass(
					java.lang.Class.FromType(typeof(DateTime)));
			else
				typ = OpenAccess.RT.ClassHelper.FromType(
					OpenAccess.SPI.Util.DotNetMetaDataHelper.GetDotNetNullableType(
					"System.Nullable`1[[System.DateTime"));
		}
		return typ;
	}
}
}
