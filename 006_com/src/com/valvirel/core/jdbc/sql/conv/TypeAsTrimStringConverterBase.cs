using System;
using com.valvirel.core.jdbc.metadata;
using OpenAccess.RT.sql;
namespace com.valvirel.core.jdbc.sql.conv
{
	/// <summary>
	/// As TypeAsStringConverterBase, but the text read is trimmed first, for CHAR columns that
	/// come back padded with blanks.
	/// </summary>
	public abstract class TypeAsTrimStringConverterBase : TypeAsStringConverterBase
	{
		public override Object get(ResultSet rs, int index, JdbcColumn col)
		{
			String s = rs.getString(index);
			if (s == null)
			{
				return null;
			}
			return fromString(s.Trim());
		}
	}
}
