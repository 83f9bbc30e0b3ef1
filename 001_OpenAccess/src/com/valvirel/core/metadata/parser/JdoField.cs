/*
 * Holds the parsed metadata of one persistent field: its modifiers as tri-state ints, optional
 * collection, map and array descriptors, and an array of JdoExtension entries, and can deep-copy
 * itself under a new parent. Embedded sub-fields are linked to their enclosing field because the
 * JdoField(JdoField) constructor registers each new field in the parent field's embeddedFields
 * list, and createCopy goes through that constructor. synchWith merges another parsed definition
 * of the same field into this one. applyEmbeddedExtensions re-applies the extensions of an
 * enclosing embedded field: it clears stored column and table names, then sets attribute values,
 * merges vendor extensions and finally the collection, map and array extensions.
 */
namespace com.valvirel.core.metadata.parser {

using com.ms.vjsharp.lang;

public sealed class JdoField : JdoElement
{
    /// <summary>
    /// Private copies of extension key constants compared against JdoExtension.key; 39 and 40 are
    /// among the keys JdoExtension.isFieldAttribute accepts, and 105 and 126 fall in the 100 to 199
    /// range that isJdbc reports as database keys.
    /// </summary>
    private const int EXT_SERIALIZABLE = 33;
    private const int EXT_NULL_INDICATOR = 36;
    private const int EXT_DEFAULT_FETCH_GROUP = 39;
    private const int EXT_EMBEDDED = 40;
    private const int EXT_COLLECTION = 41;
    private const int EXT_MAP = 42;
    private const int EXT_ARRAY = 43;
    private const int EXT_KEY_TYPE = 44;
    private const int EXT_VALUE_TYPE = 45;
    private const int EXT_ELEMENT_TYPE = 46;
    private const int EXT_JDBC_COLUMN_NAME = 105;
    private const int EXT_JDBC_TABLE_NAME = 126;

    /// <summary>
    /// Key strings passed by processVendorExtensions to synchronize4 as its ignore set, so nested
    /// extensions with these keys are not merged into the field's own extensions; the collection,
    /// map and array ones are merged by their own process methods instead. Being static, it is
    /// shared by every instance.
    /// </summary>
    private static readonly java.util.Set VENDOR_IGNORE_SET = new java.util.HashSet();

    /// <summary>persistenceModifier of a field that is not persistent (MDStatics PERSISTENCE_MODIFIER_NONE).</summary>
    public const int MODIFIER_NONE = 3;

    public string name;
    public string origName;
    /// <summary>
    /// In synchWith a value of 0 in persistenceModifier, nullValue, defaultFetchGroup or embedded
    /// counts as unset and is taken from the other field; processAttributeExtensions stores 2 for
    /// true and 1 for false in defaultFetchGroup and embedded.
    /// </summary>
    public int persistenceModifier;
    public bool primaryKey;
    public int nullValue;
    public int defaultFetchGroup;
    public int embedded;

    public int indexed;
    public string temporal;

    public java.util.ArrayList extensionList;

    public java.util.List embeddedFields;

    /// <summary>
    /// Enclosing embedded field, set by the JdoField(JdoField) constructor; null for a field
    /// created without one.
    /// </summary>
    public JdoField parentField;

