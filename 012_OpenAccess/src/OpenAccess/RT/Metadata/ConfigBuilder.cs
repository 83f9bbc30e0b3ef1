/*
 * Collects class, field and fetch-group configuration from a backend into an in-memory JDO
 * metadata tree rooted at a JdoRoot. Class configs are found or created by full class name and
 * grouped into packages by the text before the last dot, while fields and extensions are gathered
 * in lists. The expected order is Init (the constructors already run it), then the create calls,
 * then PropagateValues, which copies the gathered lists into the package and class arrays. The
 * four hashtables are the shared state linking these steps.
 */
using System.Reflection;
using System;
using com.valvirel.spi;
using com.valvirel.core.metadata.parser;
using OpenAccess.SPI;
using System.Collections;

namespace OpenAccess.RT.Metadata
{
    public class ConfigBuilder : IConfigBuilder
    {
        /// <summary>
        /// Root of the tree being built; each Init replaces it, and PropagateValues fills its
        /// packages.
        /// </summary>
        JdoRoot jdoRoot;
        string rootName;

        // Named access helpers.
        Hashtable classByName;
        /// <summary>
        /// Keyed by package name; the three package tables gain their entries together, so a
        /// package found in packageByName always has both lists.
        /// </summary>
        Hashtable packageByName;
        Hashtable packageClasses;
        Hashtable packageInterfaces;

        internal JdoRoot Root
        {
            get {
                return jdoRoot;
            }
        }

        internal ConfigBuilder(string _rootName)
        {
            rootName = _rootName;
            // Init ignores its argument, so null is enough to start with a fresh root and empty
            // tables.
            Init(null);
        }

        internal ConfigBuilder()
        {
            rootName = "Assembly";
            Init(null);

        }

        /// <summary>
        /// Drops all earlier state: configs created before a second Init are no longer reachable
        /// from the new root.
        /// </summary>
        public void Init(Assembly input)
        {
            jdoRoot = new JdoRoot();
            jdoRoot.name = rootName;
            classByName = new Hashtable();
            packageByName = new Hashtable();
            packageClasses = new Hashtable();
            packageInterfaces = new Hashtable();
        }

        public bool GetEmbeddedDefault(Assembly inputAssembly)
        {
            return false;
        }

        public bool IsNonEmbedded(Attribute attr)
        {
            return false;
        }
        /// <summary>
        /// Rebuilds the packages array from every registered package. Its classes become the
        /// package's non-interface classes, and each interface becomes one VENDOR_INTERFACE
        /// extension holding its name. For package A with classes X and Y and interface I, the
        /// result is classes [X, Y] and one extension with value I. Package order follows Hashtable
        /// enumeration, not creation order.
        /// </summary>
        public void PropagateValues()
        {
            IDictionaryEnumerator pkgEnum = packageByName.GetEnumerator();
            int cnt = packageByName.Count;
            JdoPackage[] pkgs = new JdoPackage[cnt];
            int i = 0;
            while (pkgEnum.MoveNext())
            {
                pkgs[i] = (JdoPackage)pkgEnum.Value;
                string pkgName = (string)pkgEnum.Key;
                System.Collections.ArrayList classList = (System.Collections.ArrayList)packageClasses[pkgName];
                JdoClass[] classes = (JdoClass[])classList.ToArray(typeof(JdoClass));
                pkgs[i].classes = classes;
                System.Collections.ArrayList ifcList = (System.Collections.ArrayList)packageInterfaces[pkgName];
                JdoClass[] ifcs = (JdoClass[])ifcList.ToArray(typeof(JdoClass));
                // With no interfaces, the package's extensions are left untouched.
                if (ifcs.Length > 0)
                {
                    pkgs[i].extensions = new JdoExtension[ifcs.Length];
                    for (int j = 0; j < ifcs.Length; ++j)
                    {
                        JdoExtension newExt = pkgs[i].extensions[j] = new JdoExtension();
                        newExt.parent = pkgs[i];
                        newExt.key = JdoExtensionKeys.VENDOR_INTERFACE;
                        newExt.value = ifcs[j].name;
                    }
                }
                ++i;
            }
            jdoRoot.packages = pkgs;


            // After the packages are done, each registered class moves its gathered elements into
            // its JdoClass.
            IDictionaryEnumerator classEnum = classByName.GetEnumerator();

            while (classEnum.MoveNext())
            {
                GenieClassConfig classData = (GenieClassConfig)classEnum.Value;
                classData.PropagateValues();
            }
        }




