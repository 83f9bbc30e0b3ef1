using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Collections;

using EnvDTE;

using OpenAccess.RT;
using OpenAccess.Util;
using OpenAccess.Sdk.Addin;

namespace OpenAccess.Sdk.CodeModelWrapper
{
    /**
     * A wrapper around classes from the two worlds:
     * <ul>
     * <li> java.lang.Class - used when the class exists as a compiled type.</li>
     * <li> EnvDTE.CodeType - taken from a design time type in a code model.</li>
     * </ul>
     * Sections of code are commented:
     * <pre>
     * (JVM) - Relates to the java.lang.Class situation,
     * (UDM) - Relates to the code model situation.
     * </pre>
     * Wrappers are loaded with loadClass and are cached by class name.
     */
    public sealed partial class Class
    {
        /**
         * Cache of loaded wrappers by class name. Entries that come from code
         * models are removed when the code models change.
         */
        private static java.util.HashMap cache;

        /** The code models the cached entries were loaded from. */
        private static EnvDTE.CodeModel[] cachedCodeModels;

        /// <summary>
        /// Used as the superclass of design classes whose bases could not be resolved.
        /// </summary>
        public static readonly OpenAccess.Sdk.CodeModelWrapper.Class ObjectClass;

        private String name;
        private String aliasName;
        /** (UDM)
         * The code type that represents this class, when it is
         * a design type.
         */
        private EnvDTE.CodeType codeTypeBehind;
        /** (JVM)
         * The live class when the class is compiled. This is <b>null</b>
         * if the class is a design type.
         */
        private java.lang.Class classBehind;
        // Is this class an array?
        private bool isArrayClass;
        private bool isGeneric;
        private OpenAccess.Sdk.CodeModelWrapper.Class[] componentType;
        private OpenAccess.Sdk.CodeModelWrapper.Class superClass;
        /** Names of classes for which no app id class could be found. */
        private static java.util.HashSet appIdNotFoundFor;
        private static java.util.HashMap cachedPKInfos;
        private static java.util.HashMap fieldsOfClasses;
        private String cachedAppIdClassName;
        private OpenAccess.Sdk.CodeModelWrapper.Class cachedAppIdClass;

        /**
         * Enables caching of primary key, app id and field information.
         *
         * @see #disableCaching
         */
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void enableCaching()
        {
            // Each map is created only when missing, so calling this again keeps the existing
            // cached entries.
            if (cachedPKInfos == null) {
                cachedPKInfos = new java.util.HashMap();
            }
            if (appIdNotFoundFor == null) {
                appIdNotFoundFor = new java.util.HashSet();
            }
            if (fieldsOfClasses == null) {
                fieldsOfClasses = new java.util.HashMap();
            }
        }

        /**
         * Disables caching and drops the cached primary key, app id and
         * field information.
         */
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void disableCaching()
        {
            cachedPKInfos = null;
            appIdNotFoundFor = null;
            fieldsOfClasses = null;
        }

        // CONSTRUCTORS
        private Class() {
        }

        /**
         * A private constructor; used when a live class is behind the wrapper.
         */
        private Class(String name, String aliasName, java.lang.Class classBehind) {
            this.name = name;
            this.aliasName = aliasName;
            this.classBehind = classBehind;
            // Stopping at java.lang.Object ends the chain of superclass wraps; each wrap loads and
            // caches the parent, which in turn wraps its own parent.
            if ((classBehind != null) && !ReferenceEquals(classBehind, java.lang.Class.FromType(typeof(object)))) {
                // don't try to call superclass for java.lang.Object!
                this.superClass = Class.wrap(classBehind.getSuperclass());
            }
        }

        // METHODS
        /**
         * Determines if this {@code Class} object represents an array class.
         *
         * @return  true if this object represents an array class
         */
        public bool isArray() {
            // Live classes answer from the runtime; design arrays rely on the flag set when the
            // array wrapper was built.
            bool isArrayType = this.classBehind == null ? this.isArrayClass : this.classBehind.isArray();
            return isArrayType;
        }

        /**
         * Returns the {@code Class} representing the component type of an
         * array. If this class does not represent an array class this method
         * returns null.
         *
         * @return the {@code Class} representing the component type of this
         * class if this class is an array
         */
        public OpenAccess.Sdk.CodeModelWrapper.Class getComponentType() {
            // Only wrappers with isArrayClass set return a component, which covers design arrays
            // and live arrays loaded through loadClassUsingRTClassHelper.
            OpenAccess.Sdk.CodeModelWrapper.Class component = this.componentType == null || !this.isArrayClass ? null : this.componentType[0];
            return component;
        }

        /**
         * Returns the full name of the class or interface represented by
         * this {@code Class} object.
         */
        public String getName() {
            return this.name;
        }

