namespace com.valvirel.core.metadata.parser {

using com.valvirel.core.common;

public class JdoFetchGroup : JdoElement
{

    public JdoClass parent;
    public string name;

    /// <summary>
    ///  The set of string names of other fetch groups that this fetch group
    ///  includes.
    /// </summary>
    public java.util.Set includesFgs;

    /// <summary>
    ///  The map of fetch groups field objects keyed by their name.
    /// </summary>
    public java.util.Map fgFields;

    /// <summary>
    /// The class holding this group; add() uses its name in the duplicate-field error.
    /// </summary>
    public JdoFetchGroup(JdoClass parent)
    {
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

    /// <summary>
    ///  This method adds a definition that states that if a fetch group
    ///  that is specified by this name is required then all its fields must
    ///  be included in the scope of the fetch group it is defined in.
    /// </summary>
    public virtual void includeFG(string reqAttr)
    {
        // Created only on first use, so a group that includes nothing keeps a null set.
        if (includesFgs == null) {
            includesFgs = new java.util.HashSet();
        }
        includesFgs.add(reqAttr);
    }

    /// <summary>
    ///  Adds the given field definition to the map of field definitions
    ///  of this fetch group.
    /// </summary>
    public virtual void add(JdoFetchGroupField jdoFGField)
    {
        if (fgFields == null) {
            fgFields = new java.util.HashMap();
        }
        // Field names must be unique within a group; a second one with the same name throws
        // instead of replacing the first.
        if (fgFields.containsKey(jdoFGField.name)) {
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation("The fetch-group '" + parent.name
                    + "' already has a field with name '"
                    + jdoFGField.name + "'");
        }
        fgFields.put(jdoFGField.name, jdoFGField);
    }
}
}
