/*
 * Walks an assembly's types through reflection and records persistence metadata into an
 * IConfigBuilder. Each type found with a PersistentAttribute becomes a ClassConfig holding its
 * persistent base class, persistent interfaces, indexes, fetch groups, key field names and one
 * FieldConfig per persistent field. Collect stores the builder and processes the input assembly.
 * It can also process referenced assemblies that carry EnhancedAttribute, and it ends with
 * PropagateValues. The builder and the dependIsDefault flag are instance state read by the helpers
 * during one Collect call, so one instance should run one collection at a time. IsEnhanced and
 * CheckLicense separately verify a signed string taken from an assembly's EnhancedAttribute.
 */
using System;
using System.Security.Cryptography;
using System.Globalization;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;
using com.valvirel.spi;
using OpenAccess.Exceptions;
using OpenAccess.RT;
using Message = OpenAccess.RT.Message;

namespace OpenAccess.SPI {
	/// <summary>
	/// This class is used to collect metadata of the classes of an assembly.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class ConfigCollector {

		/// <summary>
		/// The basic information is stored in the ConfigData interface.
		/// It must be implemented for the specific output format and persistence system.
		/// Each instance (of PCData) describes one persistent entity (if the entity could not be created because of an alias, than data is null).
		/// All containing classes (descriptive classes, not persistent entities) are accessible.
		/// It is possible to refer to other configuration entities.
		/// </summary>
		private IConfigBuilder configBuilder = null;

		/// <summary>
		/// This is the working assembly. All persistent entities of this assembly are collected.
		/// </summary>
		private Assembly inputAssembly = null;
		/// <summary>
		/// When references are collected, the references of this assembly are walked, not those of
		/// inputAssembly.
		/// </summary>
		private Assembly origAssembly = null;

		/// <summary>
		/// Read from the builder at the start of Collect and reset to false in its finally block;
		/// while true, every persistent field is marked depend before its own attributes are
		/// applied.
		/// </summary>
		private bool dependIsDefault = false;
		/// <summary>
		/// When true, progress lines for assemblies, modules and types are written to the console.
		/// </summary>
		private bool DEBUG = false;
		

		/// <summary>
		/// Initialize a new instance of ConfigCollector.
		/// </summary>
		/// <param name="inAss">The specified assembly must be loaded. ConfigCollector only handles assemblies.</param>
		public ConfigCollector(Assembly inAss, Assembly origAssembly) {
			// Neither assembly is checked here; Collect always uses inputAssembly and uses
			// origAssembly only when references are collected.
			this.inputAssembly = inAss;
			this.origAssembly = origAssembly;
		}

		/// <summary>
		/// Returns whether the assembly itself declares an EnhancedAttribute. With check set, the
		/// Info of the first such attribute goes through CheckLicense, which may throw
		/// LicensingException or show a message box.
		/// </summary>
		public static bool IsEnhanced(Assembly ass, bool check) {
			EnhancedAttribute[] atrs = (EnhancedAttribute[])ass.GetCustomAttributes(typeof(EnhancedAttribute), false);
			bool ret = atrs != null && atrs.Length > 0;
			
			if (ret) {
				if (check) {								
					CheckLicense(atrs[0].Info);
				}
			}
			return ret;
		}

		/// <summary>
		/// This method collect the data of the assembly which was specified with the constructor.
		/// </summary>
		/// <param name="cBuilder">The persistence annotations are added in this instance.</param>
		/// <param name="asmLoader"></param>
		/// <param name="collectReferences"></param>
		[CLSCompliant(false)]
		public void Collect(IConfigBuilder cBuilder, IAssemblyProvider asmLoader, bool collectReferences)
		{
			// Starts with an empty table, so within this call each assembly is processed at most
			// once, keyed by its full name.
			Collect(cBuilder, asmLoader, new Hashtable(), collectReferences);
		}

