using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Stores a char in a CHAR(1) column. An empty or NULL column reads as null.
	/// </summary>
	public class CharConverter : JdbcConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			String s = rs.getString(index);
			// An empty string reads as null just like SQL NULL, so the two cannot be told apart on
			// read.
			if (s == null || s.Length == 0)
			{
				return null;
			}
			// Only the first char is kept: "ab" reads as 'a'.
			return s[0];
		}

		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else if (value is java.lang.Character)
			{
				ps.setChar(index, ((java.lang.Character)value).charValue(), col.isUnicode);
			}
			else
			{
				// A value that is not a java.lang.Character must be a boxed char, or this cast
				// throws.
				ps.setChar(index, (char)value, col.isUnicode);
			}
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Character.TYPE);
		}

		public class Factory : NoArgJdbcConverterFactory
		{
			private CharConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new CharConverter();
				}
				return converter;
			}
		}
	}
}
