namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// One table joined to a select: the joined select and the join condition. Joins of a select
/// are chained through next.
/// </summary>
public class Join {

    /**
     * The joined table.
     */
    public SelectExp selectExp;

    /**
     * The join condition or null for a cross join.
     */
    public SqlExp exp;

    public Join next;

    public Join() {
    }

    public Join(SelectExp selectExp, SqlExp exp) {
        this.selectExp = selectExp;
        this.exp = exp;
    }

    /// <summary>
    /// Copy this join. The select and the condition are cloned through cloneMap.
    /// </summary>
    public virtual Join getClone(java.util.Map cloneMap) {
        Join j = new Join();
        j.selectExp = (SelectExp)SqlExp.createClone(selectExp, cloneMap);
        j.exp = SqlExp.createClone(exp, cloneMap);
        return j;
    }

    public override string ToString() {
        return "Join " + selectExp + " on " + exp;
    }
}
}