		/// <summary>
		/// This method collect the data of the assembly which was specified with the constructor.
		/// </summary>
		/// <param name="cBuilder">The persistence annotations are added in this instance.</param>
		/// <param name="asmLoader"></param>
		/// <param name="alreadyProcessed"></param>
		/// <param name="collectReferences"></param>
		[CLSCompliant(false)]
		public void Collect(IConfigBuilder cBuilder, IAssemblyProvider asmLoader, Hashtable alreadyProcessed, bool collectReferences)
		{
			// The finally block puts dependIsDefault back to false even when loading or processing
			// throws.
			try {
				this.configBuilder = cBuilder;
				if (collectReferences) {
					// The builder is initialised with the input assembly only on the path that
					// also walks references.
					configBuilder.Init(inputAssembly);
				}
				dependIsDefault = configBuilder.GetEmbeddedDefault(inputAssembly);

				// Only the presence of a full name in alreadyProcessed matters; the stored value
				// is an empty string. A table shared across calls lets a later Collect skip
				// assemblies an earlier one already handled.
				if (!alreadyProcessed.Contains(inputAssembly.FullName))
				{
					if (DEBUG) Console.WriteLine("Process Root Assembly " + inputAssembly.FullName);
					ProcessAssembly(inputAssembly);
					alreadyProcessed[inputAssembly.FullName] = "";
				}
				else
				{
					if (DEBUG) Console.WriteLine("Drop Root Assembly " + inputAssembly.FullName);
				}

				// Even without references, propagation runs so the builder finishes with only this
				// assembly's data.
				if (!collectReferences) {
					configBuilder.PropagateValues();
					return;
				}
				
				// Only direct references are visited; the loop does not follow the references of
				// the assemblies it loads.
				AssemblyName[] names = origAssembly.GetReferencedAssemblies();
				for (int i = 0; i < names.Length; i++) {
					Assembly ass = asmLoader.Load(names[i].FullName);
					// A null from the loader ends the whole collection with an exception, after
					// earlier assemblies have already been added to the builder.
					if (ass == null) {
						throw new AssemblyNotFoundException("Could not load the assembly '" + names[i].FullName + "'.");
					}
					EnhancedAttribute[] atrs = (EnhancedAttribute[])ass.GetCustomAttributes(typeof(EnhancedAttribute), false);
					// Referenced assemblies without EnhancedAttribute are skipped silently, and no
					// license check happens here.
					if (atrs != null && atrs.Length > 0) {
						if (!alreadyProcessed.Contains(names[i].FullName))
						{
							if (DEBUG) Console.WriteLine("Process Assembly " + names[i].FullName);							
							ProcessAssembly(ass);

							alreadyProcessed[names[i].FullName] = "";
						}
						else
						{
							if (DEBUG) Console.WriteLine("Drop Assembly " + names[i].FullName);
						}
					}
				}

				// Runs once, after every selected assembly has been added.
				configBuilder.PropagateValues();

			} finally {
				dependIsDefault = false;
			}
		}

