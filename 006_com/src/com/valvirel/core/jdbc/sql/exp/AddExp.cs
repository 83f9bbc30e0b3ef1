/*
 * Renders a chain of two or more child expressions joined by plus or minus as SQL text. The
 * children form a linked list that starts at childList and continues through getNext. ops holds
 * one operator code per gap, so n children need n-1 entries. Before writing any operator,
 * appendSQLImp scans all children; if any child has the timestamp type code, the driver's
 * concatenation operator replaces every operator. The driver may wrap the whole expression in
 * parentheses, and an optional alias is appended last.
 */
using System;
using com.valvirel.core.jdo.query;
using java.lang;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// A binary add or subtract expression.
/// </summary>
public class AddExp : SqlExp {

    /**
	 * Add them.
	 */
    public const int OP_PLUS = 0;

    /**
	 * Subtract them.
	 */
    public const int OP_MINUS = 1;

    /**
	 * Java type code of a timestamp.
	 */
    private const int TIMESTAMP_TYPE_CODE = 17;

    /// <summary>
    /// Read in order: ops[0] sits between the first and second child and ops[1] between the second
    /// and third. An entry other than OP_PLUS or OP_MINUS writes nothing between the two spaces.
    /// </summary>
    private int[] ops;
    private String expAlias;

	public AddExp() {
    }

	public AddExp(SqlExp children,int[] ops) : base(children) {
        this.ops = ops;
    }

	public /* protected internal */ override SqlExp createInstance() {
        return new AddExp();
    }

	/// <summary>
	/// Copies ops element by element into a new array, so the clone and this instance do not share
	/// one array.
	/// </summary>
	public override SqlExp getClone(SqlExp clone, java.util.Map cloneMap) {
		AddExp c = (AddExp)clone;
        base.getClone(c,cloneMap);
        if (this.ops != null) {
			int count = this.ops.Length;
			int[] temp_ints = new int[count];
			for (int i = 0; i < count; i++) {
				temp_ints[i] = this.ops[i];
			}
			c.ops = temp_ints;
        }
        return c;
    }

	public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        // determine if we are adding two timestamps.  this neccessitates a difference sql expression.
        bool requiresTimestampSameDay = false;
        if (driver.isExtraParens()) {
            s.append('(');
        }
        int index = 0;
        // The first child is written with no left sibling; each later child receives the previous
        // child as its leftSibling.
        childList.appendSQL(driver,s,null);
        {
            // Example: with children of type codes 4 and 17, the loop stops at the second child
            // with the flag true, and every gap then uses the concat operator regardless of ops.
            requiresTimestampSameDay = childList.getJavaTypeCode() ==
                                       TIMESTAMP_TYPE_CODE;
            SqlExp next = childList.getNext();
            while (next != null && !requiresTimestampSameDay) {
				requiresTimestampSameDay = next.getJavaTypeCode() ==
                                           TIMESTAMP_TYPE_CODE;
				next = next.getNext();
			}
        }

        String cast = null;
        if (requiresTimestampSameDay) {
            cast = driver.getSqlBinaryOp(com.valvirel.core.jdbc.sql.exp.
                                         BinaryOpExp.CONCAT);
        }
            
        SqlExp lastSibling = childList;
        SqlExp child = childList.getNext();
        while (child != null) {
            s.append(' ');
            if (requiresTimestampSameDay) {
                s.append(cast);
            } else {
                // index advances only in this branch, so in timestamp mode ops is never read.
                switch (ops[index++]) {
                    case OP_PLUS:
                        s.append('+');
                        break;
                    case OP_MINUS:
                        s.append('-');
                        break;
                }
            }

            s.append(' ');
            child.appendSQL(driver, s, lastSibling);
            lastSibling = child;
            child = child.getNext();
        }
        if (driver.isExtraParens()) {
            s.append(')');
        }
        
        // The alias follows the closing parenthesis and is written as the driver's alias prefix, a
        // space, then the name.
        if (expAlias != null) {
			s.append(driver.getAliasPrepend() + " " + expAlias);
        }
    }
    
    /// <summary>
    /// Returns true for every instance, because a sum or difference placed inside a product would
    /// otherwise bind more loosely than the product.
    /// </summary>
    public override bool requiresParensInMultiply() {
		return true;
    }
	
	/// <summary>
	/// An empty string is treated like null, so no alias is written.
	/// </summary>
	public virtual void setExpAlias(String asValue) {
		if (asValue != null && asValue.Length > 0) {
			expAlias = asValue;
		} else {
			expAlias = null;
		}
	}
}
}
