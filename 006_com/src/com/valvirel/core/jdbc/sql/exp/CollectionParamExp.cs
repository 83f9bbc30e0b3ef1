using System;
using java.lang;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdo.query;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// A sql expression that will be a parameter. This class needs a rework
/// because it was hacked to get it to work.
/// </summary>
public class CollectionParamExp : ParamExp {
    
    public ColumnExp field;
    
    public CollectionParamExp(ColumnExp field) {
        this.field = field;
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        // This value is overwritten below, so the recorded position is just inside the parentheses
        // of "in (".
        firstCharIndex = s.size();
        field.appendSQL(driver,s,null);
        s.append(" in (");
        firstCharIndex = s.size();
        s.append(')');
    }

    public override String ToString() {
        String tmp = GetType().FullName;
        int index = tmp.LastIndexOf('.');
		if (index >= 0) {
			tmp = tmp.Substring(index + 1);
		}
		
		return tmp + "@" + Integer.toHexString(java.lang.System.identityHashCode(this)) + " " +
                JdbcTypes.toString(jdbcType); 
    }

}
}
