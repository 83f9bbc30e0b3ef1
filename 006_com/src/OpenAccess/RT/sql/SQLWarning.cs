using System;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// Database warning: it carries the same reason and SQLState as an SQLException but is reported,
	/// not thrown.
	/// </summary>
	[Serializable]
	public class SQLWarning : SQLException
	{
		public SQLWarning(string reason, string SQLState)
			: base(reason, SQLState)
		{
		}
	}
}
