using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// Reads and writes a long text column (e.g. LONGTEXT) as a String through an ASCII stream.
	/// </summary>
	public class AsciiStreamConverter : JdbcConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			java.io.InputStream stream = rs.getAsciiStream(index);
			if (stream == null)
			{
				return null;
			}
			try
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// read gives one byte from 0 to 255, or -1 at the end. Each byte becomes the char
				// with that code, so 0xE9 becomes U+00E9.
				for (int c = stream.read(); c >= 0; c = stream.read())
				{
					sb.Append((char)c);
				}
				return sb.ToString();
			}
			catch (java.io.IOException e)
			{
				// An IOException is raised as a fatal datastore error that names the column.
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().fatalDatastore("Error reading " + col + ": " + e.getMessage(), e);
			}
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
				sbyte[] bytes = new sbyte[s.Length];
				for (int i = 0; i < bytes.Length; i++)
				{
					// Each char keeps only its low 8 bits. The length passed is the char count,
					// which equals the byte count.
					bytes[i] = (sbyte)s[i];
				}
				ps.setAsciiStream(index, new java.io.ByteArrayInputStream(bytes), bytes.Length);
			}
		}

		public override Class getValueType()
		{
			return com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(String)));
		}

		public class Factory : NoArgJdbcConverterFactory
		{
			private AsciiStreamConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				// The converter has no state, so one instance serves every column; col and args
				// are ignored.
				if (converter == null)
				{
					converter = new AsciiStreamConverter();
				}
				return converter;
			}
		}
	}
}
