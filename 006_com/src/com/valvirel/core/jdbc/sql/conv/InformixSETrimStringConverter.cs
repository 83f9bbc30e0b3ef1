/*
 * Reads strings with trailing blanks and control characters cut off and writes them unchanged. get
 * walks back from the last character while it is at or below a space. It then returns the original
 * string when nothing was dropped, or else the prefix up to the last kept character. set binds
 * null with SQL type code 1 and the column's size settings, and otherwise calls setString with
 * isUnicode and length. The nested Factory gives every column one shared instance.
 */
using com.ms.vjsharp.cor;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.util.classhelper;
using com.valvirel.core.jdbc.sql.conv;
using OpenAccess.RT;
using OpenAccess.RT.sql;
using OpenAccess.Reflect;
using System;
using System.Runtime.CompilerServices;
namespace com.valvirel.core.jdbc.sql.conv
{
	public class InformixSETrimStringConverter : JdbcConverterBase
	{
		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			String s = rs.getString(index);
			if (s == null)
			{
				return null;
			}
			// Example: for "ab  ", last is 3 and end stops at 1, so substring(0, 2) gives "ab". An
			// all-blank string ends with end at -1 and yields the empty string.
			int last = com.ms.vjsharp.lang.StringImpl.length(s) - 1;
			int end = last;
			while (end >= 0 && com.ms.vjsharp.lang.StringImpl.charAt(s, end) <= ' ')
			{
				end--;
			}
			// Nothing was trimmed, so the original instance is returned without copying. An empty
			// string also lands here, since last and end are both -1.
			if (end == last)
			{
				return s;
			}
			return com.ms.vjsharp.lang.StringImpl.substring(s, 0, end + 1);
		}

		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				// Null is bound with the fixed type code 1 rather than col.jdbcType.
				ps.setNull(index, 1, col.length, col.scale, col.isUnicode);
			}
			else
			{
				ps.setString(index, (String)value, col.isUnicode, col.length);
			}
		}

		public override Class getValueType()
		{
			Class result = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(String)));
			return result;
		}

		[JavaFlags(41)]
		public class Factory : NoArgJdbcConverterFactory
		{
			/// <summary>
			/// Created on the first createJdbcConverter call and shared by all columns; the
			/// arguments are ignored.
			/// </summary>
			private new InformixSETrimStringConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new InformixSETrimStringConverter();
				}
				JdbcConverter result = (JdbcConverter)converter;
				return result;
			}
		}
	}
}
