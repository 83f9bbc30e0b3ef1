/*
 * Base for special fields whose one setting of their own is a text kept in the "value" attribute
 * of the field's XML element. Nearly all mapping properties of MdField are overridden here to
 * return MdValue.NA, so such a field offers no persistence modifier, fetch group, collection, key,
 * join or primary key setting. The persistence modifier shows as "-".
 */
namespace com.valvirel.core.jdo.tools.workbench.model;

using System;

public abstract class MdSpecialField : MdField {

    public virtual String getValue() {
        // Returns the attribute text as stored, or null when the element has no value attribute.
        String s = element.getAttributeValue("value");
        return s;
    }

    public virtual void setValue(String s) {
        element.setAttribute("value", s);
    }



    public override String getPersistenceModifierStr() {
        System.String result = "-";
        return result;
    }

    public override MdValue getPersistenceModifier() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getNullValue() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getDefaultFetchGroup() {
        MdValue result = MdValue.NA;
        return result;
    }

    public virtual MdValue getEmbedded() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getAutoSet() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getDependent() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getKeysDependent() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getKeyType() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getEmbeddedKey() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getValueType() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getEmbeddedValue() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getJdbcUseJoin() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getFetchGroup() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getElementType() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getEmbeddedElement() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getOrdered() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getInverse() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getJdbcLinkTableName() {
        MdValue result = MdValue.NA;
        return result;
    }

    public override MdValue getNulls() {
        // Nulls is the one setting left editable here, built through createMdValue with no current
        // text and "false" as the default shown.
        MdValue v = createMdValue(null);
        v.setDefText("false");
        MdValue result = v;
        return result;
    }

    /// <summary>
    /// Returns false here, in line with getPrimaryKey returning NA, so callers of isPrimaryKeyField
    /// treat a special field as outside the primary key.
    /// </summary>
    public override bool isPrimaryKeyField() {
        System.Boolean result = false;
        return result;
    }

    public override MdValue getPrimaryKey() {
        MdValue result = MdValue.NA;
        return result;
    }
}