        /// <summary>
        /// Backends need to find or create ClassConfigs for their own use.
        /// An Init() will have been done before the worklist is handed out.
        /// Typically ClassConfigs are shared, e.g. by fields of another class.
        /// To deal with this the factory expects the creator to provide a general
        /// unique key (ClassData is internal) for a class that we can
        /// use to find a previously created ClassConfig.
        /// </summary>
        public ClassConfig GetOrCreateClassConfig(string fullClassName, bool register, bool isIfc, Type appIdType)
        {
            // An existing config is returned as it is; register, isIfc and appIdType are not
            // compared with those of the first call.
            ClassConfig classData = (ClassConfig)classByName[fullClassName];
            if (classData != null) return classData;
            // Create and register a new class config. This needs to be
            // a full JdoClass instance, since it will be accessed from the backend
            // for decoration with non-jdo specific annotations.
            JdoClass jdoClass = new JdoClass();
            jdoClass.name = fullClassName;
            // With an application id type the class gets identityType 1 and records that type's
            // full name; without one it gets 2.
            if (appIdType != null)
            {
                jdoClass.identityType = 1;
                jdoClass.objectIdClass = appIdType.FullName;
            }
            else
            {
                jdoClass.identityType = 2;
            }
            // Starts empty; GenieClassConfig.PropagateValues later replaces it with the gathered
            // elements.
            jdoClass.elements = new JdoElement[0]; // no more jdo elements
            classData = new GenieClassConfig(jdoClass);
            // Unregistered configs are not stored, so another call with the same name builds a
            // new, separate config.
            if (register) classByName.Add(fullClassName, classData);

            // The package name is everything before the last dot: A.B.Customer gives A.B. A name
            // without a dot makes LastIndexOf return -1, and Substring then throws
            // ArgumentOutOfRangeException.
            string pkgName = fullClassName.Substring(0, fullClassName.LastIndexOf("."));
            JdoPackage pkgData = (JdoPackage)packageByName[pkgName];
            if (pkgData == null)
            {
                    // A package created for an unregistered class is not stored either, so it
                    // stays outside jdoRoot.packages.
                    pkgData = new JdoPackage();
                    pkgData.parent = jdoRoot;
                    pkgData.name = pkgName;
                    if (register)
                    {
                        packageByName.Add(pkgName, pkgData);
                        packageInterfaces.Add(pkgName, new System.Collections.ArrayList());
                        packageClasses.Add(pkgName, new System.Collections.ArrayList());
                    }
            }
            // The parent link is set for unregistered classes as well.
            jdoClass.parent = pkgData;

            if (register)
            {
                    // Interfaces and classes go to separate lists; PropagateValues turns the first
                    // into extensions and the second into the package's classes.
                    if (isIfc)
                    {
                        System.Collections.ArrayList list = (System.Collections.ArrayList)packageInterfaces[pkgName];
                        if(list == null) {
                            throw new SystemException("Internal: interfaces == null for " + pkgName);
                        }
                        list.Add(jdoClass);
                    }
                    else
                    {
                        System.Collections.ArrayList list = (System.Collections.ArrayList)packageClasses[pkgName];
                        if(list == null) {
                            throw new SystemException("Internal: classes == null for " + pkgName);
                        }
                        list.Add(jdoClass);
                    }
            }

            return classData;
        }

        public TypeConfig GetOrCreateTypeConfig(string typeName)
        {
            // Every call returns a new instance that holds only the name.
            return new GenieTypeConfig(typeName);
        }