		/// <summary>
		/// The parameter hides the field of the same name, so the referenced assemblies from
		/// Collect are processed through the same path as the root. Only already loaded modules are
		/// scanned.
		/// </summary>
		private void ProcessAssembly(Assembly inputAssembly)
		{

			// iterate all persistent classes
			Module[] ms = inputAssembly.GetLoadedModules();
			for (int i = 0; i < ms.Length; i++) {
				if (DEBUG) Console.WriteLine("Process Module " + ms[i]);
				Type[] types = ms[i].GetTypes();
				for (int j = 0; j < types.Length; j++) {
					// Types without a PersistentAttribute, as found by GetPersistentAttribute,
					// produce no configuration.
					PersistentAttribute attr = GetPersistentAttribute(types[j]);
					if (attr != null) {

						if (DEBUG) Console.WriteLine("Process Type " + types[j].FullName);
						ClassConfig pcd = CreateClassConfig(types[j], attr);
						// Value types are marked embedded and interfaces are marked as interfaces;
						// ordinary classes get neither flag.
						if (types[j].IsValueType) {
							pcd._setEmbedded(true);
						} else if (types[j].IsInterface) {
							pcd._setInterface(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the builder's config for the nearest persistent ancestor, requested with the
		/// false flag and that ancestor's ApplicationIdentity, or null when no ancestor is
		/// persistent.
		/// </summary>
		private ClassConfig GetPcBaseClassData(Type type) {
			Type baseType = SearchPersistentBaseClass(type);
			if (baseType != null) {
				// The cast cannot see null here, because SearchPersistentBaseClass only returns a
				// type whose attribute lookup succeeded.
				ClassConfig ccd = configBuilder.GetOrCreateClassConfig(baseType.FullName, false, baseType.IsInterface, ((PersistentAttribute)GetPersistentAttribute(baseType)).ApplicationIdentity);
				return ccd;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Walks up the BaseType chain. For C : B : object with B persistent it returns B; with no
		/// persistent ancestor the loop runs past object and returns null.
		/// </summary>
		private static Type SearchPersistentBaseClass(Type type) {
			Type baseType = type.BaseType;
			while (baseType != null && !IsPersistentType(baseType)) {
				baseType = baseType.BaseType;
			}
			return baseType;
		}

		private ClassConfig[] GetPcInterfaceData(Type type) {
			// FindInterfaces returns interfaces both implemented and inherited, filtered here to
			// persistent ones.
			Type[] infoTypes = type.FindInterfaces(new TypeFilter(FilterPersistentInterfaces), null);
			ClassConfig[] result = new ClassConfig[infoTypes.Length];
			for (int i=0; i < infoTypes.Length; i++) {
				// Interface configs are requested with the false flag, the interface flag set and
				// no identity type.
				result[i] = configBuilder.GetOrCreateClassConfig(infoTypes[i].FullName, false, true, null);
			}
			return result;
		}
		
		private bool FilterPersistentInterfaces(Type t, object o) {
			return t.IsInterface && IsPersistentType(t);
		}

		/// <summary>
		/// Builds one class config in a fixed order: indexes, extent and alias, base and
		/// interfaces, fetch groups, fields, then key field names.
		/// </summary>
		private ClassConfig CreateClassConfig(Type type, PersistentAttribute pAttr) {

			ClassConfig ccd = configBuilder.GetOrCreateClassConfig(type.FullName, true, type.IsInterface, pAttr.ApplicationIdentity);

			// With inherit false, only indexes declared on this type itself are applied.
			IndexAttribute[] iAttrs = (IndexAttribute[])Attribute.GetCustomAttributes(type, typeof(IndexAttribute), false);
			int j;
			for (j = 0; j < iAttrs.Length; j++) {
				ApplyIndexAttribute(ccd, iAttrs[j]);
			}
			ApplyPersistentAttribute(ccd, pAttr);

			ccd._setBaseClass(GetPcBaseClassData(type));
			ccd._setInterfaces(GetPcInterfaceData(type));

			System.Collections.ArrayList pkFields = new System.Collections.ArrayList();
			// Key field names are the public fields of the identity type, in the order GetFields
			// returns them.
			if (pAttr.ApplicationIdentity != null) {
				FieldInfo[] fis = pAttr.ApplicationIdentity.GetFields();
				for (j = 0; j < fis.Length; j++) {
					pkFields.Add(fis[j].Name);
				}
			}
			FetchGroupAttribute[] fgAttrs = (FetchGroupAttribute[])Attribute.GetCustomAttributes(type, typeof(FetchGroupAttribute), false);
			foreach (FetchGroupAttribute attr in fgAttrs) {
				configBuilder.CreateFetchGroup(ccd, attr);
			}

			// DeclaredOnly keeps inherited fields out, so each field is configured only on the
			// class that declares it.
			FieldInfo[] fieldInfos = type.GetFields(BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic);
                                    
			java.util.ArrayList lst = new java.util.ArrayList(fieldInfos.Length);
			int n = 0;
			for (int i = 0; i < fieldInfos.Length; i++) {
				// Fields whose names carry the enhancer prefix are not configured as persistent
				// fields.
				if (fieldInfos[i].Name.StartsWith("OpenAccessEnhanced") && !fieldInfos[i].Name.Equals("_pt_seal")) {
					continue;
				}
				// Static fields and fields judged transient by IsTransient get no FieldConfig.
				if (!fieldInfos[i].IsStatic && !(fieldInfos[i].IsInitOnly && fieldInfos[i].IsStatic) && !IsTransient(fieldInfos[i])) {
					FieldConfig fmd = AddPersistentField(fieldInfos[i], ccd);
					lst.add(fmd);
					n++;
				}
			}
			// The Java list is copied into an array one slot longer than the count. The first n
			// entries then go into result, so its length equals the number of persistent fields.
			com.valvirel.spi.FieldConfig[] arr1 = (com.valvirel.spi.FieldConfig[])(object[])lst.toArray(new com.valvirel.spi.FieldConfig[n+1]);
			com.valvirel.spi.FieldConfig[] result = new com.valvirel.spi.FieldConfig[n];

			for (int i = 0; i < result.Length; i++) {
				result[i] = arr1[i];
			}
			ccd._setFields(result);
			ccd._setPkFields((string[])pkFields.ToArray(typeof(System.String)));
			return ccd;
		}

		/// <summary>
		/// A field is transient when it carries TransientAttribute, or when its type is Delegate or
		/// derives from it and is not itself persistent. A plain EventHandler field, for example,
		/// counts as transient.
		/// </summary>
		public static bool IsTransient(FieldInfo fi) {

			TransientAttribute attr = (TransientAttribute)Attribute.GetCustomAttribute(fi, typeof(TransientAttribute));
			if (attr != null) return true;
			return ((fi.FieldType == typeof(Delegate)) || fi.FieldType.IsSubclassOf(typeof(Delegate))) && !IsPersistentType(fi.FieldType);
		}

		/// <summary>
		/// Tri-state answer: Default when the field declares no DefaultFetchGroupAttribute,
		/// otherwise Included or Excluded from the first one found.
		/// </summary>
		public static DFG IsInDefaultFetchGroup(FieldInfo fi) {
			object[] result = fi.GetCustomAttributes(typeof(DefaultFetchGroupAttribute), false);
			if (result == null || result.Length == 0) return DFG.Default;
			if (((DefaultFetchGroupAttribute)result[0]).IsIncluded) return DFG.Included;
			return DFG.Excluded;
		}


		public enum DFG {
			Default, Included, Excluded
		}

		/// <summary>
		/// Creates the field config with the false flag and then applies only the attributes
		/// declared directly on the field.
		/// </summary>
		private FieldConfig AddPersistentField(FieldInfo fieldInfo, ClassConfig destData) {
			TypeConfig typeConfig = GetTypeConfig(fieldInfo);
			string fieldName = fieldInfo.Name;

			FieldConfig fmd = configBuilder.CreateFieldConfig(destData, fieldName, typeConfig, false);
			Attribute[] fieldAttrs = (Attribute[])fieldInfo.GetCustomAttributes(typeof(Attribute), false);
			
			ApplyFieldAttributes(fieldInfo, fmd, destData, (object[])fieldAttrs);
			return fmd;
		}

		/// <summary>
		/// Only properties the attribute marks as explicitly set are copied; the others keep the
		/// builder's defaults.
		/// </summary>
		private static void ApplyPersistentAttribute(ClassConfig destData, PersistentAttribute pAttr) {
			if (pAttr.HasExtentSet) {
				destData._setHasExtent(pAttr.HasExtent);
			}
			if (pAttr.AliasSet) {
				destData._setAlias(pAttr.Alias);
			}
		}
		
		/// <summary>
		/// Adds one member per listed field name in declared order. Position i also selects entries
		/// in the attribute's parallel significance and descending arrays.
		/// </summary>
		private void ApplyIndexAttribute(ClassConfig destData, IndexAttribute indexAttr) {
			IndexConfig indexData = configBuilder.CreateIndexConfig(destData, indexAttr.Name);
			if (indexAttr.FulltextSet) {
				indexData._setFulltext(indexAttr.Fulltext);
			}
			if (indexAttr.UniqueSet) {
				indexData._setUnique(indexAttr.Unique);
			}
			string[] fieldNames = indexAttr.FieldNames;
			for (int i = 0; i < fieldNames.Length; i++) {
				IndexMemberConfig indexMember = indexData._appendMember(fieldNames[i]);
				ApplyIndexMemberAttribute(i, indexMember, indexData, indexAttr);
			}
		}
		
		/// <summary>
		/// The four arrays are read at pos as parallel to FieldNames, so each must have at least
		/// pos + 1 entries. A null member is skipped without reading them.
		/// </summary>
		private static void ApplyIndexMemberAttribute(int pos, IndexMemberConfig indexMemberData, IndexConfig destData, IndexAttribute indexAttr) {
			bool[] sigIsSet = indexAttr.SignificanceSet;
			short[] significance = indexAttr.Significance;
			bool[] descIsSet = indexAttr.DescendingSet;
			bool[] descending = indexAttr.Descending;

			if (indexMemberData != null) {
				if (sigIsSet[pos]) {
					indexMemberData._setSignificance(significance[pos]);
				}
				if (descIsSet[pos]) {
					indexMemberData._setDescending(descending[pos]);
				}
			}
		}

		/// <summary>
		/// The depend default is applied before the loop, so a DependAttribute can only confirm it,
		/// never clear it.
		/// </summary>
		private void ApplyFieldAttributes(FieldInfo fieldInfo, FieldConfig fmd, ClassConfig destData, object[] fieldAttrs) {

			if (dependIsDefault) {
				fmd._setDepend(true);
			}
			// With no attribute array, item, key and value types are inferred from the field's
			// generic type.
			if (fieldAttrs == null) {
				ApplyGenericItemTypes(fieldInfo, fmd);
				return;
			}

			bool itemIsSet = false;

			for (int i = 0; i < fieldAttrs.Length; i++) {
	
				FetchFieldAttribute ffAttr = fieldAttrs[i] as FetchFieldAttribute;
				if (ffAttr != null) {	
					configBuilder.CreateFetchGroup(destData, fieldInfo.Name, ffAttr);
				} else if (fieldAttrs[i] is ItemTypeAttribute) {
					ItemTypeAttribute itAttr = (ItemTypeAttribute)fieldAttrs[i];
					itemIsSet = true;
					//item type	
					if (itAttr.ItemTypeSet) {
						// Enum types are recorded by their underlying integral type; an enum
						// declared over byte is stored as System.Byte.
						Type itType = itAttr.ItemType.IsEnum ? Enum.GetUnderlyingType(itAttr.ItemType) : itAttr.ItemType;
						TypeConfig itTC = configBuilder.GetOrCreateTypeConfig(itType.FullName);
						fmd._setItemType(itTC);
					}
					//key Type
					if (itAttr.KeyTypeSet) {
						Type keyType = itAttr.KeyType.IsEnum ? Enum.GetUnderlyingType(itAttr.KeyType) : itAttr.KeyType;
						TypeConfig keyTC = configBuilder.GetOrCreateTypeConfig(keyType.FullName);
						fmd._setKeyType(keyTC);
					}
					//value Type
					if (itAttr.ValueTypeSet) {
						Type valueType = itAttr.ValueType.IsEnum ? Enum.GetUnderlyingType(itAttr.ValueType) : itAttr.ValueType;
						TypeConfig valueTC = configBuilder.GetOrCreateTypeConfig(valueType.FullName);
						fmd._setValueType(valueTC);
					}
					
				} else if (fieldAttrs[i] is DependAttribute) {
					fmd._setDepend(true);
				} else if (fieldAttrs[i] is SerializeToBlobAttribute) {
					// Marks the field for blob serialization, passing null as the argument.
					fmd._setSerialized(null);
				} else if (fieldAttrs[i] is TransientAttribute) {
					// A TransientAttribute on a field that reaches this point sets the persistence
					// modifier to 0.
					fmd._setPersistenceModifier(0);
				} else {
					DefaultFetchGroupAttribute dfgAttr = fieldAttrs[i] as DefaultFetchGroupAttribute;
					if (dfgAttr != null) {
						fmd._setDefaultFetchGroup(dfgAttr.IsIncluded);
					} else if (configBuilder.IsNonEmbedded((Attribute)fieldAttrs[i])) {
						fmd._setEmbedded(false);
					}
				}
			}

			// Inference is skipped whenever an ItemTypeAttribute is present, even one that set
			// none of its three types.
			if (!itemIsSet) {
				ApplyGenericItemTypes(fieldInfo, fmd);
			}
		}

		/// <summary>
		/// Dictionary-like fields get key and value types, and list or collection fields get an
		/// item type, with enums reduced to their underlying type. Dictionary&lt;string, E&gt;
		/// gives System.String and E's underlying type; List&lt;int&gt; gives System.Int32. The
		/// dictionary test comes first.
		/// </summary>
		private void ApplyGenericItemTypes(FieldInfo fieldInfo, FieldConfig fmd) {
			if (!fieldInfo.FieldType.IsGenericType) return;

			Type genericTypeDefinition = fieldInfo.FieldType.GetGenericTypeDefinition();
			if (ImplementsGenericDefinition(genericTypeDefinition, typeof(System.Collections.Generic.IDictionary<,>))) {
				Type keyType = fieldInfo.FieldType.GetGenericArguments()[0];
				Type valueType = fieldInfo.FieldType.GetGenericArguments()[1];
				if (keyType.IsEnum) keyType = Enum.GetUnderlyingType(keyType);
				if (valueType.IsEnum) valueType = Enum.GetUnderlyingType(valueType);
				TypeConfig keyTc = configBuilder.GetOrCreateTypeConfig(keyType.FullName);
				fmd._setKeyType(keyTc);
				TypeConfig valueTc = configBuilder.GetOrCreateTypeConfig(valueType.FullName);
				fmd._setValueType(valueTc);
			} else if (ImplementsGenericDefinition(genericTypeDefinition, typeof(System.Collections.Generic.IList<>)) || ImplementsGenericDefinition(genericTypeDefinition, typeof(System.Collections.Generic.ICollection<>))) {
				Type itemType = fieldInfo.FieldType.GetGenericArguments()[0];
				if (itemType.IsEnum) itemType = Enum.GetUnderlyingType(itemType);
				TypeConfig itemTc = configBuilder.GetOrCreateTypeConfig(itemType.FullName);
				fmd._setItemType(itemTc);
			}
		}

		/// <summary>
		/// Matches when the type's own generic definition is the open interface, or when any
		/// interface it implements has that definition. For example, List&lt;&gt; matches
		/// IList&lt;&gt; through the interfaces it implements.
		/// </summary>
		private static bool ImplementsGenericDefinition(Type type, Type openInterface) {
			if (type.IsGenericType && type.GetGenericTypeDefinition() == openInterface) return true;
			foreach (Type t in type.GetInterfaces()) {
				if (t.IsGenericType && t.GetGenericTypeDefinition() == openInterface) return true;
			}
			return false;
		}

		/// <summary>
		/// Arrays are configured from their innermost element type, wrapped once per array level.
		/// For int[][] the level is 2, so System.Int32 is wrapped twice; int[,] has a single
		/// element step and counts as one level.
		/// </summary>
		private TypeConfig GetTypeConfig(FieldInfo fieldInfo) {
			TypeConfig typeConfig = null;
			if (fieldInfo.FieldType.IsArray) {
				int arrayLevel;
				string componentName;
				{

					Type componentType = fieldInfo.FieldType;
					arrayLevel = 0;
					while (componentType.IsArray) {
						arrayLevel++;
						componentType = componentType.GetElementType();
					}
					componentName = componentType.FullName;

				}
				typeConfig = configBuilder.GetOrCreateTypeConfig(componentName);
				for (int j = 0; j < arrayLevel; j++) {
					typeConfig = configBuilder.GetArrayTypeConfig(typeConfig);
				}
			} else {
				string name;
				if (fieldInfo.FieldType.IsEnum) {
					name = Enum.GetUnderlyingType(fieldInfo.FieldType).FullName;
				} else {
					name = fieldInfo.FieldType.FullName;
				}
				typeConfig = configBuilder.GetOrCreateTypeConfig(name);
			}
			return typeConfig;
		}
		
		/// <summary>
		/// Counts every '[' and ',' in a type name; "System.Int32[,]" gives 2.
		/// </summary>
		private static int GetArrayLevel(string typeName) {
			int arrayLevel = 0;
			for (int i = 0; i < typeName.Length; i++) {
				if (typeName[i] == '[' || typeName[i] == ',') arrayLevel++;
			}
			return arrayLevel;
		}

		private static bool IsPersistentType(Type type) {
			return GetPersistentAttribute(type) != null;
		}

		private static PersistentAttribute GetPersistentAttribute(Type type) {
			// A null type yields null, which also ends the base class walk in
			// SearchPersistentBaseClass.
			if (type == null) return null;
			PersistentAttribute attr = null;
			// A NotSupportedException from the attribute lookup is swallowed, and the type is then
			// treated as not persistent.
			try {						
				attr = (PersistentAttribute)Attribute.GetCustomAttribute(type, typeof(PersistentAttribute));
			} catch ( System.NotSupportedException ) { }
			return attr;
		}


		/// <summary>
		/// Only a string of exactly 192 characters is examined. It is converted by
		/// License.FromHexString, passed through License.Z, and split into 56 data bytes and the 40
		/// bytes after them, which are checked as a DSA signature over the data. When verification
		/// succeeds, the data from offset 8 goes to License.CheckLicense; an invalid result throws,
		/// other outcomes can only show a warning.
		/// </summary>
		private static void CheckLicense(string s) {
			if (s != null && s.Length == 192) {
				byte[] buf = License.FromHexString(s);
				License.Z(buf);
				byte[] b1 = new byte[56];
				Array.Copy(buf, 0, b1, 0, b1.Length);
				byte[] sig = new byte[40];
				Array.Copy(buf, b1.Length, sig, 0, sig.Length);
				using (DSACryptoServiceProvider provider = License.PubTempKey()) {
					if (provider.VerifyData(b1, sig)) {
						byte[] b2 = new byte[8];
						byte[] b3 = new byte[40];
						Array.Copy(b1, 8, b2, 0, b2.Length);
						Array.Copy(b1, 8 + b2.Length, b3, 0, b3.Length);
						License l = License.CheckLicense(b2, b3, provider);
						if (l == null || !l.Valid) {
							throw new LicensingException("Invalid license used.", null, OpenAccessException.Failure.LicensingNotValid);						
						}
						// read date
						DateTime licDate = License.ReadDate(buf, 0);
						// check if valid now
						if (l.Temp || !l.SDK) {
							// Now plus ten minutes is compared with the stored date; the warning
							// appears when it is earlier than that date or more than one day after
							// it.
							DateTime now = DateTime.Now.AddMinutes(10);
							if (now < licDate || licDate.AddDays(1) < now) {
								MessageBox.Show(Message.Translate("This is an evaluation license for OpenAccess.\nPlease obtain a valid license from http://www.renvizo.com ."), Message.Translate("OpenAccess License"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
							}
						} else {
							// For other licenses, the warning appears when this assembly has no
							// BuildInfoAttribute, or when its build date is later than the
							// license's termination date.
							object[] attrs = typeof(BuildInfoAttribute).Assembly.GetCustomAttributes(typeof(BuildInfoAttribute), false);
							bool show = attrs == null || attrs.Length == 0;
							if (!show) {
								show = ((BuildInfoAttribute)attrs[0]).Check(l.Terminates);
							}
							if (show) {
								MessageBox.Show(Message.Translate("Your support is expired, but a newer version is used."), Message.Translate("OpenAccess License Problem"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
							}
						}
						return;
					}
				}
			}
			
			// Reached when the length is wrong or the signature fails; an error box is shown but
			// nothing is thrown.
			MessageBox.Show(Message.Translate("No valid license for OpenAccess found."), Message.Translate("OpenAccess License Violation"), MessageBoxButtons.OK, MessageBoxIcon.Error,MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
		}
		
	}


	/// <summary>
	/// Assembly-level attribute holding a build date that CheckLicense compares against a license's
	/// termination date.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	sealed class BuildInfoAttribute : Attribute {
		System.String info;
		
		internal BuildInfoAttribute(String s) {
			info = s;
		}
		
		internal bool Check(DateTime other) {
			// Parses the stored text as an eight-digit year-month-day date and is true only when
			// that date is strictly later than other. Text in any other form makes ParseExact
			// throw FormatException.
			return DateTime.ParseExact(info, "yyyyMMdd", CultureInfo.CreateSpecificCulture("en-US")) > other;
		}
	}
}
