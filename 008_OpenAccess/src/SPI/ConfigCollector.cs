/*
 * Collects persistence metadata by reflection and passes it to an IConfigBuilder. Collect first
 * processes the input assembly and then, when asked, each enhanced assembly that the original
 * assembly references directly. It feeds one shared table of assembly names to skip repeats, then
 * calls PropagateValues. Each type carrying PersistentAttribute becomes a class config holding its
 * indexes, fetch groups, base class, interfaces, key field names and per-field settings from field
 * attributes. IsEnhanced can also run a signature-based license check, which reports problems in
 * message boxes or by throwing LicensingException. The builder field is set by Collect and must be
 * set before any other instance method runs.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using com.valvirel.spi;
using Enhanced = OpenAccess.RT.EnhancedAttribute;
using Message = OpenAccess.RT.Message;

namespace OpenAccess.SPI
{
    /// <summary>
    /// Traverses all persistent classes starting with an assembly brute.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class ConfigCollector
    {
        /// <summary>
        /// Builder for the current Collect call; the private helpers read it, so it is valid only
        /// during and after a Collect.
        /// </summary>
        private IConfigBuilder configBuilder;
        private Assembly inputAssembly;
        /// <summary>
        /// References are read from this assembly, while persistent types are read from
        /// inputAssembly.
        /// </summary>
        private Assembly origAssembly;
        /// <summary>
        /// Holds the builder's embedded-default answer for the current Collect; while true,
        /// ApplyFieldAttributes marks every persistent field as depend. The finally block in
        /// Collect resets it.
        /// </summary>
        private bool dependIsDefault = false;
        /// <summary>
        /// Turns on console tracing of the assemblies, modules and types that are processed or
        /// dropped; it is never set to true here.
        /// </summary>
        private bool DEBUG = false;
        public ConfigCollector(Assembly inAss, Assembly origAssembly)
        {
            inputAssembly = inAss;
            this.origAssembly = origAssembly;
        }

        /// <summary>
        /// Reports whether an assembly carries EnhancedAttribute, looking only at the assembly's
        /// own attributes. When check is true and the attribute is present, the first attribute's
        /// Info is passed to CheckLicense, which may show a message box or throw.
        /// </summary>
        public static bool IsEnhanced(System.Reflection.Assembly ass, bool check)
        {
            OpenAccess.RT.EnhancedAttribute[] enhatts = (OpenAccess.RT.EnhancedAttribute[])ass.GetCustomAttributes(typeof(OpenAccess.RT.EnhancedAttribute), false);
            bool enhanced = enhatts != null && enhatts.Length > 0;
            if (enhanced && check)
                CheckLicense(enhatts[0].Info);
            return enhanced;
        }

        /// <summary>
        /// Collect metadata starting at brute and following all references.
        /// </summary>
        /// <param name="cBuilder"></param>
        /// <param name="asmLoader"></param>
        /// <param name="collectReferences"></param>
        [CLSCompliant(false)]
        public void Collect(IConfigBuilder cBuilder, IAssemblyProvider asmLoader, bool collectReferences)
        {
            // Starts with an empty table, so no assembly counts as already processed.
            Collect(cBuilder, asmLoader, new Hashtable(), collectReferences);
        }
        /// <summary>
        /// alreadyProcessed maps assembly full names to an empty string and is updated in place.
        /// Passing the same table to several calls keeps an assembly from being processed twice.
        /// Only the direct references of origAssembly are followed, not their references in turn.
        /// </summary>
        [CLSCompliant(false)]
        public void Collect(IConfigBuilder cBuilder, IAssemblyProvider asmLoader, Hashtable alreadyProcessed, bool collectReferences)
        {
            try
            {
                this.configBuilder = cBuilder;
                // Init is called only when references are collected; a call without references
                // relies on the builder already being set up.
                if (collectReferences)
                {
                    configBuilder.Init(this.inputAssembly);
                }

                // Read before any type is processed, because ApplyFieldAttributes uses it for
                // every field.
                dependIsDefault = configBuilder.GetEmbeddedDefault(this.inputAssembly);

                if (!alreadyProcessed.Contains(this.inputAssembly.FullName))
                {
                    if (DEBUG)
                        Console.WriteLine("Process Root Assembly " + this.inputAssembly.FullName);
                    ProcessAssembly(this.inputAssembly);
                    // Recorded only after ProcessAssembly returns, so an assembly whose processing
                    // throws is not marked as done.
                    alreadyProcessed[this.inputAssembly.FullName] = "";
                }
                else
                {
                    if (DEBUG)
                        Console.WriteLine("Drop Root Assembly " + this.inputAssembly.FullName);
                }
                // Without references, the values are propagated right away and the reference loop
                // is skipped.
                if (!collectReferences)
                {
                    configBuilder.PropagateValues();
                    return;
                }
                AssemblyName[] references = origAssembly.GetReferencedAssemblies();
                foreach (AssemblyName an in references)
                {
                    // A reference that the provider cannot load stops the whole collection with
                    // AssemblyNotFoundException, before PropagateValues runs.
                    Assembly refAssembly = asmLoader.Load(an.FullName);
                    if (refAssembly == null)
                        throw new AssemblyNotFoundException("Could not load the assembly '" + an.FullName + "'.");
                    OpenAccess.RT.EnhancedAttribute[] enhatts = (OpenAccess.RT.EnhancedAttribute[]) refAssembly.GetCustomAttributes(typeof(OpenAccess.RT.EnhancedAttribute), false);
                    // Only references marked with EnhancedAttribute are processed; all others are
                    // passed over without being recorded.
                    if (enhatts != null && enhatts.Length > 0)
                    {
                        if (!alreadyProcessed.Contains(an.FullName))
                        {
                            if (DEBUG)
                                Console.WriteLine("Process Assembly " + an.FullName);

                            ProcessAssembly(refAssembly);
                            alreadyProcessed[an.FullName] = "";
                        }
                        else
                        {
                            if (DEBUG)
                                Console.WriteLine("Drop Assembly " + an.FullName);
                        }
                    }
                }
                // Runs once, after every assembly has been processed, so the values are propagated
                // over the full set of configs.
                configBuilder.PropagateValues();
            }
            finally
            {
                // Runs on success and on exceptions alike, so the depend default never carries
                // over into the next Collect.
                dependIsDefault = false;
            }
        }
        /// <summary>
        /// Get metadata from an assembly, without searching referenced ones.
        /// </summary>
        /// <param name="inputAssembly"></param>
        private void ProcessAssembly(Assembly inputAssembly)
        {
            Module[] modules = inputAssembly.GetLoadedModules();
            for (int i = 0; i < modules.Length; i++)
            {
                if (DEBUG)
                    Console.WriteLine("Process Module " + modules[i]);
                Type[] types = modules[i].GetTypes();
                for (int j = 0; j < types.Length; j++)
                {
                    PersistentAttribute pAttr = GetPersistentAttribute(types[j]);
                    if (pAttr != null)
                    {
                        if (DEBUG)
                            Console.WriteLine("Process Type " + types[j].FullName);
                        ClassConfig data = CreateClassConfig(types[j], pAttr);
                        if (types[j].IsValueType) 
                            data._setEmbedded(true);
                        else if (types[j].IsInterface)
                            data._setInterface(true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first not fully qualified base class.
        /// The class lacking according metadata.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private ClassConfig GetPcBaseClassData(Type type)
        {
            Type baseType = SearchPersistentBaseClass(type);
            if (null != baseType)
            {
                ClassConfig res = configBuilder.GetOrCreateClassConfig(baseType.FullName, false, baseType.IsInterface, 
                    GetPersistentAttribute(baseType).ApplicationIdentity);
                return res;
            }
            return null;
        }

        /// <summary>
        /// Walks up BaseType until a persistent type is found. For example, with C : B : A where
        /// only A is persistent, the result for C is A; it is null when the walk reaches the top of
        /// the hierarchy.
        /// </summary>
        private static Type SearchPersistentBaseClass(Type type)
        {
            Type baseType = type.BaseType;
            while (null != baseType && !IsPersistentType(baseType))
                baseType = baseType.BaseType;
            return baseType;
        }

        /// <summary>
        /// Searches all non base interfaces implemented.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private ClassConfig[] GetPcInterfaceData(Type type)
        {
            Type[] infs = type.FindInterfaces(new TypeFilter(FilterPersistentInterfaces), null); 
            ClassConfig[] res = new ClassConfig[infs.Length];
            for (int i = 0; i < infs.Length; i++)
                res[i] = configBuilder.GetOrCreateClassConfig(infs[i].FullName, false, true, null);
            return res;
        }

        private bool FilterPersistentInterfaces(Type t,Object o) {
            return t.IsInterface && IsPersistentType(t);
        }


        /// <summary>
        /// Create ClassConfig for persistent type (only types with PersistentAttribute supported here).
        /// Config data in PersistentAttribute of baseclass is inherited.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pAttr"></param>
        /// <returns></returns>
        private ClassConfig CreateClassConfig(Type type, PersistentAttribute pAttr)
        {
            ClassConfig destData = configBuilder.GetOrCreateClassConfig(type.FullName, true, type.IsInterface, pAttr.ApplicationIdentity);
            // Indexes
            IndexAttribute[] indexAttrs = (IndexAttribute[])Attribute.GetCustomAttributes(type, typeof(IndexAttribute), false);
            int j;
            for (j = 0; j < indexAttrs.Length; j++)
                this.ApplyIndexAttribute(destData, indexAttrs[j]);

            ApplyPersistentAttribute(destData, pAttr);
            destData._setBaseClass(this.GetPcBaseClassData(type));
            destData._setInterfaces(this.GetPcInterfaceData(type));

            ArrayList fPk = new ArrayList();
            // Key field names are the public fields that GetFields returns from the application
            // identity type; when there is no identity type the list stays empty.
            if (pAttr.ApplicationIdentity != null) 
            {
                FieldInfo[] fs = pAttr.ApplicationIdentity.GetFields();
                foreach (FieldInfo f in fs)
                    fPk.Add(f.Name);
            }

            FetchGroupAttribute[] fgAttrs = (FetchGroupAttribute[])Attribute.GetCustomAttributes(type, typeof(FetchGroupAttribute), false);
            foreach (FetchGroupAttribute fga in fgAttrs)
                configBuilder.CreateFetchGroup(destData, fga);

            // Fields
            FieldInfo[] fieldInfos = type.GetFields(BindingFlags.DeclaredOnly|BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.Public);
            java.util.ArrayList fl = new java.util.ArrayList(fieldInfos.Length);
            int jj = 0;
            // DeclaredOnly means inherited fields are not listed here; they belong to the base
            // class's config.
            for (int i = 0; i < fieldInfos.Length; i++)
            {
                // Fields whose names begin with the enhancer prefix are skipped.
                if (fieldInfos[i].Name.StartsWith("OpenAccessEnhanced") && !fieldInfos[i].Name.Equals("_pt_seal"))
                    continue;

                // Static, readonly and transient fields are left out; jj counts the fields that
                // are kept.
                if (fieldInfos[i].IsStatic || fieldInfos[i].IsInitOnly || IsTransient(fieldInfos[i]))
                    continue;

                FieldConfig fmd = AddPersistentField(fieldInfos[i], destData);
                fl.add(fmd);
                jj++;
            }
            // Only the first jj entries are copied into cut, so the array given to _setFields
            // holds exactly the kept fields. For example, with 3 kept fields, cut has length 3.
            FieldConfig[] all = (FieldConfig[])fl.toArray(new FieldConfig[jj + 1]);
            FieldConfig[] cut = new FieldConfig[jj];
            for (int k = 0; k < cut.Length; k++)
            {
                cut[k] = all[k];
            }
            destData._setFields(cut);
            destData._setPkFields((string[])fPk.ToArray(typeof(string)));

            return destData;
        }

        /// <summary>
        /// A field is transient when it has TransientAttribute, or when its type is Delegate or a
        /// delegate type that is not persistent itself. Any other field is not transient.
        /// </summary>
        public static bool IsTransient(FieldInfo fi)
        {
            // Check for TransientAttribute
            TransientAttribute ta = (TransientAttribute)Attribute.GetCustomAttribute(fi, typeof(TransientAttribute));
            if (ta != null)
                return true;

            // Delegate / SerializedDelegate
            if (fi.FieldType == typeof(Delegate) || fi.FieldType.IsSubclassOf(typeof(Delegate)))
                return !IsPersistentType(fi.FieldType);
            return false;
        }
        /// <summary>
        /// Three states of membership in the default fetch group: no attribute given, explicitly
        /// included, or explicitly excluded.
        /// </summary>
        public enum DFG
        {
            Default,
            Included,
            Excluded
        }
        /// <summary>
        /// Only the field's own first DefaultFetchGroupAttribute is read. With no attribute the
        /// result is Default, otherwise Included or Excluded according to IsIncluded.
        /// </summary>
        public static DFG IsInDefaultFetchGroup(FieldInfo fi)
        {
            object[] attrs = fi.GetCustomAttributes(typeof(DefaultFetchGroupAttribute), false);
            if (attrs == null || attrs.Length == 0)
                return DFG.Default;
            if (!((DefaultFetchGroupAttribute)attrs[0]).IsIncluded)
                return DFG.Excluded;
            return DFG.Included;
        }

        /// <summary>
        /// Creates the field config from the field's mapped type, then applies every attribute
        /// declared directly on the field.
        /// </summary>
        private FieldConfig AddPersistentField(FieldInfo fieldInfo, ClassConfig destData)
        {
            TypeConfig ftd = GetTypeConfig(fieldInfo);
            string fieldName = fieldInfo.Name;
            string ownerClassName = fieldInfo.DeclaringType.FullName;
            FieldConfig fmd = this.configBuilder.CreateFieldConfig(destData, fieldName, ftd, false);
            object[] fieldAttrs = fieldInfo.GetCustomAttributes(typeof(Attribute), false);
            this.ApplyFieldAttributes(fieldInfo, fmd, destData, fieldAttrs);
            return fmd;
        }

        /// <summary>
        /// Copies only the values the attribute marks as set, so an unset HasExtent or Alias keeps
        /// the builder's value.
        /// </summary>
        private static void ApplyPersistentAttribute(ClassConfig destData, PersistentAttribute pAttr)
        {
            if (pAttr.HasExtentSet) destData._setHasExtent(pAttr.HasExtent);
            if (pAttr.AliasSet) destData._setAlias(pAttr.Alias);
        }

        /// <summary>
        /// Adds one index config and one member per field name, in attribute order. The position i
        /// links each member to its entries in the attribute's per-member arrays.
        /// </summary>
        private void ApplyIndexAttribute(ClassConfig destData, IndexAttribute indexAttr)
        {
            IndexConfig indexData = this.configBuilder.CreateIndexConfig(destData, indexAttr.Name);
            if (indexAttr.FulltextSet) indexData._setFulltext(indexAttr.Fulltext);
            if (indexAttr.UniqueSet) indexData._setUnique(indexAttr.Unique);
            String[] fields = indexAttr.FieldNames;
            for (int i = 0; i < fields.Length; i++)
            {
                IndexMemberConfig indexMemberData = indexData._appendMember(fields[i]);
                ApplyIndexMemberAttribute(i, indexMemberData, indexData, indexAttr);
            }
        }

        /// <summary>
        /// Reads the significance and descending arrays at pos, so they must be at least as long as
        /// FieldNames. A null member is skipped, and an entry is applied only when its matching Set
        /// flag is true.
        /// </summary>
        private static void ApplyIndexMemberAttribute(int pos, IndexMemberConfig indexMemberData, IndexConfig destData, IndexAttribute indexAttr)
        {
            String indexName = indexAttr.Name;
            bool[] significanceSet = indexAttr.SignificanceSet;
            short[] significance = indexAttr.Significance;
            bool[] descSet = indexAttr.DescendingSet;
            bool[] desc = indexAttr.Descending;
            if (null == indexMemberData)
                return;
            if (significanceSet[pos]) indexMemberData._setSignificance(significance[pos]);
            if (descSet[pos]) indexMemberData._setDescending(desc[pos]);
        }

        /// <summary>
        /// Each attribute is handled by the first branch that matches it and then skipped past with
        /// continue. Later attributes therefore overwrite settings made by earlier ones of the same
        /// kind.
        /// </summary>
        private void ApplyFieldAttributes(FieldInfo fieldInfo, FieldConfig fmd, ClassConfig destData, object[] fieldAttrs)
        {
            // Applied before the attributes, so a DependAttribute can only confirm this setting
            // and never clear it.
            if (dependIsDefault)
                fmd._setDepend(true);
            if (fieldAttrs == null)
            {
                this.ApplyGenericItemTypes(fieldInfo, fmd);
                return;
            }

            // Tracks whether an ItemTypeAttribute was present, which decides whether
            // ApplyGenericItemTypes runs after the loop.
            bool itemTypeSet = false;
            for (int i = 0; i < fieldAttrs.Length; i++)
            {
                FetchFieldAttribute ffa;
                ItemTypeAttribute itemTypeAttr;
                System.Attribute fieldAttr = (System.Attribute)fieldAttrs[i];
                if ((ffa = fieldAttr as FetchFieldAttribute) != null)
                {
                    this.configBuilder.CreateFetchGroup(destData, fieldInfo.Name, ffa);
                    continue;
                }
                if ((itemTypeAttr = fieldAttr as ItemTypeAttribute) != null)
                {
                    itemTypeSet = true;
                    if (itemTypeAttr.ItemTypeSet)
                    {
                        // Enum item types are stored under their underlying integral type, the
                        // same rule GetTypeConfig uses for enum fields.
                        Type it = itemTypeAttr.ItemType.IsEnum ? Enum.GetUnderlyingType(itemTypeAttr.ItemType) : itemTypeAttr.ItemType;
                        fmd._setItemType(configBuilder.GetOrCreateTypeConfig(it.FullName));
                    }
                    if (itemTypeAttr.KeyTypeSet)
                    {
                        Type it = itemTypeAttr.KeyType.IsEnum ? Enum.GetUnderlyingType(itemTypeAttr.KeyType) : itemTypeAttr.KeyType;
                        fmd._setKeyType(configBuilder.GetOrCreateTypeConfig(it.FullName));
                    }
                    if (itemTypeAttr.ValueTypeSet)
                    {
                        Type it = itemTypeAttr.ValueType.IsEnum ? Enum.GetUnderlyingType(itemTypeAttr.ValueType) : itemTypeAttr.ValueType;
                        fmd._setValueType(configBuilder.GetOrCreateTypeConfig(it.FullName));
                    }
                    continue;
                }
                if (fieldAttr is DependAttribute)
                {
                    fmd._setDepend(true);
                    continue;
                }
                if (fieldAttr is SerializeToBlobAttribute)
                {
                    // A null argument is passed on to the builder as the serialization setting.
                    fmd._setSerialized(null);
                    continue;
                }
                if (fieldAttr is TransientAttribute)
                {
                    fmd._setPersistenceModifier(0);
                    continue;
                }
                DefaultFetchGroupAttribute dfga;
                if ((dfga = fieldAttr as DefaultFetchGroupAttribute) != null)
                {
                    fmd._setDefaultFetchGroup(dfga.IsIncluded);
                    continue;
                }
                // Attributes not matched above are passed to the builder, which decides whether
                // they mark the field as not embedded.
                if (configBuilder.IsNonEmbedded(fieldAttr))
                {
                    fmd._setEmbedded(false);
                }
            }
            if (!itemTypeSet)
                this.ApplyGenericItemTypes(fieldInfo, fmd);
        }

        private void ApplyGenericItemTypes(FieldInfo fieldInfo, FieldConfig fmd)
        {
        }

        /// <summary>
        /// Maps the field's declared type to a type config by full name. Enums become their
        /// underlying type; arrays become the innermost element type wrapped once per array level.
        /// </summary>
        private TypeConfig GetTypeConfig(FieldInfo fieldInfo)
        {
            TypeConfig ftd = null;
            // For arrays the element name is the name of the innermost element type, and one array
            // layer is wrapped per dimension of each rank. For example "System.Int32[,][]" gives
            // element "System.Int32" and level 3, so a rank-2 array counts as two levels.
            if (fieldInfo.FieldType.IsArray)
            {
                Type elementType = fieldInfo.FieldType;
                int arrayLevel = 0;
                while (elementType.IsArray)
                {
                    arrayLevel += elementType.GetArrayRank();
                    elementType = elementType.GetElementType();
                }
                // The innermost element name is used as it is; the enum-to-underlying mapping of
                // the else branch is not applied to array elements.
                String elementTypeName = elementType.FullName;
                ftd = configBuilder.GetOrCreateTypeConfig(elementTypeName);
                for (int i = 0; i < arrayLevel; i++)
                {
                    ftd = configBuilder.GetArrayTypeConfig(ftd);
                }
            }
            else
            {
                String typeName;
                if (fieldInfo.FieldType.IsEnum)
                {
                    typeName = Enum.GetUnderlyingType(fieldInfo.FieldType).FullName; // Enums have to be convert to underlying type
                }
                else
                    typeName = fieldInfo.FieldType.FullName;
                ftd = configBuilder.GetOrCreateTypeConfig(typeName);
            }
            return ftd;
        }

        private static int GetArrayLevel(String typeName)
        {
            int arrayLevel = 0;
            for (int i = 0; i < typeName.Length; i++)
            {
                if (typeName[i] == ('[') || typeName[i] == (','))
                {
                    arrayLevel++;
                }
            }
            return arrayLevel;
        }

        /// <summary>
        /// A type is persistent when GetPersistentAttribute returns an attribute for it; a null
        /// type is not persistent.
        /// </summary>
        private static bool IsPersistentType(Type type)
        {
            return null != GetPersistentAttribute(type);
        }

        /// <summary>
        /// Returns null for a null type, for a type with no attribute, and for a type on which the
        /// attribute lookup throws NotSupportedException.
        /// </summary>
        private static PersistentAttribute GetPersistentAttribute(Type type)
        {
            if (null == type)
                return null;
            PersistentAttribute pAttr = null;
            try
            {
                pAttr = (PersistentAttribute)System.Attribute.GetCustomAttribute(type, typeof(PersistentAttribute));
            }
            catch (NotSupportedException)
            {
            }
            return pAttr;
        }

        /// <summary>
        /// Accepts only strings of exactly 192 characters. Any other input, or a signature that
        /// fails to verify, falls through to the error message box at the end. No exception is
        /// thrown in that case.
        /// </summary>
        private static void CheckLicense(string s)
        {
            if (s != null && s.Length == 192)
            {
                byte[] blob = License.FromHexString(s);
                // The blob is passed to License.Z before it is split; everything below reads the
                // bytes as they stand after that call.
                License.Z(blob);
                byte[] license = new byte[56];
                // The first 56 bytes are the signed license data and the next 40 bytes are its
                // signature.
                Array.Copy(blob, 0, license, 0, license.Length);
                byte[] sig = new byte[40];
                Array.Copy(blob, license.Length, sig, 0, sig.Length);
                using (DSACryptoServiceProvider pubKey = License.PubTempKey())
                {
                    if (pubKey.VerifyData(license, sig))
                    {
                        byte[] salt = new byte[8];
                        byte[] sigLicense = new byte[40];
                        // Inside the license data, 8 bytes from offset 8 are the salt and the
                        // following 40 bytes, from offset 16, are passed on as the license
                        // signature.
                        Array.Copy(license, 8, salt, 0, salt.Length);
                        Array.Copy(license, 8 + salt.Length, sigLicense, 0, sigLicense.Length);
                        License l = License.CheckLicense(salt, sigLicense, pubKey);
                        // This is the only failure that throws; every other failure only shows a
                        // message box.
                        if (l == null || !l.Valid)
                            throw new OpenAccess.Exceptions.LicensingException("Invalid license used.", null, OpenAccessException.Failure.LicensingNotValid);
                        System.DateTime ld = License.ReadDate(blob, 0);
                        System.DateTime now;
                        // For a temporary or non-SDK license, a warning is shown when the current
                        // time plus 10 minutes is before the license date, or more than one day
                        // after it.
                        if (l.Temp || !l.SDK)
                        {
                            now = System.DateTime.Now.AddMinutes(10);
                            if ((now < ld) || (ld.AddDays(1) < now))
                                MessageBox.Show(Message.Translate("This is an evaluation license for OpenAccess.\nPlease obtain a valid license from http://www.renvizo.com ."),
                                    Message.Translate("OpenAccess License"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        }
                        else
                        {
                            object[] attr = typeof(BuildInfoAttribute).Assembly.GetCustomAttributes(typeof(BuildInfoAttribute), false);
                            // A missing BuildInfoAttribute counts as terminated, so the support
                            // warning is shown.
                            bool terminate = (attr == null || attr.Length == 0);
                            if (!terminate)
                                terminate = ((BuildInfoAttribute)attr[0]).Check(l.Terminates);
                            if (terminate)
                                MessageBox.Show(Message.Translate("Your support is expired, but a newer version is used."),
                                    Message.Translate("OpenAccess License Problem"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        }
                        // Every path through a verified signature returns here, so the error box
                        // below shows only when verification never succeeded.
                        return;
                    }
                }
            }
            MessageBox.Show(Message.Translate("No valid license for OpenAccess found."),
                Message.Translate("OpenAccess License Violation"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }
    }

    /// <summary>
    /// Holds a build date string on the assembly, which CheckLicense compares with the license's
    /// termination date.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class BuildInfoAttribute : System.Attribute
    {
        private string info;

        internal BuildInfoAttribute(string s)
        {
            this.info = s;
        }

        /// <summary>
        /// Parses info in the yyyyMMdd format with the en-US culture; ParseExact throws a
        /// FormatException when info does not match that format. Returns true when the build date
        /// is later than other.
        /// </summary>
        internal bool Check(DateTime other)
        {
            return DateTime.ParseExact(info, "yyyyMMdd", CultureInfo.CreateSpecificCulture("en-US")) > other;
        }
    }
}
