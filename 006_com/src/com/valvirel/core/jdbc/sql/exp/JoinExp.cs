using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// The condition joining one column of a select to a column of another:
/// left.col = right.col, written by SqlDriver.appendSqlJoin so a driver can mark outer joins.
/// </summary>
public class JoinExp : LeafExp {

    public JdbcColumn leftCol;
    public SelectExp leftTable;
    public JdbcColumn rightCol;
    public SelectExp rightTable;
    public bool outer;

    public JoinExp(JdbcColumn leftCol, SelectExp leftTable, JdbcColumn rightCol,
                   SelectExp rightTable) {
        this.leftCol = leftCol;
        this.leftTable = leftTable;
        this.rightCol = rightCol;
        this.rightTable = rightTable;
    }

    public JoinExp() {
    }

    /// <summary>
    /// Join condition for two column lists of the same length: one JoinExp, or an AndJoinExp
    /// of one JoinExp per column pair.
    /// </summary>
    public static SqlExp createJoinExp(JdbcColumn[] leftCols, SelectExp left,
                                       JdbcColumn[] rightCols, SelectExp right) {
        if (leftCols.Length == 1) {
            return new JoinExp(leftCols[0], left, rightCols[0], right);
        }
        SqlExp first = new JoinExp(leftCols[0], left, rightCols[0], right);
        SqlExp last = first;
        for (int i = 1; i < leftCols.Length; i++) {
            last = last.setNext(new JoinExp(leftCols[i], left, rightCols[i], right));
        }
        return new AndJoinExp(first);
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new JoinExp();
    }

    public override SqlExp getClone(SqlExp clone, java.util.Map cloneMap) {
        base.getClone(clone, cloneMap);
        JoinExp c = (JoinExp)clone;
        c.leftCol = leftCol;
        c.rightCol = rightCol;
        c.outer = outer;
        c.leftTable = (SelectExp)createClone(leftTable, cloneMap);
        c.rightTable = (SelectExp)createClone(rightTable, cloneMap);
        return c;
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        driver.appendSqlJoin(leftTable.alias, leftCol, rightTable.alias, rightCol, outer, s);
    }

    public override void setOuter(bool on) {
        outer = on;
    }

    public /* protected internal */ override void replaceSelectExpRef(SelectExp old, SelectExp nw) {
        if (leftTable == old) {
            leftTable = nw;
        }
        if (rightTable == old) {
            rightTable = nw;
        }
    }

    public override string ToString() {
        return base.ToString() + " " + leftCol + " = " + rightCol;
    }
}
}
