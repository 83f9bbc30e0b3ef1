using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// AND expression for joins. It is the same as AndExp except it does not wrap each child
/// in parens and uses lower case and instead of AND.
/// </summary>
public class AndJoinExp : AndExp {

	public AndJoinExp(SqlExp children) : base(children) {
    }

	public AndJoinExp() {
    }

	public /* protected internal */ override SqlExp createInstance() {
        return new AndJoinExp();
    }

    /// <summary>
    /// Children are neither wrapped in parentheses nor given a left sibling check, unlike in
    /// AndExp.
    /// </summary>
    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        childList.appendSQL(driver,s,null);
        SqlExp lastSibling = childList;
        SqlExp child = childList.getNext();
        while (child != null) {
            s.append(" and ");
            child.appendSQL(driver,s,lastSibling);
            lastSibling = child;
            child = child.getNext();
        }
		
	}
	
	/// <summary>
	/// Outer state is passed to every child. This node itself holds none.
	/// </summary>
	public override void setOuter(bool on) {
		SqlExp child = childList;
		while (child != null) {
			child.setOuter(on);
			child = child.getNext();
		}
	}
}
}
