/*
 * Wraps a TypeBuilder for a type being emitted into a generated assembly and keeps lookup tables
 * for the fields, methods and constructors defined through it. Fields are keyed by name, methods
 * by name plus a mangled parameter-type suffix, and constructors by "ctor" or "cctor" plus that
 * suffix, so later code can find members again by signature. The managed persistent fields are
 * filtered, sorted and cached, and the slot count derived from them adds extra slots for embedded
 * persistent value types. The constructor does not set classTypeBuilder, so it must be assigned
 * before most members are used. WriteOut marks the type finished and creates it.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using OpenAccess;
using OpenAccess.Sdk.Enhancer;
using ZenreTra.Sdk.Reflector;
using static OpenAccess.SPI.ConfigCollector;

namespace ZenreTra.Sdk.Enhancer
{
	internal class GeneratedType : IType
	{
		/// <summary>
		/// Orders GeneratedField objects by ordinal comparison of their builder names, so the
		/// result does not depend on culture; any other argument type fails the cast.
		/// </summary>
		public class FieldSorter : IComparer {
			int IComparer.Compare(Object x, Object y) {
				return string.CompareOrdinal(((GeneratedField)x).Builder.Name, ((GeneratedField)y).Builder.Name);
			}
		}

		/// <summary>
		/// The accessor lookups join these prefixes to the field name without a parameter suffix,
		/// so for field "x" the getter key is OpenAccessEnhancedGetx; only methods registered with
		/// justByName are found that way.
		/// </summary>
		public const string GETPREFIX = "OpenAccessEnhancedGet";
		public const string SETPREFIX = "OpenAccessEnhancedSet";

		protected TypeBuilder classTypeBuilder;
		protected GeneratedAssembly genAssembly;
		protected Type[] ifcs;

		/// <summary>
		/// Every field added through AddField, in insertion order, including transient, static and
		/// readonly ones; GetManagedPCFields filters this list.
		/// </summary>
		private ArrayList pcFields;
		/// <summary>
		/// Keyed by field name; Hashtable.Add throws ArgumentException when a name is added twice.
		/// </summary>
		private Hashtable fieldByName;
		/// <summary>
		/// Keys are either a bare method name or the name followed by getMangledType of its
		/// parameters.
		/// </summary>
		internal Hashtable methodByName;
		internal Hashtable constructorByArgs;

		// Fields for local use!
		private FieldInfo[] managedFields;
		/// <summary>
		/// Holds the same sorted fields as managedFields, index for index; both are null whenever
		/// they must be rebuilt, and AddField clears both.
		/// </summary>
		private GeneratedField[] _managedFields;

		private bool finished;

		private static Type[] emptyArr = new Type[0];

		/// <summary>
		/// -1 means not computed yet; once set, the cached value is returned as is.
		/// </summary>
		private int slotCount = -1;

		private string myfullname;

		internal GeneratedType(GeneratedAssembly genAss)
		{
			this.genAssembly = genAss;
			this.fieldByName = new Hashtable();
			this.methodByName = new Hashtable();
			this.constructorByArgs = new Hashtable();
			this.pcFields = new ArrayList();
		}

		public Type SystemType {
			get { return classTypeBuilder; }
		}

		internal GeneratedMethod GetGetMethod(string fieldname) {
			return (GeneratedMethod) methodByName[GETPREFIX + fieldname];
		}
		public GeneratedMethod GetSetMethod(string fieldname) {
			return (GeneratedMethod) methodByName[SETPREFIX + fieldname];
		}

		/// <summary>
		/// Rebuilds an attribute instance as a CustomAttributeBuilder from its parameterless
		/// constructor plus the current value of each public writable instance property; fields are
		/// not copied. The first loop only counts writable properties to size the arrays, and the
		/// second fills them in the same order.
		/// </summary>
		private CustomAttributeBuilder CreateAttributeBuilder(Object attribute) {
			Type attributeType = attribute.GetType();
			ConstructorInfo constructor = attributeType.GetConstructor(emptyArr);
			PropertyInfo[] allProp = attributeType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
			int nrOfValidProps = 0;
			for (int i = 0; i < allProp.Length; i++) {
				if (allProp[i].CanWrite) {
					nrOfValidProps++;
				}
			}
			PropertyInfo[] propInfo = new PropertyInfo[nrOfValidProps];
			Object[] propVals = new Object[nrOfValidProps];
			int index = 0;
			for (int i = 0; i < allProp.Length; i++) {
				if (allProp[i].CanWrite) {
					propInfo[index] = allProp[i];
					propVals[index] = propInfo[index].GetValue(attribute, null);
					index++;
				}
			}
			CustomAttributeBuilder aBuilder = new CustomAttributeBuilder(constructor, new Object[0],
				propInfo, propVals, new FieldInfo[0], new Object[0]);
			return aBuilder;
		}

		/// <summary>
		/// Matches by full name, so the check does not depend on the interface Type object being
		/// the same instance.
		/// </summary>
		internal static bool ImplementsPC(Type type) {
			Type[] allIfc = type.GetInterfaces();
			foreach (Type ifc in allIfc) {
				if (ifc.FullName == PersistentBuilder.PERSISTENCE_CAPABLE) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Caches the name after the first successful computation; while no builder is set it
		/// returns null without caching, so a later call can still compute it.
		/// </summary>
		public string FullName 
		{
			get {
				if (this.myfullname != null) {
					return this.myfullname;
				} else {

					if (classTypeBuilder == null) {
						return null;
					} else {

						myfullname = Util.CanonicalFullName(classTypeBuilder);
						return myfullname;
					}
				}
			}
		}

		/// <summary>
		/// Prefers the generated wrapper of the base type from the same assembly. Any other base
		/// type is wrapped in a new ExternalType on each call, marked persistent by
		/// Util.IsPersistentType. Returns null when BaseType is null, as for interfaces.
		/// </summary>
		public IType SuperType {
			get {
				Type superType = this.SystemType.BaseType;
				if (superType != null) {
					IType returnValue = genAssembly.GetGeneratedTypeByType(superType);
					if (returnValue == null) {
						bool isPersistent = Util.IsPersistentType(superType);
						returnValue = new ExternalType(isPersistent, superType);
					}
					return returnValue;
				} else {
					return null;
				}
			}
		}

		internal virtual bool IsInterface {
			get {
				return this.classTypeBuilder.IsInterface;
			}
		}

		internal bool Finished {
			get { return this.finished; }
		}
		internal bool IsEnum {
			get { 
				return this.classTypeBuilder.IsEnum; 
			}
		}
		public virtual bool IsPersistent 
		{
			get {
				// should only be overriden in subtypes
				return false;
			}
		}

		/// <summary>
		/// Adds a non-transient field, which becomes a managed candidate unless it is static or
		/// readonly. Throws while the managed-field cache exists, that is, after GetManagedPCFields
		/// has run and before a later AddField has cleared it.
		/// </summary>
		internal FieldBuilder AddManagedField(string fldName, Type fldType, int attrs) {
			if (managedFields != null) {
				throw new Exception("Internal error: ManagedField must not be added after processing of managed fields has started.");
			}
			FieldBuilder result = this.AddField(fldName, fldType, attrs, false);
			return result;
		}

		/// <summary>
		/// Keeps only instance, writable, non-transient fields. For example, fields named "b", "A"
		/// and "c" come out as "A", "b", "c", because ordinal comparison puts 'A' (65) before 'b'
		/// (98). The result is cached until AddField resets it.
		/// </summary>
		internal FieldInfo[] GetManagedPCFields()
		{
			if (_managedFields == null) {
				ArrayList candidates = new ArrayList();
				int nrOfFields = 0;
				foreach (GeneratedField field in pcFields) {
					if (!field.Builder.IsStatic && !field.Builder.IsInitOnly && !field.IsTransient) {
						candidates.Add(field);
					}
					nrOfFields++;
				}
				_managedFields = (GeneratedField[]) candidates.ToArray(typeof (GeneratedField));
				// Sort the candidate fields, as there is no defined order neither in .NET reflection,
				// nor in metadata database. So that the modelling tool in both direction, standard 
				// enhancer will have same field ordering!!
				IComparer fcomparer = new FieldSorter();
				Array.Sort(_managedFields, fcomparer);

				managedFields = new FieldInfo[_managedFields.Length];
				// separate fieldinfos from fields, which are parsed from metadata:
				for (int i = 0; i < managedFields.Length; i++) {
					// Only the FieldBuilders are exposed here; GetManagedPCFieldsGenerated returns
					// the wrapping GeneratedField objects in the same order.
					managedFields[i] = _managedFields[i].Builder;
				}
			}
			return managedFields;
		}

		/// <summary>
		/// Every managed field takes one slot, so embedded offsets start after them. For example,
		/// with three fields where the second is an embedded persistent struct whose SlotCount is
		/// 2, currentPos starts at 3, the second field gets EmbeddedOffset 3, and the method
		/// returns 5. A generated embedded type supplies its own SlotCount, which may recurse. A
		/// persistent value type that is neither generated nor built here reads its count from its
		/// already enhanced assembly.
		/// </summary>
		private static int CalculateFieldOffsets(GeneratedAssembly genAssembly, GeneratedField[] flds) 
		{
			int currentPos = flds.Length;
			for (int i = 0; i < flds.Length; i++) {
				Type fldType = flds[i].Builder.FieldType;
				GeneratedType gType = genAssembly.GetGeneratedTypeByTypeNonDerivatedOnly(fldType);
				if (gType != null && gType.IsEmbedded && gType.IsPersistent) {
					flds[i].EmbeddedOffset = currentPos;
					currentPos += gType.SlotCount;
				} else if (gType == null && genAssembly.GetBuilderByType(fldType, false, false) == null
					&& fldType.IsValueType && Util.IsPersistentType(fldType)) {

					flds[i].EmbeddedOffset = currentPos;
					currentPos += GetSlotCountFromType(fldType);
				}
			}
			return currentPos;
		}

		/// <summary>
		/// Reads the private static OpenAccessEnhancedSlotCount field of an already enhanced type;
		/// the (int) cast requires that field to hold an int.
		/// </summary>
		internal static int GetSlotCountFromType(Type t) {
			FieldInfo fi = t.GetField("OpenAccessEnhancedSlotCount", BindingFlags.Static | BindingFlags.NonPublic);
			if (fi == null) {
				string msg = "Type " + t.FullName + " is used and therefore assembly '"
					+ t.Assembly.FullName + "' needs to be enhanced before.";
				throw new EnhancerException(msg);
			}
			return (int) fi.GetValue(null);
		}

		/// <summary>
		/// The managed-field cache must be built first, because CalculateFieldOffsets reads
		/// _managedFields and sets offsets on those objects.
		/// </summary>
		internal int SlotCount {
			get {
				if (slotCount != -1) {
					return slotCount;
				}
				GetManagedPCFields();
				slotCount = CalculateFieldOffsets(genAssembly, _managedFields);
				return slotCount;
			}
		}

		internal GeneratedField[] GetManagedPCFieldsGenerated() 
		{
			if (_managedFields == null) {
				GetManagedPCFields();
			}
			return _managedFields;
		}

		internal bool IsAbstract {
			get { 
				return this.classTypeBuilder.IsAbstract; 
			}
		}
		/// <summary>
		/// True only for value types that are not enums.
		/// </summary>
		public bool IsEmbedded {
			get {
				return this.classTypeBuilder.IsValueType && !this.classTypeBuilder.IsEnum;
			}
		}
		public virtual bool UseAppId {
			get {
				// should only be overriden in subtypes
				return false;
			}
		}
		public virtual Type AppIdType {
			get {
				return null;
			}
		}

		/// <summary>
		/// Resolves the name in the assembly that defines PersistentAttribute; with throwOnError
		/// set, an unknown name throws TypeLoadException instead of returning null.
		/// </summary>
		private Type GetJdoType(String typeName) 
		{
			Assembly assBuilder = typeof (PersistentAttribute).Assembly;
			return assBuilder.GetType(typeName, true);
		}

		internal void SetCustomAttribute(ConstructorInfo ci, byte[] args) {
			classTypeBuilder.SetCustomAttribute(ci, args);
		}

		/// <summary>
		/// Clearing both caches makes the next GetManagedPCFields include the new field.
		/// </summary>
		internal void AddField(FieldBuilder fieldBuilder, bool isTransient, DFG dfg, bool isPKField)
		{
			GeneratedField generatedField = new GeneratedField(fieldBuilder, isTransient, dfg, isPKField, this);
			pcFields.Add(generatedField);
			this.managedFields = null;
			this._managedFields = null;
			fieldByName.Add(fieldBuilder.Name, generatedField);
		}

		internal FieldBuilder AddField(string fieldName, string typeName, int attr)
		{
			return AddField(fieldName, GetJdoType(typeName), attr);
		}

		/// <summary>
		/// Fields added through this overload are transient and therefore never managed.
		/// </summary>
		internal FieldBuilder AddField(string fieldName, Type type, int attr)
		{
			return this.AddField(fieldName, type, attr, true);
		}

		/// <summary>
		/// Maps this method's own flag bits: 1 Public, 2 Private, 4 Family, 8 Static, 16 InitOnly,
		/// 128 NotSerialized; other bits are ignored. For example, attr 10 (2 and 8) yields Private
		/// | Static. The field is registered with DFG 0 and as not a primary-key field.
		/// </summary>
		internal FieldBuilder AddField(string fieldName, Type type, int attr, bool isTransient)
		{
			FieldAttributes fieldAttributes = FieldAttributes.PrivateScope;
			if ((attr & 2) != 0) fieldAttributes |= FieldAttributes.Private;
			if ((attr & 1) != 0) fieldAttributes |= FieldAttributes.Public;
			if ((attr & 8) != 0) fieldAttributes |= FieldAttributes.Static;
			if ((attr & 16) != 0) fieldAttributes |= FieldAttributes.InitOnly;
			if ((attr & 4) != 0) fieldAttributes |= FieldAttributes.Family;
			if ((attr & 128) != 0) fieldAttributes |= FieldAttributes.NotSerialized;

			FieldBuilder fieldBuilder = this.classTypeBuilder.DefineField(fieldName, type, fieldAttributes);
			this.AddField(fieldBuilder, isTransient, 0, false);

			return fieldBuilder;
		}

		/// <summary>
		/// Each call copies the array into one a slot longer, so GetInterfaces returns interfaces
		/// in the order they were added.
		/// </summary>
		internal void AddInterface(string ifcName)
		{
			Type ifc = GetJdoType(ifcName);
			Type[] newIfc = new Type[(ifcs == null ? 0 : ifcs.Length) + 1];
			if (ifcs != null)
			{
				Array.Copy(ifcs, 0, newIfc, 0, ifcs.Length);
			}
			ifcs = newIfc;
			this.ifcs[ifcs.Length - 1] = ifc;

			this.classTypeBuilder.AddInterfaceImplementation(ifc);
		}

		/// <summary>
		/// Uses a different bit layout from MethodAttributes: 1 Public, 2 Private, 4 Family, 8
		/// Static, 16 Final, 2048 HideBySig, 4096 Virtual; other bits are dropped. For example,
		/// 4097 yields Public | Virtual.
		/// </summary>
		private MethodAttributes GetAttributes(int attr)
		{
			MethodAttributes attributes = MethodAttributes.PrivateScope;
			if ((attr & 2) != 0) attributes |= MethodAttributes.Private;
			if ((attr & 1) != 0) attributes |= MethodAttributes.Public;
			if ((attr & 4) != 0) attributes |= MethodAttributes.Family;
			if ((attr & 8) != 0) attributes |= MethodAttributes.Static;
			if ((attr & 2048) != 0) attributes |= MethodAttributes.HideBySig;
			if ((attr & 4096) != 0) attributes |= MethodAttributes.Virtual;
			if ((attr & 16) != 0) attributes |= MethodAttributes.Final;
			return attributes;
		}

		internal GeneratedMethod AddMethod(string name, MethodAttributes attr, MethodImplAttributes implAttrs,
			CallingConventions callingConv, Type returnType, Type[] args, 
			ParameterInfo[] paramInfos, 
			PInvokeMethodInfo pInvokeInfo,
			bool retValHasMarshal, UnmanagedType retValMarshal, UnmanagedType[] paramsMarshal) {

			// Running both passes at once gives a non-generic method, because no original method
			// is passed to pass 1.
			MethodBuilder builder = AddMethodPass1(name, attr, callingConv, null);
			return AddMethodPass2(builder, name, attr, implAttrs, callingConv, returnType, args, paramInfos, pInvokeInfo, retValHasMarshal, retValMarshal,
				paramsMarshal);
		}

		/// <summary>
		/// Defines the method with only name, attributes and calling convention, so the signature
		/// can be set later in pass 2. For a generic original, genAssembly must be an
		/// EnhancedAssemblyBuilder, or the cast throws.
		/// </summary>
		internal MethodBuilder AddMethodPass1(string name, MethodAttributes attr, CallingConventions callingConv,
			MethodInfo origMethod) {

			MethodBuilder methodBuilder = null;

			methodBuilder = this.classTypeBuilder.DefineMethod(name, attr, callingConv);
			if (origMethod != null && origMethod.IsGenericMethod) {
				((EnhancedAssemblyBuilder) this.genAssembly).MakeGeneric(methodBuilder, origMethod);
			}
			return methodBuilder;
		}

		internal GeneratedMethod AddMethodPass2(MethodBuilder methodBuilder, string name, MethodAttributes attr, MethodImplAttributes implAttrs,
			CallingConventions callingConv, Type returnType, Type[] args, 
			ParameterInfo[] paramInfos, 
			PInvokeMethodInfo pInvokeInfo,
			bool retValHasMarshal, UnmanagedType retValMarshal, UnmanagedType[] paramsMarshal) {

			// Sets the parameter and return types, the optional return marshalling, any DllImport
			// attribute, the implementation flags and the parameter definitions, then registers
			// the method. paramInfos must not be null.
			methodBuilder.SetParameters(args);
			methodBuilder.SetReturnType(returnType);
			if (retValHasMarshal) {
				methodBuilder.SetMarshal(UnmanagedMarshal.DefineUnmanagedMarshal(retValMarshal));
			}
		
			if (pInvokeInfo != null) {
				// build custom attribute for PInvoke
				Type attrType = typeof (DllImportAttribute);
				// Five DllImport fields are always written, plus one for each optional flag that
				// is specified; with both optional flags the arrays hold 7 entries.
				int fieldNr = 5;
				if (pInvokeInfo.ThrowOnUnmappableCharSpecified) fieldNr++;
				if (pInvokeInfo.BestFitMappingSpecified) fieldNr++;

				FieldInfo[] fieldarr = new FieldInfo[fieldNr];
				Object[] fieldvals = new Object[fieldNr];
				fieldNr = 0;
				if (pInvokeInfo.BestFitMappingSpecified) {
					fieldarr[fieldNr] = attrType.GetField("BestFitMapping");
					fieldvals[fieldNr] = pInvokeInfo.BestFitMapping;
					fieldNr++;
				}
				fieldarr[fieldNr] = attrType.GetField("CallingConvention");
				fieldvals[fieldNr] = pInvokeInfo.CallingConvention;
				fieldNr++;
				fieldarr[fieldNr] = attrType.GetField("CharSet");
				fieldvals[fieldNr] = pInvokeInfo.CharSet;
				fieldNr++;
				fieldarr[fieldNr] = attrType.GetField("EntryPoint");
				fieldvals[fieldNr] = pInvokeInfo.EntryPoint;
				fieldNr++;
				fieldarr[fieldNr] = attrType.GetField("ExactSpelling");
				fieldvals[fieldNr] = pInvokeInfo.ExactSpelling;
				fieldNr++;
				fieldarr[fieldNr] = attrType.GetField("SetLastError");
				fieldvals[fieldNr] = pInvokeInfo.SetLastError;
				fieldNr++;
				if (pInvokeInfo.ThrowOnUnmappableCharSpecified) {
					fieldarr[fieldNr] = attrType.GetField("ThrowOnUnmappableChar");
					fieldvals[fieldNr] = pInvokeInfo.ThrowOnUnmappableChar;
					fieldNr++;
				}

				// The library name goes to the attribute's string constructor, and the other
				// settings go in as named fields.
				CustomAttributeBuilder cab = new CustomAttributeBuilder(attrType.GetConstructor(new Type[] {typeof (string)}),
					new Object[] {pInvokeInfo.DllName}, fieldarr, fieldvals);
				methodBuilder.SetCustomAttribute(cab);
			}
			methodBuilder.SetImplementationFlags(implAttrs);

			GeneratedMethod generatedMethod = new GeneratedMethod(methodBuilder, args, returnType);
			for (int i = 0; i < paramInfos.Length; i++) {
				// Parameter positions start at 1 because position 0 denotes the return value;
				// paramsMarshal is indexed like paramInfos but is read only for parameters flagged
				// HasFieldMarshal.
				ParameterBuilder parBuilder = generatedMethod.DefineParameter(i + 1, paramInfos[i].Attributes, paramInfos[i].Name);
				if ((paramInfos[i].Attributes & ParameterAttributes.HasFieldMarshal) != 0) {
					parBuilder.SetMarshal(UnmanagedMarshal.DefineUnmanagedMarshal(paramsMarshal[i]));
				}
			}
		
			string mangled = getMangledType(args);
			// Uses Add, so registering a second method with the same name and parameter types
			// throws ArgumentException.
			methodByName.Add(methodBuilder.Name + mangled, generatedMethod);
			return generatedMethod;
		}

		/// <summary>
		/// Unlike pass 2, the indexer replaces an existing entry instead of throwing. With
		/// justByName the method is stored under its bare name, which is the form GetGetMethod and
		/// GetSetMethod look up.
		/// </summary>
		internal GeneratedMethod AddMethod(string name, int attr, Type returnType, Type[] parameterTypes, bool justByName) {
			MethodAttributes attributes = GetAttributes(attr);

			MethodBuilder methodBuilder = this.classTypeBuilder.DefineMethod(name, attributes, returnType, parameterTypes);

			GeneratedMethod generatedMethod = new GeneratedMethod(methodBuilder, parameterTypes, returnType);
			if (justByName){
				methodByName[name] = generatedMethod;
			} else {
				string mangled = getMangledType(parameterTypes);
				methodByName[name + mangled] = generatedMethod;
			}
			return generatedMethod;
		}

		internal GeneratedMethod AddMethod(string name, int attr, Type returnType, Type[] parameterTypes) {
			return AddMethod(name, attr, returnType, parameterTypes, false);
		}

		/// <summary>
		/// Callers name the flag word of the overloads above with MethodAttributes members; as in
		/// the original build, the numeric value is the flag word (so Private | UnmanagedExport |
		/// SpecialName, 0x809, makes a public static accessor).
		/// </summary>
		internal GeneratedMethod AddMethod(string name, MethodAttributes attr, Type returnType, Type[] parameterTypes, bool justByName) {
			return AddMethod(name, (int)attr, returnType, parameterTypes, justByName);
		}

		internal GeneratedMethod AddMethod(string name, MethodAttributes attr, Type returnType, Type[] parameterTypes) {
			return AddMethod(name, (int)attr, returnType, parameterTypes, false);
		}

		internal ConstructorBuilder AddConstructor(TypeBuilder builder, MethodAttributes attr, Type[] parameterTypes) {
			return AddConstructor(builder, (int)attr, parameterTypes);
		}

		/// <summary>
		/// The key is "_" followed by the type names joined with no separator, so null and an empty
		/// array both give "_". Generic parameter builders are named through the assembly's
		/// GetTypeString, and all other types through Util.CanonicalFullName.
		/// </summary>
		private string getMangledType(Type[] types) {
			if (types == null) {
				return "_";
			}
			string returnValue = "_";
			for (int j = 0; j < types.Length; j++) {
				if (types[j] is GenericTypeParameterBuilder) {
					returnValue += this.genAssembly.GetTypeString(types[j]);
				} else {
					returnValue += Util.CanonicalFullName(types[j]);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Defaults to IL implementation, the standard calling convention and no parameter names.
		/// </summary>
		internal ConstructorBuilder AddConstructor(TypeBuilder builder, int attr, Type[] parameterTypes) {
			return AddConstructor(builder,
			                      GetAttributes(attr),
			                      MethodImplAttributes.IL,
			                      CallingConventions.Standard,
			                      parameterTypes,
			                      null);
		}

		/// <summary>
		/// Static constructors are defined directly on owner, while instance constructors come from
		/// genAssembly.GetCtorForTypeBuilder. Either one is registered in this type's table under
		/// "cctor" or "ctor" plus the mangled parameters, and a duplicate key throws
		/// ArgumentException.
		/// </summary>
		internal ConstructorBuilder AddConstructor(TypeBuilder owner, MethodAttributes attr, MethodImplAttributes implAttrs,
			CallingConventions callConv, Type[] parameterTypes, ParameterInfo[] paramInfos) {

			ConstructorBuilder constructorBuilder;
			if ((attr & MethodAttributes.Static) != 0) {
				constructorBuilder = owner.DefineConstructor(attr, callConv, parameterTypes);
			} else {
				constructorBuilder = this.genAssembly.GetCtorForTypeBuilder(owner, parameterTypes, attr, callConv);
			}
			constructorBuilder.SetImplementationFlags(implAttrs);

			GeneratedMethod generatedMethod = new GeneratedMethod(constructorBuilder, parameterTypes);
			if (paramInfos != null) {
				for (int i = 0; i < paramInfos.Length; i++) {
					generatedMethod.DefineParameter(i + 1, paramInfos[i].Attributes, paramInfos[i].Name);
				}
			}

			string mangled = getMangledType(parameterTypes);
			string kind = (attr & MethodAttributes.Static) != 0 ? "cctor" : "ctor";
			this.constructorByArgs.Add(kind + mangled, generatedMethod);
			return constructorBuilder;
		}

		/// <summary>
		/// Searches only fields added to this type, not its base types; returns null when the name
		/// is unknown.
		/// </summary>
		public FieldInfo GetField(String name)
		{
			GeneratedField generatedField = (GeneratedField)this.fieldByName[name];
			if (generatedField != null)
			{
				return generatedField.Builder;
			}
			return null;
		}

		/// <summary>
		/// Walks up the base types while each level reports IsPersistent. The base class reports
		/// false, so a plain GeneratedType returns null at once.
		/// </summary>
		public FieldInfo GetPersistentFieldRecursive(string name) 
		{
			if (!this.IsPersistent) {
				// this type is neither pc nor embedded
				return null;
			}
			GeneratedField generatedField = (GeneratedField)this.fieldByName[name];
			if (generatedField != null)
			{
				return generatedField.Builder;
			}
			if (this.SuperType != null) {
				return this.SuperType.GetPersistentFieldRecursive(name);
			} else {
				return null;
			}
		}

		public GeneratedField GetGeneratedField(String name) {
			return (GeneratedField) this.fieldByName[name];
		}

		public MethodInfo GetMethod(String name, Type[] parameterTypes)
		{
			GeneratedMethod generateMethod = GetGeneratedMethod(name, parameterTypes);

			if (generateMethod == null) {
				return null;
			}

			MethodInfo mBuiler = generateMethod.GetMethodBuilder();
 			return mBuiler;
		}

		/// <summary>
		/// PrivateScope has no Static bit, so this always looks up an instance constructor.
		/// </summary>
		public ConstructorInfo GetCtor(Type[] paramTypes) {
			return GetConstructor(MethodAttributes.PrivateScope, paramTypes);
		}

		public GeneratedMethod GetGeneratedMethod(String name, Type[] parameterTypes) 
		{
			// The lookup succeeds only when parameterTypes mangle to the same string used at
			// registration.
			string mangled = getMangledType(parameterTypes);
			GeneratedMethod genMethod = (GeneratedMethod) methodByName[name + mangled];
			return genMethod;
		}

		public ConstructorInfo GetConstructor(MethodAttributes attributes, Type[] parameterTypes) 
		{
			GeneratedMethod generateMethod = GetGeneratedConstructor(attributes, parameterTypes);

			if (generateMethod == null) {
				return null;
			}
			ConstructorInfo cBuilder = generateMethod.GetConstructorBuilder();
			return cBuilder;
		}

		public GeneratedMethod GetGeneratedConstructor(MethodAttributes attributes, Type[] parameterTypes) 
		{

			string kind = ((attributes & MethodAttributes.Static) != 0) ? "cctor" : "ctor";
			string mangled = getMangledType(parameterTypes);

			GeneratedMethod genConstructor = (GeneratedMethod) this.constructorByArgs[kind + mangled];
			return genConstructor;
		}

		public void WriteOut() {
			// The flag is set before CreateType, so Finished is true even if type creation throws.
			this.finished = true;
			classTypeBuilder.CreateType();
		}

		/// <summary>
		/// Returns only interfaces added through AddInterface; when none were added, the shared
		/// empty array is returned.
		/// </summary>
		public virtual Type[] GetInterfaces()
		{
			if (ifcs == null)
			{
				return emptyArr;
			}
			return ifcs;
		}
	}
}
