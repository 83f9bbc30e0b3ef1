// Stand-in for the J# class library (vjslib) types java.sql.Date, Time, Timestamp and Types, which
// no registry serves. (The project's own JDBC-shaped API is OpenAccess.RT.sql, not this.)
namespace java.sql
{
	[System.Serializable]
	public class Date : java.util.Date
	{
		public Date(long date) : base(date)
		{
		}

		public override string ToString()
		{
			System.DateTime l = toLocal();
			return l.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	[System.Serializable]
	public class Time : java.util.Date
	{
		public Time(long time) : base(time)
		{
		}

		public override string ToString()
		{
			System.DateTime l = toLocal();
			return l.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	[System.Serializable]
	public class Timestamp : java.util.Date
	{
		public Timestamp(long time) : base(time)
		{
		}

		public override string ToString()
		{
			System.DateTime l = toLocal();
			string s = l.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
			s = s.TrimEnd('0');
			return s.EndsWith(".") ? s + "0" : s;
		}
	}

	// The JDBC type codes.
	public sealed class Types
	{
		public const int BIT = -7;
		public const int TINYINT = -6;
		public const int SMALLINT = 5;
		public const int INTEGER = 4;
		public const int BIGINT = -5;
		public const int FLOAT = 6;
		public const int REAL = 7;
		public const int DOUBLE = 8;
		public const int NUMERIC = 2;
		public const int DECIMAL = 3;
		public const int CHAR = 1;
		public const int VARCHAR = 12;
		public const int LONGVARCHAR = -1;
		public const int DATE = 91;
		public const int TIME = 92;
		public const int TIMESTAMP = 93;
		public const int BINARY = -2;
		public const int VARBINARY = -3;
		public const int LONGVARBINARY = -4;
		public const int NULL = 0;
		public const int OTHER = 1111;
		public const int JAVA_OBJECT = 2000;
		public const int BLOB = 2004;
		public const int CLOB = 2005;

		private Types()
		{
		}
	}
}
