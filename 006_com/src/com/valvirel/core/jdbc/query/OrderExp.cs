using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.query
{
	/// <summary>
	/// One entry of the order by list of a query: the child, ascending or descending.
	/// </summary>
	public class OrderExp : SqlExp
	{
		public bool desc;

		public OrderExp()
		{
		}

		public OrderExp(SqlExp child, bool desc) : base(child)
		{
			child.setNext(null);
			this.desc = desc;
		}

		public override SqlExp createInstance()
		{
			return new OrderExp();
		}

		public override SqlExp getClone(SqlExp clone, java.util.Map cloneMap)
		{
			base.getClone(clone, cloneMap);
			((OrderExp)clone).desc = this.desc;
			return clone;
		}

		public override void appendSQLImp(SqlDriver driver, CharBuf s, SqlExp leftSibling)
		{
			childList.appendSQL(driver, s, null);
			if (this.desc)
			{
				s.append(" DESC");
			}
		}
	}
}