        /**
         * Returns the fields declared in the code model type behind this class.
         * For live classes and interfaces an empty array is returned. Fields
         * whose type cannot be loaded are left out.
         */
        [MethodImpl(MethodImplOptions.Synchronized)]
        public OpenAccess.Sdk.CodeModelWrapper.Field[] getDeclaredFields() {
            // Results are cached by class name only, so two wrappers with the same name share one
            // cached field list while caching is on.
            if (fieldsOfClasses != null) {
                OpenAccess.Sdk.CodeModelWrapper.Field[] cachedFields = (OpenAccess.Sdk.CodeModelWrapper.Field[])fieldsOfClasses.get(this.name);
                if (cachedFields != null) {
                    return cachedFields;
                }
            }
            if ((this.classBehind != null) || this.codeTypeBehind is EnvDTE.CodeInterface) {
                OpenAccess.Sdk.CodeModelWrapper.Field[] noFields = new OpenAccess.Sdk.CodeModelWrapper.Field[0];
                if (fieldsOfClasses != null) {
                    fieldsOfClasses.put(this.name, noFields);
                }
                return noFields;
            }

            ArrayList members = null;
            try {
                // The member list is fetched by reflection from a type named by string; any
                // failure to find or invoke it leaves the class with no fields rather than
                // throwing.
                System.Type runtimeSupport = OpenAccess.RT.ClassHelper.forName("ZenreTra.Sdk.Addin.API.RuntimeSupport").ToType();
                MethodInfo getMemberOfClass = runtimeSupport.GetMethod("GetMemberOfClass");
                object found = getMemberOfClass.Invoke(null, new object[] { this.codeTypeBehind });
                if (found != null && found is ArrayList) {
                    members = (ArrayList) found;
                }
            }
            catch (System.Exception) {
                // no member information available; no fields are listed
            }

            ArrayList fields = new ArrayList();
            if (members != null) {
                foreach (EnvDTE.CodeVariable variable in members) {
                    String fieldName = variable.Name;
                    // Fields whose names start with "OpenAccessEnhanced" are skipped, so members
                    // with that prefix never appear among the declared fields.
                    if (fieldName.StartsWith("OpenAccessEnhanced")) {
                        continue;
                    }
                    EnvDTE.CodeTypeRef typeRef = variable.Type;
                    bool isStatic = false;
                    try {
                        // Some code model implementations throw NotImplementedException for
                        // IsShared; such fields are then treated as non-static.
                        isStatic = variable.IsShared;
                    }
                    catch (System.NotImplementedException) {
                    }
                    EnvDTE.vsCMAccess access = variable.Access;
                    bool isConstant = variable.IsConstant;
                    bool isTransient = Utils.GetTransientAttribute(variable) != null;
                    OpenAccess.Sdk.CodeModelWrapper.Class fieldClass = null;
                    if (typeRef.TypeKind.Equals(EnvDTE.vsCMTypeRef.vsCMTypeRefArray)) {
                        int rank;
                        try {
                            rank = typeRef.Rank;
                        }
                        catch (System.NotImplementedException) {
                            // When the rank is not available the array is assumed to be
                            // one-dimensional.
                            rank = 1;
                        }
                        String elementName = typeRef.ElementType.AsFullName;
                        // The element name gets one "[]" per dimension, e.g. "System.Int32" with
                        // rank 2 becomes "System.Int32[][]", the form loadClass treats as a nested
                        // array.
                        if (elementName.Length > 0) {
                            for (int dimension = 0; dimension < rank; dimension++) {
                                elementName = elementName + "[]";
                            }
                            fieldClass = Class.loadClassNoExc(elementName, Class.getCodeModels(), false);
                        }
                    }
                    else {
                        fieldClass = Class.loadClassNoExc(typeRef.AsFullName, Class.getCodeModels(), false);
                    }
                    // Fields whose type cannot be loaded are dropped without notice, so the result
                    // can be shorter than the member list.
                    if (fieldClass != null) {
                        fields.Add(new OpenAccess.Sdk.CodeModelWrapper.Field(fieldName, fieldClass, OpenAccess.Sdk.CodeModelWrapper.Class.getModifier(isStatic, isConstant, isTransient, access), this));
                    }
                }
            }
            OpenAccess.Sdk.CodeModelWrapper.Field[] declaredFields = (OpenAccess.Sdk.CodeModelWrapper.Field[])fields.ToArray(typeof(OpenAccess.Sdk.CodeModelWrapper.Field));
            if (fieldsOfClasses != null) {
                fieldsOfClasses.put(this.name, declaredFields);
            }
            return declaredFields;
        }

        /** (UDM) Returns the bit mask of modifiers for given parameters */
        public static int getModifier(bool isStatic, bool isConstant, bool isTransient, EnvDTE.vsCMAccess access) {
            // The bits follow java.lang.reflect.Modifier: 1 public, 2 private, 4 protected, 8
            // static, 16 final, 128 transient. For example a private static constant gives 8 | 16
            // | 2 = 26.
            int modifiers = !isStatic ? 0 : 8;
            if (isConstant) {
                modifiers |= 16;
            }
            if (isTransient) {
                modifiers |= 128;
            }
            // Private is tested first, then public, then protected, so an access value carrying
            // several flags gets only one access bit.
            if ((access & EnvDTE.vsCMAccess.vsCMAccessPrivate) != 0) {
                modifiers |= 2;
            }
            else if ((access & EnvDTE.vsCMAccess.vsCMAccessPublic) != 0) {
                modifiers |= 1;
            }
            else if ((access & EnvDTE.vsCMAccess.vsCMAccessProtected) != 0) {
                modifiers |= 4;
            }
            return modifiers;
        }

        /**
         * Returns the declared field with the given simple name.
         *
         * @param fldName the name of the field
         * @return  the {@code Field} object for the specified field in this
         * class
         */
        public OpenAccess.Sdk.CodeModelWrapper.Field getDeclaredField(System.String fldName) {
            OpenAccess.Sdk.CodeModelWrapper.Field[] fields = this.getDeclaredFields();
            for (int index = 0; index < fields.Length; index++) {
                if (fields[index].name.Equals(fldName)) {
                    return fields[index];
                }
            }
            // Comparison is case-sensitive and by simple name; a field whose type could not be
            // loaded is not found either.
            throw new java.lang.NoSuchFieldException(fldName);
        }

        // Section added for substitutability of java.Class with CodeType ...
        // -------------------------------------------------------------------------------
        //

        /** (UDM) */
        public System.String getAppIdClassName() {
            String appIdClassName;
            if (this.codeTypeBehind == null) {
                appIdClassName = null;
            }
            else {
                EnvDTE.CodeAttribute persistentAttribute = Utils.GetPersistentAttribute(this.codeTypeBehind);
                if (persistentAttribute == null) {
                    appIdClassName = null;
                }
                else {
                    appIdClassName = Utils.extractPartialAppIdClassName(persistentAttribute.Value);
                }
            }
            return appIdClassName;
        }

