using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// As BytesConverter, but a null is bound as BINARY (-2) whatever the column type, for
	/// drivers that reject a null bound with the BLOB type.
	/// </summary>
	public class NullBytesAsBinaryConverter : BytesConverter
	{
		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, -2, col.length, col.scale, col.isUnicode);
			}
			else
			{
				base.set(ps, index, col, value);
			}
		}

		public new class Factory : NoArgJdbcConverterFactory
		{
			private NullBytesAsBinaryConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new NullBytesAsBinaryConverter();
				}
				return converter;
			}
		}
	}
}
