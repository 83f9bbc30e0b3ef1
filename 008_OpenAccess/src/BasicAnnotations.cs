using System;
using System.Globalization;
using java.lang;
using OpenAccess;
using OpenAccess.RT;

namespace OpenAccess{
#region PERSISTENTATTRIBUTE
    /// <summary>
    /// This class implements the Persistent-Attribute of the meta schema. It can be
    /// attached to .NET metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Struct,
        Inherited=false,  AllowMultiple=false)]
    public sealed class PersistentAttribute : System.Attribute {

        // the alias
        internal String alias = null;

        // application id
        internal Type appIdType = null;

        // extent handling
        internal bool hasExtent = true;

        // is extent explicitly set by user or not.
        internal bool hasExtentSet = false;

        // is the alias explicitly set by user or not.
        internal bool aliasSet=false;

        // is the class verifiable.
        internal bool verifiable = false;

        // is verifiable set.
        internal bool verifiableSet = false;

        /// <summary>
        /// This class attribute is for marking all persistent .NET classes. The attribute can also be 
        /// applied to structs and interfaces. 
        /// </summary>
        public PersistentAttribute() {
        }

        /// <summary>
        /// Gets or sets the verifiable flag of the class.
        /// </summary>
        public bool Verifiable {
            get {
                return verifiable;
            }
            set {
                verifiable = value;
                // verifiableSet records an explicit assignment, so a user-assigned false can be
                // told apart from the default false.
                verifiableSet = true;
            }
        }

        /// <summary>
        /// Only for internal usage - indicates whether the verifiable flag has been set.
        /// </summary>
        public bool VerifiableSet {
            get {
                return verifiableSet;
            }
        }

        /// <summary>
        /// Allows you to set the id-type. The id-type determines what
        /// will be used as object id. If neither this property nor the
        /// ApplicationIdentityClassName-property is set an object will be used as object id. 
        /// </summary>
        public Type ApplicationIdentity {
            get {
                return appIdType;
            }
            set {
                appIdType = value;
            }
        }

        /// <summary>
        /// Allows you to set the name of the type that can be used as id-type (see 
        /// ApplicationIdentity-property). If neither of those two
        /// properties is set an object will be used as object id.
        /// </summary>
        public String ApplicationIdentityClassName {
            get {
                // Throws NullReferenceException while no identity type is set, because appIdType
                // starts as null.
                return appIdType.FullName;
            }
            set {
                // The name is resolved immediately. This and ApplicationIdentity write the same
                // field, so the last one assigned wins.
                appIdType = ClassHelper.forName( value ).ToType();
            }
        }
        
        /// <summary>
        /// Using this property you can set a flag if this class 
        /// should have an extent or not.
        /// </summary>
        public bool HasExtent {
            get {
                return hasExtent;
            }
            set {
                hasExtent = value;
                // hasExtent defaults to true, and hasExtentSet tells an explicit true apart from
                // that default.
                hasExtentSet = true;
            }
        }

        /// <summary>
        /// Using this property you can set the alias for the class.
        /// </summary>
        public String Alias {
            get {
                return this.alias;
            }
            set {
                this.alias = value;
                // aliasSet becomes true even when null is assigned.
                this.aliasSet = true;
            }
        }

        /// <summary>
        /// Only for internal usage - Use the constructors or properties of this class!
        /// </summary>
        public bool HasExtentSet {
            get {
                return hasExtentSet;
            }
        }

        /// <summary>
        /// Only for internal usage - Use the constructors or properties of this class!
        /// </summary>
        public bool AliasSet {
            get {
                return aliasSet;
            }
        }
    }
#endregion

#region TRANSIENTATTRIBUTE
    /// <summary>
    /// This marks a field as transient. This tells the DataManagement to not
    /// load or store this field and to ignore it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TransientAttribute : System.Attribute {
        /// <summary>
        /// This marks a field as transient. This tells the DataManagement to not
        /// load or store this field and to ignore it.
        /// </summary>
        public TransientAttribute( ) {
        }
    }
#endregion