        /** (UDM)
         * Returns <tt>true</tt> if the field {@code fldname} is a field of the
         * app id class of this class. Returns <tt>false</tt> if not.
         *
         * <p>
         * This is a slow method however a cache is used to speed it up.
         *
         * <p>
         * <b>Note:</b>Caching should be disabled for multiple threaded situations!
         */
        public bool isPrimaryKeyField(System.String fldname) {
            if (cachedPKInfos != null) {
                // Keys take the form "ClassName::fieldName". This method and updatePKCache are not
                // synchronized, so with caching on, concurrent callers share unguarded maps.
                java.lang.Boolean cachedInfo = (java.lang.Boolean) cachedPKInfos.get(this.name + "::" + fldname);
                if (cachedInfo != null) {
                    return cachedInfo.booleanValue();
                }
                // appIdNotFoundFor is non-null whenever cachedPKInfos is, because enableCaching
                // and disableCaching set both together.
                if (appIdNotFoundFor.contains(this.name)) {
                    return this.updatePKCache(fldname, false);
                }
            }
            if (this.codeTypeBehind == null) {
                return this.updatePKCache(fldname, false);
            }
            EnvDTE.CodeAttribute persistentAttribute = Utils.GetPersistentAttribute(this.codeTypeBehind);
            if (persistentAttribute == null) {
                if (appIdNotFoundFor != null) {
                    appIdNotFoundFor.add(this.name);
                }
                return this.updatePKCache(fldname, false);
            }
            String appIdClassName = Utils.extractPartialAppIdClassName(persistentAttribute.Value);
            if (appIdClassName == null) {
                return this.updatePKCache(fldname, false);
            }
            // When the nested name "Outer.ID" ends with the partial name from the attribute, the
            // nested class is used, e.g. "ID" or "Outer.ID" both resolve to "Outer.ID".
            String nestedIdClassName = this.getName() + ".ID";
            if (nestedIdClassName.EndsWith(appIdClassName)) {
                appIdClassName = nestedIdClassName;
            }
            OpenAccess.Sdk.CodeModelWrapper.Class appIdClass;
            // The last resolved app id class is kept per wrapper and reused while the name is the
            // same, even when caching is off.
            if (this.cachedAppIdClassName != null && this.cachedAppIdClassName.Equals(appIdClassName)) {
                appIdClass = this.cachedAppIdClass;
            }
            else {
                this.cachedAppIdClassName = appIdClassName;
                // A partial name match is allowed here, so the app id class may be found by its
                // short name in any code model.
                this.cachedAppIdClass = appIdClass = Class.loadClassNoExc(appIdClassName, Class.getCodeModels(), true);
            }
            if (appIdClass == null) {
                if (appIdNotFoundFor != null) {
                    appIdNotFoundFor.add(this.name);
                }
                return this.updatePKCache(fldname, false);
            }
            foreach (OpenAccess.Sdk.CodeModelWrapper.Field field in appIdClass.getDeclaredFields()) {
                if (field.name.Equals(fldname)) {
                    return this.updatePKCache(fldname, true);
                }
            }
            return this.updatePKCache(fldname, false);
        }

        private bool updatePKCache(System.String fldname, bool isPkField) {
            if (cachedPKInfos != null) {
                cachedPKInfos.put(this.name + "::" + fldname, new java.lang.Boolean(isPkField));
            }
            return isPkField;
        }

        public OpenAccess.Sdk.CodeModelWrapper.Class getSuperclass() {
            return this.superClass;
        }

        /**
         * Determines if this {@code Class} object represents an
         * interface type.
         *
         * @return  true if this {@code Class} object represents an interface
         */
        public bool isInterface() {
            bool isInterfaceType = (this.classBehind == null) ? this.codeTypeBehind is EnvDTE.CodeInterface : this.classBehind.isInterface();
            return isInterfaceType;
        }

        /**
         * Determines if this {@code Class} object represents a
         * primitive type. Only live classes can be primitive.
         *
         * @return true if and only if this class represents
         * a primitive type
         */
        public bool isPrimitive() {
            bool isPrimitiveType = (this.classBehind != null) && this.classBehind.isPrimitive();
            return isPrimitiveType;
        }

        /**
         * Returns the generic type definition of a live generic class. In all
         * other cases, or if the definition cannot be loaded, this class itself
         * is returned.
         */
        public OpenAccess.Sdk.CodeModelWrapper.Class GetGenericTypeDefinition() {
            if (this.IsGenericType()) {
                try {
                    if (this.classBehind != null) {
                        System.Type type = this.classBehind.ToType();
                        return OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(type.GetGenericTypeDefinition().FullName, Class.getCodeModels(), false);
                    }
                }
                catch (java.lang.ClassNotFoundException) {
                }
            }
            return this;
        }

        /** Returns <tt>true</tt> if this <tt>Class</tt> object
         * corresponds to a class which represents a List instance or
         * not. Dictionaries are not regarded as lists.
         */
        public bool IsList() {
            if (this.classBehind != null) {
                // The named generic interfaces are forced to true by name, since their open
                // definitions are not caught by the assignability tests above.
                bool isList = java.lang.Class.FromType(typeof(java.util.List)).isAssignableFrom(this.classBehind)
                    || (java.lang.Class.FromType(typeof(System.Collections.IList)).isAssignableFrom(this.classBehind)
                        && !java.lang.Class.FromType(typeof(System.Collections.IDictionary)).isAssignableFrom(this.classBehind));
                if (this.name == "System.Collections.Generic.IList`1") {
                    isList = true;
                }
                return isList;
            }
            return this.CheckIs(this.codeTypeBehind, new java.lang.Class[]{
                    java.lang.Class.FromType(typeof(java.util.List)),
                    java.lang.Class.FromType(typeof(System.Collections.IList))}, new java.lang.Class[]{
                    java.lang.Class.FromType(typeof(System.Collections.IDictionary))});
        }

        /** Returns <tt>true</tt> if this <tt>Class</tt> object
         * corresponds to a class which represents a Collection instance or
         * not. Dictionaries are not regarded as collections.
         */
        public bool IsCollection() {
            if (this.classBehind != null) {
                bool isCollection = java.lang.Class.FromType(typeof(java.util.Collection)).isAssignableFrom(this.classBehind)
                    || (java.lang.Class.FromType(typeof(System.Collections.ICollection)).isAssignableFrom(this.classBehind)
                        && !java.lang.Class.FromType(typeof(System.Collections.IDictionary)).isAssignableFrom(this.classBehind));
                if (this.name == "System.Collections.Generic.IList`1" || this.name == "System.Collections.Generic.ICollection`1") {
                    isCollection = true;
                }
                return isCollection;
            }
            return this.CheckIs(this.codeTypeBehind, new java.lang.Class[]{
                    java.lang.Class.FromType(typeof(java.util.Collection)),
                    java.lang.Class.FromType(typeof(System.Collections.ICollection))}, new java.lang.Class[]{
                    java.lang.Class.FromType(typeof(System.Collections.IDictionary))});
        }