        public FieldConfig CreateFieldConfig(ClassConfig destData, string fieldName, TypeConfig fieldType, bool isPkField)
        {
            // The field config adds its JdoField to destData's elements while it is built;
            // destData must be a GenieClassConfig.
            return new GenieFieldConfig((GenieClassConfig)destData, fieldName, (GenieTypeConfig)fieldType, isPkField);
        }

        public IndexConfig CreateIndexConfig(ClassConfig destData, string indexName)
        {
            return new GenieIndexConfig();
        }

        public TypeConfig GetArrayTypeConfig(TypeConfig baseType)
        {
            // Appends [] to the base type name: Int32 becomes Int32[], and nesting again gives
            // Int32[][].
            string typeName = ((GenieTypeConfig)baseType).Name + "[]";
            return new GenieTypeConfig(typeName);
        }

        /// <summary>
        /// Finds the class's fetch group by name, creating and registering a new one when the map
        /// is null or has no such entry, so repeated names share one group.
        /// </summary>
        private JdoFetchGroup GetFetchGroup(GenieClassConfig destData, string name)
        {
            java.util.Map fetchGroups = destData.JdoClass.fetchGroups;
            JdoFetchGroup fetchGroup = null;
            if (fetchGroups != null)
            {
                fetchGroup = fetchGroups.get(name) as JdoFetchGroup;
            }
            if (fetchGroup == null)
            {
                fetchGroup = new JdoFetchGroup(destData.JdoClass);
                fetchGroup.name = name;
                destData.JdoClass.addJdoFetchGroup(fetchGroup);
            }
            return fetchGroup;
        }

        public void CreateFetchGroup(ClassConfig destData, OpenAccess.FetchGroupAttribute fga)
        {
            GenieClassConfig jdoClass = destData as GenieClassConfig;
            JdoFetchGroup fetchGroup = GetFetchGroup(jdoClass, fga.Name);
            // Each listed group name is included into the named fetch group; a later call with the
            // same group name adds further includes to that group.
            foreach (string name in fga.Groups)
            {
                fetchGroup.includeFG(name);
            }
        }

        public void CreateFetchGroup(ClassConfig destData, string field, OpenAccess.FetchFieldAttribute ffa)
        {
            GenieClassConfig jdoClass = destData as GenieClassConfig;
            string name = field;
            // Builds the member name from field and path: field Orders with path Items gives
            // Orders.Items, with path #x gives Orders#x, and with an empty or null path stays
            // Orders.
            if (ffa.Path != null && ffa.Path != "")
            {
                if (ffa.Path[0] != '#')
                {
                    name += '.';
                }
                name += ffa.Path;
            }
            JdoFetchGroup fetchGroup = GetFetchGroup(jdoClass, ffa.Name);
            java.util.Map fgFields = fetchGroup.fgFields;
            JdoFetchGroupField fetchGroupField = null;
            // Reuses an existing member with that name, so several attributes for one field and
            // group merge into one entry.
            if (fgFields != null)
            {
                fetchGroupField = fgFields.get(name) as JdoFetchGroupField;
            }
            if (fetchGroupField == null)
            {
                fetchGroupField = new JdoFetchGroupField(fetchGroup);
                fetchGroupField.name = name;
                fetchGroup.add(fetchGroupField);
            }
            // Next names accumulate across calls while the depth is overwritten, so the last
            // attribute processed sets recFetchDepth.
            fetchGroupField.addNextFgName(ffa.Next);
            fetchGroupField.recFetchDepth = ffa.Depth;
        }
    }

    /// <summary>
    /// Class config that wraps one JdoClass and collects its fields and extensions in classElements
    /// until PropagateValues copies them into jdoClass.elements.
    /// </summary>
    class GenieClassConfig : com.valvirel.spi.ClassConfig
    {
        private JdoClass jdoClass;
        private ClassConfig baseConfig;
        System.Collections.ArrayList classElements = new System.Collections.ArrayList();


        internal GenieClassConfig(JdoClass forClass)
        {
            jdoClass = forClass;
        }

