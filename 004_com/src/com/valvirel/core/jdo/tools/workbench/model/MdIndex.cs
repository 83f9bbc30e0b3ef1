/*
 * Keeps an index extension element and an in-memory list of its field names in step. The
 * constructor reads the "value" attribute of every INDEX_FIELD_KEY child into fields, and
 * fieldSummary is rebuilt after each change. addField appends one child extension, while
 * removeField and the move methods edit the list and then rewrite all field children from it
 * through syncFields, marking the element dirty. Name, unique and clustered are read from and
 * written to the element on each call rather than cached.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdo.tools.workbench.model
{

/// <summary> Model of an index in a Valvirel jdo extension.
/// </summary>
public class MdIndex : com.valvirel.core.metadata.parser.JdoExtensionKeys
{
    private const int INDEX_KEY = 111;
    private const int INDEX_FIELD_KEY = 5;
    private const int INDEX_UNIQUE_KEY = 133;
    private const int INDEX_CLUSTERED_KEY = 134;

    /// <summary>
    /// MdClass we belong to
    /// </summary>
    private MdClass mdClass;

    private MdElement element;

    /// <summary>
    /// List of field names
    /// </summary>
    private java.util.List fields = new java.util.ArrayList();

    /// <summary>
    /// Comma separated list of field names
    /// </summary>
    private String fieldSummary;

    public MdIndex(MdClass mdClass, MdElement element)
    {
        this.mdClass = mdClass;
        this.element = element;
        analyze();
    }

    /// <summary>
    /// Creates a new INDEX_KEY extension under the class's element and wraps it.
    /// </summary>
    public MdIndex(MdClass mdClass) : this(mdClass, XmlUtils.createExtension(INDEX_KEY, mdClass.getElement()))
    {
    }

    private void analyze()
    {
        java.util.List fieldElements = XmlUtils.findExtensions(element, INDEX_FIELD_KEY);
        int n = fieldElements.size();
        // Cleared so the list mirrors the XML children exactly.
        fields.clear();
        for (int i = 0; i < n; i++)
        {
            MdElement e = (MdElement) fieldElements.get(i);
            fields.add(e.getAttributeValue("value"));
        }
        fillFieldSummary();
    }

    private void fillFieldSummary()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int n = fields.size();
        for (int i = 0; i < n; i++)
        {
            // Example: fields a and b give "a, b"; an empty list gives an empty string.
            if (i > 0)
                sb.Append(", ");
            sb.Append(fields.get(i));
        }
        fieldSummary = sb.ToString();
    }

    public virtual MdClass getMdClass()
    {
        return mdClass;
    }

    public virtual MdElement getElement()
    {
        return element;
    }

    public virtual MdValue getName()
    {
        // Free text is allowed with no choices offered, and the default text is "auto".
        MdValue name = new MdValue(element.getAttributeValue("value"));
        name.setPickList(PickLists.EMPTY);
        name.setOnlyFromPickList(false);
        name.setDefText("auto");
        return name;
    }

    public virtual void  setName(MdValue v)
    {
        XmlUtils.setAttribute(element, "value", v.getText());
    }

    public virtual MdValue getUnique()
    {
        MdValue v = new MdValue(XmlUtils.getExtension(element, INDEX_UNIQUE_KEY));
        v.setPickList(PickLists.BOOLEAN);
        v.setDefText("false");
        return v;
    }

    public virtual void  setUnique(MdValue v)
    {
        XmlUtils.setExtension(element, INDEX_UNIQUE_KEY, v.getText());
    }

    public virtual MdValue getClustered()
    {
        MdValue v = new MdValue(XmlUtils.getExtension(element, INDEX_CLUSTERED_KEY));
        v.setPickList(PickLists.BOOLEAN);
        v.setDefText("false");
        return v;
    }

    public virtual void  setClustered(MdValue v)
    {
        XmlUtils.setExtension(element, INDEX_CLUSTERED_KEY, v.getText());
    }

    /// <summary>
    /// Get the list of field names
    /// </summary>
    public virtual java.util.List getFields()
    {
        // Returns the live list; changes made to it directly are not written to the XML or the
        // summary.
        return fields;
    }

    /// <summary>
    /// Get the comma separated list of field names
    /// </summary>
    public virtual String getFieldSummary()
    {
        return fieldSummary;
    }

    /// <summary>
    /// Append a field to the list of fields
    /// </summary>
    public virtual void  addField(String name)
    {
        // Appends a single child instead of rewriting, so the XML order matches the list order.
        // Duplicate names are not checked.
        XmlUtils.createExtension(INDEX_FIELD_KEY, name, element);
        fields.add(name);
        fillFieldSummary();
        XmlUtils.makeDirty(element);
    }

    /// <summary>
    /// Remove a field from the list of fields
    /// </summary>
    public virtual void  removeField(String name)
    {

        // List removal drops only the first matching name, and syncFields then rebuilds every
        // child from the list.
        fields.remove(name);
        syncFields();
    }

    public virtual void  moveFieldUp(String f)
    {
        int i = fields.indexOf(f);
        // Also covers a name that is not in the list, because indexOf returns -1.
        if (i < 1)
            return ;
        String s = (String) fields.get(i - 1);
        fields.set(i - 1, f);
        fields.set(i, s);
        syncFields();
    }

    public virtual void  moveFieldDown(String f)
    {
        int i = fields.indexOf(f);
        if (i >= fields.size() - 1)
            return ;
        String s = (String) fields.get(i + 1);
        fields.set(i + 1, f);
        fields.set(i, s);
        syncFields();
    }

    /// <summary>
    /// Remove all the fields in the XML them add in the ones from the list
    /// </summary>
    private void  syncFields()
    {
        // Every field child is removed before re-adding so the XML follows the list's order;
        // otherwise moved or removed names would remain.
        XmlUtils.removeExtensions(element, INDEX_FIELD_KEY);
        int n = fields.size();
        for (int i = 0; i < n; i++)
        {
            String name = (String) fields.get(i);
            XmlUtils.createExtension(INDEX_FIELD_KEY, name, element);
        }
        XmlUtils.makeDirty(element);
        fillFieldSummary();
    }
}
}
