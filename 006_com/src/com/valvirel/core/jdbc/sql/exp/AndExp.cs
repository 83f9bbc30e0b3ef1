/*
 * Writes its linked children joined by AND, and brackets each child whose requiresParensInAnd
 * returns true. normalize first lets the base class normalize the children. It continues only when
 * the driver converts EXISTS to joins: it then walks the child list and replaces each child that
 * reports a join conversion code with a join merged into the enclosing select, plus a matched or
 * not-matched test. It returns the single remaining child when exactly one is left, so the caller
 * can use it in place of this AND, and returns null otherwise.
 */
using java.util;
using com.valvirel.core.common;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// AND expression.
/// </summary>
public class AndExp : SqlExp {

    /// <summary>
    /// Compared against getConvertToJoin results: a value of 1 or more triggers conversion, 2 or
    /// more also makes the select distinct, and 3 means an outer (NOT EXISTS) conversion.
    /// </summary>
    private const int CONVERT_INNER = 1;
    private const int CONVERT_INNER_DISTINCT = 2;
    private const int CONVERT_OUTER = 3;

	public AndExp() {
    }

	public AndExp(SqlExp children) : base(children) {
    }

	public /* protected internal */ override SqlExp createInstance() {
        return new AndExp();
    }

	public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        appendSQL(childList,driver,s,null);
        SqlExp lastSibling = childList;
        SqlExp child = childList.getNext();
        while (child != null) {
            s.append(" AND ");
            appendSQL(child,driver,s,lastSibling);
            lastSibling = child;
            child = child.getNext();
        }
    }

	private void appendSQL(SqlExp e, SqlDriver driver, CharBuf s,
                           SqlExp leftSibling) {
        bool requiresParens = e.requiresParensInAnd();
        if (requiresParens) {
            s.append('(');
        }
        e.appendSQL(driver, s, leftSibling);
        if (requiresParens) {
            s.append(')');
        }
    }
    
	public override SqlExp normalize(SqlDriver driver, SelectExp sel,
                                     bool convertExists) {
        base.normalize(driver, sel, convertExists);
        if (!driver.isConvertExistsToDistinctJoin()) {
            return null;
        }
        SqlExp prev = null;
        SqlExp child = childList;
        while (child != null) {
            int type = child.getConvertToJoin(); 
            // Codes below CONVERT_INNER, such as zero, leave the child in place and only advance
            // prev.
            if (type >= CONVERT_INNER) {
                bool outer = type == CONVERT_OUTER;
                SelectExp outerSel;
                // In the outer case the select sits two levels down, under the child's own child;
                // in the inner case it is the child's direct child.
                if (outer) {
                    outerSel = (SelectExp) child.childList.childList; 
                } else {
                    outerSel = (SelectExp) child.childList;
                }
                // convert left inner join into a real inner join
                Join j = new Join();
                j.selectExp = outerSel;
                // The sub-select's join condition moves onto the new join and is then cleared on
                // the sub-select, so only the join holds it.
                j.exp = outerSel.subSelectJoinExp;
                outerSel.subSelectJoinExp = null;
                sel.addJoinMerge(j);
                // distinct is only ever switched on here, never off; an earlier
                // CONVERT_INNER_DISTINCT child keeps it true even when later children are plain
                // inner conversions.
                if (!sel.distinct) {
                    sel.distinct = (type >= CONVERT_INNER_DISTINCT);
                }

                if (outer) {
                    // convert NOT EXISTS into an outer join null test
					outerSel.setOuterRec();
                    // A where clause still present on the outer-converted sub-select cannot be
                    // carried into this form, so a fatal datastore error naming the driver is
                    // thrown.
                    if (outerSel.whereExp != null) {
                        throw BindingSupportImpl.getInstance().fatalDatastore("Query too complex for " + driver.getName());
                    }
                    SqlExp notMatchedExp = outerSel.getOuterJoinNotMatchedExp();
                    // The replacement takes the converted child's place in the chain. It becomes
                    // the new head when the child was first, and is otherwise linked after prev.
                    // The walk resumes at the old child's successor, so the inserted test is not
                    // examined again.
                    if (prev == null) {
                        prev = childList = notMatchedExp; 
                    } else {
                        prev = prev.setNext(notMatchedExp);
                    }
                    child = notMatchedExp.setNext(child.getNext());
                } else {
                    // convert EXISTS into an outer join not null test
                    SqlExp matchedExp = outerSel.whereExp;
                    if (matchedExp == null) {
                        matchedExp = outerSel.getOuterJoinMatchedExp();
                    } else {
                        outerSel.whereExp = null;
                    }
                    if (prev == null) {
                        prev = childList = matchedExp; 
                    } else {
                        prev = prev.setNext(matchedExp);
                    }
                    child = matchedExp.setNext(child.getNext());
                }
            } else {
                prev = child;
                child = child.getNext();
            }
        }
        // Example: when two children remain, such as A and a converted test, null is returned;
        // when exactly one remains, it is returned to stand in for this AND.
        if (childList == null) {
            return null;
        } else if (childList.getNext() == null) {
            return childList;
        }
        return null;
    }
}
}
