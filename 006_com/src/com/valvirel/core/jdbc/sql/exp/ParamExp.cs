using System;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// A ? parameter in the SQL. The position of the marker is kept in firstCharIndex so the value
/// can be found again in the generated text.
/// </summary>
public class ParamExp : LeafExp {

    /**
     * SQL type of the parameter (java.sql.Types code).
     */
    public int jdbcType;

    /**
     * Where the parameter marker starts in the generated SQL.
     */
    public int firstCharIndex;

    /**
     * How the value is used; may be null.
     */
    public Usage usage;

    public ParamExp(int jdbcType, Usage usage) {
        this.jdbcType = jdbcType;
        this.usage = usage;
    }

    public ParamExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new ParamExp();
    }

    public override SqlExp getClone(SqlExp clone, java.util.Map cloneMap) {
        base.getClone(clone, cloneMap);
        ParamExp c = (ParamExp)clone;
        c.jdbcType = jdbcType;
        c.firstCharIndex = firstCharIndex;
        c.usage = usage;
        return c;
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        firstCharIndex = s.size();
        s.append(driver.getSqlParamString(jdbcType));
    }

    public override int getJdbcType() {
        return jdbcType;
    }

    public override int getFirstCharIndex() {
        return firstCharIndex;
    }

    /// <summary>
    /// Usage of a parameter value. mod tells how the value is changed before it is set:
    /// 0 as given, 1 and 2 for a LIKE with '%' added at the end or the start (see BinaryOpExp).
    /// </summary>
    public class Usage {
        public int mod;
    }
}
}