    /// <summary>
    /// Set to true by processVendorExtensions when an extension with key 36 is present; that method
    /// never sets it back to false.
    /// </summary>
    public bool nullIndicator;
    public JdoCollection collection;
    public JdoMap map;
    public JdoArray array;
    /// <summary>
    /// May be null; findCreate, isExternalized, getExtensionCopy and dump all check for that before
    /// use.
    /// </summary>
    public JdoExtension[] extensions;
    public JdoClass parent;
    public int cascadeType;
    /// <summary>
    /// Besides setting defaults, each call adds the ignored key strings to the shared
    /// VENDOR_IGNORE_SET; repeated adds change nothing because it is a set, and the
    /// JdoField(JdoField) constructor does not touch the set.
    /// </summary>
    public JdoField()
    {
        temporal = "NONE";
        extensionList = new java.util.ArrayList();
        indexed = 0;

        VENDOR_IGNORE_SET.add(JdoExtension.toKeyString(
                EXT_COLLECTION));
        VENDOR_IGNORE_SET.add(JdoExtension.toKeyString(
                EXT_EMBEDDED));
        VENDOR_IGNORE_SET.add(JdoExtension.toKeyString(
                EXT_DEFAULT_FETCH_GROUP));
        VENDOR_IGNORE_SET.add(JdoExtension.toKeyString(
                EXT_MAP));
        VENDOR_IGNORE_SET.add(JdoExtension.toKeyString(
                EXT_ARRAY));


    }
    /// <summary>
    /// Builds the copy through JdoField(parentField), so a non-null parentField also gets the copy
    /// appended to its embeddedFields; collection, map and array are copied with the new field as
    /// owner, and each extension is deep-copied with its parent set to the new field.
    /// </summary>
    public JdoField createCopy(JdoField parentField, JdoClass parentClass)
    {
        JdoField jdofield = new JdoField(parentField);
        jdofield.name = this.name;
        jdofield.persistenceModifier = this.persistenceModifier;
        jdofield.primaryKey = this.primaryKey;
        jdofield.nullValue = this.nullValue;
        jdofield.defaultFetchGroup = this.defaultFetchGroup;
        jdofield.embedded = this.embedded;
        jdofield.indexed = indexed;
        // Null when called through createCopy(JdoField), in which case getParent of the copy
        // returns null.
        jdofield.parent = parentClass;
        if (this.collection != null) {
            jdofield.collection = (JdoCollection)this.collection.createCopy(jdofield);
        }
        if (this.map != null) {
            jdofield.map = (JdoMap)this.map.createCopy(jdofield);
        }
        if (this.array != null) {
            jdofield.array = (JdoArray)this.array.createCopy(jdofield);
        }
        if (this.extensions != null) {
            jdofield.extensions = new JdoExtension[this.extensions.Length];
            for (int i = 0; i < this.extensions.Length; i++) {
                jdofield.extensions[i] = (JdoExtension)this.extensions[i].
                    createCopy(jdofield);
            }
        }
        return jdofield;
    }
    public JdoField createCopy(JdoField parentField)
    {
        JdoField jdofield = createCopy(parentField, null);
        return jdofield;
    }
    public JdoField createCopy(JdoClass parentClass)
    {
        JdoField jdofield = createCopy((JdoField)null, parentClass);
        return jdofield;
    }

    /// <summary>
    ///  Constructor registering the new field as embedded field of the given
    ///  parent field, if any.
    /// </summary>
    public JdoField(JdoField parentField)
    {
        temporal = "NONE";
        extensionList = new java.util.ArrayList();
        this.parentField = parentField;

        // Registering here keeps embeddedFields in step with parentField for every field created
        // with a parent, including copies made by createCopy.
        if (parentField != null) {
            parentField.addEmbeddedField(this);
        }

    }

    public override JdoElement getParent()
    {
        JdoElement jdoElement = parent;
        return jdoElement;
    }

    public void addEmbeddedField(JdoField embeddedField)
    {
        if (embeddedFields == null) {
            embeddedFields = new java.util.ArrayList();
        }
        embeddedFields.add(embeddedField);
    }

    /// <summary>
    /// Only the top-level extensions are searched, so a key 33 extension nested inside another
    /// extension does not make the field externalized.
    /// </summary>
    public bool isExternalized()
    {
        if (extensions != null) {
            for (int i = 0; i < extensions.Length; i++) {
                if (extensions[i].key ==
                        EXT_SERIALIZABLE) {
                    return true;
                }
            }
        }
        return false;
    }

    public override string getSubContext()
    {
        // For a field named total this yields field[total].
        string s = new java.lang.StringBuffer().append("field[").append(name).append(
                "]").ToString();
        return s;
    }

    public override string ToString()
    {
        java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
        stringbuffer.append("field[");
        stringbuffer.append(name);
        stringbuffer.append("] persistenceModifier=");
        stringbuffer.append(MDStaticUtils.toPersistenceModifierString(
                persistenceModifier));
        stringbuffer.append(" primaryKey=");
        stringbuffer.append(primaryKey);
        stringbuffer.append(" nullValue=");
        stringbuffer.append(MDStaticUtils.toNullValueString(
                nullValue));
        stringbuffer.append(" defaultFetchGroup=");
        stringbuffer.append(MDStaticUtils.toTriStateString(
                defaultFetchGroup));
        stringbuffer.append(" embedded=");
        stringbuffer.append(MDStaticUtils.toTriStateString(embedded));
        string s = stringbuffer.ToString();
        return s;
    }

