using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Reads and writes a CLOB (text) column as a String.
	/// </summary>
	public class ClobStringConverter : JdbcConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			// The CLOB is read as one whole string through getString.
			return rs.getString(index);
		}

		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else
			{
				String s = (String)value;
				// The length passed is s.Length, counted in UTF-16 chars, so it is 5 for "hello".
				ps.setString(index, s, col.isUnicode, s.Length);
			}
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(String)));
		}

		public class Factory : NoArgJdbcConverterFactory
		{
			private ClobStringConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new ClobStringConverter();
				}
				return converter;
			}
		}
	}
}
