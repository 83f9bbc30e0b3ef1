namespace com.valvirel.core.metadata.parser {
using com.valvirel.core.common;

/// <summary>
///  Represents a field of a JDO FetchGroup
/// </summary>
public class JdoFetchGroupField : JdoElement
{

    public JdoFetchGroup parent;
    public string name;

    /// <summary>
    ///  The key values of what sqlkey fetch group is used to fetch this type
    ///  on a field by field or query basis. This just defines the names of the
    ///  fetch groups. Nothing more.
    /// </summary>
    public java.util.Set nextKeyFG;

    /// <summary>
    ///  The maximum depth to which this fetch group is followed
    /// </summary>
    public int recFetchDepth;

    /// <summary>
    ///  These are the fg's als associated with the field type below
    /// </summary>
    public java.util.Set nextFgs;

    public JdoFetchGroupField(JdoFetchGroup parent)
    {
        // Default depth of 1 is kept when setRecDepth is given null.
        recFetchDepth = 1;
        this.parent = parent;
    }

    public override JdoElement getParent()
    {
        JdoElement jdoElement = parent;
        return jdoElement;
    }

    public override string getSubContext()
    {
        string s = null;
        return s;
    }

    public virtual void addNextFgName(string name)
    {
        // A null name is ignored, so the set stays null until a real name arrives.
        if (name == null)
            return;
        if (nextFgs == null) {
            nextFgs = new java.util.HashSet();
        }
        nextFgs.add(name);
    }

    public virtual void addNextKeyFgName(string name)
    {
        if (name == null)
            return;
        if (nextKeyFG == null) {
            nextKeyFG = new java.util.HashSet();
        }
        nextKeyFG.add(name);
    }

    public virtual void setRecDepth(string value)
    {
        if (value == null)
            return;
        // Throws NumberFormatException when the text is not an integer.
        recFetchDepth = java.lang.Integer.parseInt(value);
    }
}
}
