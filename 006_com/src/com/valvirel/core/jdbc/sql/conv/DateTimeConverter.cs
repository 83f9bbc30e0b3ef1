/*
 * Converts DateTime fields for columns. get returns what getDateTime reads, and set hands off to
 * setDateTime. setDateTime writes a typed null for null, a Date or a Timestamp for a
 * java.util.Date depending on the column type, and passes any other value to the statement as a
 * DateTime. Factory returns one shared instance.
 */
using System;
using java.lang;
using com.ms.vjsharp.lang;

using System;
using java.lang;

namespace com.valvirel.core.jdbc.sql.conv {
public class DateTimeConverter : JdbcConverterBase
{
  	private static readonly long offset;

	public class Factory : NoArgJdbcConverterFactory
	{
		private DateTimeConverter converter;

		public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, object args, JdbcTypeRegistry jdbcTypeRegistry) {
			// Built lazily on the first call and returned for every later column.
			if (converter == null) {
				converter = new DateTimeConverter();
			}
			return converter;
		}
	}

	public override object get(OpenAccess.RT.sql.ResultSet rs, int index, 
		com.valvirel.core.jdbc.metadata.JdbcColumn col)
	{
		object o = rs.getDateTime(index);

		return o;	
	}
		
	public override void set(OpenAccess.RT.sql.PreparedStatement ps, int index, 
		 com.valvirel.core.jdbc.metadata.JdbcColumn col, object value) 
		 {setDateTime(ps, index, col, value);}

	// Methode updated using updateTimestamp.
	public static void setDateTime(OpenAccess.RT.sql.PreparedStatement ps, int index, 
		com.valvirel.core.jdbc.metadata.JdbcColumn col, object value) 
	{
		if (value == null) {
			ps.setNull(index, col.jdbcType, col.length, col.scale, false);
		} 
		else 
		{
			if (value is java.util.Date) 
			{
				// For a java.util.Date only DATE columns take the Date path; every other jdbcType
				// gets a Timestamp built from the same millisecond value.
				if (col.jdbcType == OpenAccess.RT.sql.Types.DATE) 
					ps.setDate(index, 
						new OpenAccess.RT.sql.Date((((java.util.Date)value)).getTime()));
				else
					ps.setTimestamp(index, 
						new OpenAccess.RT.sql.Timestamp((((java.util.Date)value)).getTime()));
			} 
			else 
			{
				// Any value that is neither null nor a java.util.Date must be a DateTime, or the
				// cast throws here.
				DateTime c =
						(DateTime) value;
				
				if (col.jdbcType == OpenAccess.RT.sql.Types.DATE)
					ps.setDateTime(index,
						c);
				else
					ps.setDateTime(index,
						c);
			}
		}
	}

	public override OpenAccess.Reflect.Class getValueType()
	{
		return 
			OpenAccess.RT.ClassHelper.FromClass(
				java.lang.Class.FromType(typeof(DateTime)));
	}
}
}
