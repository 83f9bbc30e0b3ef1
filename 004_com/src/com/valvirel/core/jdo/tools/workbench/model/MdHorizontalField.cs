/*
 * Models a field whose settings can fall back to a second field held in defaultField. Several
 * getters return the field's own attribute string, and when that is null and defaultField is set,
 * they return defaultField's value instead. The matching setters first pass the new value through
 * fixDefaultString, so a value equal to defaultField's value is stored as null and the fallback
 * applies again. The persistence modifier is fixed at PERSISTENT. Embedded element, key and value
 * strings always read as null, and their setters, like those for element, key and value types,
 * discard what they are given. Many remaining overrides only pass through to the base class.
 */
using System;
using System.Runtime.CompilerServices;
using com.valvirel.core.metadata;
using org.jdom;

namespace com.valvirel.core.jdo.tools.workbench.model
{
/// <summary> A composite field is a temporary field group to
/// handle the display of a field that exists in multiple classes.
/// This enables a field to be modified as a single entry on
/// the view, but be applied to all the fields.  This is needed
/// due to the multiple inheritance hierarchies possible and no
/// common ancestor class.
/// </summary>
public class MdHorizontalField : MdField
{
    /// <summary>
    /// Persistence modifier code that every persistence getter below reports; no setter here
    /// changes it.
    /// </summary>
    private const int PERSISTENT = 1;
    private const int LINK_TABLE_KEY = 119;
    private const int JDBC_KEY = 41;

    /// <summary>
    /// Field consulted when this field's own attribute is null. It may stay null, in which case
    /// getters return only this field's values and setters compare against null.
    /// </summary>
    public MdField defaultField;

    public MdHorizontalField()
    {
    }

    public virtual void  setDefaultField(MdField defaultField)
    {
        this.defaultField = defaultField;
    }

    public virtual MdField getDefaultField()
    {
        return defaultField;
    }

    public override int getPersistenceModifierInt()
    {
        return PERSISTENT;
    }

    /// <summary>
    /// Writes are ignored, so getPersistenceModifierInt keeps returning PERSISTENT.
    /// </summary>
    public override void  setPersistenceModifierInt(int pm)
    {
        // NOP
    }

    public override String getPersistenceModifierStr()
    {
        return MDStaticUtils.toPersistenceModifierString(PERSISTENT);
    }

    /// <summary>
    /// Builds a value whose text and default text are both the fixed modifier string, limited to
    /// pick-list choices; setPersistenceModifier drops any edit.
    /// </summary>
    public override MdValue getPersistenceModifier()
    {
        String s = getPersistenceModifierStr();
        MdValue v = createMdValue(s);
        v.setDefText(s);
        v.setOnlyFromPickList(true);
        return v;
    }

    public override void  setPersistenceModifier(MdValue v)
    {
        // NOP
    }

    public override String getPrimaryKeyStr()
    {
        String s = base.getPrimaryKeyStr();
        // Only null falls through to defaultField, so an empty string set on this field is
        // returned as it is.
        return s == null && defaultField != null?defaultField.getPrimaryKeyStr():s;
    }

    public override void  setPrimaryKeyStr(String s)
    {
        // The last argument is what gets stored when the caller clears the value while
        // defaultField holds something else. For example, if defaultField has "true" and s is
        // null, "false" is stored explicitly.
        s = fixDefaultString(defaultField != null?defaultField.getPrimaryKeyStr():null, s, "false");
        base.setPrimaryKeyStr(s);
    }

    public override String getNullValueStr()
    {
        String s = base.getNullValueStr();
        return s == null && defaultField != null?defaultField.getNullValueStr():s;
    }

    public override void  setNullValueStr(String s)
    {
        s = fixDefaultString(defaultField != null?defaultField.getNullValueStr():null, s, "false");
        base.setNullValueStr(s);
    }

    /// <summary> If the string is the same as the default string then we just delete the attribute</summary>
    private System.String fixDefaultString(System.String def, System.String s, System.String defValue)
    {
        // Worked cases: def "true" with s "true" gives null, which removes the attribute so the
        // fallback applies; def null with s null gives null; def "true" with s null gives
        // defValue; def null with s "true" keeps "true".
        if (!equals(def, s)){
            if (s == null)
                s = defValue;
        }
        else
        {
            s = null;
        }
        return s;
    }

