/*
 * Maps DateTime fields to timestamp columns. get reads the column through getDateTime, and set
 * passes a null, a java.util.Date or a DateTime on to the statement by its runtime type.
 * getDateTime builds a DateTime from a Timestamp's separate fields. Factory keeps one converter
 * and returns it on every call.
 */
using System;
using java.lang;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.sql.conv {
public class DateTime2TimestampConverter : JdbcConverterBase {
	private static readonly long offset;
	private static readonly long minTicks;
	private static readonly long maxTicks;

	public class Factory : NoArgJdbcConverterFactory {
		private DateTime2TimestampConverter converter;

		public override JdbcConverter createJdbcConverter(com.valvirel.core.jdbc.metadata.JdbcColumn col, object args, JdbcTypeRegistry jdbcTypeRegistry) {
			// Created on the first request and reused for all later ones.
			if (converter == null) {
				converter = new DateTime2TimestampConverter();
			}
			return converter;
		}
	}

	public override object get(OpenAccess.RT.sql.ResultSet rs, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col) {
		object o = (rs.getDateTime(index));
		return o;
	}
		
	public override void set(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, object value) {
		setDateTime(ps, index, col, value);
	}

	public static void setDateTime(OpenAccess.RT.sql.PreparedStatement ps, int index, com.valvirel.core.jdbc.metadata.JdbcColumn col, object value) {
		// A null becomes a typed SQL null that uses the column's jdbcType, length and scale.
		if (value == null) {
			ps.setNull(index, col.jdbcType, col.length, col.scale, false);
		} else if (value is java.util.Date) {
			// A java.util.Date is sent as a Date only for DATE columns and as a Timestamp
			// otherwise, both built from its millisecond time; any other non-null value is cast to
			// DateTime and throws if it is some other type.
			if (col.jdbcType == OpenAccess.RT.sql.Types.DATE) {
				ps.setDate(index, new OpenAccess.RT.sql.Date((((java.util.Date)value)).getTime()));
			} else {
				ps.setTimestamp(index, new OpenAccess.RT.sql.Timestamp((((java.util.Date)value)).getTime()));
			}
		} else {
			DateTime c = 
				(DateTime) value; 
			ps.setDateTime(index, c);
		}
	}

	public override OpenAccess.Reflect.Class getValueType()
	{
		return OpenAccess.RT.ClassHelper.FromClass(
				java.lang.Class.FromType(typeof(DateTime)));
	}

	// Statische Methode zum Konvertieren von java.sql.Timestamp (java) 
	// in System.DateTime (C#)
	public static DateTime getDateTime(OpenAccess.RT.sql.Timestamp t) {
		// getYear returns the number of years minus 1900
		//
		int gjY = t.getYear() + 1900;
		// Years outside DateTime's range clamp instead of throwing: getYear() of -1900 gives year
		// 0, below MinValue.Year of 1, so MinValue is returned.
		if (gjY < DateTime.MinValue.Year) {
			return DateTime.MinValue;
		}
		else if (gjY > DateTime.MaxValue.Year) {
			return DateTime.MaxValue;
		}
		else {
			// Month is shifted from zero-based, and milliseconds start at 0 because the fraction
			// is added from getNanos.
			DateTime dtm = new DateTime(gjY, t.getMonth() + 1, t.getDate(),t.getHours(),t.getMinutes(),t.getSeconds(), 0);
			// One tick is 100 ns, so nanos 123456789 add 1234567 ticks; integer division drops the
			// last two digits.
			int nano = t.getNanos();
			if (nano != 0) {
				// Timestamp ist immer in Nanosekunden (auch wenn die tatsaechliche Praezision nur Mikrosekunden betraegt)
				dtm = dtm.AddTicks(nano / 100);
			}
			return dtm;
		}
	}
}
}