        /** Returns <tt>true</tt> if this <tt>Class</tt> object
         * corresponds to a class which represents a Map instance or
         * not.
         */
        public bool IsMap() {
            if (this.classBehind != null) {
                bool isMap = java.lang.Class.FromType(typeof(java.util.Map)).isAssignableFrom(this.classBehind)
                    || java.lang.Class.FromType(typeof(System.Collections.IDictionary)).isAssignableFrom(this.classBehind);
                if (this.name == "System.Collections.Generic.IDictionary`2") {
                    isMap = true;
                }
                return isMap;
            }
            return this.CheckIs(this.codeTypeBehind, new java.lang.Class[]{
                    java.lang.Class.FromType(typeof(java.util.Map)),
                    java.lang.Class.FromType(typeof(System.Collections.IDictionary))}, null);
        }

        private bool CheckIs(EnvDTE.CodeType codeType, java.lang.Class[] oneOf, java.lang.Class[] noneOf) {
            // A type matching any excluded interface, such as a dictionary when lists are asked
            // for, is rejected before the wanted interfaces are checked.
            if (noneOf != null && noneOf.Length > 0 && this.CheckIs(codeType, noneOf, null)) {
                return false;
            }
            if (codeType is EnvDTE.CodeInterface) {
                String fullName = codeType.FullName;
                for (int index = 0; index < oneOf.Length; index++) {
                    if (oneOf[index].getName().Equals(fullName)) {
                        return true;
                    }
                }
                // An interface matches when its own full name is wanted or when any base interface
                // that can be loaded does; bases that cannot be loaded are ignored.
                foreach (object baseType in codeType.Bases) {
                    if (baseType is EnvDTE.CodeTypeRef) {
                        try {
                            if (OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(((EnvDTE.CodeTypeRef) baseType).AsFullName, getCodeModels()).IsOrImplementsOneOf(oneOf)) {
                                return true;
                            }
                        }
                        catch (java.lang.ClassNotFoundException) {
                        }
                    }
                    else if (baseType is EnvDTE.CodeInterface) {
                        try {
                            if (OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(((EnvDTE.CodeInterface) baseType).FullName, getCodeModels()).IsOrImplementsOneOf(oneOf)) {
                                return true;
                            }
                        }
                        catch (java.lang.ClassNotFoundException) {
                        }
                    }
                }
                return false;
            }
            if (codeType is EnvDTE.CodeClass) {
                // A class matches through the interfaces it implements directly, then through its
                // superclass; design bases recurse back into CheckIs.
                foreach (object implemented in ((EnvDTE.CodeClass) codeType).ImplementedInterfaces) {
                    if (implemented is EnvDTE.CodeTypeRef) {
                        try {
                            if (OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(((EnvDTE.CodeTypeRef) implemented).AsFullName, getCodeModels()).IsOrImplementsOneOf(oneOf)) {
                                return true;
                            }
                        }
                        catch (java.lang.ClassNotFoundException) {
                        }
                    }
                    else if (implemented is EnvDTE.CodeInterface) {
                        try {
                            if (OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(((EnvDTE.CodeInterface) implemented).FullName, getCodeModels()).IsOrImplementsOneOf(oneOf)) {
                                return true;
                            }
                        }
                        catch (java.lang.ClassNotFoundException) {
                        }
                    }
                }
                if (this.superClass != null) {
                    return this.superClass.IsOrImplementsOneOf(oneOf);
                }
                return false;
            }
            return false;
        }

        private bool IsOrImplementsOneOf(java.lang.Class[] oneOf) {
            if (this.classBehind != null) {
                for (int index = 0; index < oneOf.Length; index++) {
                    // Tested by reference and by assignability, so both the wanted interface
                    // itself and any implementer match.
                    if (ReferenceEquals(this.classBehind, oneOf[index])) {
                        return true;
                    }
                    if (oneOf[index].isAssignableFrom(this.classBehind)) {
                        return true;
                    }
                }
                return false;
            }
            return this.CheckIs(this.codeTypeBehind, oneOf, null);
        }

        /** Returns <tt>true</tt> if this <tt>Class</tt> object
         * corresponds to a class which represents a String instance or
         * not.
         */
        public bool IsString() {
            bool isString = this.name == "System.String" || this.name == "java.lang.String";
            return isString;
        }
        //
        // End of section: general!
        // ------------------------------------------------------------------------------------

        /** Takes over the supplied code models and removes all cached
         * entries that were loaded from code models.
         */
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void clearCache(EnvDTE.CodeModel[] codeModels) {
            // The cache must already exist here; the keySet iterator's remove is used so entries
            // can be dropped while the keys are being walked.
            cachedCodeModels = codeModels;
            java.util.Iterator keys = cache.keySet().iterator();
            while (keys.hasNext()) {
                String key = (String) keys.next();
                OpenAccess.Sdk.CodeModelWrapper.Class cached = (OpenAccess.Sdk.CodeModelWrapper.Class) cache.get(key);
                // An entry is dropped when it has a code type behind it, or when it is an array
                // whose component has one, because both depend on the replaced models.
                if (cached.getCodeType() != null || (cached.getComponentType() != null && cached.getComponentType().getCodeType() != null)) {
                    keys.remove();
                }
            }
            // Also clears DesigntimeClass's cache, so its entries are dropped at the same time as
            // the design-type entries here.
            DesigntimeClass.clearCache();
        }

        /**
         * Loads a class from a fully qualified class name.
         */
        /// <exception cref="java.lang.ClassNotFoundException"/>
        public static OpenAccess.Sdk.CodeModelWrapper.Class loadClass(String fullClsName, EnvDTE.CodeModel[] codeModels) {
            return OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(fullClsName, codeModels, false);
        }

