using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// A BETWEEN exp has has to days - start and end. In an ideal world the
/// dialect would define whether the start and end dates are inclusive,
/// but for now we don't care about these differences.
/// </summary>
public class BetweenExp : SqlExp {
    
    public BetweenExp(SqlExp child) : base(child) {
    }

    public BetweenExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new BetweenExp();
    }

    /// <summary>
    /// Needs exactly three children: value, low and high. Fewer throws when read.
    /// </summary>
    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        childList.appendSQL(driver,s,null);
        s.append(" BETWEEN ");
        childList.getNext().appendSQL(driver,s,null);
        s.append(" AND ");
        childList.getNext().getNext().appendSQL(driver,s,null);
    }
    
}
}
