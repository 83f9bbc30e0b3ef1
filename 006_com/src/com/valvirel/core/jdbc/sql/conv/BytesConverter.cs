using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Reads and writes a binary column as a byte array.
	/// </summary>
	public class BytesConverter : JdbcConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			return rs.getBytes(index);
		}

		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				// The NULL is sent with the column's own type, length, scale and unicode flag.
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else
			{
				sbyte[] bytes = (sbyte[])value;
				// The whole array is written with its own length. A value that is not an sbyte[]
				// throws at the cast.
				ps.setBytes(index, bytes, bytes.Length);
			}
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(sbyte[])));
		}

		public class Factory : NoArgJdbcConverterFactory
		{
			private BytesConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new BytesConverter();
				}
				return converter;
			}
		}
	}
}