    /// <summary> Are the two passed objects equal
    /// </summary>
    public virtual bool equals(System.Object a, System.Object b)
    {
        // Two nulls count as equal, and a null first argument against a non-null one is unequal
        // without calling Equals.
        return a == null?b == null:a.Equals(b);
    }

    public override MdValue getNullValue()
    {
        // The text is read through getNullValueStr, so it already includes the defaultField
        // fallback.
        MdValue value = createMdValue(getNullValueStr());
        value.setPickList(PickLists.NULL_VALUE);
        value.setDefText("default");
        return value;
    }

    public override void  setNullValue(MdValue v)
    {
        // Routed through setNullValueStr so that a choice matching defaultField is stored as null.
        setNullValueStr(v.getText());
    }

    public override System.String getDefaultFetchGroupStr()
    {
        String s = base.getDefaultFetchGroupStr();
        return s == null && defaultField != null?defaultField.getDefaultFetchGroupStr():s;
    }

    public override void  setDefaultFetchGroupStr(System.String s)
    {
        String fieldDef = defaultField != null?defaultField.getDefaultFetchGroupStr():null;
        // When the value is cleared against a differing defaultField, the explicit value stored is
        // "true" or "false" according to isDFGFieldByDefault.
        s = fixDefaultString(fieldDef, s, (isDFGFieldByDefault())?"true":"false");
        base.setDefaultFetchGroupStr(s);
    }

    public override void  setKeysDependentStr(System.String s)
    {
        // Only the setter is overridden here, so no getter in this class adds a defaultField
        // fallback for this attribute.
        s = fixDefaultString(defaultField != null?defaultField.getKeysDependentStr():null, s, "false");
        base.setKeysDependentStr(s);
    }

    public override System.String getColElementTypeStrRaw()
    {
        System.String s = base.getColElementTypeStrRaw();
        return s == null && defaultField != null?defaultField.getColElementTypeStrRaw():s;
    }

    /// <summary>
    /// The element type can be read with the fallback above but not changed here; the passed value
    /// is discarded.
    /// </summary>
    public override void  setColElementType(MdValue v)
    {
        // NOP
    }

    public override System.String getColEmbeddedElementStr()
    {
        // This setting never reads from the XML or from defaultField.
        return null;
    }

    public override void  setColEmbeddedElementStr(System.String s)
    {
    // NOP
    }

    public override System.String getKeyTypeStrRaw()
    {
        System.String s = base.getKeyTypeStrRaw();
        return s == null && defaultField != null?defaultField.getKeyTypeStrRaw():s;
    }

    public override void  setKeyType(MdValue v)
    {
        // NOP
    }

    public override System.String getEmbeddedKeyStr()
    {
        return null;
    }

    public override void  setEmbeddedKeyStr(System.String s)
    {
    // NOP
    }

    public override System.String getValueTypeStrRaw()
    {
        System.String s = base.getValueTypeStrRaw();
        return s == null && defaultField != null?defaultField.getValueTypeStrRaw():s;
    }

    public override void  setValueTypeStr(System.String s)
    {
    // NOP
    }

    public override System.String getEmbeddedValueStr()
    {
        return null;
    }

    public override void  setEmbeddedValueStr(System.String s)
    {
    // NOP
    }

    public override System.String getArrayEmbeddedElementStr()
    {
        return null;
    }

    public override void  setArrayEmbeddedElementStr(System.String s)
    {
    // NOP
    }

    public override System.String getColOrderedStr()
    {
        String s = base.getColOrderedStr();
        return s == null && defaultField != null?defaultField.getColOrderedStr():s;
    }

    public override System.String getArrayOrderedStr()
    {
        String s = base.getArrayOrderedStr();
        return s == null && defaultField != null?defaultField.getArrayOrderedStr():s;
    }

    public override void  setColOrderedStr(System.String s)
    {
        String fieldDef = defaultField != null?defaultField.getColOrderedStr():null;
        // A cleared value against a differing defaultField takes getColOrderedDefault, while the
        // array setter below uses a fixed "true".
        s = fixDefaultString(fieldDef, s, (getColOrderedDefault())?"true":"false");
        base.setColOrderedStr(s);
    }

    public override void  setArrayOrderedStr(System.String s)
    {
        s = fixDefaultString(defaultField != null?defaultField.getArrayOrderedStr():null, s, "true");
        base.setArrayOrderedStr(s);
    }

