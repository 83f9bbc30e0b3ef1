using System;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// Names of the JDBC type codes (java.sql.Types) as used in mapping files, and the kind of
	/// SQL literal each type takes.
	/// </summary>
	public sealed class JdbcTypes
	{
		/// <summary>Code the drivers use for a GUID column; not a java.sql.Types code.</summary>
		public const int GUID = -11;
		/// <summary>Code for unsigned 64 bit values (stored as DECIMAL(20,0)); not a java.sql.Types code.</summary>
		public const int UINT64 = 2009;

		private static readonly int[] CODES = {
			-7, -6, 5, 4, -5, 6, 7, 8, 2, 3, 1, 12, -1, 91, 92, 93, -2, -3, -4, 0, 1111, 2000,
			2001, 2002, 2003, 2004, 2005, 2006, 70, 16, GUID, UINT64 };
		private static readonly String[] NAMES = {
			"BIT", "TINYINT", "SMALLINT", "INTEGER", "BIGINT", "FLOAT", "REAL", "DOUBLE", "NUMERIC",
			"DECIMAL", "CHAR", "VARCHAR", "LONGVARCHAR", "DATE", "TIME", "TIMESTAMP", "BINARY",
			"VARBINARY", "LONGVARBINARY", "NULL", "OTHER", "JAVA_OBJECT", "DISTINCT", "STRUCT",
			"ARRAY", "BLOB", "CLOB", "REF", "DATALINK", "BOOLEAN", "GUID", "UINT64" };

		/// <summary>LiteralExp type of a literal written in quotes.</summary>
		public const int LITERAL_TYPE_STRING = 1;
		/// <summary>LiteralExp type of a literal written as it is (numbers).</summary>
		public const int LITERAL_TYPE_OTHER = 2;

		private JdbcTypes()
		{
		}

		/// <summary>
		/// The name of a JDBC type code, e.g. "VARCHAR" for 12. An unknown code gives its number.
		/// </summary>
		public static String toString(int jdbcType)
		{
			for (int i = 0; i < CODES.Length; i++)
			{
				if (CODES[i] == jdbcType)
				{
					return NAMES[i];
				}
			}
			return jdbcType.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The code for a type name (case insensitive) or a number. Anything else throws.
		/// </summary>
		public static int parse(String s)
		{
			String u = s.Trim().ToUpperInvariant();
			for (int i = 0; i < NAMES.Length; i++)
			{
				if (NAMES[i].Equals(u))
				{
					return CODES[i];
				}
			}
			int code;
			if (Int32.TryParse(u, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out code))
			{
				return code;
			}
			throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime("Invalid JDBC type: '" + s + "'");
		}

		/// <summary>
		/// The kind of literal a value of the type is written as in SQL: character and date types
		/// are quoted, the rest are not.
		/// </summary>
		public static int getLiteralType(int jdbcType)
		{
			switch (jdbcType)
			{
				case 1:
				case 12:
				case -1:
				case 2005:
				case 91:
				case 92:
				case 93:
				case GUID:
					return LITERAL_TYPE_STRING;
				default:
					return LITERAL_TYPE_OTHER;
			}
		}
	}
}
