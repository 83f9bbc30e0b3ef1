namespace OpenAccess.RT.sql
{
	/// <summary>
	/// The generic SQL type codes used in column descriptions and in setNull/setObject; the values
	/// are those of the JDBC standard, so metadata read from any driver compares with them.
	/// </summary>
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
		public const int BLOB = 2004;
		public const int CLOB = 2005;

		private Types()
		{
		}
	}
}
