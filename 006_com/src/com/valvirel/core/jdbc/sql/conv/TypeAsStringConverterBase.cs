using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Base for converters that store a value as its text. Subclasses rebuild the value from the
	/// text in fromString; the text written is toString of the value.
	/// </summary>
	public abstract class TypeAsStringConverterBase : JdbcConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			String s = rs.getString(index);
			if (s == null)
			{
				return null;
			}
			return fromString(s);
		}

		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else
			{
				ps.setString(index, toString(value), col.isUnicode, col.length);
			}
		}

		public abstract Object fromString(String s);

		public virtual String toString(Object value)
		{
			return value.ToString();
		}
	}
}
