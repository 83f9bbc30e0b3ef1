using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Reads and writes a Timestamp as it is, nanoseconds included.
	/// </summary>
	public class TimestampConverter : JdbcConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			// A SQL NULL is returned as null.
			return rs.getTimestamp(index);
		}

		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else
			{
				// value must be a Timestamp; a plain java.util.Date fails this cast.
				ps.setTimestamp(index, (Timestamp)value);
			}
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(Timestamp)));
		}

		public class Factory : NoArgJdbcConverterFactory
		{
			private TimestampConverter converter;

			/// <summary>
			/// Stateless, so one instance serves every column; col and args are ignored.
			/// </summary>
			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new TimestampConverter();
				}
				return converter;
			}
		}
	}
}
