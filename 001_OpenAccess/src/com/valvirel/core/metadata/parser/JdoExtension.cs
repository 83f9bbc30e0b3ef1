namespace com.valvirel.core.metadata.parser {


using com.ms.vjsharp.lang;
using com.valvirel.core.common;

/// <summary>
///  Represents a jdo extension in a jdo file. All further reading of
///  extensions is done via these JdoExtension objects.
/// 
///  JdoExtensions each have a key and a value.
///  
///  The 'nested' array contains any extensions which are nested inside a
///  'extension' xml element.
/// 
/// </summary>
[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/metadata/parser/JdoExtensionKeys;")]
public sealed class JdoExtension : JdoElement, JdoExtensionKeys
{

    /// <summary>
    /// Sentinel value meaning "no"; isNoValue compares against this literal, so changing it here
    /// without changing that check breaks the test.
    /// </summary>
    public const string NO_VALUE = "{no}";

    public const string NAME_VALUE = "{name}";

    public const string FULLNAME_VALUE = "{fullname}";

    public const string HASH_VALUE = "{hash}";

    /// <summary>
    ///  Key string to constants map.
    /// </summary>
    private static readonly java.util.Map STR_KEY_MAP;

    /// <summary>
    ///  Constants to string map.
    /// </summary>
    private static readonly com.valvirel.core.util.IntObjectHashMap KEY_STR_MAP;

    private static readonly java.util.HashMap PRIMITIVE_TYPE_MAP;

    /// <summary>
    /// One of the JdoExtensionKeys constants; parseKey returns int.MinValue for unknown strings, so
    /// that value can appear here.
    /// </summary>
    public int key;
    /// <summary>
    /// May be null; getBoolean treats null as true, getString throws on null, and getSubContext
    /// then prints only the key.
    /// </summary>
    public string value;
    /// <summary>
    /// Null when there are no nested extensions; every reader checks for null before iterating, so
    /// keep null rather than an empty array when adding.
    /// </summary>
    public JdoExtension[] nested;
    public JdoElement parent;

    /// <summary>
    ///  Fill the key maps: each JdoExtensionKeys constant with the key string used for it in
    ///  mapping documents.
    /// </summary>
    static JdoExtension()
    {
        object[] keys = {
            JdoExtensionKeys.ORDERED, "ordered",
            JdoExtensionKeys.READ_ONLY, "read-only",
            JdoExtensionKeys.PROPERTY, "property",
            JdoExtensionKeys.FIELD_NAME, "field-name",
            JdoExtensionKeys.FETCH_GROUP, "fetch-group",
            JdoExtensionKeys.NEXT_FETCH_GROUP, "next-fetch-group",
            JdoExtensionKeys.NEXT_KEY_FETCH_GROUP, "next-key-fetch-group",
            JdoExtensionKeys.DEPENDENT, "dependent",
            JdoExtensionKeys.KEYS_DEPENDENT, "keys-dependent",
            JdoExtensionKeys.AUTOSET, "autoset",
            JdoExtensionKeys.CACHE_STRATEGY, "cache-strategy",
            JdoExtensionKeys.REFS_IN_DEFAULT_FETCH_GROUP, "refs-in-default-fetch-group",
            JdoExtensionKeys.ORDERING, "ordering",
            JdoExtensionKeys.DELETE_ORPHANS, "delete-orphans",
            JdoExtensionKeys.NULL_IF_NOT_FOUND, "null-if-not-found",
            JdoExtensionKeys.VENDOR_INTERFACE, "interface",
            JdoExtensionKeys.CONSTRAINT_DEP, "constraint-dep",
            JdoExtensionKeys.MANAGED, "managed",
            JdoExtensionKeys.SCO_FACTORY, "sco-factory",
            JdoExtensionKeys.EXTERNALIZER, "externalizer",
            JdoExtensionKeys.NULL_INDICATOR, "null-indicator",
            JdoExtensionKeys.FIELD, "field",
            JdoExtensionKeys.NULL_VALUE, "null-value",
            JdoExtensionKeys.DEFAULT_FETCH_GROUP, "default-fetch-group",
            JdoExtensionKeys.EMBEDDED, "embedded",
            JdoExtensionKeys.COLLECTION, "collection",
            JdoExtensionKeys.MAP, "map",
            JdoExtensionKeys.ARRAY, "array",
            JdoExtensionKeys.KEY_TYPE, "key-type",
            JdoExtensionKeys.VALUE_TYPE, "value-type",
            JdoExtensionKeys.ELEMENT_TYPE, "element-type",
            JdoExtensionKeys.EMBEDDED_ONLY, "embedded-only",
            JdoExtensionKeys.ALIAS, "alias",
            JdoExtensionKeys.JDBC_LENGTH, "db-length",
            JdoExtensionKeys.JDBC_SCALE, "db-scale",
            JdoExtensionKeys.JDBC_NULLS, "db-nulls",
            JdoExtensionKeys.JDBC_COLUMN, "db-column",
            JdoExtensionKeys.JDBC_COLUMN_NAME, "db-column-name",
            JdoExtensionKeys.JDBC_CONSTRAINT, "db-constraint",
            JdoExtensionKeys.JDBC_TYPE, "db-type",
            JdoExtensionKeys.JDBC_PRIMARY_KEY, "db-primary-key",
            JdoExtensionKeys.JDBC_SQL_TYPE, "db-sql-type",
            JdoExtensionKeys.JDBC_CONVERTER, "db-converter",
            JdoExtensionKeys.JDBC_INDEX, "db-index",
            JdoExtensionKeys.JDBC_REF, "db-ref",
            JdoExtensionKeys.JDBC_OWNER_REF, "db-owner-ref",
            JdoExtensionKeys.JDBC_KEY, "db-key",
            JdoExtensionKeys.JDBC_KEY_GENERATOR, "db-key-generator",
            JdoExtensionKeys.JDBC_VALUE, "db-value",
            JdoExtensionKeys.JDBC_SEQUENCE, "db-sequence",
            JdoExtensionKeys.JDBC_LINK_TABLE, "db-link-table",
            JdoExtensionKeys.JDBC_OPTIMISTIC_LOCKING, "db-optimistic-locking",
            JdoExtensionKeys.JDBC_TABLE_NAME, "db-table-name",
            JdoExtensionKeys.JDBC_USE_JOIN, "db-use-join",
            JdoExtensionKeys.JDBC_USE_SUBCLASS_JOIN, "db-use-subclass-join",
            JdoExtensionKeys.JDBC_UNIQUE, "db-unique",
            JdoExtensionKeys.JDBC_CLUSTERED, "db-clustered",
            JdoExtensionKeys.JDBC_CLASS_ID, "db-class-id",
            JdoExtensionKeys.JDBC_INHERITANCE, "db-inheritance",
            JdoExtensionKeys.JDBC_DO_NOT_CREATE_TABLE, "db-do-not-create-table",
            JdoExtensionKeys.INVERSE, "inverse" };
        STR_KEY_MAP = new java.util.HashMap();
        KEY_STR_MAP = new com.valvirel.core.util.IntObjectHashMap();
        for (int i = 0; i < keys.Length; i += 2)
        {
            STR_KEY_MAP.put(keys[i + 1], new java.lang.Integer((int)keys[i]));
            KEY_STR_MAP.put((int)keys[i], keys[i + 1]);
        }
    }

    /// <summary>
    ///  Create a deep copy of this extension. The new extension will have its
    ///  parent set to <code>pe</code>. The new nested extensions will have
    ///  their parent set to this new extension.
    /// </summary>
    public JdoExtension createCopy(JdoElement pe)
    {
        // The copy shares no arrays with this one, so later merges that write into nested values
        // of the copy leave the source untouched.
        JdoExtension jdoExtension1 = new JdoExtension();
        jdoExtension1.key = this.key;
        jdoExtension1.value = this.value;
        if (this.nested != null) {
            int i = nested.Length;
            jdoExtension1.nested = new JdoExtension[i];
            for (int j = 0; j < nested.Length; j++) {
                JdoExtension jdoExtension3 = nested[j];
                // Each nested copy is parented to the new extension, not to this one, so
                // getContext on the copy walks the copied tree.
                jdoExtension1.nested[j] = jdoExtension3.createCopy(jdoExtension1);
            }
        }
        jdoExtension1.parent = pe;
        return jdoExtension1;
    }

    public override JdoElement getParent()
    {
        JdoElement jdoElement1 = this.parent;
        return jdoElement1;
    }

    public override string getSubContext()
    {
        string s;
        if (this.value != null) {
            string s1 = new java.lang.StringBuffer().append(JdoExtension.toKeyString(this.key)).append("=\"").append(this.value).append('"').ToString();
            s = s1;
        }
        else {
            string s2 = JdoExtension.toKeyString(this.key);
            s = s2;
        }
        return s;
    }

    public bool isCommon()
    {
        // Keys below 100 are the common ones; keys 100 to 199 are the JDBC ones (see isJdbc), so
        // the two ranges must not overlap.
        return this.key < 100;
    }

    public bool isJdbc()
    {
        // Inclusive range 100..199 written in hex.
        return this.key >= 0x64 && this.key <= 0xc7;
    }

    /// <summary>
    /// Convert a string to an int constants as defined in JdoExtensionKeys.
    /// If an invalid string is given MinValue is returned.
    /// </summary>
    public static int parseKey(string key)
    {
        object obj = STR_KEY_MAP.get(key);
        // int.MinValue marks an unknown key string, so callers must test for it rather than for
        // zero or a negative number.
        int i = (obj != null ? ((java.lang.Integer)obj).intValue() : int.MinValue);
        return i;
    }

    /// <summary>
    /// Convert an int constants to a string as defined in JdoExtensionKeys.
    /// </summary>
    public static string toKeyString(int key)
    {
        // Returns null for a key that has no string, and getSubContext then shows "null".
        string s = (string)KEY_STR_MAP.get(key);
        return s;
    }

    public override string ToString()
    {
        string s = getSubContext();
        return s;
    }

    /// <summary>
    ///  Dump to Debug.OUT.
    /// </summary>
    public void dump()
    {
        dump(com.valvirel.core.common.Debug.OUT, "");
    }

    /// <summary>
    ///  Convenient method for debugging the tree of JdoElements.
    /// </summary>
    public void dump(java.io.PrintStream @out, string indent)
    {
        // Appending this calls ToString, which is getSubContext, so each line shows key="value" or
        // just the key.
        @out.println(new java.lang.StringBuffer().append(indent).append(this).ToString());
        if (this.nested != null) {
            for (int i = 0; i < nested.Length; i++)
                nested[i].dump(@out, new java.lang.StringBuffer().append(indent).append("  ").ToString());
        }
    }

    /// <summary>
    ///  Get the value as a string. If the value is not set a
    ///  JdoRuntimeException is thrown.
    /// </summary>
    public string getString()
    {
        if (this.value == null)
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime(new java.lang.StringBuffer().append("Expected 'value' attribute for ").append(this).append("\n").append(getContext()).ToString());
        string s = this.value;
        return s;
    }

    /// <summary>
    ///  Is this a {no} constant.
    /// </summary>
    public bool isNoValue()
    {
        // A null value is never the {no} constant.
        return this.value != null && StringImpl.equals(this.value, (object)"{no}");
    }

    /// <summary>
    ///  Get the value as a boolean. If the value is not set it is true. If it
    ///  is not 'true' or 'false' a JdoRuntimeException is thrown.
    /// </summary>
    public bool getBoolean()
    {
        bool boolValue;
        // A bare extension with no value attribute counts as true, so only the literal "false"
        // gives false.
        if (this.value == null || StringImpl.equals(this.value, (object)"true")) {
            boolValue = true;
        }
        else {
            if (!StringImpl.equals(this.value, (object)"false"))
                throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime(new java.lang.StringBuffer().append("Expected 'true' or 'false' for ").append(this).append("\n").append(getContext()).ToString());
            boolValue = false;
        }
        return boolValue;
    }

    /// <summary>
    ///  Get the value as an int via a map of string constants to int
    ///  constants. If the value is not set or the map does not contain an
    ///  int for the String value a JdoRuntimeException listing the valid
    ///  values is thrown. The map must have an entry mapping
    ///  java.lang.String to an java.lang.Integer.
    /// </summary>
    public int getEnum(java.util.Map map)
    {
        int enumValue;
        if (this.value == null) {
            // int.MinValue is the "not found" marker here, so a map that maps a string to
            // int.MinValue is also reported as invalid.
            enumValue = int.MinValue;
        }
        else {
            object mapped = (object)(java.lang.Integer)map.get(this.value);
            if (mapped == null)
                enumValue = int.MinValue;
            else
                enumValue = ((java.lang.Integer)map.get(this.value)).intValue();
        }
        if (enumValue != int.MinValue) {
            return enumValue;
        }
        // Keys are sorted so the list of valid values in the error message comes out in a stable
        // order.
        java.util.ArrayList a = new java.util.ArrayList(map.size());
        java.util.Iterator keyIterator;
        keyIterator = map.keySet().iterator();
        while (keyIterator.hasNext()) {
            object mapKey = keyIterator.next();
            a.add(mapKey);
        }
        java.util.Collections.sort(a);
        java.lang.StringBuffer stringBuffer = new java.lang.StringBuffer();
        if (this.value == null)
            stringBuffer.append("No value attribute");
        else {
            stringBuffer.append("Invalid value attribute '");
            stringBuffer.append(this.value);
            stringBuffer.append('\'');
        }
        stringBuffer.append(": Expected ");
        int n;
        int i;
        n = a.size();
        i = 0;
        // Joins the names as 'a', 'b' or 'c': commas between them and " or " before the last one;
        // a single name gets no separator.
        while (i < n) {
            if (i > 0) {
                if (i < n - 1)
                    stringBuffer.append(", ");
                else
                    stringBuffer.append(" or ");
            }
            stringBuffer.append('\'');
            stringBuffer.append(a.get(i));
            stringBuffer.append('\'');
            i++;
        }
        stringBuffer.append('\n');
        stringBuffer.append(getContext());
        // This method only returns through the early exit above; reaching here always throws.
        throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime(stringBuffer.ToString());
    }

    /// <summary>
    ///  Get the value as a Class. If the value is not set or the class is
    ///  not found then a JdoRuntimeException is thrown.
    /// </summary>
    public OpenAccess.Reflect.Class getType(java.lang.ClassLoader loader)
    {
        string s;
        s = getString();
        try {
            OpenAccess.Reflect.Class class1 = com.valvirel.core.util.BeanUtils.loadClass(s, true, loader);
            return class1;
        }
        catch (java.lang.ClassNotFoundException e) {
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime(new java.lang.StringBuffer().append("Class ").append(s).append(" not found\n").append(getContext()).ToString(), e);
        }
    }

    /// <summary>
    ///  Get the value as a Class of the specified type. If the value is not
    ///  set, the class is not found or is not the required type then a
    ///  JdoRuntimeException is thrown.
    /// </summary>
    public OpenAccess.Reflect.Class getType(java.lang.ClassLoader loader, OpenAccess.Reflect.Class requiredType)
    {
        OpenAccess.Reflect.Class rt2;
        OpenAccess.Reflect.Class rt = getType(loader);
        
        // Accepts the required type itself or any subtype of it.
        if (requiredType.isAssignableFrom(rt))
            rt2 = rt;
        else
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime(new java.lang.StringBuffer().append("Class ").append(rt.getName()).append(" is not a ").append(requiredType.getName()).append("\n").append(getContext()).ToString());

        return rt2;
    }

    /// <summary>
    ///  Get nested name=value pairs as a map of string keys and values.
    ///  All nested extensions must be 'property' extensions and two attributes
    ///  are expected:  'name' and 'value'. The name and value are split and
    ///  stored in a map. An empty map will be returned if there are no nested
    ///  extensions.
    /// </summary>
    public java.util.HashMap getPropertyMap()
    {
        // Starts from an empty map, so with no nested extensions an empty map is returned.
        java.util.HashMap hashmap = getPropertyMap(new java.util.HashMap(17));
        return hashmap;
    }

    /// <summary>
    ///  Get nested name=value pairs as a map of string keys and values. The
    ///  the given map must not be null. The name and value pairs parsed from
    ///  the nested extensions are stored in this map.
    /// </summary>
    public java.util.HashMap getPropertyMap(java.util.HashMap m)
    {
        if (nested != null) {
            int i = nested.Length;
            for (int j = 0; j < i; j++) {
                JdoExtension jdoExtension = nested[j];
                // Only key 4 is accepted as a property extension; any other nested key fails the
                // whole parse.
                if (jdoExtension.key != 4)
                    throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime(new java.lang.StringBuffer().append("Expected property extension: ").append(jdoExtension).append("\n").append(jdoExtension.getContext()).ToString());
                string s = nested[j].getString();
                // 61 is '='. The split is at the first '=', so "a=b=c" gives key "a" and value
                // "b=c", and "=x" gives an empty key.
                int k = StringImpl.indexOf(s, 61);
                if (k < 0)
                    throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime(new java.lang.StringBuffer().append("Invalid value attribute, expected 'key=value': '").append(s).append("'\n").append(jdoExtension.getContext()).ToString());
                string s1 = StringImpl.substring(s, 0, k);
                s = StringImpl.substring(s, k + 1);
                // A later duplicate name overwrites the earlier entry in the map.
                m.put(s1, s);
            }
        }
        java.util.HashMap hashmap = m;
        return hashmap;
    }

    /// <summary>
    ///  Find an extension in the given array. The first extension with a
    ///  matching key is returned. Null is returned if no match found.
    /// </summary>
    public static JdoExtension find(int key, JdoExtension[] a)
    {
        if (a != null) {
            for (int i = 0; i < a.Length; i++) {
                // Elements must not be null; a null entry throws here.
                if (a[i].key != key)
                    continue;
                return a[i];
            }

        }
        return null;
    }

    /// <summary>
    ///  Find the nested extension with the given key and set its value if
    ///  overwrite is true. If there is none a new nested extension with the
    ///  given key and value is added.
    /// </summary>
    public void findCreate(int key, string value, bool overwrite)
    {
        JdoExtension e = this;
        // The first child creates a one-element array, because addExtension needs an existing
        // array to grow.
        if (this.nested == null) {
            JdoExtension jdoExtension = this;
            jdoExtension.nested = new JdoExtension[1];
            jdoExtension.nested[0] = e.createChild(key, value);
        }
        else {
            JdoExtension jdoExtension1 = find(key, this.nested);
            if (jdoExtension1 == null) {
                e.addExtension(e.createChild(key, value));
            }
            else if (overwrite) {
                // An existing child is left unchanged unless overwrite is set; the value can be
                // set to null.
                jdoExtension1.value = value;
            }
        }
    }

    private JdoExtension createChild(int key, string value)
    {
        JdoExtension jdoExtension = new JdoExtension();
        jdoExtension.key = key;
        jdoExtension.value = value;
        jdoExtension.parent = this;
        JdoExtension jdoExtension1 = jdoExtension;
        return jdoExtension1;
    }

    private void addExtension(JdoExtension e)
    {
        // The array grows by one on every add, so adding n children costs O(n²) copying.
        JdoExtension[] ajdoextension = new JdoExtension[this.nested.Length + 1];
        java.lang.System.arraycopy(this.nested, 0, ajdoextension, 0, this.nested.Length);
        ajdoextension[this.nested.Length] = e;
        this.nested = ajdoextension;
    }

    /// <summary>
    ///  Find an extension in the given array. The first extension with a
    ///  matching key and of type JdoExtension is returned. This version is for
    ///  checking the extensions attatched to a class. Null is returned if no
    ///  match found.
    /// </summary>
    public static JdoExtension find(int key, JdoElement[] a)
    {
        if (a != null) {
            for (int i = 0; i < a.Length; i++) {
                // Entries that are not JdoExtension, and null entries, are skipped.
                if (!(a[i] is JdoExtension) || ((JdoExtension)a[i]).key != key)
                    continue;
                return (JdoExtension)a[i];
            }

        }
        return null;
    }

    /// <summary>
    ///  Find an extension in the given array with the specified key and value
    ///  Null is returned if no match found.
    /// </summary>
    public static JdoExtension find(int key, string value, JdoExtension[] a)
    {
        if (a != null) {
            for (int i = 0; i < a.Length; i++) {
                // Value is compared with equals, so a null value never matches here.
                if (a[i].key != key || a[i].value == null || !StringImpl.equals(a[i].value, (object)value))
                    continue;
                return a[i];
            }

        }
        return null;
    }

    /// <summary>
    ///  Returns true if an extension with the given key is nested in this
    ///  extension
    /// </summary>
    public bool contains (int key)
    {
        if (this.nested != null) {
            for (int i = 0; i < nested.Length; i++) {
                JdoExtension jdoExtension1 = nested[i];
                if (jdoExtension1.key != key)
                    continue;
                return true;
            }

        }
        return false;
    }

    /// <summary>
    ///  Take the extensions from from and add them to to, overwriting ones in
    ///  to with ones from from if keys are the same. Return the new resulting
    ///  array. This synchronizes two lists, from is normally the from one the
    ///  XML file being processed, to is the list associated to the JdoClass.
    ///  One of either argument can be null.
    /// </summary>
    public static JdoExtension[] synchronize(JdoExtension[] from, JdoExtension[] to)
    {
        JdoExtension[] ajdoextension1;
        // With either side null the other array is returned as it is, without any copy.
        if (from == null)
            ajdoextension1 = to;
        else if (to == null)
            ajdoextension1 = from;
        else {
            // The result holds one entry per element of from, in the order of from. Entries of to
            // whose key is not in from are dropped.
            java.util.ArrayList arraylist = new java.util.ArrayList(to.Length);
            for (int i = 0; i < from.Length; i++) {
                bool matched = false;
                JdoExtension jdoExtension = from[i];
                for (int j = 0; j < to.Length; j++) {
                    JdoExtension jdoExtension1 = to[j];
                    if (jdoExtension.key != jdoExtension1.key)
                        continue;
                    // On a key match, the entry from to is kept. Key 37 merges nested only when
                    // both values are equal and not null. Key 104 always merges nested. Key 105
                    // takes the value from from. Every other key keeps the to entry unchanged.
                    switch (jdoExtension.key) {
                        case 37:
                            if (jdoExtension.value != null && StringImpl.equals(jdoExtension.value, (object)jdoExtension1.value))
                                jdoExtension1.nested = JdoExtension.synchronize(jdoExtension.nested, jdoExtension1.nested);
                            break;

                        case 104:
                            jdoExtension1.nested = JdoExtension.synchronize(jdoExtension.nested, jdoExtension1.nested);
                            break;

                        case 105:
                            jdoExtension1.value = jdoExtension.value;
                            break;
                    }
                    matched = true;
                    arraylist.add(jdoExtension1);
                    // Only the first to entry with a matching key is used.
                    break;
                }

                if (!matched)
                    arraylist.add(jdoExtension);
            }

            JdoExtension[] k = new JdoExtension[arraylist.size()];
            arraylist.toArray(k);
            ajdoextension1 = k;
        }
        return ajdoextension1;
    }

    /// <summary>
    /// Take the extensions from <code>from</code> and add them to <code>to</code>,
    /// overwriting ones in <code>to</code> with ones from <code>from</code> if 
    /// keys are the same and the key is not in the <code>exclude</code> set. 
    /// Note that <code>to</code> is modified. If one extension in <code>from</code> 
    /// is specified to be in the <code>exclude</code> set, either an exception 
    /// will be thrown or just the sync will be aborted depending on the value 
    /// of <code>errorOnExclude</code>.
    /// </summary>
    public static void synchronize3(JdoExtension[] from, JdoExtension[] to, java.util.Set exclude, bool errorOnExclude)
    {
        // Works in place on to and never adds entries, so a key found only in from is lost.
        if (from == null)
            return;
        if (to == null)
            return;
        for (int i = 0; i < from.Length; i++) {
            JdoExtension jdoExtension = from[i];
            for (int j = 0; j < to.Length; j++) {
                JdoExtension jdoExtension1 = to[j];
                if (jdoExtension.key != jdoExtension1.key)
                    continue;
                // A matching key in exclude stops the whole sync, including later entries, unless
                // errorOnExclude is set, in which case it throws.
                if (exclude.contains(JdoExtension.toKeyString(jdoExtension.key))) {
                    if (errorOnExclude)
                        throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation("sync properties error: " + jdoExtension.ToString() + " value from: " + jdoExtension.value + " to value: " + jdoExtension1.value);

                    return;
                }
                // A null value in from never clears the value in to.
                if (jdoExtension.value != null && !StringImpl.equals(jdoExtension.value, (object)jdoExtension1.value))
                    jdoExtension1.value = jdoExtension.value;
                // Recurses into every to entry with a matching key, not only the first.
                JdoExtension.synchronize3(jdoExtension.nested, jdoExtension1.nested, exclude, errorOnExclude);
            }

        }
    }

    /// <summary>
    ///  Take the extensions from from and add them to to, overwriting ones in
    ///  to with ones from from if keys are the same and the key is not in the
    ///  ignore set. Return the new resulting  array. This synchronizes two
    ///  lists, from is normally the from one the XML file being processed,
    ///  to is the list associated to the JdoClass.  One of either argument
    ///  can be null.
    /// </summary>
    public static JdoExtension[] synchronize4(JdoExtension[] from, JdoExtension[] to, java.util.Set ignore)
    {
        JdoExtension[] ajdoextension1;
        // Returns to unchanged (possibly null) when from is null; ignore must not be null.
        if (from == null)
            ajdoextension1 = to;
        else {
            java.util.ArrayList arraylist = new java.util.ArrayList();
            for (int i = 0; i < from.Length; i++) {
                JdoExtension jdoExtension = from[i];
                // Ignored keys are skipped in from only; ignored entries already in to stay.
                if (!ignore.isEmpty() && ignore.contains(JdoExtension.toKeyString(jdoExtension.key)))
                    continue;
                bool matched = false;
                if (to != null) {
                    for (int j = 0; j < to.Length; j++) {
                        JdoExtension jdoextension = to[j];
                        // Every to entry with a matching key is updated in place and its nested
                        // list is merged recursively.
                        if (jdoExtension.key == jdoextension.key) {
                            matched = true;
                            if (jdoExtension.value != null && !StringImpl.equals(jdoExtension.value, (object)jdoextension.value))
                                jdoextension.value = jdoExtension.value;
                            jdoextension.nested = JdoExtension.synchronize4(jdoExtension.nested, jdoextension.nested, ignore);
                        }
                    }

                }
                if (!matched)
                    arraylist.add(jdoExtension);
            }

            // The result is the unmatched from entries followed by all of to. If every from entry
            // matched, the same to array object is returned.
            if (!arraylist.isEmpty()) {
                if (to != null) {
                    for (int k = 0; k < to.Length; k++)
                        arraylist.add(to[k]);

                }
                JdoExtension[] l = new JdoExtension[arraylist.size()];
                arraylist.toArray(l);
                ajdoextension1 = l;
            }
            else {
                ajdoextension1 = to;
            }
        }
        return ajdoextension1;
    }

    /// <summary>
    ///  return true if this extension has a key which specifies it should
    ///  be applied to a field or class or methods.
    /// </summary>
    public bool isFieldAttribute()
    {
        // 0x26, 0x27, 0x28 are 38, 39 and 40. JdoField uses 39 as default fetch group and 40 as
        // embedded.
        bool k_0_0 = key == 0x27 || key == 0x28 || key == 0x26;

        return k_0_0;
    }

    /// <summary>
    /// Clears (not removes) any extensions of the specified key. As the
    /// extensions can be nested to a max depth of 2 that is the depth that is
    /// checked.
    /// </summary>
    public static void clearKey(int key, int level, JdoExtension[] exts)
    {
        if (exts != null) {
            for (int i = 0; i < exts.Length; i++) {
                JdoExtension jdoExtension = exts[i];
                // At the top level only the value is cleared and the scan stops at the first
                // match. At the nested levels the key is set to -1 so that find no longer matches
                // it. The level argument is not read.
                if (jdoExtension.key == key) {
                    jdoExtension.value = null;
                    break;
                }
                if (jdoExtension.nested != null) {
                    for (int j = 0; j < jdoExtension.nested.Length; j++) {
                        JdoExtension jdoExtension1 = jdoExtension.nested[j];
                        if (jdoExtension1.key == key)
                            jdoExtension1.key = -1;
                        else if (jdoExtension1.nested != null) {
                            for (int k = 0; k < jdoExtension1.nested.Length; k++) {
                                JdoExtension jdoExtension2 = jdoExtension1.nested[k];
                                if (jdoExtension2.key == key)
                                    jdoExtension2.key = -1;
                            }

                        }
                    }

                }
            }

        }
    }
}
}
