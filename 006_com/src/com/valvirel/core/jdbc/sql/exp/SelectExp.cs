using System;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// A SELECT on one table with its select list, where clause, order by list and the tables
/// joined to it. A select nested in another expression (EXISTS) is written as a sub select.
/// The positions of the select list and the order by list in the generated SQL are recorded
/// so the SQL can be changed later (count queries, select for update).
/// </summary>
public class SelectExp : LeafExp {

    /**
     * The table selected from.
     */
    public JdbcTable table;

    /**
     * The alias of the table in the SQL or null to use the table name.
     */
    public String alias;

    /**
     * The field this select was joined in for, or null.
     */
    public JdbcField jdbcField;

    public bool distinct;

    /**
     * Is this select outer joined to its parent?
     */
    public bool outer;

    /**
     * The columns selected, chained through getNext(). null selects *.
     */
    public SqlExp selectList;

    public SqlExp whereExp;

    /**
     * Join condition of a sub select to the enclosing select. It is written into the where
     * clause of the sub select, or onto the join when the sub select becomes a join.
     */
    public SqlExp subSelectJoinExp;

    /**
     * The order by expressions, chained through getNext().
     */
    public SqlExp orderByList;

    /**
     * Tables joined to this one.
     */
    public Join joinList;

    public int selectListStartIndex;
    public int selectListFirstColEndIndex;
    public int selectListEndIndex;
    public int orderByStartIndex;
    public int orderByEndIndex;

