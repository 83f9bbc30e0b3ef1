/*
 * Stores a java.util.Locale as fixed-position text. set concatenates getLanguage and getCountry,
 * adds the variant (or two spaces when it is empty) for long enough columns, and binds the result
 * with setString; a null value is bound with setNull using the column's settings. get returns null
 * for a NULL column, and otherwise trims the end and slices the positions back into a new Locale.
 * The Factory hands every column one shared instance.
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
	/// <summary>
	/// Writes a locale as language plus country, and adds the variant only when the column can hold
	/// 6 or more characters; get splits the text the same way.
	/// </summary>
	public class LocaleConverter : JdbcConverterBase
	{
		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			String s = rs.getString(index);
			if (s == null)
			{
				return null;
			}
			// Two chars of language, two of country, the rest (blank padded) is the variant.
			s = s.TrimEnd();
			// Example: "enUSWIN" gives language "en", country "US" and variant "WIN". "enU" gives
			// country "U", and a one-character string becomes the language with an empty country.
			String language = s.Length < 2 ? s : s.Substring(0, 2);
			String country = s.Length < 4 ? (s.Length < 2 ? "" : s.Substring(2)) : s.Substring(2, 2);
			// Trim after TrimEnd also strips leading blanks from the variant, so "enUS  X" gives
			// the variant "X".
			String variant = s.Length > 4 ? s.Substring(4).Trim() : "";
			return new java.util.Locale(language, country, variant);
		}

		[JavaThrownExceptions("2;OpenAccess/RT/sql/SQLException;OpenAccess/RT/JDOFatalDataStoreException;")]
		public override void set(PreparedStatement ps, int index, JdbcColumn col, Object value)
		{
			if (value == null)
			{
				ps.setNull(index, col.jdbcType, col.length, col.scale, col.isUnicode);
			}
			else
			{
				java.util.Locale locale = (java.util.Locale)value;
				java.lang.StringBuffer buffer = new java.lang.StringBuffer();
				buffer.append(locale.getLanguage());
				buffer.append(locale.getCountry());
				// In a shorter column the variant is dropped even when set, so a locale with
				// variant WIN stored in a length-5 column reads back with an empty variant.
				if (col.length >= 6)
				{
					String variant = locale.getVariant();
					if (com.ms.vjsharp.lang.StringImpl.length(variant) == 0)
					{
						// An empty variant is written as two spaces, which get's TrimEnd removes
						// again. For example, en/US in a length-8 column is bound as "enUS  " and
						// reads back with an empty variant.
						variant = "  ";
					}
					buffer.append(variant);
				}
				ps.setString(index, buffer.ToString(), col.isUnicode, col.length);
			}
		}

		public override Class getValueType()
		{
			Class result = com.valvirel.core.util.classhelper.ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Locale)));
			return result;
		}

		[JavaFlags(41)]
		public class Factory : NoArgJdbcConverterFactory
		{
			/// <summary>
			/// Created on the first createJdbcConverter call and reused for every column; col, args
			/// and the registry are ignored.
			/// </summary>
			private new LocaleConverter converter;

			public override JdbcConverter createJdbcConverter(JdbcColumn col, Object args, JdbcTypeRegistry jdbcTypeRegistry)
			{
				if (converter == null)
				{
					converter = new LocaleConverter();
				}
				JdbcConverter result = (JdbcConverter)converter;
				return result;
			}
		}
	}
}
