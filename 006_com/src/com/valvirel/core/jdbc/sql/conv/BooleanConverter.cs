using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Reads and writes a bool through getBoolean/setBoolean, for servers with a BIT column type.
	/// A SQL NULL reads as null.
	/// </summary>
	public class BooleanConverter : JdbcConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			bool b = rs.getBoolean(index);
			// getBoolean gives false for SQL NULL, so wasNull must be checked after it to tell a
			// stored false from NULL.
			if (rs.wasNull())
			{
				return null;
			}
			return b;
		}

		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else if (value is java.lang.Boolean)
			{
				ps.setBoolean(index, ((java.lang.Boolean)value).booleanValue());
			}
			else
			{
				// A value that is not a java.lang.Boolean must be a boxed bool, or this cast
				// throws InvalidCastException.
				ps.setBoolean(index, (bool)value);
			}
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Boolean.TYPE);
		}

		public class Factory : NoArgJdbcConverterFactory
		{
			private BooleanConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new BooleanConverter();
				}
				return converter;
			}
		}
	}
}
