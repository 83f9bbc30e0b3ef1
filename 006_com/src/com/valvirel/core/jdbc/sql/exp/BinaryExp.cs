/*
 * Base for expressions with exactly two children, kept as childList and its next link. The
 * constructor enforces that shape by linking right after left and cutting any chain that follows
 * right. Each method here visits both children in order. Aliases are assigned left then right,
 * select references are replaced in both children, and normalize swaps in any replacement a child
 * returns while keeping the link between the two.
 */
namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// Base class for any expression with exactly two children.
/// </summary>
public class BinaryExp : SqlExp {
    
    public BinaryExp(SqlExp left,SqlExp right) : base(left) {
        left.setNext(right);
        right.setNext(null);
    }
    
    public BinaryExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new BinaryExp();
    }

    /// <summary>
    /// The value returned by the left child becomes the starting index for the right child, so the
    /// right continues where the left stopped.
    /// </summary>
    public /* protected internal */ override int createAlias(int index) {
        return childList.getNext().createAlias(childList.createAlias(index));
    }

    public /* protected internal */ override void replaceSelectExpRef(SelectExp old,
                                                                     SelectExp nw) {
        childList.replaceSelectExpRef(old,nw);
        childList.getNext().replaceSelectExpRef(old,nw);
    }

    public override SqlExp normalize(SqlDriver driver, SelectExp sel,
                                     bool convertExists) {
        // A new left child takes over the old left's next link, so the right child stays attached.
        SqlExp newChild = childList.normalize(driver,sel,convertExists);
        if (newChild != null) {
            newChild.setNext(childList.getNext());
            childList = newChild;
        }
        newChild = childList.getNext().normalize(driver,sel,convertExists);
        if (newChild != null) {
            childList.setNext(newChild);
        }
        // Always returns null, because this expression itself is never replaced during normalize.
        return null;
    }

    public override SelectExp getSingleSelectExp(SelectExp exclude) {
        SelectExp sel1 = childList.getSingleSelectExp(exclude);
        SelectExp sel2 = childList.getNext().getSingleSelectExp(exclude);
        // Example: left null and right S gives S; left S1 and right S2, different and neither
        // excluded, gives null; S on both sides gives S.
        if (sel2 == null || sel2 == exclude) {
            return sel1;
        } else if (sel1 == null || sel1 == exclude) {
            return sel2;
        } else if (sel1 != sel2) {
            return null;
        } else {
            return sel1;
        }
    }
    
}
}
