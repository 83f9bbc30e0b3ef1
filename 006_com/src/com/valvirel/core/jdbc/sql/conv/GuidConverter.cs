/*
 * Stores Guid fields as text: get parses the column string back into a Guid, and set writes the
 * value's string form. Factory hands out one shared instance.
 */
using System;
using java.lang;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.sql.conv {
public class GuidConverter : JdbcConverterBase{

	public class Factory : NoArgJdbcConverterFactory {
		private GuidConverter converter;

		public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, object args, JdbcTypeRegistry jdbcTypeRegistry) {
			if (converter == null) {
				converter = new GuidConverter();
			}
			return converter;
		}
	}

	public override object get(OpenAccess.RT.sql.ResultSet rs, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col)  
	{
		// A null column value gives null; a string not in Guid format throws here.
		string s = rs.getString(index);
		if (s == null) {
			return null;
		}
		return new Guid(s);
	}
		
	public override void set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, object value) 
	{
		// Uses the column's unicode flag and length, and the text must stay in a form the Guid
		// constructor in get can parse back.
		ps.setString(index, ObjectImpl.toString(value), col.isUnicode, col.length);
	}

	public override OpenAccess.Reflect.Class getValueType()
	{
		return 
			OpenAccess.RT.ClassHelper.FromClass(
				java.lang.Class.FromType(typeof(Guid)));
	}
}
}
