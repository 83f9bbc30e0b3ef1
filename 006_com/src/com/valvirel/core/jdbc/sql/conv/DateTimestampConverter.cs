using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Stores a java.util.Date in a timestamp column. The value read back is a plain Date, not the
	/// Timestamp the driver returns.
	/// </summary>
	public class DateTimestampConverter : JdbcConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			Timestamp t = rs.getTimestamp(index);
			// A SQL NULL comes back as null, not as a Date.
			if (t == null)
			{
				return null;
			}
			// getTime keeps milliseconds only, so any nanoseconds below a millisecond are lost
			// here.
			return new java.util.Date(t.getTime());
		}

		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else
			{
				ps.setTimestamp(index, new Timestamp(((java.util.Date)value).getTime()));
			}
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Date)));
		}

		public class Factory : NoArgJdbcConverterFactory
		{
			private DateTimestampConverter converter;

			/// <summary>
			/// The converter holds no state, so one instance serves every column; col and args are
			/// ignored.
			/// </summary>
			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new DateTimestampConverter();
				}
				return converter;
			}
		}
	}
}
