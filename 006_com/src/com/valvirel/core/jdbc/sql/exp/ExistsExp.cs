/*
 * Renders EXISTS around its single child and tells AndExp.normalize how the expression may be
 * turned into a join. The distinct flag and the optional variable node, both copied by getClone,
 * decide the conversion code. Code 1 means a plain inner join, and code 2 means an inner join that
 * also needs DISTINCT.
 */
using System;
using com.valvirel.core.jdo.query;
using java.lang;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// An EXISTS expression.
/// </summary>
public class ExistsExp : UnaryExp {

    private const int CONVERT_INNER = 1;
    private const int CONVERT_INNER_DISTINCT = 2;
    
    private bool distinct;
    private VarNodeIF forVariable;

    public ExistsExp(SqlExp child,bool requiresDistinct) : base(child) {
        this.distinct = requiresDistinct;
    }
    
    public ExistsExp(SqlExp child,bool requiresDistinct,VarNodeIF var) :
            this(child, requiresDistinct) {
        forVariable = var;
    }

    public ExistsExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new ExistsExp();
    }

    public override SqlExp getClone(SqlExp clone, java.util.Map cloneMap) {
        base.getClone(clone,cloneMap);
        ((ExistsExp)clone).distinct = this.distinct;
        ((ExistsExp)clone).forVariable = this.forVariable;
		return clone;
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        s.append("EXISTS (");
        childList.appendSQL(driver,s,null);
        s.append(')');
    }
    
    /// <summary>
    /// Plain inner is returned without distinct, or when the variable is used in the projection;
    /// for example, distinct true with no variable gives 2.
    /// </summary>
    public override int getConvertToJoin() {
        if (!distinct) {
            return CONVERT_INNER;
        } else if (forVariable != null && forVariable.isUsedInProjection()) {
            return CONVERT_INNER;
        } else {
            return CONVERT_INNER_DISTINCT;
        }
    }
    
    public override String ToString() {
        return base.ToString() + " oneToMany " + distinct;
    }
}
}