    public void dump()
    {
        dump(com.valvirel.core.common.Debug.OUT, "");
    }

    public void dump(java.io.PrintStream @out, string indent)
    {
        // Children are printed two spaces deeper than this line, in the order collection, map,
        // array, then extensions.
        @out.println(new java.lang.StringBuffer().append(indent).append(this).ToString());
        string s = new java.lang.StringBuffer().append(indent).append("  ").ToString();
        if (collection != null) {
            collection.dump(@out, s);
        }
        if (map != null) {
            map.dump(@out, s);
        }
        if (array != null) {
            array.dump(@out, s);
        }
        if (extensions != null) {
            for (int i = 0; i < extensions.Length; i++) {
                extensions[i].dump(@out, s);
            }
        }

    }

    /// <summary>
    /// Synch two temporary JdoFields where the updateFrom shoul update the
    /// current (this) JdoField. Extensions in updateFrom should usually
    /// be copied. One exception is extensions specified in exclude. These 
    /// should not be copied if present in updateFrom. If they are then a 
    /// exception can be thrown or not according to the errorOnExclude
    /// parameter.
    /// </summary>
    public void synchWith(JdoField updateFrom, java.util.Set exclude,
        bool errorOnExclude)
    {
        // Because zero means unset, a value already set on this field wins and only missing ones
        // are filled from updateFrom.
        if (persistenceModifier == 0) {
            persistenceModifier = updateFrom.persistenceModifier;
        }
        if (embedded == 0) {
            embedded = updateFrom.embedded;
        }
        if (defaultFetchGroup == 0) {
            defaultFetchGroup = updateFrom.defaultFetchGroup;
        }
        if (nullValue == 0) {
            nullValue = updateFrom.nullValue;
        }
        // A field that already has a collection can only be merged with one that also has a
        // collection, otherwise an exception rejects the type change; if only updateFrom has one,
        // a copy owned by this field is attached. Map and array below follow the same rule.
        if (collection != null) {
            if (updateFrom.collection == null) {
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation(
                    "Not allowed to change the type of field '"
                        + updateFrom.name
                        + "' to a 'collection'");
            }
            collection.synchronizeForHorizontal(updateFrom.collection);
        }
        else if (updateFrom.collection != null) {
            collection = (JdoCollection)updateFrom.collection.createCopy(
                this);

        }

        if (map != null) {
            if (updateFrom.map == null) {
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation(
                    "Not allowed to change the type of field '"
                        + updateFrom.name + "' to a 'map'");
            }
            map.synchronizeForHorizontal(updateFrom.map);
        }
        else if (updateFrom.map != null) {
            map = (JdoMap)updateFrom.map.createCopy(this);

        }

        if (array != null) {
            if (updateFrom.array == null) {
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation(
                    "Not allowed to change the type of field '"
                        + updateFrom.name + "' to a 'map'");
            }
            array.synchronizeForHorizontal(updateFrom.array);
        }
        else if (updateFrom.array != null) {
            array = (JdoArray)updateFrom.array.createCopy(this);

        }
        if (updateFrom.extensions != null) {
            // The copy of updateFrom's extensions, reparented to this field, becomes the result,
            // so extensions present only on this field are not kept.
            JdoExtension[] theCopy = updateFrom.getExtensionCopy(this);
            // from is this field's old array and to is the copy: for each key found in both, a
            // non-null differing value from this field overwrites the copy's and their nested
            // arrays are merged the same way. A matched key whose string is in exclude throws when
            // errorOnExclude is true and otherwise ends that level of the merge early. If this
            // field had no extensions the copy is taken unchanged.
            JdoExtension.synchronize3(extensions, theCopy,
                exclude, errorOnExclude);
            extensions = theCopy;
        }
    }

    public JdoExtension[] getExtensionCopy(JdoField owner)
    {
        JdoExtension[] ajdoextension;
        int l;
        JdoExtension[] aCopy;
        // Returns null when there are no extensions, otherwise a new array of deep copies whose
        // parent is owner, so later changes to the copy leave this field's extensions untouched.
        if (extensions == null) {
            ajdoextension = null;
        }
        else {
            l = extensions.Length;
            aCopy = new JdoExtension[l];
            for (int i = 0; i < extensions.Length; i++) {
                aCopy[i] = extensions[i].
                    createCopy(owner);
            }

            ajdoextension = aCopy;
        }
        return ajdoextension;
    }

