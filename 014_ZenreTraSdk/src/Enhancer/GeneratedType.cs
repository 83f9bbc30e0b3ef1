/*
 * Wraps a TypeBuilder under construction and keeps lookup tables for what is added to it: fields
 * by name, methods by name plus a mangled parameter-type suffix, and constructors by "ctor" or
 * "cctor" plus the same suffix. Fields go through AddField, which records them in pcFields and
 * clears the cached managed-field arrays. GetManagedPCFields then derives the sorted subset of
 * non-static, non-readonly, non-transient fields, and SlotCount places embedded value types after
 * those fields. Methods and constructors are defined on the builder and wrapped as
 * GeneratedMethod. WriteOut marks the type finished and creates the runtime type.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using ZenreTra.Sdk.Reflector;

namespace ZenreTra.Sdk.Enhancer
{
	internal class GeneratedType: IType
	{
		/// <summary>
		/// Prefixes joined to a field name to form the methodByName keys of that field's generated
		/// getter and setter; GetGetMethod and GetSetMethod use them.
		/// </summary>
		public const string GETPREFIX = "OpenAccessEnhancedGet";
		public const string SETPREFIX = "OpenAccessEnhancedSet";

		/// <summary>
		/// The builder every field, method, interface and attribute is defined on; FullName
		/// tolerates it being null, while the other members dereference it directly.
		/// </summary>
		protected TypeBuilder			  classTypeBuilder;
		protected GeneratedAssembly		  genAssembly;
		/// <summary>
		/// Interfaces added through AddInterface, in the order they were added; null until the
		/// first one.
		/// </summary>
		protected Type[]				  ifcs;
        /** Stores all managed PC fields. */
        private ArrayList				  pcFields = new ArrayList();
        /** Map<String, FieldBuilder> maps from the field name to the FieldBuilder */
        private Hashtable				  fieldByName = new Hashtable();
        /** stores methods by name. */ 
        internal Hashtable				  methodByName = new Hashtable();
        /** stores constructors by parameters */ 
        internal Hashtable				  constructorByArgs = new Hashtable();
		
        /** Stores all PC fields declared for this class. */
		private	FieldInfo []			  managedFields; 
		/// <summary>
		/// Parallel cache to managedFields that holds the GeneratedField wrappers in the same
		/// sorted order; AddField resets both to null, and they are rebuilt together.
		/// </summary>
		private GeneratedField[]		  _managedFields;

		/** full name of this class. */
		private string					  myfullname;
		/// <summary>
		/// Set by WriteOut; ResolveHelper reads it through Finished to skip types that were already
		/// created.
		/// </summary>
		private bool					  finished = false;
		/// <summary>
		/// -1 means not yet computed; SlotCount fills it on first read and returns the cached value
		/// afterwards.
		/// </summary>
		private int						  slotCount = -1;

		/**
		 * Constructor.
		 * @param genAss the assembly this type is generated in
		 */
		
		internal GeneratedType(GeneratedAssembly genAss) 
		{
			this.genAssembly = genAss; 	
			this.fieldByName = new Hashtable();
			this.methodByName = new Hashtable();
			this.constructorByArgs = new Hashtable();
			this.pcFields = new ArrayList();
		}

		// Access methods
		// --------------
		
		public Type SystemType
		{
			get{ return this.classTypeBuilder;}
		}
		
		/// <summary>
		/// Returns the get-method for a given field. 
		/// </summary>
		/// <param name="fieldname"></param>
		/// <returns></returns>
		internal GeneratedMethod GetGetMethod(String fieldname){
			// Looks up the bare key prefix plus field name, with no parameter suffix, so it only
			// finds accessors registered by AddMethod with justByName set; returns null when there
			// is none.
			return (GeneratedMethod)methodByName[GeneratedType.GETPREFIX + fieldname];
		}

		/// <summary>
		/// Returns the set-method for a given field. 
		/// </summary>
		/// <param name="fieldname"></param>
		/// <returns></returns>
		public GeneratedMethod GetSetMethod(String fieldname){
			return (GeneratedMethod)methodByName[GeneratedType.SETPREFIX + fieldname];
		}
		
		private CustomAttributeBuilder CreateAttributeBuilder(Object attribute)
		{
			// calculate parameter values
			Type attrType=attribute.GetType();
			ConstructorInfo ci = attrType.GetConstructor(emptyArr);
			PropertyInfo[] props = attrType.GetProperties(BindingFlags.Instance|BindingFlags.Public);
			int len=0;
			for (int i = 0; i < props.Length; i++){
				if(props[i].CanWrite)
					len++;
			}
			PropertyInfo[] properties = new PropertyInfo[len];
			Object[] propertyVals = new Object[len];
			int j=0;
			for (int i = 0; i < props.Length; i++){
				if(props[i].CanWrite){
					properties[j] = props[i];
					propertyVals[j] = properties[j].GetValue(attribute, null);
					j++;
				}
			}
			CustomAttributeBuilder cb = new CustomAttributeBuilder(ci, new object[]{}, properties, 
				propertyVals, new FieldInfo[]{}, new object[]{});
			return cb;
		}

		/// <summary>
		/// Matches by interface full name, not by Type identity. Type.GetInterfaces also lists
		/// interfaces inherited from base types, so an indirectly implemented interface counts too.
		/// </summary>
		internal static bool ImplementsPC(Type type){
			Type[] ifcs = type.GetInterfaces();
			foreach(Type ifc in ifcs)
			{
				if(ifc.FullName == OpenAccess.Sdk.Enhancer.PersistentBuilder.PERSISTENCE_CAPABLE){
					return true;
				}
			}
			return false;
		}

		public string FullName
		{
			get{
				if (myfullname != null) 
					return myfullname;

				// While there is no builder, null is returned and nothing is cached, so a later
				// read computes the name once the builder exists.
				if (classTypeBuilder == null) return null;

				myfullname = Util.CanonicalFullName(this.classTypeBuilder);
				return myfullname;
			}
		}
		
		public IType SuperType{
			get{
				// Null when the builder has no base type, as for an interface.
				Type sup = SystemType.BaseType;
				if (sup != null){
					// to support enhancing values of more than one assembly
					// we have to check whether sup is a generatedtype in our enhanced 
					// assemblies.
					IType genSuperType = genAssembly.GetGeneratedTypeByType(sup);
					// A base type not generated here is wrapped as an ExternalType, together with
					// whether Util.IsPersistentType considers it persistent.
					if(genSuperType==null)
						return new ExternalType(Util.IsPersistentType(sup), sup);
					return genSuperType;
				}
				return null;
			}			
		}
		
		internal virtual bool IsInterface { 
			get{return classTypeBuilder.IsInterface;}
		}
		internal bool Finished{ 
			get{return finished;}
		}
		internal bool IsEnum { 
			get{return classTypeBuilder.IsEnum;}
		}
		/// <summary>
		/// Virtual and false here, so only an overriding subclass reports a persistent type.
		/// </summary>
		public virtual bool IsPersistent
		{
			// maybe an PersistentType ie.
			get{ return false; }
		}

		/// <summary>
		/// Adds a field to this type. This method can be only used when no PC-fields were defined previously.
		/// </summary>
		/// <param name="fldName"></param>
		/// <param name="fldType"></param>
		/// <param name="attrs"></param>
		/// <returns></returns>
		internal FieldBuilder AddManagedField(string fldName, Type fldType, int attrs){
			// managedFields is non-null only after GetManagedPCFields has run with no AddField
			// call since, because AddField clears it. The field is added as non-transient, so it
			// joins the managed set when the list is next built.
			if(this.managedFields!=null)
				throw new Exception("Internal error: ManagedField must not be added after processing of managed fields has started.");
			FieldBuilder builder = AddField(fldName, fldType, attrs, false);
			return builder;
		}

		/// <summary>
		/// Returns the managed (i.e. non transient) PC fields. The field are sorted alphabetically. 
		/// </summary>
		/// <returns></returns>
		internal FieldInfo[] GetManagedPCFields(){
			if (this._managedFields == null){
				ArrayList mgFields = new ArrayList();
				int i=0;
				foreach(GeneratedField generatedField in pcFields){
					// Only instance fields that are neither readonly nor transient are kept;
					// static, readonly and transient fields get no slot.
					if(!generatedField.Builder.IsStatic && !generatedField.Builder.IsInitOnly && !generatedField.IsTransient)
						mgFields.Add(generatedField);
					i++;
				}
				this._managedFields = (GeneratedField[])mgFields.ToArray(typeof(GeneratedField));
				// Ordinal name order makes the field order, and with it offsets and slot numbers,
				// independent of culture and of the order in which fields were added. For fields
				// b, a, C the order is C, a, b, because uppercase letters sort before lowercase
				// ones ordinally.
				IComparer fieldSorter = new FieldSorter();
				Array.Sort(this._managedFields, fieldSorter);
				// managedFields[i] is the builder of _managedFields[i], so an index means the same
				// field in both arrays.
				this.managedFields = new FieldInfo[this._managedFields.Length];
				for(i=0; i<this.managedFields.Length; i++){
					this.managedFields[i] = this._managedFields[i].Builder;
				}
			}
			return this.managedFields;
		}

		/// <summary>
		/// Assigns the embedded offsets of the given fields.
		/// </summary>
		/// <param name="genAssembly"></param>
		/// <param name="flds"></param>
		/// <returns>No of slots of this type</returns>
		private static int CalculateFieldOffsets(GeneratedAssembly genAssembly, GeneratedField []flds) {
			// Slots start with one per managed field. Each embedded field then gets the next free
			// slot index as its offset, and its sub-slots are appended. Example: three fields
			// whose second is an embedded generated type with SlotCount 2 give that field offset 3
			// and a result of 5.
			int len = flds.Length;

			for (int i = 0; i < flds.Length; i++) {
				Type type = flds[i].Builder.FieldType;

				// embedded handling
				GeneratedType subType = genAssembly.GetGeneratedTypeByTypeNonDerivatedOnly(type);
				// An embedded generated type must also be persistent to get an offset; reading its
				// SlotCount can in turn compute its own field layout.
				if (subType != null && subType.IsEmbedded && subType.IsPersistent) {
					flds[i].EmbeddedOffset = len;
					len += subType.SlotCount; 
				}
				else if(subType == null &&
					genAssembly.GetBuilderByType(type, false, false) == null && 
					type.IsValueType && 
					Util.IsPersistentType(type)){
					// enhancing with one field of type attribute. 
					flds[i].EmbeddedOffset = len;
					len += GetSlotCountFromType(type);
				}
			}
			return len;
		}

		internal static int GetSlotCountFromType(Type t){
			// Reads the non-public static slot-count field by reflection; the (int) unboxing
			// requires that field to hold an int.
			FieldInfo fi = t.GetField("OpenAccessEnhancedSlotCount", BindingFlags.NonPublic|BindingFlags.Static);
			if (fi == null)
			{
				// A missing field means the type's assembly has not been enhanced, so enhancement
				// stops with an EnhancerException that names that assembly.
				String msg = "Type " + t.FullName + " is used and therefore assembly '"+t.Assembly.FullName+"' needs to be enhanced before.";
				throw new EnhancerException(msg);
			}
			return (int)fi.GetValue(null);
		}

		internal int SlotCount{
			get{ 
				if (slotCount != -1)
					return slotCount;

				// Ensures _managedFields is built before offsets are assigned;
				// CalculateFieldOffsets also writes EmbeddedOffset into those GeneratedField
				// objects.
				GetManagedPCFields();
				slotCount = CalculateFieldOffsets(this.genAssembly, this._managedFields);
				return slotCount;
			}
		}

		internal GeneratedField[] GetManagedPCFieldsGenerated(){
			// Builds the cached arrays on demand, so callers get the same sorted order that the
			// offsets use.
			if(this._managedFields==null)
				this.GetManagedPCFields();
			return this._managedFields;
		}

		internal bool IsAbstract{
			get{ return SystemType.IsAbstract; }
		}

		public bool IsEmbedded
		{
			get{
				// ValueType must not be ENUM, because most enum types are structs
				return this.SystemType.IsValueType && !this.SystemType.IsEnum;
			}
		}
		public virtual bool UseAppId{
			get{ return false;}
		}
		public virtual Type AppIdType{
			get{ return null;}
		}

		/// <summary>
		/// Loads a type from the assembly of the persistence runtime.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		private Type GetJdoType(string typeName)
		{ 
			// Types are resolved from the assembly that declares PersistentAttribute; with
			// throwOnError true, an unknown name raises an exception instead of returning null.
			Assembly declaringAssembly = typeof(OpenAccess.PersistentAttribute).Assembly;
			return declaringAssembly.GetType(typeName, true);
		}

		internal void SetCustomAttribute(ConstructorInfo ci, byte[] args){
			classTypeBuilder.SetCustomAttribute(ci, args);
		}

		internal void AddField(FieldBuilder fieldBuilder, bool isTransient, OpenAccess.SPI.ConfigCollector.DFG dfg, 
			bool isPKField){
			// Every field, transient or not, is kept in pcFields; the transient flag matters only
			// when GetManagedPCFields filters the list.
			GeneratedField generatedField = new GeneratedField(fieldBuilder, isTransient, dfg, isPKField, this);
			this.pcFields.Add(generatedField);
			// invalidate cached managedFields, recalculate on next request.
			this.managedFields = null;
			this._managedFields = null;
			// Hashtable.Add throws on a duplicate field name, and by then the field has already
			// been appended to pcFields.
			this.fieldByName.Add(fieldBuilder.Name, generatedField);
		}

		internal FieldBuilder AddField(string fieldName, string typeName, int attr)
		{
			// Fields created by type name use a type from the runtime assembly and are recorded as
			// transient.
			return AddField(fieldName, GetJdoType(typeName),attr);
		}

		internal FieldBuilder AddField(string fieldName, Type type, int attr){
			// Defaults to transient, so these fields get no managed slot; AddManagedField is the
			// non-transient path.
			return AddField(fieldName, type, attr, true);
		}

		internal FieldBuilder AddField(string fieldName, Type type, int attr, bool isTransient)
		{
			// Maps bits of attr to field attributes: 1 Public, 2 Private, 4 Family, 8 Static, 16
			// InitOnly, 128 NotSerialized; other bits are ignored. For example, attr 10 (8|2)
			// gives a private static field.
			FieldAttributes fieldAttr = 0;

			if ((attr & 2) != 0)
				fieldAttr |= FieldAttributes.Private;

			if ((attr & 1) != 0)
				fieldAttr |= FieldAttributes.Public;

			if ((attr & 4) != 0)
				fieldAttr |= FieldAttributes.Family;
			
			if ((attr & 16) != 0)
				fieldAttr |= FieldAttributes.InitOnly;

			if ((attr & 8) != 0)
				fieldAttr |= FieldAttributes.Static;

			if ((attr & 128) != 0)
                fieldAttr |= FieldAttributes.NotSerialized;

			FieldBuilder fieldBuilder = this.classTypeBuilder.DefineField(fieldName, type, fieldAttr);

			// Registered with DFG value 0 and not as a primary-key field.
			AddField(fieldBuilder, isTransient, (OpenAccess.SPI.ConfigCollector.DFG)0, false);
			return fieldBuilder;
		}

		internal void AddInterface(string ifcName){
			Type ifc = GetJdoType(ifcName);

			// Grows the interface array by one and appends, keeping earlier entries in order; the
			// builder is also told to implement the interface, so the emitted class declares it.
			Type[] newifcs = new Type[(ifcs==null?0:ifcs.Length) + 1];
			if (ifcs != null) Array.Copy(this.ifcs, 0, newifcs, 0, this.ifcs.Length);
			this.ifcs = newifcs;
			this.ifcs[this.ifcs.Length - 1] = ifc;

			classTypeBuilder.AddInterfaceImplementation(ifc);
		}

		private MethodAttributes GetAttributes(int attr){
			// Bits 1, 2, 4 and 8 mean the same as for fields, but 16 maps to Final here, 2048 to
			// HideBySig and 4096 to Virtual. Example: attr 6145 (4096|2048|1) gives a public,
			// hide-by-signature virtual method.
			MethodAttributes methodAttribs=0; 

			if ((attr & 2) != 0)
				methodAttribs |= MethodAttributes.Private;

			if ((attr & 1) != 0)
				methodAttribs |= MethodAttributes.Public;

			if ((attr & 4) != 0)
				methodAttribs |= MethodAttributes.Family;
			
			if ((attr & 16) != 0)
				methodAttribs |= MethodAttributes.Final;

			if ((attr & 8) != 0)
				methodAttribs |= MethodAttributes.Static; 

			if ((attr & 2048) != 0)
				methodAttribs |= MethodAttributes.HideBySig;

			if ((attr & 4096) != 0)
				methodAttribs |= MethodAttributes.Virtual;

			return methodAttribs;
		}

		internal GeneratedMethod AddMethod(string name, 
			MethodAttributes attr, MethodImplAttributes implAttrs, 
			CallingConventions callingConv, Type returnType, Type[] args, ParameterInfo[] paramInfos, 
			PInvokeMethodInfo pInvokeInfo, bool retValHasMarshal, UnmanagedType retValMarshal, UnmanagedType[] paramsMarshal)
		{
			// first create methodbuilder to get parameter infos
			MethodBuilder Bldr = AddMethodPass1(name, attr, callingConv, null);

			return AddMethodPass2(Bldr, name, attr, implAttrs,
				 callingConv, returnType, args, 
				paramInfos, pInvokeInfo, retValHasMarshal, retValMarshal, paramsMarshal);
		}

		internal MethodBuilder AddMethodPass1(string name, MethodAttributes attr,
			CallingConventions callingConv, MethodInfo origMethod)
		{
			MethodBuilder methodBuilder = null;

			// no support for unsafe methods, so dont do anything at this time
			return methodBuilder;
		}

		internal GeneratedMethod AddMethodPass2(MethodBuilder methodBuilder, string name, MethodAttributes attr, MethodImplAttributes implAttrs, 
			CallingConventions callingConv, Type returnType, Type[] args, ParameterInfo[] paramInfos, 
			PInvokeMethodInfo pInvokeInfo, bool retValHasMarshal, UnmanagedType retValMarshal, UnmanagedType[] paramsMarshal)
		{
			// The MethodBuilder is defined here from the name, attributes, calling convention,
			// return type and parameter types.
			methodBuilder = this.classTypeBuilder.DefineMethod(name, attr, callingConv, returnType, args);
			if (retValHasMarshal)
			{
				// Return-value marshalling is applied only when retValHasMarshal is set; otherwise
				// retValMarshal is not read.
				methodBuilder.SetMarshal(UnmanagedMarshal.DefineUnmanagedMarshal(retValMarshal));
			}

			if (pInvokeInfo != null)
			{
				// MARSHALLING compute number of values
				Type attrType=typeof(DllImportAttribute);
				// Five DllImport fields are always set (CallingConvention, CharSet, EntryPoint,
				// ExactSpelling, SetLastError). BestFitMapping and ThrowOnUnmappableChar add one
				// entry each only when specified, so the arrays hold 5 to 7 entries with no gaps.
				int attrLen=5;
				if(pInvokeInfo.ThrowOnUnmappableCharSpecified)
					attrLen++;
				if(pInvokeInfo.BestFitMappingSpecified)
					attrLen++;
				FieldInfo[] props = new FieldInfo[attrLen];
				object[] propertyVals = new Object[attrLen];
				// The counter is reset and reused as the write index; after the last optional
				// entry it equals the array length again.
				attrLen=0;
				if(pInvokeInfo.BestFitMappingSpecified)
				{
					props[attrLen] = attrType.GetField("BestFitMapping");
					propertyVals[attrLen] = pInvokeInfo.BestFitMapping;
					attrLen++;
				}
				props[attrLen] = attrType.GetField("CallingConvention");
				propertyVals[attrLen] = pInvokeInfo.CallingConvention;
				attrLen++;
				props[attrLen] = attrType.GetField("CharSet");
				propertyVals[attrLen] = pInvokeInfo.CharSet;
				attrLen++;
				props[attrLen] = attrType.GetField("EntryPoint");
				propertyVals[attrLen] = pInvokeInfo.EntryPoint;
				attrLen++;
				props[attrLen] = attrType.GetField("ExactSpelling");
				propertyVals[attrLen] = pInvokeInfo.ExactSpelling;
				attrLen++;
				props[attrLen] = attrType.GetField("SetLastError");
				propertyVals[attrLen] = pInvokeInfo.SetLastError;
				attrLen++;
				if(pInvokeInfo.ThrowOnUnmappableCharSpecified)
				{
					props[attrLen] = attrType.GetField("ThrowOnUnmappableChar");
					propertyVals[attrLen] = pInvokeInfo.ThrowOnUnmappableChar;
					attrLen++;
				}
				// The library name goes to the DllImportAttribute(string) constructor, and the
				// other settings are passed as named fields.
				CustomAttributeBuilder dllimportMarshalAttr = 
					new CustomAttributeBuilder(attrType.GetConstructor(new Type[]{typeof(string)}), 
					new object[]{pInvokeInfo.DllName}, 
					props, propertyVals);

				methodBuilder.SetCustomAttribute(dllimportMarshalAttr);
			}
			
			// METHOD IMPLEMENTATION FLAGS
			methodBuilder.SetImplementationFlags(implAttrs);
			GeneratedMethod genMethod = new GeneratedMethod(methodBuilder, args, returnType);

			// MARSAHALLING define marshalling info for parameters
			for (int i = 0; i < paramInfos.Length; i++)
			{
				// Parameter positions start at 1 because position 0 stands for the return value in
				// Reflection.Emit. paramInfos drives the loop, so it must not be null, and
				// paramsMarshal needs an entry at every index whose parameter has HasFieldMarshal.
				ParameterBuilder pb = genMethod.DefineParameter(i + 1, paramInfos[i].Attributes, paramInfos[i].Name);
				if ( ((int)paramInfos[i].Attributes & (int)ParameterAttributes.HasFieldMarshal) != 0)
					pb.SetMarshal(UnmanagedMarshal.DefineUnmanagedMarshal(paramsMarshal[i]));
			}

			// put method with get/set in the global hash
			string argtype = getMangledType( args);
			// The key is the method name plus the mangled parameter types; Hashtable.Add throws if
			// an overload with the same types was already added through this path.
			this.methodByName.Add(methodBuilder.Name + argtype, genMethod);
			return genMethod;
		}

		internal GeneratedMethod AddMethod(string name, int attr, Type returnType, Type[] parameterTypes, bool justByName)
		{
			// The attr bits are translated by GetAttributes; no calling convention is passed, so
			// the DefineMethod overload without one is used.
			MethodAttributes methodAttribs = GetAttributes(attr);
			MethodBuilder methodBuilder = this.classTypeBuilder.DefineMethod(name, methodAttribs, returnType, parameterTypes);
			GeneratedMethod genMethod = new GeneratedMethod(methodBuilder, parameterTypes, returnType);
			
			// collect all methods of this type. 
			if (justByName)
				methodByName[name] = genMethod;
			else
			{
				// Without justByName the key gets the mangled parameter suffix, matching
				// GetGeneratedMethod; with it the bare name is the key, which GetGetMethod and
				// GetSetMethod look up. Either way the indexer replaces an existing entry instead
				// of throwing.
				string argtype = getMangledType( parameterTypes);
				this.methodByName[name + argtype] = genMethod;
			}
			return genMethod;
		}

		internal GeneratedMethod AddMethod(String name, int attr, Type returnType, Type[] parameterTypes)
		{
			return AddMethod(name, attr, returnType, parameterTypes, false);
		}

		private String getMangledType(Type[] types){
			// A null array and an empty one both give "_", so they produce the same key. For (int,
			// string) the result is "_" followed by the two canonical names with no separator.
			if (types == null) 
				return "_";
			String s = "_";
			for (int i = 0; i < types.Length; i++)
			{
				s += Util.CanonicalFullName(types[i]);
			}
			return s;
		}


		/// <summary>
		/// Adds a constructor to the given builder 
		/// </summary>
		/// <param name="builder"></param>
		/// <param name="attr"></param>
		/// <param name="parameterTypes"></param>
		/// <returns></returns>
		internal ConstructorBuilder AddConstructor(TypeBuilder builder, int attr, Type[] parameterTypes)
		{
			MethodAttributes methodAttribs = GetAttributes(attr);
			// Constructors added this way use the standard calling convention, no implementation
			// flags and no parameter names.
			return AddConstructor(builder, methodAttribs, 0, CallingConventions.Standard, parameterTypes, null);
		}

		/// <summary>
		/// Adds a constructor to the given TypeBuilder with given values.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="attr"></param>
		/// <param name="implAttrs"></param>
		/// <param name="callConv"></param>
		/// <param name="parameterTypes"></param>
		/// <param name="paramInfos"></param>
		/// <returns></returns>
		internal ConstructorBuilder AddConstructor(TypeBuilder owner, MethodAttributes attr, 
			MethodImplAttributes implAttrs, CallingConventions callConv, Type[] parameterTypes, ParameterInfo[] paramInfos)
		{
			// use internal GeneratedAssembly to get ConstructorBuilders for classes in the generics namespace or values. 
			ConstructorBuilder constructorBuilder;
			// Static constructors are defined directly on owner; instance constructors are
			// obtained through genAssembly.GetCtorForTypeBuilder with the same signature and
			// attributes.
			if ((attr & MethodAttributes.Static) != 0)
			{
				constructorBuilder  = owner.DefineConstructor(attr, callConv, parameterTypes);
			}
			else
			{
				constructorBuilder = this.genAssembly.GetCtorForTypeBuilder(owner, parameterTypes, attr, callConv);
			}
			constructorBuilder.SetImplementationFlags(implAttrs);
			GeneratedMethod genMethod = new GeneratedMethod(constructorBuilder, parameterTypes);
			// Parameter names are recorded only when paramInfos is given, again at positions
			// starting from 1.
			if (paramInfos != null)
			{
				for (int i = 0; i < paramInfos.Length; i++)
				{
					genMethod.DefineParameter(i + 1, paramInfos[i].Attributes, paramInfos[i].Name);
				}
			}
			string argtype = getMangledType ( parameterTypes);
			// Keys are "cctor" or "ctor" plus the mangled types; a parameterless instance
			// constructor, for example, gets "ctor_". Add throws on a second constructor with the
			// same key.
			string constructorName = ( attr & MethodAttributes.Static) != 0? "cctor" : "ctor";
			constructorByArgs.Add(constructorName + argtype, genMethod);
            return constructorBuilder;	
		}
		
		public FieldInfo GetField(string name)
		{
			// Only fields declared on this type are searched; GetPersistentFieldRecursive also
			// walks the base types.
			GeneratedField val = (GeneratedField)this.fieldByName[name];
			if(val!=null)
				return val.Builder;
			return null;
		}

		public FieldInfo GetPersistentFieldRecursive(String name){
			// can only be supertype, if type is persistent class
			if(!IsPersistent)
				return null;
			GeneratedField val = (GeneratedField)this.fieldByName[name];
			if(val!=null){
				return val.Builder;
			}
			
			// Otherwise the search continues in the base type, which is either another generated
			// type or an ExternalType.
			if(SuperType!=null)
				return SuperType.GetPersistentFieldRecursive(name);
			return null;
		}

		public GeneratedField GetGeneratedField(string name){
			return (GeneratedField)this.fieldByName[name];
		}

		public MethodInfo GetMethod(String name, Type[] parameterTypes)
		{
			GeneratedMethod genMethod = GetGeneratedMethod(name, parameterTypes);
			if (genMethod == null)
				return null;

			MethodInfo b = genMethod.GetMethodBuilder();
			return b;
		}

		public ConstructorInfo GetCtor(Type[] paramTypes)
		{
			// Attributes 0 select the instance "ctor" key.
			return GetConstructor(0, paramTypes);
		}
		
		public GeneratedMethod GetGeneratedMethod(String name, Type[] parameterTypes)
		{
			GeneratedMethod genMethod = (GeneratedMethod)this.methodByName[name + getMangledType(parameterTypes)];
			return genMethod;
		}
		public ConstructorInfo GetConstructor(MethodAttributes attributes, Type[]  parameterTypes)
		{
			GeneratedMethod genMethod = GetGeneratedConstructor(attributes, parameterTypes);
			if (genMethod == null)
				return null;

			ConstructorBuilder ctorBuilder = genMethod.GetConstructorBuilder();
			return ctorBuilder;
		}

		public GeneratedMethod GetGeneratedConstructor(MethodAttributes attributes, System.Type[] parameterTypes)
		{
			string constructorName = ( attributes & MethodAttributes.Static) != 0? "cctor" : "ctor";

			GeneratedMethod genMethod = (GeneratedMethod)this.constructorByArgs[constructorName + getMangledType(parameterTypes)];
			return genMethod;
		}
	
		public void  WriteOut() 
		{
			// Marks the type finished before creating it; once CreateType has run, the TypeBuilder
			// accepts no further definitions.
			this.finished = true;
			this.classTypeBuilder.CreateType();
		}

		public virtual Type[] GetInterfaces(){
			// Returns a shared empty array when no interface was added, and the internal array
			// itself otherwise.
			if (ifcs == null) return emptyArr;
				return ifcs;
		}

		static Type[] emptyArr = new Type[]{};

		public class FieldSorter: IComparer{
			int IComparer.Compare(Object x, Object y){
				return string.CompareOrdinal( ((GeneratedField)x).Builder.Name, ((GeneratedField)y).Builder.Name);
			}
		}



	}
}