        internal JdoClass JdoClass
        {
            get { return jdoClass; }
        }

        internal void AddElement(JdoElement newElem)
        {
            classElements.Add(newElem);
        }

        internal void PropagateValues()
        {
            // Replaces the elements array with everything gathered so far.
            JdoElement[] obj = (JdoElement[])classElements.ToArray(typeof(JdoElement));
            jdoClass.elements = obj;
        }

        /// <summary>
        /// The base class is stored for primary-key lookups, and its name is recorded as
        /// pcSuperclass; a non-null base must be a GenieClassConfig.
        /// </summary>
        public void _setBaseClass(ClassConfig newBaseClass)
        {
            baseConfig = newBaseClass;
            if (newBaseClass != null)
            {
                jdoClass.pcSuperclass = ((GenieClassConfig)newBaseClass).jdoClass.name;
            }
            else
            {
                jdoClass.pcSuperclass = null;
            }
        }

        public void _setInterfaces(ClassConfig[] interfaces)
        {
        }

        public void _setFields(FieldConfig[] fields)
        {
        }

        /// <summary>
        /// Marks this class's fields whose names are listed as primary keys and hands the rest to
        /// the base config, which repeats the search up the chain. Only fields already added
        /// through CreateFieldConfig are seen, so fields must be created first. Example: names Id
        /// and Code on a class holding only Id mark Id here and pass Code to the base; with no base
        /// left, ConfigurationException is thrown.
        /// </summary>
        public void _setPkFields(string[] pkFieldNames)
        {
            System.Collections.ArrayList missedFields = new System.Collections.ArrayList();
            missedFields.AddRange(pkFieldNames);
            for (int i = 0; i < classElements.Count; i++)
            {
                JdoField jdoField = classElements[i] as JdoField;
                if (jdoField != null)
                {
                    if (missedFields.Contains(jdoField.name))
                    {
                        // Remove takes out one occurrence, so a name listed twice stays missing
                        // after its field is marked.
                        missedFields.Remove(jdoField.name);
                        jdoField.primaryKey = true;
                    }
                }
            }
            if (missedFields.Count == 0)
                return; // OK we have set all
            if (baseConfig != null)
            {
                baseConfig._setPkFields((string[])missedFields.ToArray(typeof(string)));
                return; // OK we have set all in params
            }
            throw new OpenAccess.Exceptions.ConfigurationException("Could not find pkFields in base class.");
        }

        public void _setEmbedded(bool embedded)
        {
            JdoExtension myExtension = new JdoExtension();
            myExtension.parent = jdoClass;
            myExtension.key = JdoExtension.parseKey("embedded-only");
            AddElement(myExtension);
        }

        public void _setInterface(bool ifc)
        {
        }

        public void _setAlias(string newAlias)
        {
            // Adds an alias extension to the class elements; each call adds another one.
            JdoExtension myExtension = new JdoExtension();
            myExtension.parent = jdoClass;
            myExtension.key = JdoExtension.parseKey("alias");
            myExtension.value = newAlias;
            AddElement(myExtension);
        }

        public void _setHasExtent(bool hasExtent)
        {
            jdoClass.requiresExtent = hasExtent;
        }
    }

    /// <summary>
    /// Field config wrapping one JdoField, which the constructor adds at once to the owning class's
    /// elements.
    /// </summary>
    class GenieFieldConfig : com.valvirel.spi.FieldConfig
    {
        JdoField jdoField;
        GenieClassConfig parentClass;

        public GenieFieldConfig(GenieClassConfig destData, string fieldName, GenieTypeConfig fieldType, bool isPkField)
        {
            // The extension list is created before anything can call AddExtension.
            fieldElements = new System.Collections.ArrayList();
            jdoField = new JdoField();
            jdoField.parent = destData.JdoClass;
            jdoField.name = fieldName;
            jdoField.primaryKey = isPkField;
            // A type named Object, the text of TypeCode.Object, leaves the field with
            // MODIFIER_NONE.
            if (fieldType.Name.Equals(TypeCode.Object.ToString()))
            {
                jdoField.persistenceModifier = (int)JdoField.MODIFIER_NONE; // dealt via extension
            }
            destData.AddElement(jdoField);
            parentClass = destData;
        }