    /// <summary>
    /// This sets the default fetch group and embedded settings of this
    /// JdoField from the attribute extensions.
    /// </summary>
    private void processAttributeExtensions(JdoExtension[] exts)
    {
        if (exts == null)
            return;

        for (int i = 0; i < exts.Length; i++) {
            JdoExtension jdoExtension = exts[i];
            // Only keys accepted by isFieldAttribute are examined, and of those only
            // EXT_DEFAULT_FETCH_GROUP and EXT_EMBEDDED change anything; a value other than true or
            // false, including null, keeps the current setting.
            if (jdoExtension.isFieldAttribute()) {
                int j = jdoExtension.key;
                string extValue;
                if (j == EXT_DEFAULT_FETCH_GROUP) {
                    extValue = jdoExtension.value;
                    // For example an EXT_DEFAULT_FETCH_GROUP extension with value true sets
                    // defaultFetchGroup to 2, and false sets it to 1.
                    if (StringImpl.equals("true", (object)extValue))
                        defaultFetchGroup = 2;
                    else
                    if (StringImpl.equals("false", (object)extValue))
                        defaultFetchGroup = 1;
                } else
                if (j == EXT_EMBEDDED) {
                    extValue = jdoExtension.value;
                    if (StringImpl.equals("true", (object)extValue))
                        embedded = 2;
                    else
                    if (StringImpl.equals("false", (object)extValue))
                        embedded = 1;
                }
            }
        }
    }

    /// <summary>
    /// Takes all the extension which has been in effect on an embedded field
    /// where this is one of the sub fields.
    /// </summary>
    public void applyEmbeddedExtensions(JdoExtension[] nested)
    {
        JdoField jdofield = this;
        // Clearing comes first so that column and table names supplied in nested, merged in by the
        // later steps, are not wiped out again.
        jdofield.clearAllJdbcColumnNames();
        jdofield.processAttributeExtensions(nested);
        jdofield.processVendorExtensions(nested);
        jdofield.processCollectionExtensions(nested);
        jdofield.processMapExtensions(nested);
        jdofield.processArrayExtensions(nested);

    }

    /// <summary>
    /// Some extensions set the actual column name or name of a table. If such
    /// an embedded class is used multiple times these names must be clears
    /// otherwise the same column names will be used.
    /// </summary>
    private void clearAllJdbcColumnNames()
    {
        // clearKey nulls the value of the first top-level extension with the key and stops
        // scanning there; matches nested up to two levels inside earlier entries get key -1
        // instead. The field's own extensions only lose column names, while collection, array and
        // map extensions also lose table names.
        if (extensions != null) {
            JdoExtension.clearKey(
                EXT_JDBC_COLUMN_NAME, 3,
                extensions);
        }

        if (collection != null && collection.extensions != null) {
            JdoExtension.clearKey(
                EXT_JDBC_COLUMN_NAME, 3,
                collection.extensions);
        }
        if (collection != null && collection.extensions != null) {
            JdoExtension.clearKey(
                EXT_JDBC_TABLE_NAME, 3,
                collection.extensions);
        }

        if (array != null && array.extensions != null) {
            JdoExtension.clearKey(
                EXT_JDBC_COLUMN_NAME, 3,
                array.extensions);
        }
        if (array != null && array.extensions != null) {
            JdoExtension.clearKey(
                EXT_JDBC_TABLE_NAME, 3,
                array.extensions);
        }

        if (map != null && map.extensions != null) {
            JdoExtension.clearKey(
                EXT_JDBC_COLUMN_NAME, 3,
                map.extensions);
        }
        if (map != null && map.extensions != null) {
            JdoExtension.clearKey(
                EXT_JDBC_TABLE_NAME, 3,
                map.extensions);
        }


    }

    /// <summary>
    /// This sets the vendor extensions on this field. They are found directly
    /// on the field in the ext element or on the collection/array/map element
    /// if they are collection extensions.
    /// </summary>
    private void processVendorExtensions(JdoExtension[] nested)
    {
        // New entries from nested are placed ahead of the existing ones, matching keys take
        // nested's non-null values and merge their own nested arrays, and entries whose key string
        // is in VENDOR_IGNORE_SET are skipped. With nothing new the same array object is kept, and
        // a null nested leaves extensions unchanged.
        extensions = JdoExtension.synchronize4(nested, extensions,
            VENDOR_IGNORE_SET);
        if (extensions != null) {

            // Checked after the merge so a key 36 extension from either source counts.
            JdoExtension jdoext = JdoExtension.find(
                EXT_NULL_INDICATOR, extensions);
            if (jdoext != null) {
                nullIndicator = true;
            }

        }

}