    /// <summary>
    /// The inverse, join, constraint, link-table-name and ordering accessors from here on only pass
    /// through to the base class, with no defaultField fallback.
    /// </summary>
    public override System.String getColInverseStr()
    {
        System.String s = base.getColInverseStr();
        return s;
    }

    public override void  setColInverseStr(System.String s)
    {
        base.setColInverseStr(s);
    }

    public override void  setArrayInverseStr(System.String s)
    {
        base.setArrayInverseStr(s);
    }

    public override System.String getColInverseJdbcIndexStr()
    {
        System.String s = base.getColInverseJdbcIndexStr();
        return s;
    }

    public override System.String getArrayInverseJdbcIndexStr()
    {
        System.String s = base.getArrayInverseJdbcIndexStr();
        return s;
    }

    public override void  setArrayInverseJdbcIndexStr(System.String s)
    {
        base.setArrayInverseJdbcIndexStr(s);
    }

    public override void  setColInverseJdbcIndexStr(System.String s)
    {
        base.setColInverseJdbcIndexStr(s);
    }

    public override System.String getJdbcColLinkTableNameStr()
    {
        System.String s = base.getJdbcColLinkTableNameStr();
        return s;
    }

    public override MdElement getLinkTableElement()
    {
        // Looks for the link-table extension directly on the element first, then one level down
        // inside the JDBC_KEY extension. Nothing is created and defaultField is not consulted, so
        // the result can be null.
        MdElement ex = XmlUtils.findExtension(element, LINK_TABLE_KEY);
        if (ex == null)
        {
            MdElement jdbc = XmlUtils.findExtension(element, JDBC_KEY);
            if (jdbc != null)
            {
                ex = XmlUtils.findExtension(jdbc, LINK_TABLE_KEY);
            }
        }
        return ex;
    }

    public override System.String getArrayInverseStr()
    {
        System.String s = base.getArrayInverseStr();
        return s;
    }

    public override System.String getJdbcArrayLinkTableNameStr()
    {
        System.String s = base.getJdbcArrayLinkTableNameStr();
        return s;
    }

    public override System.String getJdbcMapLinkTableNameStr()
    {
        System.String s = base.getJdbcMapLinkTableNameStr();
        return s;
    }

    public override void  setJdbcUseJoinStr(System.String s)
    {
        base.setJdbcUseJoinStr(s);
    }

    public override System.String getJdbcUseJoinStr()
    {
        System.String s = base.getJdbcUseJoinStr();
        return s;
    }

    public override System.String getJdbcConstraintStr()
    {
        System.String s = base.getJdbcConstraintStr();
        return s;
    }

    public override void  setJdbcConstraintStr(System.String s)
    {
        base.setJdbcConstraintStr(s);
    }

    public override MdElement getCollectionArrayOrMapElement() 
    {
        // The category picks which extension to find or create: 7 uses JDBC_KEY, 8 uses 43 and 9
        // uses 42. Any other category returns null without touching the XML.
        switch (this.category) 
        {
            case 7:
                return XmlUtils.findOrCreateExtension(element, JDBC_KEY);
            case 8:
                return XmlUtils.findOrCreateExtension(element, 43);
            case 9:
                return XmlUtils.findOrCreateExtension(element, 42);
            default:
                return null;
        }
    }

    public override System.String getColOrderingStr()
    {
        System.String s = base.getColOrderingStr();
        return s;
    }

    public override void  setColOrderingStr(System.String s)
    {
        base.setColOrderingStr(s);
    }

    public override System.String getArrayOrderingStr()
    {
        System.String s = base.getArrayOrderingStr();
        return s;
    }

    public override void  setArrayOrderingStr(System.String s)
    {
        base.setArrayOrderingStr(s);
    }

    public override MdElement findOrCreateLinkTableElement(System.String type) {
        // Here type is a string key, not one of the int constants. The outer extension and its
        // link-table child are both created if absent, and defaultField is asked only when the
        // child comes back null.
        MdElement jdbc = XmlUtils.findOrCreateExtension(element, type);
        MdElement ex = XmlUtils.findOrCreateExtension(jdbc, LINK_TABLE_KEY);
        if (ex == null && defaultField != null)
        {
            return defaultField.findOrCreateLinkTableElement(type);
        }
        else
        {
            return ex;
        }
    }

    public override System.String getExternalizerStr()
    {
        System.String s = base.getExternalizerStr();
        // Same null-only fallback to defaultField as the other getters.
        return s == null && defaultField != null?defaultField.getExternalizerStr():s;
    }
}
}