        System.Collections.ArrayList fieldElements;

        /// <summary>
        /// Rebuilds the extensions array from the whole list, so jdoField.extensions always holds
        /// every extension added so far.
        /// </summary>
        private void AddExtension(JdoExtension newExtension)
        {
            fieldElements.Add(newExtension);
            jdoField.extensions = (JdoExtension[])fieldElements.ToArray(typeof(JdoExtension));
        }

        public void _setDepend(bool isDepend)
        {
            // Only true adds the dependent extension; false adds nothing.
            if (isDepend)
            {
                JdoExtension myExtension = new JdoExtension();
                myExtension.parent = jdoField;
                myExtension.key = JdoExtensionKeys.DEPENDENT;
                myExtension.value = "true";
                AddExtension(myExtension);
            }
        }

        public void _setItemType(TypeConfig itemType)
        {
            // Each call replaces the field's collection with a new one.
            JdoCollection myCollection = new JdoCollection();
            myCollection.parent = jdoField;
            myCollection.elementType = ((GenieTypeConfig)itemType).Name;

            jdoField.collection = myCollection;
        }

        public void _setKeyType(TypeConfig keyType)
        {
            createMap();
            jdoField.map.keyType = ((GenieTypeConfig)keyType).Name;
        }

        public void _setValueType(TypeConfig valueType)
        {
            createMap();
            jdoField.map.valueType = ((GenieTypeConfig)valueType).Name;
        }

        /// <summary>
        /// Created only once, so the key and value types can be set in either order on the same
        /// map.
        /// </summary>
        private void createMap()
        {
            if (jdoField.map == null)
            {
                JdoMap myMap = new JdoMap();
                myMap.parent = jdoField;
                jdoField.map = myMap;
            }
        }

        public void _setSerialized(string externalizer)
        {
            // Null selects the DotNetSerializedExternalizer type name as the externalizer.
            if (externalizer == null)
            {
                externalizer = typeof(DotNetSerializedExternalizer).FullName; // We can use same instance
            }
            JdoExtension myExtension = new JdoExtension();
            myExtension.parent = jdoField;
            myExtension.key = JdoExtensionKeys.SERIALIZED;
            myExtension.value = externalizer;
            AddExtension(myExtension);
            jdoField.persistenceModifier = (int)JdoField.MODIFIER_NONE; // dealt via extension
        }

        public void _setPersistenceModifier(int modifier)
        {
            jdoField.persistenceModifier = modifier;
        }

        public void _setEmbedded(bool isEmbedded)
        {
        }

        public void _setDefaultFetchGroup(bool defaultFetchGroup)
        {
            // True stores 2 and false stores 1.
            if (defaultFetchGroup) 
                jdoField.defaultFetchGroup = 2; 
            else 
                jdoField.defaultFetchGroup = 1;
        }
        public void _setAutoValue(string type)
        {
        }
    }

    class GenieIndexConfig : com.valvirel.spi.IndexConfig
    {
        public com.valvirel.spi.IndexMemberConfig _appendMember(string fieldName)
        {
            return new GenieIndexMemberConfig();
        }

        public void _setFulltext(bool isFulltext)
        {
        }

        public void _setUnique(bool isUnique)
        {
        }
    }

    class GenieIndexMemberConfig : com.valvirel.spi.IndexMemberConfig
    {
        public void _setSignificance(int significance)
        {
        }

        public void _setDescending(bool isDescending)
        {
        }
    }

    /// <summary>
    /// Type config that holds only a type name.
    /// </summary>
    class GenieTypeConfig : com.valvirel.spi.TypeConfig
    {
        private string name;

        internal string Name
        {
            get { return name; }
        }

        internal GenieTypeConfig(string typeName)
        {
            name = typeName;
        }
    }
}