    public SelectExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new SelectExp();
    }

    public override SqlExp getClone(SqlExp clone, java.util.Map cloneMap) {
        base.getClone(clone, cloneMap);
        SelectExp c = (SelectExp)clone;
        c.table = table;
        c.jdbcField = jdbcField;
        c.distinct = distinct;
        c.outer = outer;
        c.selectList = cloneList(selectList, cloneMap);
        c.whereExp = createClone(whereExp, cloneMap);
        c.subSelectJoinExp = createClone(subSelectJoinExp, cloneMap);
        c.orderByList = cloneList(orderByList, cloneMap);
        Join last = null;
        for (Join j = joinList; j != null; j = j.next) {
            Join cj = j.getClone(cloneMap);
            if (last == null) {
                c.joinList = cj;
            } else {
                last.next = cj;
            }
            last = cj;
        }
        return c;
    }

    private static SqlExp cloneList(SqlExp list, java.util.Map cloneMap) {
        if (list == null) {
            return null;
        }
        SqlExp first = createClone(list, cloneMap);
        SqlExp last = first;
        for (SqlExp e = list.getNext(); e != null; e = e.getNext()) {
            last = last.setNext(createClone(e, cloneMap));
        }
        return first;
    }

    /// <summary>
    /// Add a join to the end of the join list.
    /// </summary>
    public virtual void addJoin(Join j) {
        if (joinList == null) {
            joinList = j;
        } else {
            Join last = joinList;
            while (last.next != null) {
                last = last.next;
            }
            last.next = j;
        }
    }

    /// <summary>
    /// Add a join unless the same select is already joined here. In that case the conditions
    /// are combined with and.
    /// </summary>
    public virtual void addJoinMerge(Join j) {
        for (Join e = joinList; e != null; e = e.next) {
            if (e.selectExp == j.selectExp) {
                if (e.exp == null) {
                    e.exp = j.exp;
                } else if (j.exp != null && e.exp != j.exp) {
                    SqlExp first = e.exp;
                    first.setNext(j.exp);
                    j.exp.setNext(null);
                    e.exp = new AndJoinExp(first);
                }
                return;
            }
        }
        j.next = null;
        addJoin(j);
    }

    /// <summary>
    /// Join the table of field to se on the primary key if it is not the table of se (a field
    /// of a super class mapped to its own table). Returns the select for the field's table.
    /// </summary>
    public static SelectExp createJoinToSuperTable(SelectExp se, JdbcField field) {
        JdbcTable t = field.mainTable;
        if (t == null || t == se.table) {
            return se;
        }
        for (Join j = se.joinList; j != null; j = j.next) {
            if (j.selectExp.table == t) {
                return j.selectExp;
            }
        }
        SelectExp sup = new SelectExp();
        sup.table = t;
        se.addJoin(new Join(sup, JoinExp.createJoinExp(se.table.pk, se, t.pk, sup)));
        return sup;
    }

    /// <summary>
    /// Find the select for table t joined in for field f, searching this select and everything
    /// joined to it. Returns null if there is none.
    /// </summary>
    public virtual SelectExp findTableRecursive(JdbcTable t, JdbcField f) {
        if (table == t && jdbcField == f) {
            return this;
        }
        for (Join j = joinList; j != null; j = j.next) {
            SelectExp ans = j.selectExp.findTableRecursive(t, f);
            if (ans != null) {
                return ans;
            }
        }
        return null;
    }

    /// <summary>
    /// Make this select and everything joined to it outer joined.
    /// </summary>
    public virtual void setOuterRec() {
        outer = true;
        for (Join j = joinList; j != null; j = j.next) {
            if (j.exp != null) {
                j.exp.setOuter(true);
            }
            j.selectExp.setOuterRec();
        }
    }

    /// <summary>
    /// The test for rows of an outer join that found no match: the first primary key column
    /// of this table is null.
    /// </summary>
    public virtual SqlExp getOuterJoinNotMatchedExp() {
        return new BinaryOpExp(new ColumnExp(table.pk[0], this, null), BinaryOpExp.EQUAL,
                               new LiteralExp(LiteralExp.TYPE_NULL, null));
    }

    /// <summary>
    /// The test for rows of an outer join that found a match.
    /// </summary>
    public virtual SqlExp getOuterJoinMatchedExp() {
        return new BinaryOpExp(new ColumnExp(table.pk[0], this, null), BinaryOpExp.NOT_EQUAL,
                               new LiteralExp(LiteralExp.TYPE_NULL, null));
    }

    /// <summary>
    /// Give this select and all selects joined to it or nested in it an alias. A select that
    /// already has one keeps it, so columns of an enclosing select do not alias it again.
    /// </summary>
    public /* protected internal */ override int createAlias(int index) {
        if (alias != null) {
            return index;
        }
        alias = "a" + index;
        index++;
        for (Join j = joinList; j != null; j = j.next) {
            index = j.selectExp.createAlias(index);
        }
        for (SqlExp e = selectList; e != null; e = e.getNext()) {
            index = e.createAlias(index);
        }
        if (whereExp != null) {
            index = whereExp.createAlias(index);
        }
        if (subSelectJoinExp != null) {
            index = subSelectJoinExp.createAlias(index);
        }
        return index;
    }

    public /* protected internal */ override void replaceSelectExpRef(SelectExp old, SelectExp nw) {
        for (SqlExp e = selectList; e != null; e = e.getNext()) {
            e.replaceSelectExpRef(old, nw);
        }
        if (whereExp != null) {
            whereExp.replaceSelectExpRef(old, nw);
        }
        if (subSelectJoinExp != null) {
            subSelectJoinExp.replaceSelectExpRef(old, nw);
        }
        for (Join j = joinList; j != null; j = j.next) {
            if (j.exp != null) {
                j.exp.replaceSelectExpRef(old, nw);
            }
        }
    }

    /// <summary>
    /// Normalize the where clause against this select (an AND may turn EXISTS into joins on
    /// it) and the selects joined to it.
    /// </summary>
    public override SqlExp normalize(SqlDriver driver, SelectExp sel, bool convertExists) {
        if (whereExp != null) {
            SqlExp e = whereExp.normalize(driver, this, convertExists);
            if (e != null) {
                whereExp = e;
            }
        }
        for (Join j = joinList; j != null; j = j.next) {
            j.selectExp.normalize(driver, j.selectExp, convertExists);
        }
        return null;
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        s.append("SELECT ");
        if (distinct) {
            s.append("DISTINCT ");
        }
        selectListStartIndex = s.size();
        if (selectList == null) {
            s.append('*');
            selectListFirstColEndIndex = s.size();
        } else {
            selectList.appendSQL(driver, s, null);
            selectListFirstColEndIndex = s.size();
            SqlExp prev = selectList;
            for (SqlExp e = selectList.getNext(); e != null; e = e.getNext()) {
                s.append(", ");
                e.appendSQL(driver, s, prev);
                prev = e;
            }
        }
        selectListEndIndex = s.size();
        s.append(" FROM ");
        driver.appendSqlFrom(table, alias, s);
        bool ansi = driver.isAnsiJoinSyntax();
        appendJoins(driver, s, ansi);

        // The where clause: the join to the enclosing select, the joins for databases without
        // ANSI join syntax and the filter, all and'ed.
        java.util.ArrayList where = new java.util.ArrayList();
        if (subSelectJoinExp != null) {
            where.add(subSelectJoinExp);
        }
        if (!ansi) {
            addJoinExps(where);
        }
        if (whereExp != null) {
            where.add(whereExp);
        }
        int n = where.size();
        if (n > 0) {
            s.append(" WHERE ");
            for (int i = 0; i < n; i++) {
                SqlExp e = (SqlExp)where.get(i);
                if (i > 0) {
                    s.append(" AND ");
                }
                bool parens = n > 1 && e.requiresParensInAnd();
                if (parens) {
                    s.append('(');
                }
                e.appendSQL(driver, s, null);
                if (parens) {
                    s.append(')');
                }
            }
        }

        if (orderByList != null) {
            s.append(" ORDER BY ");
            orderByStartIndex = s.size();
            orderByList.appendSQL(driver, s, null);
            SqlExp prev = orderByList;
            for (SqlExp e = orderByList.getNext(); e != null; e = e.getNext()) {
                s.append(", ");
                e.appendSQL(driver, s, prev);
                prev = e;
            }
            orderByEndIndex = s.size();
        } else {
            orderByStartIndex = orderByEndIndex = 0;
        }
    }

    /// <summary>
    /// Append the FROM entries of the tables joined to this select and, in turn, to them.
    /// </summary>
    private void appendJoins(SqlDriver driver, CharBuf s, bool ansi) {
        for (Join j = joinList; j != null; j = j.next) {
            SelectExp se = j.selectExp;
            driver.appendSqlFromJoin(se.table, se.alias, j.exp, se.outer, s);
            se.appendJoins(driver, s, ansi);
        }
    }

    /// <summary>
    /// Collect the join conditions of this select's joins, nested joins included. The condition
    /// of an outer joined select is marked outer, so the driver can write it so.
    /// </summary>
    private void addJoinExps(java.util.ArrayList a) {
        for (Join j = joinList; j != null; j = j.next) {
            if (j.exp != null) {
                if (j.selectExp.outer) {
                    j.exp.setOuter(true);
                }
                a.add(j.exp);
            }
            j.selectExp.addJoinExps(a);
        }
    }

    public override String ToString() {
        return base.ToString() + " " + (table == null ? null : table.name) + " " + alias;
    }
}
}