        /// <summary>
        /// Returns the element name of a Java object array name, or null for any other name. Java
        /// primitive array names such as "[I" do not end with ';' and so also return null.
        /// </summary>
        private static String checkJavaArray(String clsName) {
            int length = clsName.Length;
            String elementName;
            if ((length > 2) && (clsName[0] == '[') && (clsName[length - 1] == ';')) {
                if (clsName[1] == 'L') {
                    elementName = clsName.Substring(2, (length - 1) - 2);
                }
                else {
                    throw new java.lang.RuntimeException("Array handling not implemented fully.");
                }
            }
            else {
                elementName = null;
            }
            return elementName;
        }

        /// <summary>
        /// Wraps a live class and caches it under both its .NET full name and its Java name when
        /// they differ, so either spelling finds the same wrapper.
        /// </summary>
        private static Class _Cachify(java.lang.Class clazz) {
            System.Type type = clazz.ToType();
            String fullName = type.FullName;
            String javaName = clazz.getName();
            OpenAccess.Sdk.CodeModelWrapper.Class wrapper = new OpenAccess.Sdk.CodeModelWrapper.Class(fullName, javaName, clazz);
            wrapper.isGeneric = type.IsGenericType;
            cache.put(fullName, wrapper);
            if (fullName != javaName) {
                cache.put(javaName, wrapper);
            }
            return wrapper;
        }

