/*
 * Converts a column to and from a plain String with no processing: get returns getString at the
 * index as is, and set casts the value to String and passes it to setString with the column's
 * isUnicode and length.
 */
using com.ms.vjsharp;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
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
	public class DummyStringConverter : JdbcConverterBase
	{
		public static readonly DummyStringConverter INSTANCE;

		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			// Returns whatever getString gives, including null for a NULL column, with no
			// trimming.
			String result = rs.getString(index);
			return result;
		}

		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			// A value that is not a String throws InvalidCastException at the cast. A null value
			// is not turned into setNull; it reaches setString as a null reference.
			ps.setString(index, (String)value, col.isUnicode, col.length);
		}

		public override Class getValueType()
		{
			Class result = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(String)));
			return result;
		}
	}
}
