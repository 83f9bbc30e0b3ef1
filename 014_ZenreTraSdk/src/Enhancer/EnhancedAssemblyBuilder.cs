/*
 * Produces an enhanced copy of a loaded single-module assembly with Reflection.Emit and saves it
 * to disk. EnhanceAssembly defines a save-only dynamic assembly from the input's name and optional
 * key file, then copies the resources. It defines a TypeBuilder for every type, nesting each under
 * its declaring type, and wraps each type in a registered EnhancedTypeBuilder. It orders
 * interfaces before classes, wires inheritance and overrides, and checks application-identity
 * rules. EnhanceClass then emits each type after its declaring and base types; persistent types
 * are made persistence capable and every type is made persistent aware. The remaining helpers map
 * original reflection members to their generated counterparts, and they rely on moduleBuilder and
 * symbolwriters being set during EnhanceAssembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Reflection.Emit;
using System.Resources;
using OpenAccess.Sdk.Enhancer;
using System.Diagnostics.SymbolStore;
using System.Runtime.InteropServices;

using OpenAccess;
using ZenreTra.Sdk.Reflector;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// Uses the lookup tables of GeneratedAssembly (generated types, type builders,
	/// classInfoByName) as the shared registry through which all the methods below find each
	/// other's work.
	/// </summary>
	internal class EnhancedAssemblyBuilder : GeneratedAssembly
	{
		private System.Reflection.Assembly inAssembly;
		/// <summary>
		/// Output path. Its directory decides where the dynamic assembly is created, and its file
		/// name is used both as the module name and for Save.
		/// </summary>
		private string assemblyFileName;
		/// <summary>
		/// Set only inside EnhanceAssembly. GetBuilderByType and GetGeneratedMethod dereference it,
		/// so they depend on EnhanceAssembly having started.
		/// </summary>
		private EnhancedModuleBuilder moduleBuilder;
		private EnhancerErrorList errors;
		private AssemblyLoader assemblyLoader;
		/// <summary>
		/// Created for each module pass and disposed and nulled at the end of it. EnhanceOneClass
		/// passes the current value to PersistentAwareness, so it is only meaningful while classes
		/// are being enhanced.
		/// </summary>
		private SymbolDocMap symbolwriters;
		/// <summary>
		/// At 2 or above, info messages are added for a missing debug-symbol file and for each
		/// enhanced class.
		/// </summary>
		private int verboseMode = 1;
		/// <summary>
		/// Cleared before each WriteOut; anything stored here while WriteOut runs is rethrown by
		/// EnhanceClass once the TypeResolve handler has been detached.
		/// </summary>
		internal Exception exceptionInResolveHandler;

		/// <summary>
		/// Only stores its arguments; no work happens until EnhanceAssembly is called.
		/// </summary>
		internal EnhancedAssemblyBuilder(Assembly inAss, string outAssemblyFileName, AssemblyLoader assLoader, EnhancerErrorList errs, int verbMode)
		{
			this.inAssembly = inAss;
			this.assemblyFileName = outAssemblyFileName;
			this.errors = errs;
			this.assemblyLoader = assLoader;
			this.verboseMode = verbMode;
		}

		/// <summary>
		/// Runs the whole pipeline and returns the saved AssemblyBuilder. The string argument
		/// becomes the single constructor argument of the EnhancedAttribute that is placed on the
		/// output assembly.
		/// </summary>
		internal Assembly EnhanceAssembly(string secret)
		{
			// The name is cloned so that setting KeyPair and CodeBase below leaves the input
			// assembly's name untouched.
			AssemblyName an = (AssemblyName) inAssembly.GetName().Clone();
			byte[] publicKey = null;
			object[] attribs;
			attribs = inAssembly.GetCustomAttributes(
					  typeof(AssemblyKeyFileAttribute),
					  true);
			
			// A key file is read only when exactly one AssemblyKeyFileAttribute is found,
			// inherited ones included; with none, the cloned name is used without a key pair.
			if (attribs.Length == 1)
			{
				// a key file is declared.
				AssemblyKeyFileAttribute kfa;
				kfa = (AssemblyKeyFileAttribute) attribs[0];
				if (kfa.KeyFile != null && kfa.KeyFile != "")
				{
					try
					{
						FileStream fs;			
						// A relative key-file path is resolved against the current directory. The
						// whole file becomes the key pair, and any failure while opening or
						// reading it is rethrown as an EnhancerException naming the file.
						fs = new FileStream(kfa.KeyFile,FileMode.Open,FileAccess.Read);
						publicKey = new byte[fs.Length];
						fs.Read(publicKey,0, publicKey.Length);
						fs.Close();
						an.KeyPair = new StrongNameKeyPair(publicKey);
					}
					catch (Exception ex1)
					{
						throw new EnhancerException("Could not open the key file for this assembly: " +
							kfa.KeyFile + "\n\tReason: " + ex1.Message);
					}
				}
			}

			an.CodeBase = null;
			string outdir = Path.GetDirectoryName(assemblyFileName);
			// Path.GetDirectoryName returns an empty string for a bare name such as "out.dll", so
			// in that case the output directory is the current directory.
			outdir = outdir == "" ? System.Environment.CurrentDirectory : outdir;
			AssemblyBuilder ab1 = null;

			try
			{				
				// The output directory is given here, which is why Save later receives only the
				// file name.
				ab1 = AppDomain.CurrentDomain.DefineDynamicAssembly(an, AssemblyBuilderAccess.Save, outdir);
			}
			catch(ArgumentException)
			{
				// if public key used
				if (publicKey != null)
				{
					// When the name is rejected and key bytes were read, the definition is retried
					// with those bytes set as a public key only, instead of a full key pair.
					an.KeyPair = null;
					an.SetPublicKey(publicKey);
					ab1 = AppDomain.CurrentDomain.DefineDynamicAssembly(an, AssemblyBuilderAccess.Save, outdir);
				}

			}

			Module[] mods = inAssembly.GetLoadedModules();
			// Only single-module assemblies are accepted. As a result, the loop below runs once
			// and mreader, which is built from mods[0], matches the module being processed.
			if (mods.Length != 1)
			{
				throw new EnhancerException("Multi-file assemblies are not supported.");
			}

			string outfile = Path.GetFileName(assemblyFileName);

			// The builder receives this object so it can call back into the registry; the output
			// module takes the output file's name.
			moduleBuilder = new EnhancedModuleBuilder(ab1, mods[0], outfile,this);

			try
			{
				// module builder
				// create resources
				ModuleBuilder mb = moduleBuilder.Builder;
				// Resources are copied before any type is defined in the module.
				CopyAssemblyResources(inAssembly, ab1, mb);

				ModuleReader mreader = assemblyLoader.GetModuleReader(mods[0]);

				for (int modi = 0; modi < mods.Length; ++modi)
				{	
					// usually only one module in a .NET assembly
					bool hasDbgSymbols = moduleBuilder.DebugSymbols != null;
					if (!hasDbgSymbols && verboseMode >= 2)
					{
						string wmsg = "No debug symbols found for " + outfile;
						EnhancerError we = new EnhancerError(outfile, wmsg, -1, null, null, null, null,
							EnhancerError.MSGTYPE.TYPE_INFO);
						errors.Add(we);
					}
					symbolwriters = new SymbolDocMap(mb, hasDbgSymbols);
									
					System.Type[] types = null;

					try
					{
						// GetTypes throws ReflectionTypeLoadException when any type cannot be
						// loaded. The rethrown message includes only the first loader exception's
						// text.
						types = mods[modi].GetTypes();
					}
					catch (ReflectionTypeLoadException ex1)
					{
						Exception[] ex2 = ex1.LoaderExceptions;

						String aLoaderMsg;
						if ( (ex2 != null) && (ex2.Length > 0) )
							aLoaderMsg = "(LoaderException: " + ex2[0].Message + ")";
						else
							aLoaderMsg = "";
						
						
						System.Exception rex = new EnhancerException(ex1.Message
												+ " Please make sure that all referenced assemblies are passed to the enhancer." 
												+ aLoaderMsg);
						throw (rex);
					}

					// All TypeBuilders exist before any wrapper is created, so references between
					// types in this module can resolve to builders whatever order the types come
					// in.
					PrepareBuilders(types, mb);

					EnhancedTypeBuilder[] classInfos = new EnhancedTypeBuilder[types.Length];
					int i = 0;
					foreach (System.Type type in types)
					{
						classInfos[i] = CreateEnhancedTypeBuilder(type, mb, mreader);
						i++;
					}
					// Interfaces move to the front, base interfaces before derived ones, so
					// EnhanceClasses handles them before any class.
					classInfos = SortInterfaces(classInfos);
					// Inheritance is wired only after every type of the module is registered,
					// because AddInheritence walks the whole registry.
					AddInheritence();
					// Application-identity rules are checked before any IL is emitted, so an
					// invalid model fails early.
					CheckAppIdRestrictions(classInfos);
					AddOverrides(mreader);

					foreach (EnhancedTypeBuilder eci in classInfos)
					{
						int n = eci.SlotCount ;
					}



					EnhanceClasses(mb, classInfos, moduleBuilder.DebugSymbols);
					MethodInfo entryPoint = inAssembly.EntryPoint;
					if (entryPoint != null)
					{
						// The entry point is set after enhancement because it is looked up as a
						// MethodBuilder on the generated declaring type.
						SetEntryPointMethod(ab1, mb, entryPoint, mreader.PEFileKinds);
					}
					moduleBuilder.CopyCustomAttrForModule(mreader);
					// The per-module symbol map is released here, after every class of the module
					// is written.
					symbolwriters.Dispose();
					symbolwriters = null;
				}

				CopyCustomAttrForAssembly(mreader, inAssembly, ab1);
				Type[] ctorArgsType = new Type[]{typeof(string)};
				// Looks up the public EnhancedAttribute constructor that takes one string.
				ConstructorInfo infoCtor = typeof(OpenAccess.RT.EnhancedAttribute).GetConstructor(ctorArgsType);
				object[] ctorArgs = new Object[]{(System.Object) secret};
				CustomAttributeBuilder infoAttr = new CustomAttributeBuilder(infoCtor, ctorArgs);
				ab1.SetCustomAttribute(infoAttr);

				// The marker type is created last, after all copied and generated types.
				AddInfoClass(moduleBuilder.Builder);
			}

			finally
			{
				// The module builder is disposed whether enhancement succeeds or throws; Save is
				// reached only if the try block completes.
				moduleBuilder.Dispose();
			}
		
			{
				DateTime t3 = System.DateTime.Now;
				// Only the file name is passed, because the directory was already fixed in
				// DefineDynamicAssembly.
				ab1.Save(Path.GetFileName(assemblyFileName));

				{
					DateTime t4 = System.DateTime.Now;
					DBG.WriteLine("Assembly.Save " + (t4 - t3));
		
					return ab1;
				}
			}
		}

		/// <summary>
		/// Returns an array of the same length with all interfaces first, ordered by
		/// SortInterfacesByInheritance, followed by the non-interfaces in their original order. For
		/// example, [ClassA, IDerived, IBase] becomes [IBase, IDerived, ClassA].
		/// </summary>
		private static EnhancedTypeBuilder[] SortInterfaces(EnhancedTypeBuilder[] classes)
		{
			EnhancedTypeBuilder[] sorted = new EnhancedTypeBuilder[classes.Length];
			int sidx = 0;
			// Assemble all interfaces

			foreach (EnhancedTypeBuilder eci in classes)
			{
				if (eci.IsInterface)
				{
					sorted[sidx++] = eci;
				}
			}

			// At this point sidx equals the number of interfaces, so the classes continue right
			// after them.
			SortInterfacesByInheritance(ref sorted, sidx);

			foreach (EnhancedTypeBuilder eci in classes)
			{
				if (!eci.IsInterface)
				{
					sorted[sidx++] = eci;
				}
			}
			return sorted;
		}

		
		/// <summary>
		/// Reorders the first count entries in place. Each pass takes the head of a work list. If
		/// any interface the head inherits (GetInterfaces includes indirect ones) is still
		/// unplaced, the head goes to the back; otherwise it takes the next output slot. For
		/// example, with [IDerived, IBase], IDerived is postponed, IBase lands at index 0 and
		/// IDerived at index 1.
		/// </summary>
		private static void SortInterfacesByInheritance(ref EnhancedTypeBuilder[] ifcs, int count)
		{
			ArrayList iflist = new ArrayList();

			for (int i = 0; i < count; i++)
			{
				iflist.Add(ifcs[i]);
			}

			int sortedIdx = 0;

			while (iflist.Count > 0)
			{
				EnhancedTypeBuilder current = (EnhancedTypeBuilder)iflist[0];
				iflist.RemoveAt(0);
				bool subInterfaceFound = false;
				System.Type[] subs = current.GetOriginalType().GetInterfaces();

				foreach (System.Type ctSub in subs)
				{
					foreach (EnhancedTypeBuilder eci in iflist)
					{
						// Types are matched by canonical full name because ctSub is a runtime type
						// while eci wraps a builder.
						if (Util.CanonicalFullName(ctSub) == eci.FullName)
						{
							 subInterfaceFound = true;
							// we have found a sub interface, that is not yet
							// sorted. so cancel search.
							break;
						}
					}

					// we have found a sub interface, that is not yet
					// sorted. so cancel search.
					if (subInterfaceFound)
					{
						break;
					}
				}
				
				if (subInterfaceFound)
				{
					// postpone handling till we have handled all
					// interfaces derived from this one.
					iflist.Add(current);
				}
				else
				{
					// This one is the sortest interface so far.
					// Move it at the beginning of the list.
					ifcs[sortedIdx++] = current;
				}
				
			}
		}

		
		internal bool EnhanceClass( EnhancedTypeBuilder info, ModuleBuilder module, SymbolInfo dbgInfos)
		{
			if (info.Finished)
			{
				return false;
			}
			Stack st = new Stack();
			// Declaring type must be generated first
			for (System.Type msystype = info.SystemType.DeclaringType;
				msystype != null;
				msystype = msystype.DeclaringType)
			{
				EnhancedTypeBuilder minfo = (EnhancedTypeBuilder)GetGeneratedTypeByType(msystype);
				if (minfo != null && !minfo.Finished)
				{
					st.Push(minfo);
				}
			}

			EnhanceRequiredClasses(st, module, dbgInfos);

			Stack stbase = new Stack();

			// Base types must be generated first
			for (System.Type baseType = info.SystemType.BaseType;
				baseType != null;
				baseType = baseType.BaseType)					
			{
				// Only needed for inheritance of literal constants
				EnhancedTypeBuilder baseinfo = (EnhancedTypeBuilder)GetGeneratedTypeByTypeNonDerivatedOnly(baseType);
				
				// this could be null for non generated literal constants
				if (baseinfo != null)
				{
					stbase.Push(baseinfo);
				}
			}
			EnhanceRequiredClasses(stbase, module, dbgInfos);

			// Checked again because the recursive calls above may already have finished this type.
			if ( ! info.Finished)
			{
				EnhanceOneClass(info, module, dbgInfos);

				// While WriteOut runs, the AppDomain's TypeResolve event is routed to a
				// ResolveHelper configured with this builder, the module and the symbols; the
				// finally block detaches it even if WriteOut throws.
				ResolveHelper resolveHelper = new ResolveHelper();
				resolveHelper.Configure(this, module, dbgInfos);
				ResolveEventHandler handler = new ResolveEventHandler(resolveHelper.callback);
				AppDomain.CurrentDomain.TypeResolve += handler;

				exceptionInResolveHandler = null;

				try
				{
					info.WriteOut();
				}
				finally
				{
					AppDomain.CurrentDomain.TypeResolve -= handler;
				}
				
				if (exceptionInResolveHandler != null)
				{
					throw exceptionInResolveHandler;
				}
			}

			return true;
		}

		/// <summary>
		/// Pops until the stack is empty, skipping entries that an earlier recursive call has
		/// already finished.
		/// </summary>
		private void EnhanceRequiredClasses(System.Collections.Stack st, System.Reflection.Emit.ModuleBuilder module, SymbolInfo dbgInfos)
		{
			while (st.Count > 0)
			{
				EnhancedTypeBuilder minfo = (EnhancedTypeBuilder)st.Pop();
				if (!minfo.Finished)
				{
					EnhanceClass(minfo, module, dbgInfos);
				}
			}
		}

		/// <summary>
		/// Each class gets a fresh awareness and builder wired to the current symbolwriters. Only
		/// persistent classes are made persistence capable, but every class, persistent or not, is
		/// made persistent aware.
		/// </summary>
		private void EnhanceOneClass(EnhancedTypeBuilder info, System.Reflection.Emit.ModuleBuilder module,SymbolInfo dbgInfos)
		{
			PersistentAwareness awareness =
				new PersistentAwareness(this, dbgInfos, assemblyLoader, errors, symbolwriters);
			PersistentBuilder pbuilder =
				new PersistentBuilder(this, awareness, errors);

			if (info.IsPersistent)
			{
				pbuilder.MakePersistenceCapable(info,  module);

				if (verboseMode >= 2)
				{
					errors.AddCompilationInfo("", "Enhanced class " + info.SystemType.FullName);
				}
			}

			awareness.MakePersistentAware(info, module);
		}

		/// <summary>
		/// Defines a type with default attributes holding one static parameterless method whose
		/// body only returns. CreateType is called so the type is part of the saved module.
		/// </summary>
		private static void AddInfoClass(ModuleBuilder module)
		{
			TypeBuilder dummyType = module.DefineType("OpenAccessEnhancedModuleInfo");
			MethodBuilder dummyMethod = dummyType.DefineMethod("OpenAccessEnhancedDummy",
				MethodAttributes.Public | MethodAttributes.Static, null, null);
			ILGenerator gen = dummyMethod.GetILGenerator();
			gen.Emit(OpCodes.Ret);

			dummyType.CreateType();
		}

		/// <summary>
		/// A name that is absent from classInfoByName yields false; otherwise the answer comes from
		/// the original runtime type.
		/// </summary>
		internal bool IsPersistent(string fullClassName)
		{
			EnhancedTypeBuilder info = (EnhancedTypeBuilder) classInfoByName[fullClassName];
			return info != null && Util.IsPersistentType(info.GetOriginalType());
		}

		/// <summary>
		/// Returns normally when the external base already implements the persistence contract.
		/// Otherwise it records an error with location and throws.
		/// </summary>
		private void AssertIsEnhanced(System.Type pcBaseType, EnhancedTypeBuilder derivedClass)
		{
			if (!GeneratedType.ImplementsPC(pcBaseType))
			{
				string msg = "The persistent class '" + pcBaseType.FullName
					+ "' from the assembly '" + pcBaseType.Assembly
					+ "' located in '" + pcBaseType.Assembly.Location.ToString()
					+"' used as base class for '" + derivedClass.FullName
					+ "' is not enhanced. Please enhance the assembly " + pcBaseType.Assembly;

				EnhancerError ee = new EnhancerError(null, msg, -1,
					derivedClass.FullName, null, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
				errors.AddLocation(ee);
				throw new EnhancerException(ee);

			}
		}
		
		/// <summary>
		/// Walks from the type itself up to the root and keeps the last persistent type seen, which
		/// is the topmost one. Every persistent ancestor not generated here must already be
		/// enhanced. For C : B : A, all persistent with A external, the result is an ExternalType
		/// for A. When no base is persistent, a persistent type returns its own generated type.
		/// </summary>
		internal IType GetTopPersistentBaseClass(EnhancedTypeBuilder info)
		{
			System.Type pcBaseType = null;
			for (Type basetype = info.GetOriginalType();
				basetype != null;
				basetype = basetype.BaseType)
			{
				if (Util.IsPersistentType(basetype))
				{
					// pcBaseType is persistence capable
					pcBaseType = basetype;
					if (GetGeneratedTypeByType(pcBaseType) == null)
						AssertIsEnhanced(pcBaseType,info);
				}
			}
			
			if (pcBaseType != null)
			{
				IType result = GetGeneratedTypeByType(pcBaseType);
				if (result != null)
				{
					return result;
				}
				else
				{
					return new ExternalType(true, pcBaseType);
				}

			}
			
			return null;
		}

		/// <summary>
		/// Starts at the direct base and returns the nearest ancestor for which
		/// Util.IsPersistentType holds. A generated type is preferred; otherwise the ancestor must
		/// be enhanced and is wrapped as an ExternalType.
		/// </summary>
		internal IType GetPersistentBaseClass(EnhancedTypeBuilder info)
		{
			System.Type type = info.GetOriginalType().BaseType;
			while (type != null && !Util.IsPersistentType(type))
			{
				type = type.BaseType;
			}

			if (Util.IsPersistentType(type))
			{
				IType result = GetGeneratedTypeByType(type);
				if (result != null)
				{
					return result;
				}
				else
				{
					AssertIsEnhanced(type, info);
					return new ExternalType(true, type);
				}
			}

			return null;
		}

		/// <summary>
		/// Collects the unbroken persistent chain beginning with the type itself, so index 0 is
		/// always the type. For C : B : A, with C and B persistent and A not, the result is [C, B];
		/// a persistent type above A would not be included. CheckAppIdRestrictions relies on index
		/// 0 being the type itself.
		/// </summary>
		internal IType[] GetPersistentBases(EnhancedTypeBuilder info)
		{
			ArrayList bases = new ArrayList();
			Type type = info.GetOriginalType();
			while (Util.IsPersistentType(type))
			{
				bases.Add(type);
				type = type.BaseType;
			}
			if (bases.Count == 0)
			{
				IType[] res = new IType[0];
				return res;
			}

			IType[] result = new IType[bases.Count];

			for (int i = 0; i < result.Length; ++i)
			{
				System.Type ctype = (System.Type)bases[i];
				result[i] = GetGeneratedTypeByType(ctype);
				if (result[i] == null)
				{
					AssertIsEnhanced(ctype, info);
					result[i] = new ExternalType(true, ctype);
				}
			}
			return result;
		}

		internal string AssemblyFileName
		{
			get { return assemblyFileName; }
		}

		# region tools


		/// <summary>
		/// The base lookup is always made with assert and create off. When it fails and create is
		/// set, a builder is found for the element type and the constructed type is fetched from
		/// the module by full name. For example, Foo[] becomes GetType("Ns.Foo[]") over Foo's
		/// builder, and the result is then registered.
		/// </summary>
		public override Type GetBuilderByType(System.Type t, bool assert, bool create)
		{
			Type result = base.GetBuilderByType(t, false, false);

			if (result == null)
			{
				if (create)
				{
					Type elementType = Util.GetElementType(t);
					result = base.GetBuilderByType(elementType, false, false);
					if (result != null)
					{
						result = moduleBuilder.Builder.GetType(t.FullName);
						AddTypeBuilder(result);
					}

				}
			}
			if (assert && result == null)
			{
				throw new EnhancerException("Internal error: type builder not prepared: " +
					t.ToString());
			}
			return result;
		}

		/// <summary>
		/// Returns the original constructor when its declaring type is not generated here.
		/// Otherwise it matches the constructor by attributes and by parameter types mapped through
		/// GetParamTypes.
		/// </summary>
		internal ConstructorInfo GetGeneratedConstructor(ConstructorInfo origConstr)
		{
			ConstructorInfo result = origConstr;

			IType genDeclType =
				GetGeneratedTypeByType(origConstr.DeclaringType);

			ParameterInfo[] parameters = origConstr.GetParameters();
			System.Type[] paramTypes = GetParamTypes(parameters, Util.CanonicalFullName(origConstr.DeclaringType));

			if (genDeclType != null)
			{
				result = genDeclType.GetConstructor(
					origConstr.Attributes, paramTypes);
			}

			return result;
		}

		/// <summary>
		/// Handles three cases. With no declaring type, the method is returned as is. An array
		/// declaring type gets a module array method. A generated type is matched by name and
		/// parameters: mapped parameters for an EnhancedTypeBuilder, original ones for an
		/// ExternalType. Any other case returns null.
		/// </summary>
		internal MethodInfo GetGeneratedMethod(MethodInfo origMethod)
		{
			MethodInfo result = null;

			System.Type declType = origMethod.DeclaringType;
			if (declType == null)
			{
				// this is needed for array methods (usually TypeBuilder-types
				// are used for arrays.
				result = origMethod;
			}
			else
			{
				// Check whether the declType is an array:
				if (declType.FullName != null && declType.FullName.EndsWith("]") &&
					(declType.FullName.IndexOf('`') == -1))
				{
					Type atype = GetBuilderByType(declType);
					if (atype != null)
					{
						ParameterInfo[] parameters = origMethod.GetParameters();
						System.Type[] paramTypes = GetParamTypes(parameters, Util.CanonicalFullName(declType));

						// The return type is mapped with create set, so an array of a prepared
						// type is registered as a side effect; otherwise the original return type
						// is kept.
						Type returnType = GetBuilderByType(origMethod.ReturnType, false, true);
						if (returnType == null)
						{
							returnType = origMethod.ReturnType;
						}
						result = moduleBuilder.Builder.GetArrayMethod(
							atype, origMethod.Name, CallingConventions.Standard | CallingConventions.HasThis, returnType, paramTypes);
					}
				}
				else
				{
					IType itype = GetGeneratedTypeByType(declType);
					ParameterInfo[] parameters = origMethod.GetParameters();

					if (itype is EnhancedTypeBuilder)
					{
						System.Type[] paramTypes = GetParamTypes(parameters, Util.CanonicalFullName(declType));

						result = itype.GetMethod(origMethod.Name, paramTypes);
					}
					else if (itype is ExternalType)
					{
						System.Type[] paramTypes = new System.Type[parameters.Length];
						for (int i = 0; i < parameters.Length; i++)
						{
							paramTypes[i] = parameters[i].ParameterType;
						}
						
						result = itype.GetMethod(origMethod.Name, paramTypes);
					}
				}
			}
			
			return result;
		}

		/// <summary>
		/// Returns the <code>System.Reflection.FieldInfo</code> for
		/// <paramref name="fieldInfo"/>. This can be either a
		///  <code>System.Reflection.Emit.FieldBuilder</code> or a
		/// <code>System.Reflection.FieldInfo</code>
		/// </summary>
		/// <param name="fieldInfo">Original Reflection <code>
		/// System.Reflection.FieldInfo</code></param>
		/// <returns>A <code>System.Reflection.FieldInfo</code>
		/// (depending on parameter)</returns>
		internal FieldInfo GetGeneratedFieldInfo(FieldInfo fieldInfo)
		{
			FieldInfo result = null;
			IType typ = null;
			
			System.Type declType = fieldInfo.DeclaringType;

			if (declType != null)
			{
				// get type info
				typ = (EnhancedTypeBuilder) GetGeneratedTypeByType(declType);

			} else
			{
				// throw exception
				throw new EnhancerException("Global fields are not supported: " + fieldInfo.Name);
			}

			// A null lookup means the declaring type is not generated in this module, so the
			// original field is returned.
			if (typ != null)
			{
				// EnhancedTypeBuilder
				result = typ.GetField(fieldInfo.Name);
				
			} else
			{
				// ExternalType
				result = fieldInfo;
			}
			return result;
		}

		/// <summary>
		/// Reuses a registered wrapper if there is one. Otherwise it builds one, lets CheckType
		/// report problems into errors, and registers it before returning so that later lookups
		/// find it.
		/// </summary>
		private EnhancedTypeBuilder CreateEnhancedTypeBuilder(System.Type pcClass, ModuleBuilder module, ModuleReader reader)
		{
			EnhancedTypeBuilder info = (EnhancedTypeBuilder) GetGeneratedTypeByTypeNonDerivatedOnly(pcClass);
			if (info == null)
			{
				info = new EnhancedTypeBuilder(this, pcClass, module, reader);
				info.CheckType(errors);
				AddGeneratedType(info);
			}
			return info;
		}

		/// <summary>
		/// Enhances the classes in array order; EnhanceClass skips those already finished through
		/// dependency recursion. In debug mode a carriage-return progress counter overwrites itself
		/// on one line.
		/// </summary>
		private void EnhanceClasses(ModuleBuilder module, EnhancedTypeBuilder[] classes, SymbolInfo dbgInfos)
		{
			DateTime t1 = System.DateTime.Now;
			bool isDbg = DBG.Enabled;
			for (int i = 0; i < classes.Length; i++)
			{
				EnhanceClass(classes[i], module, dbgInfos);
				if (isDbg)
				{
					DBG.Write("\r " + i + "       ");
				}
			}
			DateTime t2 = System.DateTime.Now;
			DBG.WriteLine("\rEnhancing " + (t2 - t1));
		}

		private void SetEntryPointMethod(
			AssemblyBuilder assembly,
			ModuleBuilder modBuilder,
			MethodInfo origEntryPoint,
			PEFileKinds peFileKinds)
		{
			// The entry point is mapped to the generated MethodBuilder by name and by parameter
			// types run through GetParamTypes; the PE file kind comes from the module reader.
			EnhancedTypeBuilder tb = (EnhancedTypeBuilder) this.GetGeneratedTypeByType(origEntryPoint.DeclaringType);
			ParameterInfo[] parameters = origEntryPoint.GetParameters();
			System.Type[] tparams = GetParamTypes(parameters, Util.CanonicalFullName(origEntryPoint.DeclaringType));
			MethodBuilder entry = (MethodBuilder)tb.GetMethod(origEntryPoint.Name, tparams);
						
			assembly.SetEntryPoint(entry, peFileKinds);

			ISymbolWriter symWriter = modBuilder.GetSymWriter();
			// A user entry point is recorded, by method token, only when the module has a symbol
			// writer.
			if (symWriter != null)
			{
				MethodToken mt = entry.GetToken();
				symWriter.SetUserEntryPoint(new SymbolToken(mt.Token));
			}
			

		}

		private void CopyCustomAttrForAssembly(ModuleReader moduleReader, Assembly inAssembly, AssemblyBuilder assembly)
		{
			CustomAttributeInfo[] attributes = moduleReader.GetCustomAttributesForAssembly();
			foreach (CustomAttributeInfo an in attributes)
			{
				ConstructorInfo ci = an.ConstructorInfo;
				// An attribute whose constructor is declared in this module must point to the
				// builder's constructor; an attribute from another assembly keeps its own
				// constructor.
				TypeBuilder decl = GetTypeBuilderByType(ci.DeclaringType);
				if (decl != null)
				{
					ci = GetCtorForTypeBuilder(decl,
						ci.GetParameters(),
						ci.Attributes,
						ci.CallingConvention);
				}

				assembly.SetCustomAttribute(ci, an.Values);
			}
		}

		/// <summary>
		/// Copies each manifest resource. Resources that parse as a resource set are rewritten
		/// entry by entry, either as a linked resource when they name a file or as an embedded
		/// module resource. Resources that do not parse fall into the raw-byte copy in the catch
		/// block.
		/// </summary>
		private static void CopyAssemblyResources(Assembly inAssembly, AssemblyBuilder outAssembly, ModuleBuilder outModule)
		{
			String[] resourceNames = inAssembly.GetManifestResourceNames();
			for (int i = 0; i < resourceNames.Length; i++)
			{
				ManifestResourceInfo mri = inAssembly.GetManifestResourceInfo(resourceNames[i]);
				Stream reader = inAssembly.GetManifestResourceStream(resourceNames[i]);

				try
				{
					// This may throw ArgumentException if resource does not contain a ResourceSet

					RaldeVexResourceSet frs = new RaldeVexResourceSet(reader);
					IResourceWriter writer =  null;
					if (mri.FileName != null)
					{
						writer = outAssembly.DefineResource(resourceNames[i], "Description", mri.FileName);
						foreach (Object name in frs.Table.Keys)
						{
							writer.AddResource(name.ToString(), frs.Table[name]);
						}
						writer.Close();
					}
					else
					{
						writer = outModule.DefineResource(resourceNames[i], "Description");
						foreach (Object name in frs.Table.Keys)
						{
							writer.AddResource(name.ToString(), frs.Table[name]);
						}
					}
				}
				catch (ArgumentException ex)
				{
					// Save the binary resource - omit reserialization of the data
					// BEWARE: The _output field of the private implementation class is addressed here!

					// Dummy to get direct access to MemoryStream field:
					Object dummyRes = outModule.DefineResource(resourceNames[i], "Description");
					// Reaches the writer's internal MemoryStream through reflection and swaps in a
					// DisableableMemoryStream that wraps it, so the raw bytes go straight into the
					// resource's output.
					FieldInfo fieldOutput = dummyRes.GetType().GetField("_output", BindingFlags.Instance |
						BindingFlags.NonPublic);

					MemoryStream memoryStream = fieldOutput.GetValue(dummyRes) as MemoryStream;
					DisableableMemoryStream disMemoryStream = new DisableableMemoryStream(memoryStream);
					fieldOutput.SetValue(dummyRes, disMemoryStream);

					Stream inputStream = inAssembly.GetManifestResourceStream(resourceNames[i]);
					byte[] serializedResource = new byte[inputStream.Length];
					int bytesRead = inputStream.Read(serializedResource, 0, serializedResource.Length);

					// A short read abandons the copy with an EnhancerException that also carries
					// the original parse message.
					if (bytesRead != serializedResource.Length)
						throw new EnhancerException("Incorrect number of bytes read from embedded binary resource '" + resourceNames[i] + "': " + ex.Message);

					disMemoryStream.Write(serializedResource, 0, serializedResource.Length);

					disMemoryStream.Disabled = true;

				}
			}
		}

		private void PrepareBuilders (System.Type [] types, ModuleBuilder module)
		{
			foreach (System.Type type in types)
			{
				PrepareBuilder (type, module);
			}
		}

		/// <summary>
		/// Idempotent: a type that already has a builder is returned at once. Declaring types are
		/// prepared first through recursion because a nested type can only be defined on its
		/// parent's TypeBuilder. For A+B with A unprepared, A is defined first and B is then nested
		/// under it.
		/// </summary>
		private System.Type PrepareBuilder (System.Type t, ModuleBuilder module)
		{
			Type result = GetTypeBuilderByType(t, false, false);
			if (result != null)
				return result;

			System.Type origt = t.DeclaringType;
			TypeAttributes attributes = GetTypeAttributes(t);

			if (origt != null)
			{
				TypeBuilder ot = (TypeBuilder)PrepareBuilder(origt, module);
				// Enums get System.Enum as parent, and structs that IsSpecialStruct selects keep
				// their base and marshaled size. Other value types are reparented to
				// System.ValueType.
				if (t.IsEnum)
					result = 
						ot.DefineNestedType(t.Name, attributes, typeof(System.Enum));
				else if (IsSpecialStruct(t))
					result =
						ot.DefineNestedType(t.Name, attributes, t.BaseType, GetTypeSize(t));
				else
				{
					result =
						ot.DefineNestedType(t.Name, attributes);
					if (t.IsValueType)
                        ((TypeBuilder)result).SetParent(typeof (System.ValueType));
				}
			}
			else
			{
				string name = Util.CanonicalFullName(t);
				if (t.IsEnum)
					result =
						module.DefineType(name, attributes, typeof(System.Enum));
				else if (IsSpecialStruct(t))
					result = module.DefineType(name, t.Attributes, t.BaseType, GetPackingSize(t), GetTypeSize(t));
				else
				{
					result = module.DefineType(name, attributes);
					if (t.IsValueType)
                        ((TypeBuilder)result).SetParent(typeof(System.ValueType));
				}
					
			}

			AddTypeBuilder (result);
			// The by-ref form (for example "Ns.Foo&") is registered as well, so ref parameters of
			// this type map to the builder.
			AddTypeBuilder(module.GetType(result.FullName + "&"));
			return result;
		}

		internal void MakeGeneric(MethodBuilder builder, MethodInfo m)
		{
		}

		private void MakeGeneric(TypeBuilder builder, System.Type t)
		{
		}


		/// <summary>
		/// Clears RTSpecialName and HasSecurity and warns when either was set. For example,
		/// Public|HasSecurity becomes Public and adds one warning, recorded both with its location
		/// and in the list.
		/// </summary>
		private TypeAttributes GetTypeAttributes(System.Type t)
		{
			int mask = unchecked((int)(TypeAttributes.RTSpecialName | TypeAttributes.HasSecurity));
			TypeAttributes result = (TypeAttributes)(t.Attributes & (TypeAttributes)~mask);
			if (result != t.Attributes)
			{
				string msg = "Some attributes are removed from the nested type " + t.FullName
					+ ". Attributes before enhancement: " + t.Attributes
					+ ". Attributes after enhancement: " + result;
				EnhancerError ee = new EnhancerError(null, msg, -1,
					t.FullName, null, null, null, EnhancerError.MSGTYPE.TYPE_WARNING);
				errors.AddLocation(ee);
				errors.Add(ee);
			}
			return result;
		}

		private PackingSize GetPackingSize(System.Type t)
		{
			return PackingSize.Size1;
		}

		private int GetTypeSize(System.Type t)
		{
			// This is the unmanaged size as marshaled, not the managed field layout.
			return Marshal.SizeOf(t);
		}

		#endregion

		/// <summary>
		/// Walks every type in the registry, not only the array of the current pass.
		/// </summary>
		private void AddInheritence()
		{
			IDictionaryEnumerator e = GetGeneratedTypes();

			while (e.MoveNext())
			{
				EnhancedTypeBuilder tb = (EnhancedTypeBuilder) e.Value;
				tb.AddInheritence();
			}
		}

		private void AddOverrides(ModuleReader moduleReader)
		{

			IDictionaryEnumerator e = GetGeneratedTypes();

			while (e.MoveNext())
			{
				EnhancedTypeBuilder tb = (EnhancedTypeBuilder) e.Value;
				tb.AddOverrides(moduleReader);
			}
		}

		public int GetVerboseMode()
		{
			return verboseMode;
		}

		/// <summary>
		/// Runs in two passes. The first requires that, for each persistent class using application
		/// identity, every persistent base after index 0 neither uses application identity nor is
		/// concrete; for example, C with an identity over a non-abstract persistent B throws. The
		/// second pass validates the key type of each collected class.
		/// </summary>
		private void CheckAppIdRestrictions(EnhancedTypeBuilder[] classes)
		{
			ArrayList identityClasses = new ArrayList();
			foreach (EnhancedTypeBuilder info in classes)
			{
				if (info.IsPersistent && info.UseAppId)
				{
					IType[] iTypes = GetPersistentBases(info);
					for (int i = 1; i < iTypes.Length; ++i)
					{
						if (iTypes[i].UseAppId || !iTypes[i].SystemType.IsAbstract)
						{
							throw new EnhancerException("If application identity is specified for a class, it must not be specified again in any derived class and all persistent baseclasses must be abstract: " + info.FullName);
						}
					}
					identityClasses.Add(info);
				}
			}

			foreach (EnhancedTypeBuilder info in identityClasses)
			{
				if (info.SystemType.IsValueType || info.SystemType.IsInterface)
				{
					throw new EnhancerException("Application identity must not be declared for a System.ValueType or an interface: " + info.FullName);
				}

				System.Type keytype = info.AppIdType;
				if (!typeof(IObjectId).IsAssignableFrom(keytype))
				{
					throw new EnhancerException("Application identity type '" + keytype.FullName + "' must implement OpenAccess.IObjectId");
				}

				if (keytype.IsValueType || keytype.IsInterface)
				{
					throw new EnhancerException("Application identity type '" + keytype.FullName + "' must not be a value type or interface");
				}

				// GetConstructor with a type array finds public instance constructors only, so
				// both a public parameterless constructor and a public single-string constructor
				// must exist.
				if ((keytype.GetConstructor(new Type[] { }) == null) ||
					(keytype.GetConstructor(new Type[] { typeof(string) }) == null))
				{
					throw new EnhancerException("Application identity type '" + keytype.FullName + "' must define a public no-args constructor and a public constructor, that takes a single System.String argument");
				}

				// DeclaredOnly means the key type itself must declare these methods; overrides
				// inherited from a base class do not count.
				BindingFlags bindingAttr = BindingFlags.Public | BindingFlags.DeclaredOnly |
					BindingFlags.Instance;

				if (keytype.GetMethod("ToString", bindingAttr, null, new Type[] { }, null) == null
					|| keytype.GetMethod("GetHashCode", bindingAttr, null, new Type[] { }, null) == null
					|| keytype.GetMethod("Equals", bindingAttr, null, new Type[] { typeof(object) }, null) == null)
				{
					throw new EnhancerException("Application identity type '" + keytype.FullName + "' must override ToString(), GetHashCode() and Equals()");
				}

				// Every public field of the key type must match a persistent field of the class,
				// found recursively by name, with exactly the same type and a supported key type.
				FieldInfo[] fieldinfos = keytype.GetFields();

				if (fieldinfos.Length == 0)
				{
					throw new EnhancerException("Application identity type '" +
						keytype.FullName + "' must declare at least one public key field");
				}

				foreach (FieldInfo keyField in fieldinfos)
				{
					FieldInfo classField = info.GetPersistentFieldRecursive(keyField.Name);
					if (classField == null)
					{
						throw new EnhancerException("Application identity type '" +
							keytype.FullName + "' uses field '" + keyField.Name +
							"' that does not exist in " + info.FullName);
					}
					if (classField.FieldType != keyField.FieldType)
					{
						throw new EnhancerException("Application identity type '" +
							keytype.FullName + "' uses field '" + keyField.Name +
							"' that has a different type in " + info.FullName);
					}

					if (!CheckAppIdFieldType(keyField.FieldType))
					{
						throw new EnhancerException("Application identity type '" +
							keytype.FullName + "' uses field '" + keyField.Name +
							"' that has a unsupported type for key fields.");
					}
				}
			}
		}

		/// <summary>
		/// Only an exact match on one of these eight types passes; byte, decimal, enums and
		/// nullable forms are all rejected.
		/// </summary>
		private bool CheckAppIdFieldType(System.Type t)
		{
			if (t == typeof(string) || 
				t == typeof(short) ||
				t == typeof(int) || 
				t == typeof(long) || 
				t == typeof(double) ||
				t == typeof(float) ||
				t == typeof(System.DateTime) ||
				t == typeof(System.Guid))
			{
				return true;
			}
			return false;
		}


	}
	      
}