        /** Returns the class for a full class name and a set of code models.
         *
         * @param fullClsName An arbitrary full class name reference. This can
         * be terminated with <b>[]</b> in which case its assumed to be an array
         * @param codeModels An array of code models
         * @param mayBePartialName whether a partial name match in the code models is accepted
         * @return the class; a ClassNotFoundException is thrown if none is found
         */
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static OpenAccess.Sdk.CodeModelWrapper.Class loadClass(System.String fullClsName, EnvDTE.CodeModel[] codeModels, bool mayBePartialName) {
            if ((fullClsName == null) || (fullClsName.Length == 0)) {
                throw new java.lang.ClassNotFoundException("<no class name was specified>");
            }
            // The first call adopts the caller's code models. Any later call with a different
            // count or a different model at any position drops every wrapper loaded from a code
            // model before the lookup, so stale design types are not returned.
            if (Class.cachedCodeModels == null) {
                Class.cachedCodeModels = codeModels;
            }
            else if (Class.cachedCodeModels.Length != codeModels.Length) {
                OpenAccess.Sdk.CodeModelWrapper.Class.clearCache(codeModels);
            }
            else {
                // The loop does not stop after the first mismatch, so clearCache can run more than
                // once per call; each run replaces the stored models with the same array and drops
                // the same entries.
                for (int index = 0; index < codeModels.Length; index++) {
                    if (codeModels[index] != Class.cachedCodeModels[index]) {
                        OpenAccess.Sdk.CodeModelWrapper.Class.clearCache(codeModels);
                    }
                }
            }
            // Lookup is by the exact string passed in, so a name must be spelled as it was cached;
            // _Cachify stores both the .NET full name and the Java name for this reason.
            OpenAccess.Sdk.CodeModelWrapper.Class loaded = (OpenAccess.Sdk.CodeModelWrapper.Class) Class.cache.get(fullClsName);
            if (loaded != null) {
                return loaded;
            }
            // A name ending in "[]" is a .NET array; a name such as "[Lfoo.Bar;" is a Java array
            // name and yields the element name "foo.Bar". Only the second form is passed to
            // checkJavaArray.
            bool isArrayName = fullClsName.EndsWith("[]");
            String javaArrayElement = !isArrayName ? Class.checkJavaArray(fullClsName) : null;
            String[] genericTypes = Utils.getGenericTypes(fullClsName);
            if (genericTypes != null) {
                if (isArrayName) {
                    throw new java.lang.RuntimeException("No support for arrays of generic types yet.");
                }
                // A Nullable reference is rewritten to the assembly-qualified form, e.g.
                // "System.Nullable" with argument "System.Int32" becomes
                // "System.Nullable`1[[System.Int32]]", and cached under that name as well.
                if (genericTypes[0] == "System.Nullable") {
                    if (genericTypes[1] == null) {
                        throw new java.lang.ClassNotFoundException();
                    }
                    String nullableName = genericTypes[0] + "`1[[" + genericTypes[1] + "]]";
                    loaded = (OpenAccess.Sdk.CodeModelWrapper.Class) Class.cache.get(nullableName);
                    if (loaded != null) {
                        return loaded;
                    }
                    loaded = Class.loadClass(nullableName, codeModels, false);
                    loaded.isGeneric = true;
                    Class.cache.put(nullableName, loaded);
                    return loaded;
                }
                // When every generic argument is known the arguments are dropped and the open
                // definition is loaded, e.g. three parts give "Name`2". When any argument is
                // missing the full name is loaded as a live type instead.
                bool allArgumentsKnown = true;
                for (int index = 0; index < genericTypes.Length; index++) {
                    if (genericTypes[index] == null) {
                        allArgumentsKnown = false;
                    }
                }
                if (allArgumentsKnown) {
                    return Class.loadClass(genericTypes[0] + "`" + (genericTypes.Length - 1), codeModels, false);
                }
                loaded = Class.loadClassUsingRTClassHelper(fullClsName);
                loaded.isGeneric = true;
                // An open generic loaded this way is its own superclass, so code walking
                // getSuperclass() must stop on reference equality rather than on null.
                loaded.superClass = loaded;
                return loaded;
            }
            if (isArrayName || javaArrayElement != null) {
                // For a .NET array the last two characters "[]" are removed, so "a.B[][]" gives
                // the element "a.B[]" and the element is loaded recursively one rank at a time.
                String elementName = !isArrayName ? javaArrayElement : fullClsName.Substring(0, fullClsName.Length - 2);
                // Arrays of built-in types are loaded as live classes; arrays of design types get
                // a wrapper with no class behind it whose component is the loaded element.
                if (Class.isBuiltInType(elementName)) {
                    return Class.loadClassUsingRTClassHelper(fullClsName);
                }
                loaded = new OpenAccess.Sdk.CodeModelWrapper.Class(fullClsName, fullClsName, null);
                loaded.isArrayClass = true;
                loaded.componentType = new OpenAccess.Sdk.CodeModelWrapper.Class[1];
                loaded.componentType[0] = OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(elementName, codeModels);
                Class.cache.put(fullClsName, loaded);
                return loaded;
            }
            // Built-in names are never looked up in the code models, so a source type in a
            // namespace such as "System." or "OpenAccess." is always resolved as a compiled type.
            if (Class.isBuiltInType(fullClsName)) {
                java.lang.Class builtIn = (java.lang.Class) OpenAccess.RT.ClassHelper.forName(fullClsName).getWrapped();
                return OpenAccess.Sdk.CodeModelWrapper.Class._Cachify(builtIn);
            }
            EnvDTE.CodeType codeType = null;
            if (codeModels != null) {
                // The first model that resolves the name wins; models that throw COMException or
                // ArgumentException for an unknown name are skipped.
                for (int index = 0; index < codeModels.Length; index++) {
                    try {
                        codeType = codeModels[index].CodeTypeFromFullName(fullClsName);
                        break;
                    }
                    catch (System.Runtime.InteropServices.COMException) {
                    }
                    catch (System.ArgumentException) {
                    }
                }
            }
            if (codeType == null) {
                // A partial match is tried only after no exact match was found in any model, and
                // here codeModels must not be null.
                if (mayBePartialName) {
                    for (int index = 0; index < codeModels.Length; index++) {
                        codeType = Utils.searchCodeTypePartialMatch(fullClsName, codeModels[index]);
                        if (codeType != null) {
                            break;
                        }
                    }
                }
            }
            if (codeType != null) {
                loaded = new OpenAccess.Sdk.CodeModelWrapper.Class();
                loaded.name = codeType.FullName;
                loaded.codeTypeBehind = codeType;
                if (codeType is EnvDTE.CodeClass) {
                    try {
                        // When several bases are listed the last one that resolves becomes the
                        // superclass. A COMException while reading bases leaves the superclass
                        // unset, and it then falls back to ObjectClass.
                        foreach (object baseType in codeType.Bases) {
                            if (baseType is EnvDTE.CodeTypeRef) {
                                loaded.superClass = OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(((EnvDTE.CodeTypeRef) baseType).AsFullName, codeModels);
                            }
                            else if (baseType is EnvDTE.CodeClass) {
                                loaded.superClass = OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(((EnvDTE.CodeClass) baseType).FullName, codeModels);
                            }
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException) {
                    }
                    catch (java.lang.ClassNotFoundException) {
                    }
                    if (loaded.superClass == null) {
                        loaded.superClass = Class.ObjectClass;
                    }
                }
            }
            else {
                // A name not found in any model is tried as a live type; this path caches through
                // _Cachify rather than through the put below.
                loaded = OpenAccess.Sdk.CodeModelWrapper.Class.loadClassUsingRTClassHelper(fullClsName);
                if (loaded == null) {
                    throw new java.lang.ClassNotFoundException(fullClsName + " [in CodeModel]");
                }
                return loaded;
            }
            // Design types are cached under the full name the code model reports, which can differ
            // from the name asked for when a partial match was used.
            Class.cache.put(loaded.getName(), loaded);
            return loaded;
        }

        /** Wraps a java.lang.Class into its CodeModelWrapper equivalent.
         *
         * @param clazz The class to wrap, may be <tt>null</tt>
         */
        public static Class wrap(java.lang.Class clazz) {
            // Wrapping goes through the cache by the Java name, so the same wrapper instance comes
            // back for repeated calls and null gives null.
            OpenAccess.Sdk.CodeModelWrapper.Class wrapper = clazz != null ? OpenAccess.Sdk.CodeModelWrapper.Class.loadClassNoExc(clazz.getName(), OpenAccess.Sdk.CodeModelWrapper.Class.getCodeModels(), false) : null;
            return wrapper;
        }

        public static Class wrap(OpenAccess.Reflect.Class clazz) {
            OpenAccess.Sdk.CodeModelWrapper.Class wrapper = clazz != null ? OpenAccess.Sdk.CodeModelWrapper.Class.loadClassNoExc(clazz.getName(), OpenAccess.Sdk.CodeModelWrapper.Class.getCodeModels(), false) : null;
            return wrapper;
        }

        public static OpenAccess.Reflect.Class unwrap(OpenAccess.Sdk.CodeModelWrapper.Class clazz) {
            // Design types have no live class and unwrap to null.
            OpenAccess.Reflect.Class unwrapped = clazz.classBehind != null ? com.valvirel.core.util.classhelper.ClassHelper.@get().FromClass(clazz.classBehind) : null;
            return unwrapped;
        }

        /** Checks if the class is a built in type. Built in classes are
         * never looked up in the code models.
         *
         * @param typeName Name of the type e.g. String
         * @return <tt>true</tt> if it is a built-in class else <tt>false</tt>.
         */
        private static bool isBuiltInType(String typeName) {
            // Names are matched by prefix only; primitive names are accepted only when they
            // contain no '.' after the first character.
            if (typeName.StartsWith("java.") || typeName.StartsWith("com.valvirel.") || typeName.StartsWith("com.poet.") || typeName.StartsWith("com.ms.") || typeName.StartsWith("System.") || typeName.StartsWith("OpenAccess.")) {
                return true;
            }
            // Now we even save the types int, char, double etc!
            if (typeName.Length <= 1 || typeName.IndexOf('.', 1) == -1) {
                if (typeName == "int" || typeName == "char" || typeName == "double" || typeName == "long" || typeName == "short" || typeName == "byte" || typeName == "float" || typeName == "boolean") {
                    return true;
                }
            }
            return false;
        }

        public static EnvDTE.CodeModel[] getCodeModels() {
            return Class.cachedCodeModels;
        }

        /** For internal use. Occasionally the codeType or the classBehind
         * of a wrapped class must be accessed in order to run a feature
         * built in to the internal classes of other packages.
         *
         * @return The code-type that underlies this class (if using models)
         */
        public EnvDTE.CodeType getCodeType() {
            return this.codeTypeBehind;
        }

        /** For internal use. Occasionally the codeType or the classBehind
         * of a wrapped class must be accessed in order to run a feature
         * built in to the internal classes of other packages.
         *
         * @return The class that underlies this wrapper (if real class)
         */
        public java.lang.Class getClassBehind() {
            return this.classBehind;
        }

        private static bool baseClassImplementsInterface(EnvDTE.CodeClass x, String name) {
            // Every base is cast to CodeClass, and the walk recurses through bases looking at each
            // base's implemented interfaces.
            foreach (EnvDTE.CodeClass baseClass in x.Bases) {
                foreach (EnvDTE.CodeInterface implemented in baseClass.ImplementedInterfaces) {
                    if (name == implemented.FullName) {
                        return true;
                    }
                }
                if (Class.baseClassImplementsInterface(baseClass, name)) {
                    return true;
                }
            }
            return false;
        }

        public bool isAssignableFrom(Class other) {
            if (this.classBehind != null && other.classBehind != null) {
                return this.classBehind.isAssignableFrom(other.classBehind);
            }
            // The cast gives null when other has no code type behind it or is a design interface.
            EnvDTE.CodeClass otherClass = other.codeTypeBehind as EnvDTE.CodeClass;
            if (other.codeTypeBehind != null) {
                String targetName;
                if (this.codeTypeBehind != null) {
                    targetName = this.codeTypeBehind.FullName;
                }
                else {
                    // Reached when this is live and other is a design type; the live class's Java
                    // name is compared with design names.
                    targetName = this.classBehind.getName();
                }
                if (targetName == other.getName()) {
                    return true;
                }
                if (otherClass == null) {
                    return other.codeTypeBehind.get_IsDerivedFrom(targetName);
                }
                foreach (EnvDTE.CodeInterface implemented in otherClass.ImplementedInterfaces) {
                    if (targetName == implemented.FullName) {
                        return true;
                    }
                }
                // Checks base classes through the code model, and then interfaces inherited from
                // bases, which the direct list above misses.
                if (otherClass.get_IsDerivedFrom(targetName)) {
                    return true;
                }
                if (Class.baseClassImplementsInterface(otherClass, targetName)) {
                    return true;
                }
            }
            return false;
        }

        /** Returns <tt>true</tt> if this <tt>Class</tt> object
         * corresponds to a class which represents a .NET collection or
         * not. Dictionaries are not regarded as collections for design types.
         */
        public bool IsDotNetCollection() {
            if (this.classBehind != null) {
                System.Type collectionType = System.Type.GetType("System.Collections.ICollection");
                bool isCollection = collectionType.IsAssignableFrom(this.classBehind.ToType());
                if (this.name == "System.Collections.Generic.ICollection`1" || this.name == "System.Collections.Generic.IList`1") {
                    isCollection = true;
                }
                return isCollection;
            }
            if (this.codeTypeBehind != null) {
                return this.CheckIs(this.codeTypeBehind, new java.lang.Class[]{java.lang.Class.FromType(typeof(System.Collections.ICollection))}, new java.lang.Class[]{java.lang.Class.FromType(typeof(System.Collections.IDictionary))});
            }
            return false;
        }

        /** Returns <tt>true</tt> if this <tt>Class</tt> object
         * corresponds to a class which represents an ordered collection, a
         * Queue or a Stack, or not.
         */
        public bool IsDotNetOrderedCollection() {
            if (this.classBehind != null) {
                bool isOrdered = System.Type.GetType("System.Collections.IList").IsAssignableFrom(this.classBehind.ToType())
                    || System.Type.GetType("System.Collections.Stack").IsAssignableFrom(this.classBehind.ToType())
                    || System.Type.GetType("System.Collections.Queue").IsAssignableFrom(this.classBehind.ToType());
                if (this.name == "System.Collections.Generic.IList`1") {
                    isOrdered = true;
                }
                return isOrdered;
            }
            if (this.codeTypeBehind != null) {
                // Any ICollection counts as ordered here for design types, unlike the live branch,
                // which requires IList, Stack or Queue.
                return this.CheckIs(this.codeTypeBehind, new java.lang.Class[]{java.lang.Class.FromType(typeof(System.Collections.ICollection))}, null)
                    || this.codeTypeBehind.get_IsDerivedFrom("System.Collections.Stack")
                    || this.codeTypeBehind.get_IsDerivedFrom("System.Collections.Queue");
            }
            return false;
        }

        /** Returns <tt>true</tt> if this <tt>Class</tt> object
         * corresponds to a class which represents a Dictionary instance or
         * not.
         */
        public bool IsDotNetDictionary() {
            if (this.classBehind != null) {
                System.Type dictionaryType = System.Type.GetType("System.Collections.IDictionary");
                bool isDictionary = dictionaryType.IsAssignableFrom(this.classBehind.ToType());
                if (this.name == "System.Collections.Generic.IDictionary`2") {
                    isDictionary = true;
                }
                return isDictionary;
            }
            if (this.codeTypeBehind != null) {
                return this.CheckIs(this.codeTypeBehind, new java.lang.Class[]{java.lang.Class.FromType(typeof(System.Collections.IDictionary))}, null);
            }
            return false;
        }

        /** Method lookup is not supported; always returns <b>null</b>.
         *
         * @param name The name of the method
         * @param arguments array of Class wrappers arguments of the method
         */
        public EnvDTE.CodeFunction getMethod(String name, Class[] arguments) {
            EnvDTE.CodeFunction function = null;
            return function;
        }

        /** Basic version only compatible to some extent. See java.reflect docs for compatible
         * explanation of what this method does.
         */
        public int getModifiers() {
            int modifiers;
            if (this.classBehind != null) {
                modifiers = this.classBehind.getModifiers();
            }
            else {
                // When the code model cannot report access the type is treated as public.
                EnvDTE.vsCMAccess access = EnvDTE.vsCMAccess.vsCMAccessPublic;
                try {
                    access = this.codeTypeBehind != null ? this.codeTypeBehind.Access : access;
                }
                catch (System.NotImplementedException) {
                }
                modifiers = OpenAccess.Sdk.CodeModelWrapper.Class.getModifier(false, false, false, access);
            }
            return modifiers;
        }

        /** Finds the public fields. Basic method compliant with the java.lang
         * Class method. Interfaces have no fields.
         */
        public OpenAccess.Sdk.CodeModelWrapper.Field[] getFields() {
            if (this.codeTypeBehind is EnvDTE.CodeInterface) {
                return new OpenAccess.Sdk.CodeModelWrapper.Field[0];
            }
            if (this.classBehind != null) {
                java.lang.reflect.Field[] reflectedFields = this.classBehind.getFields();
                OpenAccess.Sdk.CodeModelWrapper.Field[] wrappedFields = new OpenAccess.Sdk.CodeModelWrapper.Field[reflectedFields.Length];
                for (int index = 0; index < reflectedFields.Length; index++) {
                    java.lang.reflect.Field reflectedField = reflectedFields[index];
                    wrappedFields[index] = new OpenAccess.Sdk.CodeModelWrapper.Field(reflectedField.getName(), reflectedField, reflectedField.getModifiers());
                }
                return wrappedFields;
            }
            OpenAccess.Sdk.CodeModelWrapper.Field[] declaredFields = this.getDeclaredFields();
            System.Collections.ArrayList publicFields = new System.Collections.ArrayList();
            for (int index = 0; index < declaredFields.Length; index++) {
                OpenAccess.Sdk.CodeModelWrapper.Field field = declaredFields[index];
                // Public is judged from the bits built by getModifier, so a field flagged both
                // private and public counts as private.
                if (java.lang.reflect.Modifier.isPublic(field.getModifiers())) {
                    publicFields.Add(field);
                }
            }
            return (OpenAccess.Sdk.CodeModelWrapper.Field[])publicFields.ToArray(typeof(OpenAccess.Sdk.CodeModelWrapper.Field));
        }

        /** Find a constructor. Basic method compliant with java.lang
         * Class method. Only works for live classes.
         */
        public Constructor getDeclaredConstructor(Class[] args) {
            if (this.classBehind != null) {
                java.lang.Class[] parameterTypes = null;
                if (args != null) {
                    // Unwrap arguments
                    parameterTypes = new java.lang.Class[args.Length];
                    for (int index = 0; index < args.Length; index++) {
                        // Design-type arguments unwrap to null parameter types.
                        parameterTypes[index] = args[index].classBehind;
                    }
                }
                return new OpenAccess.Sdk.CodeModelWrapper.Constructor(this.classBehind.getDeclaredConstructor(parameterTypes));
            }
            else {
                throw new java.lang.NoSuchMethodException();
            }
        }

        /** Find the declared methods. Basic method compliant with java.lang
         * Class method. Design types have no methods listed.
         */
        public Method[] getDeclaredMethods() {
            if (this.classBehind != null) {
                java.lang.reflect.Method[] reflectedMethods = this.classBehind.getDeclaredMethods();
                OpenAccess.Sdk.CodeModelWrapper.Method[] wrappedMethods = new OpenAccess.Sdk.CodeModelWrapper.Method[reflectedMethods.Length];
                for (int index = 0; index < reflectedMethods.Length; index++) {
                    // Now wrap
                    wrappedMethods[index] = new OpenAccess.Sdk.CodeModelWrapper.Method(reflectedMethods[index]);
                }
                return wrappedMethods;
            }
            return new OpenAccess.Sdk.CodeModelWrapper.Method[0];
        }

        public bool nameEquals(Class obj) {
            bool equal;
            if (obj == null) {
                equal = false;
            }
            else {
                equal = this.name == obj.getName();
            }
            return equal;
        }

        /** Loads the class as a live java.lang.Class. If this succeeds
         * it is cached for future use.
         *
         * @param className Name of the class to load.
         * @return The wrapper around the loaded class.
         */
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static OpenAccess.Sdk.CodeModelWrapper.Class loadClassUsingRTClassHelper(String className) {
            java.lang.Class loadedClass = (java.lang.Class) OpenAccess.RT.ClassHelper.forName(className).getWrapped();
            if (loadedClass != null) {
                OpenAccess.Sdk.CodeModelWrapper.Class wrapper = OpenAccess.Sdk.CodeModelWrapper.Class._Cachify(loadedClass);
                // A live array also records its component, loaded through the stored code models,
                // so getComponentType works for it.
                if (loadedClass.isArray()) {
                    wrapper.isArrayClass = true;
                    wrapper.componentType = new OpenAccess.Sdk.CodeModelWrapper.Class[1];
                    wrapper.componentType[0] = OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(loadedClass.getComponentType().getName(), Class.getCodeModels());
                }
                return wrapper;
            }
            throw new java.lang.ClassNotFoundException(className);
        }

        /** Returns if this class is a struct or not. Only works on
         * design types.
         */
        public bool IsStruct() {
            if (this.codeTypeBehind == null) {
                throw new java.lang.UnsupportedOperationException();
            }
            bool isStruct = this.codeTypeBehind.Kind == EnvDTE.vsCMElement.vsCMElementStruct;
            return isStruct;
        }

        /** Returns an array of the type. This only works on a live class.
         *
         * @param length length of the desired array
         * @return array new array of this type.
         *
         * @see java.lang.reflect.Array#newInstance
         */
        public object newArrayInstance(int length) {
            if (this.codeTypeBehind != null) {
                throw new java.lang.UnsupportedOperationException();
            }
            return java.lang.reflect.Array.newInstance(this.classBehind, length);
        }

        public bool IsGenericType() {
            // A name containing '`' or '<' counts as generic even when the flag was never set.
            bool isGenericType = isGeneric || this.name.IndexOf('`') >= 0 || this.name.IndexOf('<') >= 0;
            return isGenericType;
        }

        public override System.String ToString() {
            return "class " + this.name;
        }

        public override bool Equals(Object x) {
            bool equal;
            if (x == null) {
                equal = false;
            }
            else {
                // Equality is by reference; two wrappers with the same name are equal only through
                // nameEquals.
                equal = base.Equals(x);
            }
            return equal;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public new System.Object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }
    }
}
