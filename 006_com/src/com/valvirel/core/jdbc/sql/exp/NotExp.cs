using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// A NOT expression. NOT EXISTS may be turned into an outer join null test by AndExp.
/// </summary>
public class NotExp : UnaryExp {

    private const int CONVERT_OUTER = 3;

    public NotExp(SqlExp child) : base(child) {
    }

    public NotExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new NotExp();
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        s.append("NOT (");
        childList.appendSQL(driver, s, null);
        s.append(')');
    }

    /// <summary>
    /// NOT over a convertible EXISTS becomes an outer join null test.
    /// </summary>
    public override int getConvertToJoin() {
        return childList is ExistsExp && childList.getConvertToJoin() > 0 ? CONVERT_OUTER : 0;
    }
}
}