    /// <summary>
    /// This sets the array extensions on this field.
    /// </summary>
    private void processArrayExtensions(JdoExtension[] nested)
    {
        if (array == null)
            return;
        // Only the top level of nested is searched, and just the first EXT_ARRAY entry is used.
        JdoExtension jdoextension = JdoExtension.find(
            EXT_ARRAY, nested);
        if (jdoextension != null && jdoextension.nested != null) {
            // EMPTY_SET means no key is skipped, so every nested entry under the array extension
            // is merged into array.extensions.
            array.extensions = JdoExtension.synchronize4(jdoextension.nested, array.extensions,
                java.util.Collections.EMPTY_SET);

        }

}

    /// <summary>
    /// This sets the map extensions on this field.
    /// </summary>
    private void processMapExtensions(JdoExtension[] nested)
    {
        JdoField jdofield = this;
        if (map == null)
            return;
        JdoExtension jdoextension = JdoExtension.find(
            EXT_MAP, nested);
        if (jdoextension != null && jdoextension.nested != null) {
            // Both type checks run before the merge, so a mismatch throws while map.extensions is
            // still unchanged.
            jdofield.checkForTypeOverride(jdoextension.nested,
                EXT_VALUE_TYPE,
                jdofield.map.valueType);
            jdofield.checkForTypeOverride(jdoextension.nested,
                EXT_KEY_TYPE,
                jdofield.map.keyType);
            jdofield.map.extensions = JdoExtension.synchronize4(jdoextension.nested,
                jdofield.map.extensions, java.util.Collections.EMPTY_SET);
      }

}

    /// <summary>
    /// This sets the collections extensions on this field. Where appropriate
    /// it will throw JdoRuntimeExceptions to prevent impossible mapping type
    /// changes.
    /// </summary>
    private void processCollectionExtensions(JdoExtension[] nested)
    {
        JdoField jdofield = this;
        if (jdofield.collection == null)
            return;
        JdoExtension jdoextension = JdoExtension.find(
            EXT_COLLECTION, nested);
        if (jdoextension != null && jdoextension.nested != null) {
            // As for maps, the element type is checked before collection.extensions is touched.
            jdofield.checkForTypeOverride(jdoextension.nested,
                EXT_ELEMENT_TYPE,
                jdofield.collection.elementType);
            jdofield.collection.extensions = JdoExtension.synchronize4(jdoextension.nested,
                jdofield.collection.extensions, java.util.Collections.EMPTY_SET);
        }

}

    private void checkForTypeOverride(JdoExtension[] exts, int key, string value)
    {
        // Only the first extension with the key counts; for example an element type of Order with
        // a nested EXT_ELEMENT_TYPE extension of Invoice throws, while no such extension means no
        // check.
        JdoExtension jdoextension = JdoExtension.find(key, exts);
        if (jdoextension != null
                && !StringImpl.equals(value, (object)jdoextension.value)) {
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation(
                "Key/Values types for Collection/Maps may not be changed in embedded fields");
        }
    }
    /// <summary>
    ///  Find the extension with the given key and set its value if overwrite
    ///  is true. If there is none a new extension with the given key and
    ///  value is added. The found or created extension is returned.
    /// </summary>
    public JdoExtension findCreate(int key, string value, bool overwrite)
    {
        JdoExtension jdototemp;
        JdoExtension jdototemp3;
        // With no extensions yet a one-element array is created; otherwise the first top-level
        // match is reused and its value replaced only when overwrite is true, so the returned
        // extension may keep its old value.
        if (extensions == null) {
            JdoField jdofield = this;
            jdofield.extensions = new JdoExtension[1];
            jdofield.extensions[0] = createChild(key, value, this);
            jdototemp3 = extensions[0];
            
        }
        else {
            jdototemp = JdoExtension.find(key, extensions);
            if (jdototemp == null) {
                // The new child is assigned to jdototemp inside the call so that it is the one
                // returned.
                extensions = addExtension(extensions, jdototemp =  createChild(key, value, this));
            }
            else if (overwrite) {
                jdototemp.value = value;
            }
            jdototemp3 = jdototemp;
        }
        return jdototemp3;
    }

}
}
