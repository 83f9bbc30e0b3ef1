using System;
using java.lang;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// An aggregate expression like MIN / MAX etc. Does not support DISTINCT.
/// </summary>
public class AggregateExp : UnaryExp {

	private String type;
	
	//used when you require a function that can hold an 'as'
	//conversion types for the function, such as Integer.
	private String asValue;

	/// <summary>
	/// The type string is emitted verbatim as the function name, for example MAX.
	/// </summary>
	public AggregateExp(SqlExp child,String type) : base(child) {
		
        this.type = type;
    }
	
	public AggregateExp(SqlExp child,String type,String asValue) : base(child) {
		
        this.type = type;
        this.asValue = asValue;
    }
    
    
	public virtual String getAsValue() {
		return asValue;
	}

	public virtual void setAsValue(String asValue) {
		this.asValue = asValue;
	}

	/// <summary>
	/// For type MAX and asValue "x", this emits MAX(child) as x.
	/// </summary>
	public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        s.append(type);
        s.append("(");
        childList.appendSQL(driver,s,null);
        s.append(')');
        if (asValue != null) {
			s.append(" as " + asValue);
        }
    }


}
}
