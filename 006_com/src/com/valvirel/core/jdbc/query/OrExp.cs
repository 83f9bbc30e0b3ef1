using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.query
{
	/// <summary>
	/// OR of the children, for the filters of queries.
	/// </summary>
	public class OrExp : SqlExp
	{
		public OrExp()
		{
		}

		public OrExp(SqlExp children) : base(children)
		{
		}

		public override SqlExp createInstance()
		{
			return new OrExp();
		}

		public override void appendSQLImp(SqlDriver driver, CharBuf s, SqlExp leftSibling)
		{
			SqlExp prev = null;
			for (SqlExp e = childList; e != null; e = e.getNext())
			{
				if (prev != null)
				{
					s.append(" OR ");
				}
				bool parens = e is AndExp;
				if (parens)
				{
					s.append('(');
				}
				e.appendSQL(driver, s, prev);
				if (parens)
				{
					s.append(')');
				}
				prev = e;
			}
		}

		/// <summary>
		/// An OR inside an AND keeps its meaning only in parentheses.
		/// </summary>
		public override bool requiresParensInAnd()
		{
			return true;
		}
	}
}
