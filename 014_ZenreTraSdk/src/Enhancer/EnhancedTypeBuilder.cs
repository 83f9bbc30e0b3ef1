using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections;
using System.Runtime.InteropServices;

using ZenreTra.Sdk.Reflector;
using OpenAccess;
using OpenAccess.SPI.dataobjects;
using OpenAccess.SPI;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// Contains the metadata for a OpenAccess-enhanced class.
	/// </summary>
	internal sealed class EnhancedTypeBuilder :  GeneratedType {
		internal const string ENUM_VALUE_FIELD_NAME = "value__";
		// the original type
		private Type origType;
		private Type origAppIdType;

		private static ArrayList empty = new ArrayList();

		public EnhancedTypeBuilder(EnhancedAssemblyBuilder genAss, Type pcClass, ModuleBuilder module, ModuleReader reader)
			: base(genAss) {
			// get the original type
			this.origType = pcClass;
			PersistentAttribute genAttr = OpenAccess.SPI.dataobjects.Util.GetPersistentAttribute(this.origType);
			if (genAttr != null)
				this.origAppIdType = genAttr.ApplicationIdentity;
			// adding support for Enum
			// just add all of the fielts with constants
			// and do the initialization manually
			if (this.origType.IsEnum)
				InitGeneratedTypeForEnum(module, reader);
			else {
				// create the TypeBuilder for this
				classTypeBuilder = genAssembly.GetTypeBuilderByType(this.origType, true, false);

				// add method descriptors for generated methods
				if (this.IsEmbedded) {
					if (this.IsPersistent) {
						this.AddMethod("OpenAccessEnhancedInitobj", (MethodAttributes.Static
							| (MethodAttributes.Private
							| MethodAttributes.SpecialName
							| MethodAttributes.RTSpecialName)),
							null, null);
						AddConstructor(classTypeBuilder,
							(System.Reflection.MethodAttributes.Private)
							| (System.Reflection.MethodAttributes.SpecialName),
							new Type[0]);

						//	add replace method
						Type[] colType1 = new Type[] { typeof(OpenAccess.SPI.dataobjects.StateManager) };
						this.AddMethod("OpenAccessEnhancedReplaceStateManager", (System.Reflection.MethodAttributes.Static
							| (System.Reflection.MethodAttributes.Private
							| System.Reflection.MethodAttributes.Final
							| System.Reflection.MethodAttributes.SpecialName
							| System.Reflection.MethodAttributes.RTSpecialName)),
							null, colType1);
						this.AddMethod("OpenAccessEnhancedInitEmbedded", (System.Reflection.MethodAttributes.Static
							| (System.Reflection.MethodAttributes.Private
							| System.Reflection.MethodAttributes.Final
							| System.Reflection.MethodAttributes.SpecialName
							| System.Reflection.MethodAttributes.RTSpecialName)),
							null, new Type[] { typeof(int) });

						this.AddMethod("OpenAccessEnhancedReplaceFlags", (System.Reflection.MethodAttributes.Static
							| (System.Reflection.MethodAttributes.Private
							| System.Reflection.MethodAttributes.Final
							| System.Reflection.MethodAttributes.SpecialName
							| System.Reflection.MethodAttributes.RTSpecialName)),
							null, new Type[] { typeof(SByte) });

						this.AddMethod("OpenAccessEnhancedProvideField", (System.Reflection.MethodAttributes.Private
							| System.Reflection.MethodAttributes.SpecialName
							| System.Reflection.MethodAttributes.RTSpecialName),
							null, new Type[] { typeof(int) });

						this.AddMethod("OpenAccessEnhancedReplaceField", (System.Reflection.MethodAttributes.Private
							| System.Reflection.MethodAttributes.SpecialName
							| System.Reflection.MethodAttributes.RTSpecialName),
							null, new Type[] { typeof(int) });

						// manadatory fields
						this.AddMethod("OpenAccessEnhancedReplaceFlags", (System.Reflection.MethodAttributes.Static
							| (System.Reflection.MethodAttributes.Private
							| System.Reflection.MethodAttributes.SpecialName
							| System.Reflection.MethodAttributes.RTSpecialName)),
							null, null);
					}
				}

				// add all of the members from the original class
				FieldInfo[] origFields = pcClass.GetFields(BindingFlags.Static
				                                           | BindingFlags.Public
				                                           | BindingFlags.NonPublic
				                                           | BindingFlags.Instance
				                                           | BindingFlags.DeclaredOnly);

				for (int i = 0; i < origFields.Length; ++i) {
					Type fieldType = null;
					// Field types that are also being regenerated are swapped for their builders;
					// any other type, including framework types, is used unchanged.
					fieldType = genAssembly.GetBuilderByType(origFields[i].FieldType);
					if (fieldType == null)
						fieldType = origFields[i].FieldType;

					// Fields backed by an RVA data blob are copied as initialized data; such a
					// field keeps its raw bytes and gets no marshal info from the else branch.
					byte[] fieldValue = reader.GetInitializedData(origFields[i]);
					FieldBuilder fb = null;
					if (fieldValue != null)
						fb = classTypeBuilder.DefineInitializedData(origFields[i].Name, fieldValue, origFields[i].Attributes);
					else {        // define field with no initial value
						fb = classTypeBuilder.DefineField(origFields[i].Name, fieldType, origFields[i].Attributes);

						// add marshal info
						if ((origFields[i].Attributes & FieldAttributes.HasFieldMarshal) != 0) {
							UnmanagedType ut;
							// The HasFieldMarshal flag promises marshal metadata, so a flagged
							// field without it means the reader and the flags disagree, and the
							// build stops here.
							if (reader.GetMarshal(origFields[i], out ut) == true) {
								fb.SetMarshal(UnmanagedMarshal.DefineUnmanagedMarshal(ut));
							} else {
								throw new EnhancerException("Internal error: field " + pcClass.FullName + "::" + origFields[i].Name +
									" should have FieldMarshal but none was found!");
							}
						}
					}

					// constants must be handled separately
					if (origFields[i].IsLiteral)
						fb.SetConstant(origFields[i].GetValue(null));

					// add custom attributes
					CustomAttributeInfo[] attrs = reader.GetCustomAttributes(origFields[i]);
					foreach (CustomAttributeInfo cai in attrs) {
						ConstructorInfo ci = cai.ConstructorInfo;
						// Attribute constructors whose type is itself being regenerated must be
						// resolved against the new TypeBuilder, or the attribute would point at
						// the old assembly.
						TypeBuilder tb = genAssembly.GetTypeBuilderByType(ci.DeclaringType);
						if (tb != null)
							ci = genAssembly.GetCtorForTypeBuilder(tb, ci.GetParameters(), ci.Attributes, ci.CallingConvention);
						fb.SetCustomAttribute(ci, cai.Values);
					}

					// add descriptor
					bool transient = ConfigCollector.IsTransient(origFields[i]);
					AddField(fb, transient, ConfigCollector.IsInDefaultFetchGroup(origFields[i]), IsPKField(fb.Name));

					// add generated methods for pc fields
					if (this.IsPersistent && !transient && !origFields[i].IsStatic && !origFields[i].IsInitOnly) {
						MethodAttributes mAttr = (MethodAttributes)(MethodAttributes.Private
						                                            | (MethodAttributes.UnmanagedExport
						                                               | MethodAttributes.SpecialName));
						// Embedded types are reached through a by-reference pointer, so the
						// accessor's first parameter is the managed pointer type "T&" from the
						// module; other persistent types pass the instance type itself.
						Type ptrType = this.IsEmbedded ? module.GetType(this.SystemType.FullName + '&') : this.SystemType;
						this.AddMethod((EnhancedTypeBuilder.GETPREFIX + origFields[i].Name), mAttr, fieldType, new Type[] { ptrType }, true);
						this.AddMethod((EnhancedTypeBuilder.SETPREFIX + origFields[i].Name), mAttr, null, new Type[] { ptrType, fieldType }, true);
					}
				}

				// get the constructors for the original class
				ConstructorInfo[] constructors;
				// A persistent class copies only instance constructors; a non-persistent class
				// also keeps its static constructor.
				if (this.IsPersistent)
					// instance constructors for the persistent class
					constructors = pcClass.GetConstructors((BindingFlags)(((System.Reflection.BindingFlags.Instance
					                                                        | BindingFlags.NonPublic)
					                                                       | BindingFlags.Public)));
				else
					// all constructors for the non-persistent class
					constructors = pcClass.GetConstructors((BindingFlags)((((System.Reflection.BindingFlags.Instance
					                                                          | BindingFlags.NonPublic)
					                                                         | BindingFlags.Public)
					                                                        | BindingFlags.Static)));

				// add constructors for the generated type
				for (int i = 0; i < constructors.Length; ++i) {
					ParameterInfo[] origParams = constructors[i].GetParameters();

					// find GeneratedTypes for parameters, take their builders
					Type[] parameters = genAss.GetParamTypes(origParams, Util.CanonicalFullName(pcClass));

					AddConstructor(
						classTypeBuilder,
						constructors[i].Attributes,
						constructors[i].GetMethodImplementationFlags(),
						constructors[i].CallingConvention,
						parameters, origParams);
				}

				// get the methods for the original class
				MethodInfo[] methods = pcClass.GetMethods((BindingFlags)((((System.Reflection.BindingFlags.Static
				                                                           | BindingFlags.Public)
				                                                          | BindingFlags.NonPublic)
				                                                         | BindingFlags.Instance)
				                                                        | BindingFlags.DeclaredOnly));

				// add methods for the generated type
				for (int i = 0; i < methods.Length; ++i) {
					// Methods are declared in two passes: the first creates the builder, so the
					// second can attach signature, marshalling and P/Invoke data after the
					// parameter types are resolved.
					MethodBuilder mb = AddMethodPass1(methods[i].Name, methods[i].Attributes, methods[i].CallingConvention,
					                                 methods[i]);

					ParameterInfo[] origParams = methods[i].GetParameters();

					// find GeneratedTypes for return type and parameters, take their builders
					Type[] parameters = genAss.GetParamTypes(origParams, Util.CanonicalFullName(pcClass), methods[i].Name);
					Type returnType = genAss.GetReturnType(methods[i].ReturnType);

					PInvokeMethodInfo pinvokeInfo = null;
					// marshal return type
					bool isFieldMarshalRT = false;
					// Used only when the reader reports return-type marshal info; I4 is a
					// placeholder that the second pass ignores when isFieldMarshalRT is false.
					UnmanagedType unmanagedET = UnmanagedType.I4;
					UnmanagedType[] unmanagedTypes = new UnmanagedType[parameters.Length];
					// find marshal info for return type
					isFieldMarshalRT = reader.GetMarshal(methods[i], out unmanagedET);
					// find marshal info for parameters
					for (int j = 0; j < parameters.Length; ++j) {
						// Each parameter flagged with HasFieldMarshal must yield marshal info, or
						// the build fails with the parameter's zero-based index.
						if (((origParams[j].Attributes & ParameterAttributes.HasFieldMarshal) != 0) == true) {
							if (reader.GetMarshal(origParams[j], out unmanagedTypes[j]) == false) {
								throw new EnhancerException("Internal error: expected FieldMarshal for parameter #" + j +
									" of " + pcClass.FullName + "::" + methods[i].Name + " but none was found");
							}
						}
					}
					// get PInvoke stuff
					if ((methods[i].Attributes & MethodAttributes.PinvokeImpl) != 0) {
						pinvokeInfo = reader.GetPInvokeMethodInfo(methods[i]);
					}
					AddMethodPass2(mb, methods[i].Name, methods[i].Attributes, methods[i].GetMethodImplementationFlags(),
					              methods[i].CallingConvention, returnType, parameters, origParams,
					              pinvokeInfo, isFieldMarshalRT, unmanagedET, unmanagedTypes);
				}

				// get the properties for the original class
				PropertyInfo[] properties = pcClass.GetProperties((BindingFlags)((((System.Reflection.BindingFlags.Static
				                                                                   | BindingFlags.Public)
				                                                                  | BindingFlags.NonPublic) | BindingFlags.Instance)
				                                                                | BindingFlags.DeclaredOnly));

				// add properties
				for (int i = 0; i < properties.Length; ++i) {
					// for both getter and setter find generated types and take their builders
					Type[] indexParameters = genAss.GetParamTypes(properties[i].GetIndexParameters(), Util.CanonicalFullName(pcClass));
					Type propertyType = genAss.GetReturnType(properties[i].PropertyType);

					PropertyBuilder pb = classTypeBuilder.DefineProperty(properties[i].Name, properties[i].Attributes, propertyType, indexParameters);

					// look for getter method
					MethodBuilder mb = (MethodBuilder)GetMethod(("get_" + properties[i].Name), indexParameters);
					if (mb != null)
						pb.SetGetMethod(mb);

					// look for setter method
					Type[] setParameters = new Type[indexParameters.Length + 1];
					indexParameters.CopyTo(setParameters, 0);
					// The value slot uses the regenerated property type, matching how the
					// setter method was registered.
					setParameters[setParameters.Length - 1] = propertyType;
					mb = (MethodBuilder)GetMethod(("set_" + properties[i].Name), setParameters);
					if (mb != null)
						pb.SetSetMethod(mb);

					// add custom attributes
					CustomAttributeInfo[] attrs = reader.GetCustomAttributes(properties[i]);
					foreach (CustomAttributeInfo cai in attrs) {
						ConstructorInfo ci = cai.ConstructorInfo;
						TypeBuilder tb = genAssembly.GetTypeBuilderByType(ci.DeclaringType);
						if (tb != null)
							ci = genAssembly.GetCtorForTypeBuilder(tb, ci.GetParameters(), ci.Attributes, ci.CallingConvention);
						pb.SetCustomAttribute(ci, cai.Values);
					}
				}

				// get the events for the original class
				EventInfo[] events = origType.GetEvents((BindingFlags)((((System.Reflection.BindingFlags.Static
				                                                         | BindingFlags.Public) | BindingFlags.NonPublic) | BindingFlags.Instance)
				                                                      | BindingFlags.DeclaredOnly));

				// add events
				for (int i = 0; i < events.Length; ++i) {
					// find generated type for event handler
					Type eventHandlerType = null;
					Type tmp = genAssembly.GetBuilderByType(events[i].EventHandlerType);

					if (tmp != null)
						eventHandlerType = tmp;
					else
						eventHandlerType = events[i].EventHandlerType;

					// create the event
					EventBuilder eb = classTypeBuilder.DefineEvent(events[i].Name, events[i].Attributes, eventHandlerType);

					// add event accessor methods
					Type[] parameters = new Type[] { events[i].EventHandlerType };
					MethodBuilder accessor = (MethodBuilder)GetMethod(("add_" + events[i].Name), parameters);
					MethodBuilder remover = (MethodBuilder)GetMethod(("remove_" + events[i].Name), parameters);
					MethodBuilder raiser = null;
					MethodInfo raiserInfo = events[i].GetRaiseMethod();
					if (raiserInfo != null)
						raiser = (MethodBuilder)GetMethod(raiserInfo.Name, genAssembly.GetParamTypes(raiserInfo.GetParameters(), Util.CanonicalFullName(pcClass)));

					if (accessor != null)
						eb.SetAddOnMethod(accessor);
					if (remover != null)
						eb.SetRemoveOnMethod(remover);
					if (raiser != null)
						eb.SetRaiseMethod(raiser);

					// Event attributes are rebound exactly as for fields and properties.
					CustomAttributeInfo[] attrs = reader.GetCustomAttributes(events[i]);
					foreach (CustomAttributeInfo cai in attrs) {
						ConstructorInfo ci = cai.ConstructorInfo;
						TypeBuilder tb = genAssembly.GetTypeBuilderByType(ci.DeclaringType);
						if (tb != null)
							ci = genAssembly.GetCtorForTypeBuilder(tb, ci.GetParameters(), ci.Attributes, ci.CallingConvention);
						eb.SetCustomAttribute(ci, cai.Values);
					}
				}
			}
		}

		/// <summary>
		/// Adds one warning per array field of a persistent type, because element changes inside an
		/// array are not tracked automatically; this runs only at verbose level 1 or higher.
		/// </summary>
		internal void CheckType(EnhancerErrorList errors) {
			// write warning for persistent arrays
			if (!this.IsPersistent) {
				return;
			}
			EnhancedAssemblyBuilder asm = (EnhancedAssemblyBuilder)genAssembly;
			if (asm.GetVerboseMode() < 1) {
				return;
			}
			FieldInfo[] fis = GetManagedPCFields();
			foreach (FieldInfo fi in fis) {
				if (fi.FieldType.IsArray) {
					string s = "Explicit change tracking required for the array field " + fi.DeclaringType.FullName + "." + fi.Name;
					EnhancerError ee = new EnhancerError(null, s, -1, fi.DeclaringType.FullName, null, fi.Name, null, EnhancerError.MSGTYPE.TYPE_WARNING);
					// The warning is recorded both as a location and as a list entry.
					errors.AddLocation(ee);
					errors.Add(ee);
				}
			}
		}

		public Type GetOriginalType() {
			return this.origType;
		}

		// IType Members
		#region Overrides of GeneratedType

		/// <summary>
		/// Gets whether the class type is persistent.
		/// </summary>
		public override System.Boolean IsPersistent {
			get {
				return Util.IsPersistentType(origType);
			}
		}

		/// <summary>
		/// Gets whether the class type is an interface.
		/// </summary>
		internal override System.Boolean IsInterface {
			get {
				return origType.IsInterface;
			}
		}

		// appid type
		/// <summary>
		/// Returns true if an application identity type is set for this type.
		/// </summary>
		public override System.Boolean UseAppId {
			get {
				return (origAppIdType != null);
			}
		}

		/// <summary>
		/// Gets the appid type this type will use.
		/// </summary>
		public override Type AppIdType {
			get {
				return origAppIdType;
			}
		}

		/// <summary>
		/// A field belongs to the primary key when the application-identity class has a public
		/// field of the same name; without an identity type no field is part of the key.
		/// </summary>
		private bool IsPKField(string fieldName) {
			if (origAppIdType == null)
				return false;

			FieldInfo[] fi = origAppIdType.GetFields();
			for (int count = 0; count < fi.Length; count++)
				if (fi[count].Name == fieldName)
					return true;
			return false;
		}
		#endregion

		#region Helper Methods

		// implemented interfaces
		private static Type[] GetImplementedIfcs(Type t) {
			return t.GetInterfaces();
		}
		#endregion

		#region Build Type Members
		/// <summary>
		/// Helper method.
		/// </summary>
		public void AddInheritence()
		{
			if (origType.IsEnum)
				return;
			// add parent class
			if (!origType.IsInterface) {
				Type t = origType.BaseType;
				IType tb = genAssembly.GetGeneratedTypeByType(t);
				if (tb != null)
					t = tb.SystemType;
				this.classTypeBuilder.SetParent(t);
			}

			// add implemented interfaces
			Type[] ifs = GetImplementedIfcs(origType);
			// Keeps the original, unmapped interface list in the inherited field.
			ifcs = ifs;
			for (int i = 0; i < ifs.Length; ++i) {
				// find generated type
				IType tb = genAssembly.GetGeneratedTypeByType(ifs[i]);
				if (tb != null) {
					classTypeBuilder.AddInterfaceImplementation(tb.SystemType);
				} else {
					classTypeBuilder.AddInterfaceImplementation(ifs[i]);
				}
			}

		}

		/// <summary>
		/// Helper method.
		/// </summary>
		public void AddOverrides(ModuleReader moduleReader) {
			MethodInfo[] m = origType.GetMethods((BindingFlags)((((System.Reflection.BindingFlags.Static
			                                                      | BindingFlags.Public) | BindingFlags.NonPublic)
			                                                     | BindingFlags.Instance)
			                                                    | BindingFlags.DeclaredOnly));
			for (int i = 0; i < m.Length; ++i) {
				MethodInfo remoteMethod = null;

				remoteMethod = moduleReader.GetMethodOverride(m[i]);
				if (remoteMethod != null) {
					EnhancedAssemblyBuilder ass = (EnhancedAssemblyBuilder)genAssembly;
					// The declaring method is always looked up among generated methods with no
					// fallback, so it must have been added by the constructor pass.
					MethodInfo methodDecl = ass.GetGeneratedMethod(m[i]);

					MethodInfo methodBody = ass.GetGeneratedMethod(remoteMethod);
					if (methodBody == null)
						methodBody = remoteMethod;

					classTypeBuilder.DefineMethodOverride(methodDecl, methodBody);
				}
			}

		}

		/// <summary>
		/// Helper method.
		/// </summary>
		private static bool HasPersistentVersion(Type type) {
			if (type != null) {
				PersistentAttribute persistent = (PersistentAttribute)Attribute.GetCustomAttribute(type, typeof(OpenAccess.PersistentAttribute));
				if (persistent != null && persistent.Verifiable) {
					return true;
				} else {
					return HasPersistentVersion(type.BaseType);
				}
			} else {
				return false;
			}
		}

		/// <summary>
		/// Helper method.
		/// </summary>
		public bool ShouldGeneratePersistentVersion() {
			Type type = GetOriginalType();
			if (type == null) return false;
			PersistentAttribute persistent = (PersistentAttribute)Attribute.GetCustomAttribute(type, typeof(OpenAccess.PersistentAttribute));
			if (persistent == null) return false;
			return persistent.Verifiable && !HasPersistentVersion(type.BaseType);
		}

		/// <summary>
		/// Adds support for Enum by defining the value field and a field for
		/// each of the Enum values.
		/// </summary>
		/// <param name="module"></param>
		/// <param name="reader"></param>
		private void InitGeneratedTypeForEnum(ModuleBuilder module, ModuleReader reader) {
			String[] values = Enum.GetNames(this.origType);
			// GetNames and GetValues are both sorted by the members' unsigned magnitude, so index
			// i in each array refers to the same member.
			Array order = Enum.GetValues(this.origType);

			// create type
			classTypeBuilder = genAssembly.GetTypeBuilderByType(this.origType, true, false);

			// get underlying type
			Type underlyingType = Enum.GetUnderlyingType(this.origType);

			// create the value from the original class
			FieldBuilder valueField = classTypeBuilder.DefineField(ENUM_VALUE_FIELD_NAME, underlyingType,
				FieldAttributes.Public | FieldAttributes.RTSpecialName | FieldAttributes.SpecialName);

			for (int i = 0; i < values.Length; ++i) {
				FieldBuilder custInfo = classTypeBuilder.DefineField(values[i], classTypeBuilder,
					FieldAttributes.Public | FieldAttributes.Static | FieldAttributes.Literal);

				// Each constant is cast to the exact underlying primitive type, because
				// SetConstant needs a value of the field's storage type; casting the boxed enum to
				// the wrong width throws.
				switch (Type.GetTypeCode(underlyingType)) {
					case TypeCode.Byte:
						custInfo.SetConstant((byte)order.GetValue(i));
						break;
					case TypeCode.SByte:
						custInfo.SetConstant((sbyte)order.GetValue(i));
						break;
					case TypeCode.Int16:
						custInfo.SetConstant((short)order.GetValue(i));
						break;
					case TypeCode.UInt16:
						custInfo.SetConstant((ushort)order.GetValue(i));
						break;
					case TypeCode.Int32:
						custInfo.SetConstant((int)order.GetValue(i));
						break;
					case TypeCode.UInt32:
						custInfo.SetConstant((uint)order.GetValue(i));
						break;
					case TypeCode.Int64:
						custInfo.SetConstant((long)order.GetValue(i));
						break;
					case TypeCode.UInt64:
						custInfo.SetConstant((ulong)order.GetValue(i));
						break;
					case TypeCode.String:
						custInfo.SetConstant((string)order.GetValue(i));
						break;
					case TypeCode.Boolean:
						custInfo.SetConstant((bool)order.GetValue(i));
						break;
					// Any underlying type not listed above stops the enhancement.
					default:
						throw new EnhancerException("Internal error: Unexpected  TypeCode for Enum " + this.origType.FullName);
				}

				// add custom attributes
				CustomAttributeInfo[] attrs = reader.GetCustomAttributes(this.origType.GetField(custInfo.Name));
				// Enum fields are always registered as transient, so no field accessors are
				// generated for them.
				AddField(custInfo, true, default(ConfigCollector.DFG), false);
				foreach (CustomAttributeInfo cai in attrs) {
					ConstructorInfo ci = cai.ConstructorInfo;
					TypeBuilder tb = genAssembly.GetTypeBuilderByType(ci.DeclaringType);
					if (tb != null)
						ci = genAssembly.GetCtorForTypeBuilder(tb, ci.GetParameters(), ci.Attributes, ci.CallingConvention);
					custInfo.SetCustomAttribute(ci, cai.Values);
				}
			}
			// The value field is registered last, after all members.
			AddField(valueField, true, default(ConfigCollector.DFG), false);

		}
		#endregion

	}

	/// <summary>
	/// Contains error and warning messages generated by the enhancer.
	/// </summary>
	[Serializable()]
	public class EnhancerError {
		string fileName;      // path to the file 
		/// <summary>
		/// -1 means unknown; ToString prints a position only when both line and column are set.
		/// </summary>
		int line = -1;                 // line number
		int column = -1;                   // column number for the error
		string errTxt;        // error text 
		string exceptionString;  // exception stacktrace
		int errCode;          // ErrorNumber
		string className;
		string methodName;
		string fieldName;
		string indexName;

		/// <summary>
		/// Determines the type of message.
		/// </summary>
		public enum MSGTYPE : int {
			/// <summary>
			/// Default (error)
			/// </summary>
			TYPE_ERROR = 0,
			/// <summary>
			/// Warning
			/// </summary>
			TYPE_WARNING = 1,
			/// <summary>
			/// Info
			/// </summary>
			TYPE_INFO = 2
		}

		MSGTYPE msgType = MSGTYPE.TYPE_ERROR;

		/// <summary>
		/// Constructor. creates an EnhancerError instance with just an errorText.
		/// </summary>
		/// <param name="errTxt">the error text</param>
		public EnhancerError(string errTxt) {
			this.errTxt = errTxt;
		}

		/// <summary>
		/// Constructor. creates an EnhancerError instance with a filename and an errorText.
		/// </summary>
		/// <param name="fileName">the source code file</param>
		/// <param name="errTxt">the error text</param>
		public EnhancerError(string fileName, string errTxt) {
			this.fileName = fileName;
			this.errTxt = errTxt;
		}

		/// <summary>
		/// Constructor. creates an EnhancerError instance with a filename and an errorText.
		/// </summary>
		/// <param name="fileName">the source code file</param>
		/// <param name="errTxt">the error text</param>
		/// <param name="type">the type of the error message </param>
		public EnhancerError(string fileName, string errTxt, MSGTYPE type)
			: this(fileName, errTxt) {
			msgType = type;
		}

		/// <summary>
		/// Constructor. creates an EnhancerError instance with a filename, errorText, errorCode and class/method/field/index name.
		/// </summary>
		/// <param name="fileName">the source code file</param>
		/// <param name="errTxt">the error text</param>
		/// <param name="errCode">the error number</param>
		/// <param name="inClass">Name of the class where the error occured</param>
		/// <param name="inMethod">Name of the method where the error occured</param>
		/// <param name="inField">Name of the field where the error occured</param>
		/// <param name="inIndex">Name of the index where the error occured</param>
		/// <param name="type">the type of the error message </param>
		public EnhancerError(string fileName, string errTxt, int errCode, string inClass, string inMethod, string inField, string inIndex, MSGTYPE type)
			: this(fileName, errTxt, type) {
			this.errCode = errCode;
			this.className = inClass;
			this.methodName = inMethod;
			this.fieldName = inField;
			this.indexName = inIndex;
		}

#region Properties
		/// <summary>
		/// FileName property.
		/// </summary>
		public string FileName {
			get {
				return fileName;
			}
			set {
				fileName = value;
			}
		}

		/// <summary>
		/// Line property.
		/// </summary>
		public int Line {
			get {
				return line;
			}
			set {
				line = value;
			}
		}

		/// <summary>
		/// Column property.
		/// </summary>
		public int Column {
			get {
				return column;
			}
			set {
				column = value;
			}
		}

		/// <summary>
		/// ExceptionString property.
		/// </summary>
		public string ExceptionString {
			get {
				return exceptionString;
			}
			set {
				exceptionString = value;
			}
		}

		/// <summary>
		/// ClassName property.
		/// </summary>
		public string ClassName {
			get {
				return className;
			}
		}

		/// <summary>
		/// MethodName property.
		/// </summary>
		public string MethodName {
			get {
				return methodName;
			}
		}

		/// <summary>
		/// FieldName property.
		/// </summary>
		public string FieldName {
			get {
				return fieldName;
			}
		}

		/// <summary>
		/// IndexName property.
		/// </summary>
		public string IndexName {
			get {
				return indexName;
			}
		}

		/// <summary>
		/// ErrorText property.
		/// </summary>
		public string ErrorText {
			get {
				return errTxt;
			}
		}

		/// <summary>
		/// ErrorNumber property.
		/// </summary>
		public int ErrorNumber {
			get {
				return errCode;
			}
		}

		/// <summary>
		/// Returns true if this error is a warning.
		/// </summary>
		public bool IsWarning {
			get {
				return msgType == MSGTYPE.TYPE_WARNING;
			}
		}

		/// <summary>
		/// Returns true if this error is an info.
		/// </summary>
		public bool IsInfo {
			get {
				return msgType == MSGTYPE.TYPE_INFO;
			}
		}

		/// <summary>
		/// Returns true if this error is an error.
		/// </summary>
		public bool IsError {
			get {
				return msgType == MSGTYPE.TYPE_ERROR;
			}
		}

		/// <summary>
		/// Composes a detailed description of the exception.
		/// </summary>
		public string DetailedErrorMessage {
			// Each context part is appended only when non-null, e.g. "bad type [class=A]
			// [field=f]"; a stack trace follows on its own lines.
			get {
				return errTxt
					+ (className != null ? " [class=" + className + "]" : "")
					+ (methodName != null ? " [method=" + methodName + "]" : "")
					+ (fieldName != null ? " [field=" + fieldName + "]" : "")
					+ (indexName != null ? " [index=" + indexName + "]" : "")
					+ (exceptionString != null ? "\nExceptionString:\n" + exceptionString : "");
			}
		}
#endregion

		/// <summary>
		/// Method to override string for EnhErrorList.
		/// </summary>
		public override string ToString() {

			string fst = "";
			switch (msgType) {
				case MSGTYPE.TYPE_ERROR:
					fst = "Error: ";
					break;
				case MSGTYPE.TYPE_WARNING:
					fst = "Warning: ";
					break;
				case MSGTYPE.TYPE_INFO:
					fst = "";
					break;
			}
			// "(12,4)" appears only when both line and column are set; one -1 suppresses the
			// position entirely.
			string fln = (line == -1 || column == -1
				? ""
				: "(" + line + "," + column + ")");
			// The separator ": " follows the file name only when the name is non-empty; info
			// messages carry no prefix.
			return fileName + fln + (fileName != null && fileName.Length > 0 ? ": " : "") + fst + DetailedErrorMessage;
		}


	}  // class
}  // namespace
