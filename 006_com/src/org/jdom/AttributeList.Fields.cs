namespace org.jdom;

public partial class AttributeList
{
    /// <summary> The element the attributes belong to. </summary>
    private Element parent;

    /// <summary> The attributes; only the first count slots are used. </summary>
    private Attribute[] elementData;
}
