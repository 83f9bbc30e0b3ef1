using System;
using java.lang;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.sql.conv {
/**
 * Converter for java.sql.Timestamp fields that can allow nulls.
 */
public class NullDateTimeConverter : JdbcConverterBase {

	public class Factory : NoArgJdbcConverterFactory {
		private NullDateTimeConverter converter;

		public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, object args, JdbcTypeRegistry jdbcTypeRegistry) {
			if (converter == null) {
				converter = new NullDateTimeConverter();
			}
			return converter;
		}
	}
	
	private static readonly long offset;
	private static OpenAccess.Reflect.Class typ;

	/**
	 * Gets the java.sql.Timestamp value at the specified index in rs.
	 * Returns null if the DB value is null.
	 */
	public override object get(OpenAccess.RT.sql.ResultSet rs, int index, 
		com.valvirel.core.jdbc.metadata.JdbcColumn col) 
	{
		object value = (rs.getDateTime(index));

		// wasNull is checked after the read because it reports the column just fetched.
		return (value == null || rs.wasNull() ? null : (object)(DateTime)value);
	}
		
	/**
	 * Updates field at the specified in ps to value which may be null.
	 */
	public override void set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, System.Object value)
	{
		if (value == null) {
			ps.setNull(index, col.jdbcType, col.length, col.scale, false);
		} else {
			// Delegates to DateTimeConverter, so a DateTime is always written through setDateTime.
			DateTimeConverter.setDateTime(ps, index, col, value);
		}
	}

	public override OpenAccess.Reflect.Class getValueType()
	{
		// Same lazy lookup as the timestamp variant; falls back to DateTime when the nullable type
		// lookup returns null.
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
