using System;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// Base class of the SQL expression tree. Children hang off childList and are linked through
/// next, so a node with three children holds the first one and the first one points to the
/// second. The SQL is written by appendSQL, which each subclass implements in appendSQLImp.
/// </summary>
public class SqlExp {

    /// <summary>
    /// The first child; the others follow through getNext().
    /// </summary>
    public SqlExp childList;

    /// <summary>
    /// The next sibling in the chain this node belongs to.
    /// </summary>
    private SqlExp next;

    public SqlExp() {
    }

    public SqlExp(SqlExp children) {
        this.childList = children;
    }

    public SqlExp getNext() {
        return next;
    }

    /// <summary>
    /// Links e after this node and returns e, so chains are built with
    /// last = last.setNext(e).
    /// </summary>
    public SqlExp setNext(SqlExp e) {
        next = e;
        return e;
    }

    /// <summary>
    /// Create an empty instance of the same class for getClone.
    /// </summary>
    public /* protected internal */ virtual SqlExp createInstance() {
        return new SqlExp();
    }

    /// <summary>
    /// Return a deep copy of e. cloneMap maps originals to their clones, so a node reached twice
    /// (a select referenced by several columns) is copied once.
    /// </summary>
    public static SqlExp createClone(SqlExp e, java.util.Map cloneMap) {
        if (e == null) {
            return null;
        }
        SqlExp c = (SqlExp)cloneMap.get(e);
        if (c != null) {
            return c;
        }
        c = e.createInstance();
        cloneMap.put(e, c);
        return e.getClone(c, cloneMap);
    }

    /// <summary>
    /// Copy the state of this node into clone, which createInstance made. The children are
    /// cloned and relinked; the sibling link is left to the caller.
    /// </summary>
    public virtual SqlExp getClone(SqlExp clone, java.util.Map cloneMap) {
        if (childList != null) {
            clone.childList = createClone(childList, cloneMap);
            SqlExp prev = clone.childList;
            for (SqlExp e = childList.getNext(); e != null; e = e.getNext()) {
                prev = prev.setNext(createClone(e, cloneMap));
            }
        }
        return clone;
    }

    /// <summary>
    /// Append the SQL for this node to s. leftSibling is the node written before this one at
    /// the same level, or null.
    /// </summary>
    public void appendSQL(SqlDriver driver, CharBuf s, SqlExp leftSibling) {
        appendSQLImp(driver, s, leftSibling);
    }

    public /* protected internal */ virtual void appendSQLImp(SqlDriver driver, CharBuf s,
                                                             SqlExp leftSibling) {
    }

    /// <summary>
    /// Give every select below this node an alias, starting at index. Returns the next free
    /// index.
    /// </summary>
    public /* protected internal */ virtual int createAlias(int index) {
        for (SqlExp e = childList; e != null; e = e.getNext()) {
            index = e.createAlias(index);
        }
        return index;
    }

    /// <summary>
    /// Point every reference to old at nw.
    /// </summary>
    public /* protected internal */ virtual void replaceSelectExpRef(SelectExp old, SelectExp nw) {
        for (SqlExp e = childList; e != null; e = e.getNext()) {
            e.replaceSelectExpRef(old, nw);
        }
    }

    /// <summary>
    /// Rewrite this node for the driver. A non-null result replaces this node in its parent.
    /// </summary>
    public virtual SqlExp normalize(SqlDriver driver, SelectExp sel, bool convertExists) {
        SqlExp prev = null;
        for (SqlExp e = childList; e != null; e = e.getNext()) {
            SqlExp r = e.normalize(driver, sel, convertExists);
            if (r != null) {
                r.setNext(e.getNext());
                if (prev == null) {
                    childList = r;
                } else {
                    prev.setNext(r);
                }
                e = r;
            }
            prev = e;
        }
        return null;
    }

    /// <summary>
    /// Return the one select all the columns below this node come from, or null if they come
    /// from several. exclude is ignored.
    /// </summary>
    public virtual SelectExp getSingleSelectExp(SelectExp exclude) {
        SelectExp ans = null;
        for (SqlExp e = childList; e != null; e = e.getNext()) {
            SelectExp sel = e.getSingleSelectExp(exclude);
            if (sel == null || sel == exclude) {
                continue;
            }
            if (ans == null) {
                ans = sel;
            } else if (ans != sel) {
                return null;
            }
        }
        return ans;
    }

    /// <summary>
    /// Does this node need parentheses when it is a child of an AND?
    /// </summary>
    public virtual bool requiresParensInAnd() {
        return false;
    }

    /// <summary>
    /// Does this node need parentheses when it is an operand of a multiplication?
    /// </summary>
    public virtual bool requiresParensInMultiply() {
        return false;
    }

    /// <summary>
    /// How an AND may turn this node into a join: 0 not at all, 1 inner join, 2 inner join with
    /// distinct, 3 outer join null test.
    /// </summary>
    public virtual int getConvertToJoin() {
        return 0;
    }

    /// <summary>
    /// Mark this node as part of an outer join.
    /// </summary>
    public virtual void setOuter(bool on) {
    }

    public virtual int getJdbcType() {
        return 0;
    }

    public virtual int getJavaTypeCode() {
        return 0;
    }

    /// <summary>
    /// The index of the class this node refers to or -1 if unknown.
    /// </summary>
    public virtual int getClassIndex() {
        return -1;
    }

    /// <summary>
    /// Position of this node's operator in the generated SQL.
    /// </summary>
    public virtual int getFirstCharIndex() {
        return 0;
    }

    public virtual bool isNegative() {
        return false;
    }

    public override String ToString() {
        String n = GetType().FullName;
        int i = n.LastIndexOf('.');
        if (i >= 0) {
            n = n.Substring(i + 1);
        }
        return n + "@" + java.lang.Integer.toHexString(java.lang.System.identityHashCode(this));
    }
}
}
