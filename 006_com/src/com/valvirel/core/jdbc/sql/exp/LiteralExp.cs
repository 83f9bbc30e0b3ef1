using System;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// A literal value written into the SQL. The type says how: strings are quoted by the driver,
/// other values are written as given and the null literal becomes NULL.
/// </summary>
public class LiteralExp : LeafExp {

    /**
     * A string literal, quoted by SqlDriver.appendSqlLiteral.
     */
    public const int TYPE_STRING = 1;

    /**
     * Any other literal (numbers, booleans), written unquoted.
     */
    public const int TYPE_OTHER = 2;

    /**
     * The null literal. BinaryOpExp turns = and != against it into IS NULL tests.
     */
    public const int TYPE_NULL = 3;

    public int type;
    public String value;

    public LiteralExp(int type, String value) {
        this.type = type;
        this.value = value;
    }

    public LiteralExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new LiteralExp();
    }

    public override SqlExp getClone(SqlExp clone, java.util.Map cloneMap) {
        base.getClone(clone, cloneMap);
        LiteralExp c = (LiteralExp)clone;
        c.type = type;
        c.value = value;
        return c;
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        if (type == TYPE_NULL) {
            s.append("NULL");
        } else {
            driver.appendSqlLiteral(type, value, s);
        }
    }

    public override String ToString() {
        return base.ToString() + " " + type + " " + value;
    }
}
}
