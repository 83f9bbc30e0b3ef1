/*
 * Renders a two-operand infix operator, with the operator code selecting the SQL text through the
 * driver. A comparison against a null literal becomes is null or is not null instead of using an
 * operator. For LIKE against a parameter concatenated with a percent literal, drivers flagged by
 * isLikeStupid receive only the parameter, marked for substring matching at its start or end. The
 * offset where the operator begins is recorded during rendering. Equality or inequality against a
 * parameter is padded with spaces to a fixed width measured from that offset.
 */
using System;
using com.valvirel.core.jdo.query;
using java.lang;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// An infix binary operator like '+' or '=' etc.
/// </summary>
public class BinaryOpExp : BinaryExp {
    
    /**
	 * Infix '='.
	 */
	public const int EQUAL = 1;

    /**
	 * Infix '!='.
	 */
	public const int NOT_EQUAL = 2;

    /**
	 * Infix '>'.
	 */
	public const int GT = 3;

    /**
	 * Infix '<'.
	 */
	public const int LT = 4;

    /**
	 * Infix '>='.
	 */
	public const int GE = 5;

    /**
	 * Infix '<='.
	 */
	public const int LE = 6;

    /**
	 * Infix LIKE.
	 */
	public const int LIKE = 7;

    /**
	 * Infix concat.
	 */
	public const int CONCAT = 8;

    /**
	 * Infix '+'.
	 */
	public const int PLUS = 9;

    /**
	 * Infix '-'.
	 */
	public const int MINUS = 10;

    /**
	 * Infix '*'.
	 */
	public const int TIMES = 11;

    /**
	 * Infix '/'.
	 */
	public const int DIVIDE = 12;

    /// <summary>
    /// Value of LiteralExp.type that marks a null literal on the right-hand side.
    /// </summary>
    private const int NULL_LITERAL = 3;
    /// <summary>
    /// removeConcat writes these into the parameter usage's mod: END when the percent comes first
    /// ('%' || ?), START when the parameter comes first (? || '%').
    /// </summary>
    private const int MOD_SUBSTRING_END = 1;
    private const int MOD_SUBSTRING_START = 2;
    
    /// <summary>
    /// One of the public constants above; the SQL text comes from the driver, and toOpString shows
    /// codes outside the list as unknown.
    /// </summary>
    public int op;
    //[c/s] this is the operation's position inside the generated SQL statement
    private int firstCharIndex;

    
    public BinaryOpExp(SqlExp left,int op,SqlExp right) : base(left,right) {
        this.op = op;
    }
    
    public BinaryOpExp(int op) {
        this.op = op;
    }
    
    public BinaryOpExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new BinaryOpExp();
    }

    /// <summary>
    /// Copies op and the recorded offset after the base class has cloned the children.
    /// </summary>
    public override SqlExp getClone(SqlExp exp, java.util.Map cloneMap) {
        base.getClone(exp,cloneMap);
        BinaryOpExp newbinop =(BinaryOpExp)exp;
        newbinop.op = this.op;
        newbinop.firstCharIndex = this.firstCharIndex;
        return exp;
    }

    /**
     * Map op to an SQL operator string.
     *
     */
    public static String toOpString(int op) {
        // Used by ToString; SQL rendering goes through driver.getSqlBinaryOp instead. Note that
        // NOT_EQUAL maps to <>.
        switch (op) {
            case EQUAL:
                    return "=";
            case NOT_EQUAL:
                    return "<>";
            case GT:
                    return ">";
            case LT:
                    return "<";
            case GE:
                    return ">=";
            case LE:
                    return "<=";
            case LIKE:
                    return "LIKE";
            case CONCAT:
                    return "||";
            case PLUS:
                    return "+";
            case MINUS:
                    return "-";
            case TIMES:
                    return "*";
            case DIVIDE:
                    return "/";
            default:
                    return "<unknown " + op + ">";
        }
    }

    /**
     * Return an informative string representation of this instance.
     */
    public override String ToString() {
        return  base.ToString() + " " + toOpString(op);
    }

    public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
		BinaryOpExp binOpExp = this;

        binOpExp.childList.appendSQL(driver,s,null);
        SqlExp child = childList.getNext();
        // Only the right child is checked, so x = null becomes x is null, while null = x is
        // written with the normal operator.
        if ((op == EQUAL || op == NOT_EQUAL) &&
            child is LiteralExp && ((LiteralExp)child).type == NULL_LITERAL) {
            // nulls need an is null not a = expression for SQL generation
            if (op == EQUAL) {
                s.append(" is null");
            } else {
                s.append(" is not null");
            }
        } else {
            s.append(' ');
            // Offset of the operator's first character, taken before the operator is appended and
            // exposed through getFirstCharIndex.
            firstCharIndex = s.size();
            s.append(driver.getSqlBinaryOp(op));
            s.append(' ');
            // removeConcat writes the right side itself when it applies; otherwise the right child
            // is rendered with the left child as its sibling.
            if (!removeConcat(driver, s, child)) {
                child.appendSQL(driver, s, childList);
            }
            // Example: for = with a parameter rendered as ?, the text from the offset is "= ?" of
            // length 3, so the loop adds 8 spaces to reach 11; a tail of 11 or more characters
            // gets none.
            if (childList.getNext() is ParamExp) {
                if (op == EQUAL) {
                    //now left justify by adding the appropriate number of spaces [c/s]
                    int diff = s.size() - firstCharIndex;
                    for (int i = diff; i < 11; i ++) {
                        s.append(' ');
                    }
                } else if (op == NOT_EQUAL) {
					//now left justify by adding the appropriate number of spaces [c/s]
					int diff = s.size() - firstCharIndex;
					for (int i = diff; i < 11; i ++) {
						s.append(' ');
					}
				}
            }
        }
        
    }

    private bool removeConcat(SqlDriver driver, CharBuf s, SqlExp right) {
        // Requires all of the following: op is LIKE, the driver flag is set, and the right side is
        // a concat of one parameter and a literal percent.
        if (op == LIKE && driver.isLikeStupid() &&
            right is BinaryOpExp && 
            ((BinaryOpExp)right).isConcatParamAndPercent()) {
            BinaryOpExp bright = (BinaryOpExp)right;
            ParamExp p;
            int mod;
            // Parameter first (? || '%') is marked START; otherwise the percent comes first ('%'
            // || ?) and the mark is END.
            if (bright.childList is ParamExp) {
                p = (ParamExp)bright.childList;
                mod = MOD_SUBSTRING_START;
            } else {
                p = (ParamExp)bright.childList.getNext();
                mod = MOD_SUBSTRING_END;
            } 
            p.usage.mod = mod;
            p.appendSQL(driver, s, null);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first child is tested as a parameter first, and the percent literal is then required on
    /// the other side.
    /// </summary>
    private bool isConcatParamAndPercent() {
        if (op != CONCAT) {
            return false;
        } else if (childList is ParamExp) {
            return isLiteralPercent(childList.getNext());
        } else if (childList.getNext() is ParamExp) {
            return isLiteralPercent(childList);
        } else {
            return false;
        }
    }

    /// <summary>
    /// Compares the literal's value to a one-character percent string.
    /// </summary>
    private static bool isLiteralPercent(SqlExp e) {
        return e is LiteralExp && ((LiteralExp)e).value.Equals("%") ?
               true : false;
    }

    public override int getFirstCharIndex() {
        return firstCharIndex;
    }

    /// <summary>
    /// Only NOT_EQUAL counts as negative; LIKE and every other comparison return false.
    /// </summary>
    public override bool isNegative() {
        return op == NOT_EQUAL ? true : false;
    }

}
}