#region SERIALIZETOBLOBATTRIBUTE
    /// <summary>
    /// This marks a field to be serialized to a blob when stored. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeToBlobAttribute : System.Attribute {
        /// <summary>
        /// This marks a field to be serialized to a blob when stored. 
        /// </summary>
        public SerializeToBlobAttribute( ) {
        }
    }
#endregion

#region ITEMTYPEATTRIBUTE
    /// <summary>
    /// To give the enhancer a hint of what type
    /// the attributed collection is using, the ItemType-attribute can be attached to
    /// the collection. All collections
    /// can be persisted without declaring a type for the elements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property 
        | AttributeTargets.Field)]
    public sealed class ItemTypeAttribute : System.Attribute {
        /// <summary>
        /// Loads the type with the given name.
        /// </summary>
        /// <param name="t">The name of the type.</param>
        /// <returns>type</returns>
        private static Type getType( string t ) {
            // A missing class is rethrown as an OpenAccessException that includes the type name.
            try{
                return ClassHelper.forName( t ).ToType();
            }catch(ClassNotFoundException e) {
                throw new OpenAccessException( "Unable to load type "+t+": "+((java.lang.Throwable)e).getMessage(), false );
            }
        }
        /// <summary>
        /// Each constructor fills one form only: either itemType, or keyType and valueType.
        /// </summary>
        private Type itemType = null;
        private Type keyType = null;
        private Type valueType = null;
        private bool itemTypeSet = false;
        private bool keyTypeSet = false;
        private bool valueTypeSet = false;
        /// <summary>
        /// Set the type of the elements to be stored in the enhanced instance's collection.
        /// </summary>
        /// <param name="typeOfElements">The class of which the elements in the collection will
        /// be instances of, subinstances, or implementations of. If null this attribute has no effect.</param>
        public ItemTypeAttribute(Type typeOfElements) {
            this.itemType = typeOfElements;
            // A null type leaves ItemTypeSet false, so the attribute then constrains nothing.
            if (this.itemType != null) {
                this.itemTypeSet = true;
            }
        }
        /// <summary>
        /// Set the type of the elements to be stored in the enhanced instance's collection.
        /// </summary>
        /// <param name="typeOfElements">The class' name of which the elements in the collection 
        /// will be instances of, subinstances, or implementations of. A valid type is required.</param>
        public ItemTypeAttribute(string typeOfElements) {
            // An unknown name throws from getType before any field is set.
            this.itemType = getType( typeOfElements );
            if (this.itemType != null) {
                this.itemTypeSet = true;
            }
        }

        /// <summary>
        /// Set the type of the elements to be stored in the enhanced instance's collection.
        /// This variant has two parameters in order to be used with objects of type IDictionary.
        /// </summary>
        /// <param name="typeOfKey">The class of which the keys in the collection will
        /// be instances of, subinstances, or implementations of. If null, the keys will
        /// be unconstrained.</param>
        /// <param name="typeOfValue">The class of which the elements in the collection will
        /// be instances of, subinstances, or implementations of. If null, the elements will
        /// be unconstrained.</param>
        public ItemTypeAttribute( Type typeOfKey, Type typeOfValue ) {
            this.keyType = typeOfKey;
            this.valueType = typeOfValue;
            // Keys and values are tracked separately, so a dictionary can constrain only its keys
            // or only its values.
            if (this.keyType != null) {
                this.keyTypeSet = true;
            }
            if (this.valueType != null) {
                this.valueTypeSet = true;
            }
        }

        /// <summary>
        /// Set the types of the keys and the elements of a dictionary by their names.
        /// </summary>
        /// <param name="typeOfKey">The name of the type of the keys.</param>
        /// <param name="typeOfValue">The name of the type of the elements.</param>
        public ItemTypeAttribute( string typeOfKey, string typeOfValue ) {
            // A failure on the key name throws before the value name is tried.
            this.keyType = getType( typeOfKey );
            this.valueType = getType( typeOfValue );
            if (this.keyType != null) {
                this.keyTypeSet = true;
            }
            if (this.valueType != null) {
                this.valueTypeSet = true;
            }
        }

        /// <summary>
        /// Call this property to gain type information about the keys the dictionary associated
        /// with this attribute can hold.
        /// </summary>
        public Type KeyType {
            get {
                return this.keyType;
            }
        }

        /// <summary>
        /// Call this property to gain type information about the elements the dictionary
        /// associated with this attribute can hold.
        /// </summary>
        public Type ValueType {
            get {
                return this.valueType;
            }
        }

        /// <summary>
        /// Call this property to gain type information about the elements the collection
        /// associated with this attribute can hold.
        /// </summary>
        public Type ItemType {
            get {
                return this.itemType;
            }
        }

        /// <summary>
        /// Call this property to determine if the attribute was added in order to define the type
        /// of the elements the collection associated with this attribute can hold.
        /// </summary>
        public bool ItemTypeSet {
            get {
                return this.itemTypeSet;
            }
        }

        /// <summary>
        /// Call this property to determine if the attribute was added in order to define the type
        /// of the keys the dictionary associated with this attribute can hold.
        /// </summary>
        public bool KeyTypeSet {
            get {
                return this.keyTypeSet;
            }
        }

        /// <summary>
        /// Call this property to determine if the attribute was added in order to define the type
        /// of the elements the dictionary associated with this attribute can hold.
        /// </summary>
        public bool ValueTypeSet {
            get {
                return this.valueTypeSet;
            }
        }
    }
