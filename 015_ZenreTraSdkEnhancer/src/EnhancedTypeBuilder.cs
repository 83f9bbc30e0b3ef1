/*
 * Rebuilds one loaded type as a builder in a generated module, copying its fields, constructors,
 * methods, properties, events and custom attributes, and adding persistence hooks when the type is
 * persistent. The constructor does all member definition in a fixed order: fields, then
 * constructors, then methods, then properties and events, which look up accessor builders by name
 * among the methods already declared. Enums take a separate path that defines only the value field
 * and the named constants. AddInheritence and AddOverrides are separate steps that set the parent,
 * the interfaces and the explicit overrides. CheckType and ShouldGeneratePersistentVersion inspect
 * the finished result.
 */
using OpenAccess.SPI;
using OpenAccess.SPI.dataobjects;
using ZenreTra.Sdk.Enhancer;
using ZenreTra.Sdk.Reflector;
using System.Runtime.InteropServices;
using OpenAccess;

namespace ZenreTra.Sdk.Enhancer
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Reflection.Emit;

    /// <summary>
    /// Mirrors one original type, held in origType, as a builder in the shared generated assembly;
    /// genAssembly and classTypeBuilder come from the base class.
    /// </summary>
    internal sealed class EnhancedTypeBuilder : GeneratedType
    {
        /// <summary>
        /// Enums keep their instance storage in a field with this name, so the enum path defines it
        /// under exactly this name.
        /// </summary>
        internal const string ENUM_VALUE_FIELD_NAME = "value__";
        
        private Type	origType;
		/// <summary>
		/// Null when the type has no persistence attribute or that attribute names no application
		/// identity type; UseAppId, AppIdType and IsPKField all read it.
		/// </summary>
		private Type    origAppIdType;

        /// <summary>
        /// A shared, empty list used by GetImplementedIfcs when the base type has no interfaces;
        /// the code only calls Contains on it and never adds to it.
        /// </summary>
        private static ArrayList empty = new ArrayList ();
        
        

        
        public EnhancedTypeBuilder(EnhancedAssemblyBuilder genAss, Type pcClass, ModuleBuilder module, ModuleReader reader)
            : base(genAss)
        {
            origType = pcClass;
			// With no attribute, origAppIdType stays null and no field is treated as a primary-key
			// field.
			OpenAccess.PersistentAttribute pa = Util.GetPersistentAttribute(origType);
			if(pa != null)
			{
				origAppIdType = pa.ApplicationIdentity;
			}

            // Enums skip all the member copying below; AddInheritence also returns early for them.
            if (pcClass.IsEnum)
            {
                this.InitGeneratedTypeForEnum(module, reader);
                return;
            }
            

            // create the class type builder
            this.classTypeBuilder = genAssembly.GetTypeBuilderByType(pcClass, true, false);


            // Embedded persistent types get a fixed set of private special-name helpers up front,
            // before the copied members. The two OpenAccessEnhancedReplaceFlags entries are
            // overloads: one takes an sbyte and the other takes no parameters.
            if (IsEmbedded && IsPersistent)
            {
                AddMethod("OpenAccessEnhancedInitobj", MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, null, null);
                AddConstructor(this.classTypeBuilder, MethodAttributes.Private | MethodAttributes.SpecialName, new Type[0]); 
                Type[] types = new Type[] { typeof(StateManager) };
                AddMethod("OpenAccessEnhancedReplaceStateManager", MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.Final | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, null, types);
                AddMethod("OpenAccessEnhancedInitEmbedded", MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.Final | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, null, new Type[] { typeof(int) });
                AddMethod("OpenAccessEnhancedReplaceFlags", MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.Final | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, null, new Type[] { typeof(sbyte) });
                AddMethod("OpenAccessEnhancedProvideField", MethodAttributes.Private | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, null, new Type[] { typeof(int) });
                AddMethod("OpenAccessEnhancedReplaceField", MethodAttributes.Private | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, null, new Type[] { typeof(int) });
                AddMethod("OpenAccessEnhancedReplaceFlags", MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, null, null);
            }


            // add the fields
            FieldInfo[] fields = pcClass.GetFields(BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            // Each declared field is copied with its name and attributes, but its type is remapped
            // to the new assembly where possible.
            for (int i = 0; i < fields.Length; i++)
            {
                Type fieldType = null;
                // Generic parameters are resolved by name within this type's scope; passing null
                // as the method name means a type-level parameter. Other types map to their
                // builder when the type is also being generated. A null result falls back to the
                // original type, as for framework types.
                if (fields[i].FieldType.IsGenericParameter)
                    fieldType = genAssembly.LookupGenericTypeParameterBuilder(fields[i].FieldType.ToString(), Util.CanonicalFullName(pcClass), null);
                else
                    fieldType = genAssembly.GetBuilderByType(fields[i].FieldType);
                if (fieldType == null)
                    fieldType = fields[i].FieldType;

                // Fields with static initial data are defined from the raw bytes with
                // DefineInitializedData, so fieldType is not used for them.
                byte[] initialData = reader.GetInitializedData(fields[i]);
                FieldBuilder fi = null;
                if (initialData != null)
                    fi = this.classTypeBuilder.DefineInitializedData(fields[i].Name, initialData, fields[i].Attributes);
                else
                {
                    fi = this.classTypeBuilder.DefineField(fields[i].Name, fieldType, fields[i].Attributes);
                    // The field's flags claim marshaling information. If the reader cannot supply
                    // it, enhancement stops with an EnhancerException instead of emitting a field
                    // without it.
                    if ((fields[i].Attributes & FieldAttributes.HasFieldMarshal) != 0)
                    {
                        UnmanagedType unmanagedType;
                        if (reader.GetMarshal(fields[i], out unmanagedType))
                            fi.SetMarshal(UnmanagedMarshal.DefineUnmanagedMarshal(unmanagedType));
                        else
                            throw new EnhancerException("Internal error: field " + pcClass.FullName + "::" + fields[i].Name + " should have FieldMarshal but none was found!");
                    }
                }
                // Constants are copied by reading the literal value through reflection with a null
                // instance.
                if (fields[i].IsLiteral)
                    fi.SetConstant(fields[i].GetValue(null));

                CustomAttributeInfo[] attributes = reader.GetCustomAttributes(fields[i]);
                foreach (CustomAttributeInfo attr in attributes)
                {
                    ConstructorInfo ctor = attr.ConstructorInfo;
                    // When the attribute's own type is also being regenerated, its constructor is
                    // swapped for the matching builder constructor, so the emitted attribute
                    // refers to the new type.
                    TypeBuilder typeBuilder = genAssembly.GetTypeBuilderByType(ctor.DeclaringType);
                    if (typeBuilder != null)
                        ctor = genAssembly.GetCtorForTypeBuilder(typeBuilder, ctor.GetParameters(), ctor.Attributes, ctor.CallingConvention);
                    fi.SetCustomAttribute(ctor, attr.Values);
                }

                bool transient = OpenAccess.SPI.ConfigCollector.IsTransient(fields[i]);
                // Registers the field together with its transient flag, its default-fetch-group
                // setting and whether its name matches a public field of the identity type.
                AddField(fi, transient, OpenAccess.SPI.ConfigCollector.IsInDefaultFetchGroup(fields[i]), IsPKField(fi.Name));

                // A get and set accessor pair is generated only for persistent, non-transient,
                // instance, non-readonly fields. Static, readonly and transient fields get none.
                if (IsPersistent && (!transient) && (!fields[i].IsStatic) && (!fields[i].IsInitOnly))
                {
                    MethodAttributes attr = MethodAttributes.Private | MethodAttributes.UnmanagedExport | MethodAttributes.SpecialName;
                    // The accessors take the instance itself as their first parameter, passed by
                    // reference when the type is embedded.
                    Type stateManagerType = IsEmbedded ? this.SystemType.MakeByRefType() : SystemType;
                    AddMethod(GETPREFIX + fields[i].Name, attr, fieldType, new Type[] { stateManagerType }, true);
                    AddMethod(SETPREFIX + fields[i].Name, attr, null, new Type[] { stateManagerType, fieldType }, true);
                }
            }

            

            // constructors
            ConstructorInfo[] ctors;
            // Persistent types copy only instance constructors, so their static constructor is not
            // copied here. Other types also copy the static one.
            if (IsPersistent)
                ctors = pcClass.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            else
                ctors = pcClass.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            for (int i = 0; i < ctors.Length; i++)
            {
                ParameterInfo[] parameterInfos = ctors[i].GetParameters();
                Type[] paramTypes = genAss.GetParamTypes(parameterInfos, Util.CanonicalFullName(pcClass));
                AddConstructor(this.classTypeBuilder, ctors[i].Attributes, ctors[i].GetMethodImplementationFlags(), ctors[i].CallingConvention, paramTypes, parameterInfos);
            }

            // Methodes
            MethodInfo[] methods = pcClass.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            for (int i = 0; i < methods.Length; i++)
            {
                // Methods are declared in two steps: first by name, attributes and calling
                // convention, then completed with the resolved signature, marshaling and P/Invoke
                // data.
                MethodBuilder builder = AddMethodPass1(methods[i].Name, methods[i].Attributes, methods[i].CallingConvention, methods[i]);
                ParameterInfo[] parameterInfos = methods[i].GetParameters();
                Type[] paramTypes = genAss.GetParamTypes(parameterInfos, Util.CanonicalFullName(pcClass), methods[i].Name);
                Type returnType;
                if (methods[i].ReturnType.IsGenericParameter)
                {
                    returnType = genAssembly.LookupGenericTypeParameterBuilder(methods[i].ReturnType.ToString(), Util.CanonicalFullName(pcClass), methods[i].Name);
                    if (returnType == null)
                        returnType = methods[i].ReturnType;
                }
                else
                    returnType = genAss.GetReturnType(methods[i].ReturnType);
                PInvokeMethodInfo pInvoke = null;
                bool marshalReturn = false;
                // I4 is only an initial value; GetMarshal's out parameter always overwrites it,
                // and marshalReturn records whether real information was found.
                UnmanagedType returnUnmanagedType = UnmanagedType.I4;
                UnmanagedType[] paramUnmanagedTypes = new UnmanagedType[paramTypes.Length];
                marshalReturn = reader.GetMarshal(methods[i], out returnUnmanagedType);
                for (int j = 0; j < paramTypes.Length; j++)
                {
                    // A parameter flagged HasFieldMarshal must have marshal data, or an
                    // EnhancerException is thrown. Unflagged parameters keep the array's default
                    // entry.
                    if (((parameterInfos[j].Attributes & ParameterAttributes.HasFieldMarshal) != 0) && !reader.GetMarshal(parameterInfos[j], out paramUnmanagedTypes[j]))
                        throw new EnhancerException("Internal error: expected FieldMarshal for parameter #" + j + " of " + pcClass.FullName + "::" + methods[i].Name + " but none was found");
                }
                // P/Invoke details are read only for PinvokeImpl methods; for all others pInvoke
                // stays null.
                if ((methods[i].Attributes & MethodAttributes.PinvokeImpl) != 0)
                    pInvoke = reader.GetPInvokeMethodInfo(methods[i]);

                AddMethodPass2(builder, methods[i].Name, methods[i].Attributes, methods[i].GetMethodImplementationFlags(), methods[i].CallingConvention, returnType, paramTypes, parameterInfos, pInvoke, marshalReturn, returnUnmanagedType, paramUnmanagedTypes);
            }

            // Properties
            PropertyInfo[] properties = pcClass.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            for (int i = 0; i < properties.Length; i++)
            {
                Type[] paramTypes = genAss.GetParamTypes(properties[i].GetIndexParameters(), Util.CanonicalFullName(pcClass));
                Type propertyType;
                if (properties[i].PropertyType.IsGenericParameter)
                {
                    propertyType = genAssembly.LookupGenericTypeParameterBuilder(properties[i].PropertyType.ToString(), Util.CanonicalFullName(pcClass), null);
                    if (propertyType == null)
                        propertyType = properties[i].PropertyType;
                }
                else
                    propertyType = genAss.GetReturnType(properties[i].PropertyType);
                // Accessors are found among the builders declared by the method loop above, so a
                // property must be defined after its methods.
                PropertyBuilder propBuilder = this.classTypeBuilder.DefineProperty(properties[i].Name, properties[i].Attributes, propertyType, paramTypes);
                // get-method
                MethodBuilder getMethod = (MethodBuilder)GetMethod("get_" + properties[i].Name, paramTypes);
                // A missing getter or setter simply leaves the property without that accessor.
                if (getMethod != null)
                    propBuilder.SetGetMethod(getMethod);
                // set-method
                Type[] typesAndValue = new Type[paramTypes.Length + 1];
                paramTypes.CopyTo(typesAndValue, 0);
                // The setter's value parameter is mapped as GetParamTypes mapped it when the
                // setter was declared.
                typesAndValue[typesAndValue.Length - 1] = genAss.GetReturnType(properties[i].PropertyType);
                MethodBuilder setMethod = (MethodBuilder)GetMethod("set_" + properties[i].Name, typesAndValue);
                if (setMethod != null)
                    propBuilder.SetSetMethod(setMethod);

                CustomAttributeInfo[] attributes = reader.GetCustomAttributes(properties[i]);
                foreach (CustomAttributeInfo attr in attributes)
                {
                    ConstructorInfo ctor = attr.ConstructorInfo;
                    TypeBuilder typeBuilder = genAssembly.GetTypeBuilderByType(ctor.DeclaringType);
                    if (typeBuilder != null)
                        ctor = genAssembly.GetCtorForTypeBuilder(typeBuilder, ctor.GetParameters(), ctor.Attributes, ctor.CallingConvention);
                    propBuilder.SetCustomAttribute(ctor, attr.Values);
                }
            }
            //Events
            EventInfo[] events = origType.GetEvents(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);

            for (int i = 0; i < events.Length; i++)
            {
                Type evHandlerType = null;

                // The handler type is mapped to a generated builder when one exists; otherwise the
                // original delegate type is kept.
                Type returnType = genAssembly.GetBuilderByType(events[i].EventHandlerType);
                if (returnType != null)
                {
                    evHandlerType = returnType;
                }
                else
                {
                    evHandlerType = events[i].EventHandlerType;
                }

                EventBuilder eventBuilder = this.classTypeBuilder.DefineEvent(events[i].Name, events[i].Attributes, evHandlerType);

                //Methods: add_, remove_
                Type[] paramTypes = new Type[] { events[i].EventHandlerType };

                // The add and remove methods are looked up with the original handler type as their
                // single parameter.
                MethodBuilder mAdd = (MethodBuilder)GetMethod("add_" + events[i].Name, paramTypes);
                MethodBuilder mRemove = (MethodBuilder)GetMethod("remove_" + events[i].Name, paramTypes);
                MethodInfo raiseMethod = events[i].GetRaiseMethod();
                MethodBuilder mRaise = null;

                // A raise method is optional. When it is absent, only add and remove are attached
                // to the event.
                if (raiseMethod != null)
                {
                    // Parameter types are resolved against the declaring type, as for the other
                    // members.
                    mRaise = (MethodBuilder)GetMethod(raiseMethod.Name, genAssembly.GetParamTypes(raiseMethod.GetParameters(), Util.CanonicalFullName(pcClass)));
                }

                if (mAdd != null) eventBuilder.SetAddOnMethod(mAdd);
                if (mRemove != null) eventBuilder.SetRemoveOnMethod(mRemove);
                if (mRaise != null) eventBuilder.SetRaiseMethod(mRaise);

                CustomAttributeInfo[] attributes = reader.GetCustomAttributes(events[i]);
                foreach (CustomAttributeInfo attr in attributes)
                {
                    ConstructorInfo ctor = attr.ConstructorInfo;
                    TypeBuilder typeBuilder = genAssembly.GetTypeBuilderByType(ctor.DeclaringType);

                    if (typeBuilder != null)
                        ctor = genAssembly.GetCtorForTypeBuilder(typeBuilder, ctor.GetParameters(), ctor.Attributes, ctor.CallingConvention);
                    eventBuilder.SetCustomAttribute(ctor, attr.Values);
                }
            }
        }

        /// <summary>
        /// Adds one warning per array-typed managed field, and only for persistent types with
        /// verbose mode 1 or higher. Each warning is passed to both AddLocation and Add.
        /// </summary>
        internal void CheckType(EnhancerErrorList errors)
        {
            if (this.IsPersistent)
            {
                EnhancedAssemblyBuilder genAssembly = (EnhancedAssemblyBuilder)this.genAssembly;
                if (genAssembly.GetVerboseMode() >= 1)
                {
                    System.Reflection.FieldInfo[] fields = this.GetManagedPCFields();
                    foreach (System.Reflection.FieldInfo fi in fields)
                    {
                        if (fi.FieldType.IsArray)
                        {
                            string		txt = "Explicit change tracking required for the array field " + fi.DeclaringType.FullName + "." + fi.Name;
                            // Error code -1 and null file, method and index fill the unused slots
                            // of the error record.
                            EnhancerError err = new EnhancerError(null, txt, -1, fi.DeclaringType.FullName, null, fi.Name, null, EnhancerError.MSGTYPE.TYPE_WARNING);
                            errors.AddLocation(err);
                            errors.Add(err);
                        }
                    }
                }
            }
        }
        
        public Type GetOriginalType()
        {
            return origType;
        }

        public override bool IsPersistent
        {
            // Computed from the original type on every read rather than cached.
            get { return Util.IsPersistentType(origType); }
        }


        internal override bool IsInterface
        {
            get { return origType.IsInterface; }
        }

		public override bool UseAppId
		{
			get { return (origAppIdType != null); }
		}
		
		public override Type AppIdType
		{
			get { return origAppIdType; }
		}

        private bool IsPKField(string fieldName)
        {
            if (origAppIdType == null)
                return false;
            // GetFields returns only public fields, so a non-public field of the identity type
            // never matches.
            FieldInfo[] appIdFields = origAppIdType.GetFields();
            foreach (FieldInfo fi in appIdFields)
                if (fi.Name == fieldName)
                    return true;
            return false;
        }
        
        /// <summary>
		/// Same as Type.GetInterfaces, except that it skips interfaces already implemented
        /// by the base type unless the type itself declares one of their target methods.
		/// </summary>
		static private Type[] GetImplementedIfcs (Type t)
		{
			// For example, if the base implements IDisposable and this type adds IComparable,
			// IComparable is kept. IDisposable is kept only if the interface map lists a target
			// method declared by this type itself.
			ArrayList baseIfcs = empty;
			if (t.BaseType != null)
			{
				Type[] if1 = t.BaseType.GetInterfaces();
				if (if1 != null && if1.Length > 0)
				{
					baseIfcs = new ArrayList (if1.Length);
					baseIfcs.AddRange (if1);
				}
			}
			ArrayList skippedIfcs = new ArrayList ();
			Type[] implementedIfcs = t.GetInterfaces();
			foreach (Type ifc in implementedIfcs)
			{
				// Despite its name, skippedIfcs collects the interfaces that will be declared, not
				// the ones left out.
				if (! baseIfcs.Contains (ifc))
				{
					skippedIfcs.Add (ifc);
				}
				else
				{
                    // GetInterfaceMap reports which method implements each interface slot; one
                    // slot owned by t is enough to keep the interface.
                    foreach(MethodInfo method in t.GetInterfaceMap(ifc).TargetMethods)
                    {
                        if (method.DeclaringType == t)
                        {
                            skippedIfcs.Add(ifc);
                            break;
                        }
                    }
				}
			}
			return (Type[])skippedIfcs.ToArray (typeof(Type));
		}

        /// <summary>
        /// Adds the inheritance.
        /// </summary>
        public void AddInheritence()
        {
            // Enums already got their structure in InitGeneratedTypeForEnum.
            if (origType.IsEnum)
                return;

            // Interfaces have no parent class, so only classes and structs call SetParent.
            if (! origType.IsInterface)
            {
                Type baseClass = origType.BaseType;
                // If the base class is also being generated, the new type derives from its
                // builder; otherwise from the original base.
                IType genBaseType = genAssembly.GetGeneratedTypeByType(baseClass);
                if (genBaseType != null)
                    baseClass = genBaseType.SystemType;
                classTypeBuilder.SetParent(baseClass);
            }

            Type[] _ifcs = GetImplementedIfcs (origType);
			// Stores the kept interfaces in the inherited ifcs field before they are attached.
			ifcs = _ifcs;
			for (int j = 0; j < _ifcs.Length; j++)
            {
                IType t = genAssembly.GetGeneratedTypeByType(_ifcs[j]);
                if (t != null)
                    classTypeBuilder.AddInterfaceImplementation(t.SystemType);
                else
                    classTypeBuilder.AddInterfaceImplementation(_ifcs[j]);
            }
        }

        /// <summary>
        /// Defines the Overrides (the body will be defined later).
        /// </summary>
        /// <param name="moduleReader">The module reader.</param>
        public void AddOverrides(ModuleReader moduleReader)
        {
            // Methodes
            MethodInfo[] methods = origType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            for (int i = 0; i < methods.Length; i++)
            {
                // Only methods that the module records as explicit overrides produce an override
                // entry; all other methods are skipped.
                MethodInfo baseMethodInfo = moduleReader.GetMethodOverride(methods[i]);
                if (baseMethodInfo != null)
                {
                    EnhancedAssemblyBuilder genAssembly = (EnhancedAssemblyBuilder)this.genAssembly;
                    // Both sides are translated to generated methods, so the methods must already
                    // have been declared by the constructor. An overridden method outside the
                    // generated set is used as it stands.
                    MethodInfo method = genAssembly.GetGeneratedMethod(methods[i]);
                    MethodInfo declMethod = genAssembly.GetGeneratedMethod(baseMethodInfo);
                    if (declMethod == null)
                        declMethod = baseMethodInfo;
                    this.classTypeBuilder.DefineMethodOverride(method, declMethod);
                }
            }
        }


        /// <summary>
        /// Walks up the base chain recursively and returns true as soon as any class carries the
        /// attribute with Verifiable set. It returns false once the chain ends at null.
        /// </summary>
        private static bool HasPersistentVersion(Type type)
        {
            if (type != null)
            {
                OpenAccess.PersistentAttribute pc = (OpenAccess.PersistentAttribute)Attribute.GetCustomAttribute(type, typeof(OpenAccess.PersistentAttribute));
                if (pc != null && pc.Verifiable)
                    return true;
                return HasPersistentVersion(type.BaseType);
            }
            return false;
        }

        /// <summary>
        /// True only for the topmost Verifiable class in a hierarchy. With A verifiable and B : A
        /// also verifiable, A returns true and B returns false. A type without the attribute
        /// returns false.
        /// </summary>
        public bool ShouldGeneratePersistentVersion()
        {
            Type type = this.GetOriginalType();
            if (type == null)
                return false;
            OpenAccess.PersistentAttribute pc = (OpenAccess.PersistentAttribute)Attribute.GetCustomAttribute(type, typeof(OpenAccess.PersistentAttribute));
            if (pc == null)
                return false;
            return pc.Verifiable && !HasPersistentVersion(type.BaseType);
        }

        private void InitGeneratedTypeForEnum(ModuleBuilder module, ModuleReader reader)
        {
            // Enum.GetNames and Enum.GetValues both order by value, so index i pairs each name
            // with its own value.
            String[] names = Enum.GetNames(origType);
            Array values = Enum.GetValues(origType);

            // create the class type builder

            this.classTypeBuilder = genAssembly.GetTypeBuilderByType(origType, true, false);

            //
            // define the non static enum field
            Type underType = Enum.GetUnderlyingType(origType);
            // FamANDAssem (2) combined with Family (4) gives the Public access value (6). This
            // instance field is public and special-named, as the enum value field must be.
            FieldBuilder eValue = classTypeBuilder.DefineField(ENUM_VALUE_FIELD_NAME, underType, FieldAttributes.FamANDAssem | FieldAttributes.Family | FieldAttributes.SpecialName | FieldAttributes.RTSpecialName);

            // define the static enum fields
            for (int i = 0; i < names.Length; i++)
            {
                // Each named constant is a public static literal typed as the enum builder itself,
                // with its constant set from the underlying value below.
                FieldBuilder staticFB = classTypeBuilder.DefineField(names[i], classTypeBuilder, FieldAttributes.FamANDAssem | FieldAttributes.Family | FieldAttributes.Static | FieldAttributes.Literal);
                // set the constant value according to the type
                TypeCode tc = Type.GetTypeCode(underType);
                // The boxed value is cast to the underlying primitive type before SetConstant. An
                // underlying type missing from this switch, for example Char, ends enhancement
                // with an EnhancerException.
                switch (tc)
                {
                    case TypeCode.String:
                        staticFB.SetConstant((string)values.GetValue(i));
                        break;
                    case TypeCode.Byte:
                        staticFB.SetConstant((byte)values.GetValue(i));
                        break;
                    case TypeCode.SByte:
                        staticFB.SetConstant((sbyte)values.GetValue(i));
                        break;
                    case TypeCode.Int16:
                        staticFB.SetConstant((short)values.GetValue(i));
                        break;
                    case TypeCode.UInt16:
                        staticFB.SetConstant((ushort)values.GetValue(i));
                        break;
                    case TypeCode.Int32:
                        staticFB.SetConstant((int)values.GetValue(i));
                        break;
                    case TypeCode.UInt32:
                        staticFB.SetConstant((uint)values.GetValue(i));
                        break;
                    case TypeCode.Int64:
                        staticFB.SetConstant((long)values.GetValue(i));
                        break;
                    case TypeCode.UInt64:
                        staticFB.SetConstant((ulong)values.GetValue(i));
                        break;
                    case TypeCode.Boolean:
                        staticFB.SetConstant((bool)values.GetValue(i));
                        break;
                    default:
                        throw new EnhancerException("Internal error: Unexpected  TypeCode for Enum " + origType.FullName);
                }

                // set the custom attributes
                CustomAttributeInfo[] attributes = reader.GetCustomAttributes(origType.GetField(staticFB.Name));
                // Enum fields are registered as transient with the default fetch-group value and
                // no primary-key role, so no accessors are generated for them.
                AddField(staticFB, true, default(ConfigCollector.DFG), false);
                foreach (CustomAttributeInfo attr in attributes)
                {
                    ConstructorInfo ctor = attr.ConstructorInfo;
                    TypeBuilder typeBuilder = genAssembly.GetTypeBuilderByType(ctor.DeclaringType);
                    if (typeBuilder != null)
                        ctor = genAssembly.GetCtorForTypeBuilder(typeBuilder, ctor.GetParameters(), ctor.Attributes, ctor.CallingConvention);
                    staticFB.SetCustomAttribute(ctor, attr.Values);
                }
            }

            // The value field is registered last, after all the named constants.
            AddField(eValue, true, default(ConfigCollector.DFG), false);
        }
    }
}