#endregion

#region INDEXATTRIBUTE
    /// <summary>
    /// This may be attached to classes to define an index.
    /// </summary>
    [Obsolete("Indexes are defined in the XML metadata, not by using this attribute. "+
     "Please see the programmers guide for more information.")]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
    public sealed class IndexAttribute : Attribute {

        private const bool DEFAULT_VALUE_KEY_INDEXES_UNIQUE = false;

        private const bool DEFAULT_VALUE_KEY_INDEXES_FULLTEXT = false;

        private const bool DEFAULT_VALUE_KEY_INDEXES_MEMBERS_DESCENDING = false;
        /// <summary>
        /// Explicit significances must lie from 1 to 254, so this default of 0 is never a
        /// user-given value.
        /// </summary>
        private const int DEFAULT_SIGNIFICANCE = 0;
        /// <summary>
        /// The index name.
        /// </summary>
        internal string name;
        /// <summary>
        /// The field names.
        /// </summary>
        internal string[] fieldNames;

        /// <summary>
        /// The significances.
        /// </summary>
        internal short[] significance;

        /// <summary>
        /// The descending.
        /// </summary>
        internal bool[] descending;
        /// <summary>
        /// This is set if the descending property is set.
        /// </summary>
        internal bool[] descendingSet;

        /// <summary>
        /// This is set if the significance property is set.
        /// </summary>
        internal bool[] significanceSet;

        /// <summary>
        /// This is set if the unique property is set.
        /// </summary>
        internal bool uniqueSet = false;

        /// <summary>
        /// The unique value.
        /// </summary>
        internal bool unique = false;

        /// <summary>
        /// This is set if the lexical order property is set.
        /// </summary>
        internal bool lexicalOrderSet = false;

        /// <summary>
        /// The lexical flag.
        /// </summary>
        internal bool lexicalOrder = true;

        /// <summary>
        /// This is set if the fulltext property is set.
        /// </summary>
        internal bool fulltextSet = false;

        /// <summary>
        /// The fulltext flag.
        /// </summary>
        internal bool fulltext = false;

        /// <summary>
        /// How to define an index..
        /// </summary>
        /// <param name="indexName">The name of the index.</param>
        /// <param name="memberDescription">The description of the member filling the index.</param>
        public IndexAttribute( string indexName, string memberDescription ):this(indexName, new string[] {memberDescription} ) {
        }

        /// <summary>
        /// How to define an index..
        /// </summary>
        /// <param name="indexName">The name of the index.</param>
        /// <param name="memberDescription1">The description of the member filling the index.</param>
        /// <param name="memberDescription2">The description of the member filling the index.</param>
        public IndexAttribute( string indexName, string memberDescription1, string memberDescription2 ) : this( indexName, new string[] { memberDescription1, memberDescription2 } ) {
        }

        /// <summary>
        /// How to define an index..
        /// </summary>
        /// <param name="indexName">The name of the index.</param>
        /// <param name="memberDescription1">The description of the member filling the index.</param>
        /// <param name="memberDescription2">The description of the member filling the index.</param>
        /// <param name="memberDescription3">The description of the member filling the index.</param>
        public IndexAttribute( string indexName, string memberDescription1, string memberDescription2, string memberDescription3 ) : this( indexName, new string[] { memberDescription1, memberDescription2, memberDescription3 } ) {
        }

        /// <summary>
        /// How to define an index..
        /// </summary>
        /// <param name="indexName">The name of the index.</param>
        /// <param name="memberDescriptions">The description of the members filling the index.</param>
        public IndexAttribute( string indexName, params string[] memberDescriptions ) {
            // The fixed-arity constructors forward here through the array form.
            this.init( indexName, memberDescriptions );
        }

        /// <summary>
        /// for internal use
        /// </summary>
        /// <param name="idxname">name of the index.</param>
        /// <param name="memberDescriptions">description of member that describes the index.</param>
        private void init( string idxname, string[] memberDescriptions ) {
            name = idxname;
            // A null description list gives zero-length arrays, not null arrays.
            int n = (memberDescriptions == null?0:memberDescriptions.Length);
            fieldNames = new string[n];
            descendingSet = new bool[n];
            significanceSet = new bool[n];
            descending = new bool[n];
            significance = new short[n];
            // Each description is a field name, optionally followed by tokens separated by '[',
            // ']' or ','. For example, "price[DESCENDING,5]" gives field "price", descending true
            // and significance 5. The empty token after ']' is skipped.
            for (int cnt = 0; cnt < n; cnt++) {
                string seps = "[],";
                char[] sepsChars = seps.ToCharArray();
                // A null element in the description list throws NullReferenceException here.
                string[] tokens = memberDescriptions[cnt].Split(sepsChars);
                // The first token is always taken as the field name, even when it is empty.
                fieldNames[cnt] = tokens[0];
                //init default
                descending[cnt] = false;
                descendingSet[cnt] = false;
                significance[cnt] = 0; // default
                significanceSet[cnt] = false;
                // Later tokens override earlier ones. For example, "a,ASCENDING,DESCENDING" ends
                // up descending.
                for (int tok = 1; tok < (tokens).Length; tok++) {
                    // The keywords are compared with ordinal, case-sensitive Equals. A lowercase
                    // "descending" is therefore parsed as a number and rejected.
                    if (tokens[tok].Equals("DESCENDING")) {
                        descendingSet[cnt] = true;
                        descending[cnt] = true;
                    } else if (tokens[tok].Equals("ASCENDING")) {
                        descendingSet[cnt] = true;
                        descending[cnt] = false;
                    } else if (tokens[tok].Length > 0) {
                        //Possible Significance!
                        short newSignificance = -1;
                        try {
                            // Invariant culture keeps parsing independent of the thread's culture.
                            // Non-numeric text or a value outside the short range is rethrown
                            // together with the full description.
                            newSignificance = Convert.ToInt16(tokens[tok], CultureInfo.InvariantCulture.NumberFormat);
                        }catch (System.Exception e) {
                            throw new OpenAccessException("Illegal Index Member Description " + memberDescriptions[cnt] + " : " + e.Message, false);
                        }
                        // Only 1 to 254 is accepted, so 0 and 255 are rejected as well as
                        // negatives.
                        if ((newSignificance > 0) && (newSignificance < 255)) {
                            significanceSet[cnt] = true;
                            significance[cnt] = newSignificance;
                        } else {
                            throw new OpenAccessException("Illegal Significance (<1 or >254) in Index Member Description " + memberDescriptions[cnt], false);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This property gets the name of the index.
        /// </summary>
        public string Name {
            get {
                return name;
            }
        }

        /// <summary>
        /// This property gets the names of the fields that will be used in the index.
        /// </summary>
        public string[] FieldNames {
            get {
                return fieldNames;
            }
        }
        /// <summary>
        /// This property is for internal use and gets the flags indicating which significance has been explicitly set for which field.
        /// </summary>
        public bool[] SignificanceSet {
            get {
                return significanceSet;
            }
        }
        /// <summary>
        /// This property is for internal use and gets the flags indicating which descending attribute has been explicitly set for which field.
        /// </summary>
        public bool[] DescendingSet {
            get {
                return descendingSet;
            }
        }

        /// <summary>
        /// This property gets the array of the significance values of the fields that will be used in the index.
        /// </summary>
        public short[] Significance {
            get {
                return significance;
            }
        }

        /// <summary>
        /// This property gets the array of the descending attributes of the fields that will be used in the index.
        /// </summary>
        public bool[] Descending {
            get {
                return descending;
            }
        }

        /// <summary>
        /// This property gets or sets the lexical order flag of the index.
        /// </summary>
        public bool LexicalOrder {
            get {
                return lexicalOrder;
            }
            set {
                // Unlike the other flags, lexicalOrder defaults to true. lexicalOrderSet shows an
                // explicit choice.
                lexicalOrderSet = true;
                lexicalOrder = value;
            }
        }

        /// <summary>
        /// This property gets the unique tag.
        /// </summary>
        public bool Unique {
            get {
                return unique;
            }
            set {
                unique = value;
                uniqueSet = true;
            }
        }

        /// <summary>
        /// This property gets the fulltext tag.
        /// </summary>
        public bool Fulltext {
            get {
                return fulltext;
            }
            set {
                fulltext = value;
                fulltextSet = true;
            }
        }

        /// <summary>
        /// This property is for internal use and gets the flag indicating whether this property has been 
        /// explicitly set or not set.
        /// </summary>
        public bool LexicalOrderSet {
            get {
                return lexicalOrderSet;
            }
        }

        /// <summary>
        /// This property is for internal use and gets the flag indicating whether this property has been 
        /// explicitly set or not set.
        /// </summary>
        public bool UniqueSet {
            get {
                return uniqueSet;
            }
        }

        /// <summary>
        /// This property is for internal use and gets the flag indicating whether this property has been 
        /// explicitly set or not set.
        /// </summary>
        public bool FulltextSet {
            get {
                return fulltextSet;
            }
        }
    }
#endregion

#region FETCHFIELDATTRIBUTE
    /// <summary>
    /// This attribute may be attached to fields and marks a so called 
    /// Fetch-Field of the metaschema.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple=true)]
    public sealed class FetchFieldAttribute : System.Attribute {

        internal String name;
        
        internal String next;

        /// <summary>
        /// Defaults to an empty string, not null, when no path is given.
        /// </summary>
        internal String path="";

        /// <summary>
        /// Defaults to 1. Any int is accepted here.
        /// </summary>
        internal int depth=1;

        /// <summary>
        /// Marks the field as member of the given fetch group.
        /// </summary>
        /// <param name="fetchGroupName">The name of the fetch group.</param>
        public FetchFieldAttribute( string fetchGroupName ) {
            name = fetchGroupName;
        }

        /// <summary>
        /// Define the next fetchGroup at all nested levels.
        /// </summary>
        public String Next {
            get {
                return next;
            }
            set {
                next = value;
            }
        }

        /// <summary>
        /// Define the path to the fetchgroup that should be included.
        /// </summary>
        public String Path {
            get {
                return path;
            }
            set {
                path = value;
            }
        }

        /// <summary>
        /// The extended depth. The default is 1.
        /// </summary>
        public int Depth {
            get {
                return depth;
            }
            set {
                depth = value;
            }
        }

        /// <summary>
        /// The name of the fetch group.
        /// </summary>
        public String Name {
            get {
                return name;
            }
        }
    }
#endregion

#region FETCHGROUPATTRIBUTE
    /// <summary>
    /// This attribute may be attached to persistence capable classes, structs and interfaces.
    /// It defines a fetch group and the fetch groups it includes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Struct,
        Inherited=false, AllowMultiple=true)]
    public sealed class FetchGroupAttribute : System.Attribute {

        internal String name;

        internal String[] groups;

        /// <summary>
        /// Defines a fetch group including one other fetch group.
        /// </summary>
        /// <param name="fetchGroupName">The name of the fetch group.</param>
        /// <param name="addFetchGroup1">The included fetch group.</param>
        public FetchGroupAttribute( string fetchGroupName, string addFetchGroup1 ) {
            name = fetchGroupName;
            this.groups = new String[]
                {
                    addFetchGroup1
                };
        }

        /// <summary>
        /// Defines a fetch group including two other fetch groups.
        /// </summary>
        /// <param name="fetchGroupName">The name of the fetch group.</param>
        /// <param name="addFetchGroup1">The first included fetch group.</param>
        /// <param name="addFetchGroup2">The second included fetch group.</param>
        public FetchGroupAttribute( string fetchGroupName, string addFetchGroup1, string addFetchGroup2 ) {
            name = fetchGroupName;
            this.groups = new String[]
                {
                    addFetchGroup1,
                    addFetchGroup2
                };
        }

        /// <summary>
        /// Defines a fetch group including three other fetch groups.
        /// </summary>
        /// <param name="fetchGroupName">The name of the fetch group.</param>
        /// <param name="addFetchGroup1">The first included fetch group.</param>
        /// <param name="addFetchGroup2">The second included fetch group.</param>
        /// <param name="addFetchGroup3">The third included fetch group.</param>
        public FetchGroupAttribute( string fetchGroupName, string addFetchGroup1, string addFetchGroup2, string addFetchGroup3 ) {
            name = fetchGroupName;
            this.groups = new String[]
                {
                    addFetchGroup1,
                    addFetchGroup2,
                    addFetchGroup3
                };
        }

        /// <summary>
        /// Defines a fetch group including four other fetch groups.
        /// </summary>
        /// <param name="fetchGroupName">The name of the fetch group.</param>
        /// <param name="addFetchGroup1">The first included fetch group.</param>
        /// <param name="addFetchGroup2">The second included fetch group.</param>
        /// <param name="addFetchGroup3">The third included fetch group.</param>
        /// <param name="addFetchGroup4">The fourth included fetch group.</param>
        public FetchGroupAttribute( string fetchGroupName, string addFetchGroup1, string addFetchGroup2, string addFetchGroup3, string addFetchGroup4 ) {
            name = fetchGroupName;
            this.groups = new String[]
                {
                    addFetchGroup1,
                    addFetchGroup2,
                    addFetchGroup3,
                    addFetchGroup4
                };
        }

        /// <summary>
        /// Defines a fetch group including the given fetch groups.
        /// </summary>
        /// <param name="fetchGroupName">The name of the fetch group.</param>
        /// <param name="addFetchGroup">The included fetch groups. Can be null.</param>
        public FetchGroupAttribute( string fetchGroupName, string[] addFetchGroup ) {
            name = fetchGroupName;
            // A null argument becomes an empty array, so Groups is never null. Individual entries
            // may still be null.
            if (addFetchGroup == null) {
                this.groups = new string[0];
            } else {
                // The caller's array is stored as it is, so later changes to it show through
                // Groups.
                this.groups = addFetchGroup;
            }
        }

        /// <summary>
        /// The name of the fetch group.
        /// </summary>
        public String Name {
            get {
                return name;
            }
        }

        /// <summary>
        /// The included fetch groups.
        /// </summary>
        public String[] Groups {
            get {
                return groups;
            }
        }
    }
#endregion

#region DEFAULTFETCHGROUPATTRIBUTE
    /// <summary>
    /// This attribute may be attached to fields to include them in or exclude them from
    /// the default fetch group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DefaultFetchGroupAttribute : System.Attribute {

        private bool dfg;

        /// <summary>
        /// Includes the field in the default fetch group.
        /// </summary>
        public DefaultFetchGroupAttribute( ) {
            // The parameterless form means the field is included.
            dfg = true;
        }

        /// <summary>
        /// Includes the field in or excludes it from the default fetch group.
        /// </summary>
        /// <param name="dfg">true to include the field.</param>
        public DefaultFetchGroupAttribute( bool dfg ) {
            this.dfg = dfg;
        }

        /// <summary>
        /// Indicates whether the field is included in the default fetch group.
        /// </summary>
        public bool IsIncluded {
            get {
                return dfg;
            }
        }

    }
#endregion
#region DEPENDATTRIBUTE
    /// <summary>
    /// This marks a field as dependent object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DependAttribute : System.Attribute {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DependAttribute() {
        }
    }
#endregion
}
