/*
 * Builds an enhanced copy of a loaded assembly by re-creating every type of its single module with
 * Reflection.Emit and saving the result to disk. EnhanceAssembly drives the run: it copies the
 * assembly name, strong-name key, resources and attributes, prepares a type builder for each input
 * type, wraps each in an EnhancedTypeBuilder, orders interfaces before classes, checks application
 * identity rules and then enhances the classes. EnhanceClass recurses so that declaring types,
 * persistent base types and enhanced generic arguments are finished before the class that needs
 * them, and classesInProgress stops cycles. The GetGenerated... methods map original constructors,
 * methods and fields to their counterparts in the output module. The registered builders and the
 * symbolwriters field are shared state that must exist before any class is enhanced.
 */
#define ALLOW_FILTERED_EXC_HANDLING

using System;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.Collections;
using System.Resources;
using System.Security.Cryptography;

using Method = System.Reflection.Emit.MethodBuilder;

using ZenreTra.Sdk.Reflector;
using OpenAccess.Sdk.Enhancer;
using OpenAccess.Enhancer;


namespace ZenreTra.Sdk.Enhancer {

    /// <summary>
    /// 1) An assembly will be read. The AssemblyLoader and ModuleReader will
    ///    be used to get class information and and generate a list of 
    ///    EnhancedClassInfo objects (classes). 
    /// 2) The builder will be initialized for class and member generation.
    /// 3) Classes will be enhanced by using the builder, mainly: 
    ///    type declaration
    ///    persistent fields
    /// 4) Methods and custom mete data will be added 
    ///    persistent-access methods for fields
    ///    key methods for key fields
    /// 5) ModuleReader will be deleted. 
    /// 6) Using the AssemblyLoader, method bodies that are not generated must be analyzed 
    ///    and changed according to field acesses. 
    /// New methods have headers already and must not be analyzed. Additionally there
    /// exist methods that only serve the needs of the enhance method and should thus 
    /// also not be changed.
    /// </summary>
    internal class EnhancedAssemblyBuilder : GeneratedAssembly  
    {
        // output verbosity
        //0=quite
        //1=info
        //2=full
        private int verboseMode = 1;
        /// <summary>
        /// Source of the types, the name, the key file attribute, the resources and the entry
        /// point; it is only read, never changed.
        /// </summary>
        private Assembly inAssembly; // the original assembly that must be enhanced
        /// <summary>
        /// Full output path; its directory becomes the save directory of the dynamic assembly and
        /// its file name becomes both the module name and the saved file name.
        /// </summary>
        private string assemblyFileName; // my filename
        /// <summary>
        /// Created in EnhanceAssembly and disposed in its finally block, so members that use it,
        /// such as GetGeneratedMethod for array methods, only work during that call.
        /// </summary>
        private EnhancedModuleBuilder moduleBuilder;
        /// <summary>
        /// Collects warnings, infos and errors; fatal problems are also thrown as EnhancerException
        /// after being recorded.
        /// </summary>
        private EnhancerErrorList errors;
        private AssemblyLoader assemblyLoader;
        /// <summary>
        /// Set once per module inside the loop in EnhanceAssembly and disposed and cleared at the
        /// end of that iteration; EnhanceOneClass hands it to PersistentAwareness, so classes can
        /// only be enhanced while it is set.
        /// </summary>
        private SymbolDocMap symbolwriters;
        /// <summary>
        /// Cleared before a class is written out and rethrown afterwards when set; it is internal
        /// so that code outside this class can store a failure during the type resolve callback.
        /// </summary>
        internal Exception exceptionInResolveHandler;
        /// <summary>
        /// Holds the classes whose EnhanceClass call is still running, so a class reached again
        /// through a dependency cycle returns false instead of recursing forever.
        /// </summary>
        private Hashtable classesInProgress = new Hashtable();

        /// <summary>
        /// Only stores its arguments; no work happens until EnhanceAssembly is called.
        /// </summary>
        internal EnhancedAssemblyBuilder(Assembly inAss, string outAssemblyFileName, AssemblyLoader assLoader, EnhancerErrorList errs, int verbMode)
        {
            inAssembly = inAss;
            assemblyFileName = outAssemblyFileName;
            errors = errs;
            assemblyLoader = assLoader;
            verboseMode = verbMode;
        }

        /// <summary>
        /// Returns the saved output AssemblyBuilder; the string argument is embedded as the
        /// constructor argument of the EnhancedAttribute placed on the output assembly.
        /// </summary>
        internal  System.Reflection.Assembly EnhanceAssembly(string secret)
        {

            // create the new assembly using attrs from old assembly
            AssemblyName an = inAssembly.GetName();
            // A fresh AssemblyName is filled field by field so the output keeps the identity of
            // the input while the key pair and code base can be set independently.
            AssemblyName name = new AssemblyName(an.Name);
            name.CodeBase = an.CodeBase;
            name.CultureInfo = an.CultureInfo;
            name.Flags = an.Flags;
            name.HashAlgorithm = an.HashAlgorithm;
            name.Version = an.Version;
            name.VersionCompatibility = an.VersionCompatibility;
            // Only MSIL, None and X86 images pass; for example an input built for a 64-bit machine
            // stops the run with a fatal exception before anything is written.
            if (an.ProcessorArchitecture != ProcessorArchitecture.MSIL && 
                an.ProcessorArchitecture != ProcessorArchitecture.None && 
                an.ProcessorArchitecture != ProcessorArchitecture.X86) {
                throw new FatalEnhancerException("Enhancer does not support this Processor Architecture!"); 
            }

            // keep pe attributes
            System.Reflection.Module[] mods = inAssembly.GetLoadedModules();
			PortableExecutableKinds peKind;
			System.Reflection.ImageFileMachine ifm;
			// The PE kind and machine type of the first module are kept so Save can write the
			// output with the same image settings.
			mods[0].GetPEKind(out peKind, out ifm);

            // keep strong name
            byte[] publicKey = null;
            object[] attArray = inAssembly.GetCustomAttributes(typeof(AssemblyKeyFileAttribute), true);
            // A strong name is kept only when exactly one AssemblyKeyFileAttribute is present and
            // it names a non-empty file; the whole file is read into memory and used as the key
            // pair.
            if (attArray.Length == 1) {
                AssemblyKeyFileAttribute keyFileAttribute = (AssemblyKeyFileAttribute)attArray[0];
                if (keyFileAttribute.KeyFile != null && keyFileAttribute.KeyFile != "") {
                    try {
                        FileStream snkFile = new FileStream(keyFileAttribute.KeyFile, FileMode.Open, FileAccess.Read);
                        publicKey = new byte[snkFile.Length];
                        snkFile.Read(publicKey, 0, publicKey.Length);
                        snkFile.Close();
                        name.KeyPair = new StrongNameKeyPair(publicKey);
                    }
                    catch (Exception ex) {
                        // Any failure while opening or reading the key file is reported with the
                        // file name and the original message.
                        throw new EnhancerException("Could not open the key file for this assembly: " + keyFileAttribute.KeyFile + "\n\tReason: " + ex.Message);
                    }
                }
            }
            // The code base copied earlier is dropped so the dynamic assembly is not tied to the
            // input location.
            name.CodeBase = null;
            
            string path0 = Path.GetDirectoryName( assemblyFileName );
            // GetDirectoryName returns an empty string for a bare name, so for example "Out.dll"
            // is saved in the current directory.
            string path = (path0!="")?path0:Environment.CurrentDirectory;
            AssemblyBuilder outAssembly = null;
            try {
                outAssembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, path);
            } catch (ArgumentException) {
                // When the key bytes were rejected as a key pair, the assembly is defined again
                // with the same bytes set as the public key only; without a key file nothing is
                // retried.
                if (publicKey != null) {
                    name.KeyPair = null;
                    name.SetPublicKey(publicKey);
                    outAssembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, path);
                }
            }
            Module[] modules = inAssembly.GetLoadedModules();
            // Only single-module assemblies are accepted, so the module loop below runs exactly
            // once and modules[0] is the module being enhanced.
            if (modules.Length != 1) {
                throw new EnhancerException("Multi-file assemblies are not supported.");
            }
            string filename = Path.GetFileName(assemblyFileName);
            moduleBuilder = new EnhancedModuleBuilder(outAssembly, modules[0], filename, this);

            try 
            {
                ModuleBuilder outModule = moduleBuilder.Builder;

                // Resources are copied before any type is defined.
                CopyAssemblyResources(inAssembly, outAssembly, outModule);

                // The reader for the input module is shared by type builder creation, override
                // generation, entry point lookup and the copying of module and assembly
                // attributes.
                ModuleReader moduleReader = assemblyLoader.GetModuleReader(modules[0] );

                // for now, no support for multi-file assemblies
                for (int i = 0; i < modules.Length; i++) {
                    // The info message about missing debug symbols is only recorded at full
                    // verbosity.
                    bool hasDebugSymbols = !(moduleBuilder.DebugSymbols == null);
                    if (!hasDebugSymbols && verboseMode >= 2) {
                        string noSymbolsMessage = "No debug symbols found for " + filename;
                        EnhancerError noSymbolsInfo = new EnhancerError(filename, noSymbolsMessage, -1, null, null, null, null, EnhancerError.MSGTYPE.TYPE_INFO);
                        errors.Add(noSymbolsInfo);
                    }
                    // The symbol map is created per module and knows whether debug symbols exist,
                    // so later emitted code can decide whether to carry sequence points.
                    this.symbolwriters = new SymbolDocMap(outModule, hasDebugSymbols);
                    Type[] types = null;
                    try {
                        types = modules[i].GetTypes();
                    } catch (ReflectionTypeLoadException loadEx) {
                        Exception[] loaderExceptions = loadEx.LoaderExceptions;
                        string loaderInfo = (loaderExceptions != null && loaderExceptions.Length > 0) ? "(LoaderException: " + loaderExceptions[0].Message + ")" : "";
                        throw new EnhancerException(loadEx.Message + " Please make sure that all referenced assemblies are passed to the enhancer." + loaderInfo);
                    }
                    
                    // Every type builder must exist before any EnhancedTypeBuilder is created,
                    // because signatures of fields and methods may refer to any type of the module
                    // and GetBuilderByType throws when a builder is not prepared.
                    this.PrepareBuilders( types, outModule );

                    // One EnhancedTypeBuilder per input type, in the order returned by GetTypes
                    // before sorting.
                    EnhancedTypeBuilder[] eci = new EnhancedTypeBuilder[types.Length];
                    int index = 0;
                    foreach (Type type in types) {
                        eci [index] = CreateEnhancedTypeBuilder(type, outModule, moduleReader);
                        index++;
                    }
                    // Interfaces are moved to the front, base interfaces before derived ones, so a
                    // type's interfaces are enhanced before the types that use them.
                    eci = SortInterfaces(eci);
                    // add inheritence
                    AddInheritence();

                    //application identities restrictions are checked immediately 
                    CheckAppIdRestrictions(eci);
                    // add methods to activate interception
                    AddOverrides(moduleReader);

                    foreach( EnhancedTypeBuilder enhb in eci)
                    {
                        int SlotCount = enhb.SlotCount;
                    }

                    // EnhanceClasses may enhance classes out of array order because EnhanceClass
                    // first enhances the classes a class depends on.
                    EnhanceClasses(outModule, eci, moduleBuilder.DebugSymbols);
                    MethodInfo meth = inAssembly.EntryPoint;
                    
                    // The entry point can only be set after enhancement, because it is looked up
                    // on the generated type's methods.
                    if ( meth != null )
                        SetEntryPointMethod(outAssembly, outModule, meth, moduleReader.PEFileKinds);

                    moduleBuilder.CopyCustomAttrForModule(moduleReader);
                    // Disposed per module before the assembly-level work starts.
                    this.symbolwriters.Dispose();
                    this.symbolwriters = null;
                } // end of huge for loop

                // Assembly attributes are copied after all type builders exist, so attributes
                // using types of this module can be redirected to their builders.
                CopyCustomAttrForAssembly(moduleReader, inAssembly, outAssembly);

                
                // Mark the geberated assembly so we can skip enhancement next time,
                // when one of the fully qualified file names is specified on 
                // commandline again.
                Type[] emptyTypeArray = new Type[] { typeof(string) };
                // Looks up the EnhancedAttribute constructor taking one string; the array holds
                // typeof(string) despite its name.
                ConstructorInfo customConstr = typeof(OpenAccess.RT.EnhancedAttribute).GetConstructor(emptyTypeArray);
                object[] customConstrArgs = new object[] { secret };
                CustomAttributeBuilder attribute = new CustomAttributeBuilder(customConstr, customConstrArgs);
                outAssembly.SetCustomAttribute(attribute);
            
                // The marker type is added last, after all enhanced types.
                AddInfoClass(moduleBuilder.Builder);
        }
            finally
            {
                // The module builder is disposed even when enhancement fails, but Save is only
                // reached when everything above succeeded.
                moduleBuilder.Dispose();
            }

			DateTime dtm1=DateTime.Now;
			// The file name alone is passed because the directory was already fixed when the
			// dynamic assembly was defined.
			outAssembly.Save(Path.GetFileName(assemblyFileName), peKind, ifm);
			DateTime dtm2=DateTime.Now;
			DBG.WriteLine("Assembly.Save "+(dtm2-dtm1));

            return outAssembly;
        }


        /// <summary>
        /// Returns a new array of the same length with all interfaces first, sorted so base
        /// interfaces precede derived ones, followed by the non-interfaces in their original order.
        /// </summary>
        private static EnhancedTypeBuilder[] SortInterfaces(EnhancedTypeBuilder[] classes) {
            EnhancedTypeBuilder[] ifcs = new EnhancedTypeBuilder[classes.Length];
            int i=0;
            foreach(EnhancedTypeBuilder bi in classes) {
                if (bi.IsInterface) {
                    ifcs[i++]=bi;
                }
            }
            // Only the first i slots, which hold the interfaces, are reordered in place; the
            // remaining slots are filled afterwards.
            SortInterfacesByInheritance(ref ifcs, i);
            foreach(EnhancedTypeBuilder bi in classes) {
                if (!bi.IsInterface) {
                    ifcs[i++]=bi;
                }
            }
            return ifcs;
        }

        /// <summary>
        /// Repeatedly takes the head of a work list; if one of its original interfaces is still
        /// waiting in the list, the head is moved to the back, otherwise it is written to the next
        /// output slot. Example: with IB deriving from IA and input [IB, IA], IB is deferred giving
        /// [IA, IB], IA is written first, then IB, so the result is IA, IB.
        /// </summary>
        private static void SortInterfacesByInheritance(ref EnhancedTypeBuilder[] ifcs, int count) {
            ArrayList ifcsl = new ArrayList();
            for(int i=0;i<count;i++) {
                ifcsl.Add(ifcs[i]);
            }
            int idx=0;
            while(ifcsl.Count>0) {
                EnhancedTypeBuilder bi = (EnhancedTypeBuilder)ifcsl[0];
                ifcsl.RemoveAt(0);
                bool found = false;
                Type[] rifcs = bi.GetOriginalType().GetInterfaces();
                foreach(Type ifc in rifcs) {
                    foreach(EnhancedTypeBuilder ifc2 in ifcsl) {
                        // Interfaces are compared by canonical full name because the original Type
                        // and the builder are different objects.
                        if (Util.CanonicalFullName(ifc) == ifc2.FullName ) {
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        break;
                    }
                }
                if (found) {
                    ifcsl.Add(bi);
                } else {
                    ifcs[idx++]=bi;
                }
            }
        }

        /// <summary>
        /// Must be called after preparing 'info'.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="module"></param>
        /// <param name="dbgInfos"></param>
        /// <returns></returns>
        internal bool EnhanceClass(EnhancedTypeBuilder info, ModuleBuilder module, SymbolInfo dbgInfos)
        {
            if ( info.Finished )
                return false; 
            // A class that is already being enhanced further up the call chain is not entered
            // again.
            if ( classesInProgress.ContainsKey(info) )
                return false;
            classesInProgress[info] = true;
            
            //Enhance all persistence containing classes first
            //NOTE: this is necessary because of possible nested enums and nested inner classes!
            Stack sPersCont  = new Stack();
            // Declaring types are walked from the innermost outwards and pushed on a stack, so
            // popping enhances the outermost container first.
            Type persistenceContainer = info.SystemType.DeclaringType;
            while( persistenceContainer != null)
            {
                EnhancedTypeBuilder persContainerEnh = (EnhancedTypeBuilder)GetGeneratedTypeByType(persistenceContainer);
                if ( (persContainerEnh != null) && (!persContainerEnh.Finished) )
                    sPersCont.Push( persContainerEnh );

                persistenceContainer = persistenceContainer.DeclaringType;
            }
            EnhanceRequiredClasses( sPersCont, module, dbgInfos );

            Stack sPersBase = new Stack();
            // Base types are pushed from the direct base upwards, so popping enhances the topmost
            // persistent base first and each derived class sees finished bases.
            Type persistentBaseType = info.SystemType.BaseType;
            while (persistentBaseType != null)
            {
                //no need to get implemented PersistentBase type builder
                EnhancedTypeBuilder persBase = (EnhancedTypeBuilder)GetGeneratedTypeByTypeNonDerivatedOnly(persistentBaseType);
                if (persBase != null)
                    sPersBase.Push(persBase);

                persistentBaseType = persistentBaseType.BaseType;
            }
            EnhanceRequiredClasses( sPersBase, module, dbgInfos );

            Stack sGenericArgs  = new Stack();
            Type cls = info.SystemType;
            // Generic arguments equal to the class itself are skipped by comparing
            // assembly-qualified names; an open generic parameter has a null name and would
            // otherwise fail the comparison.
            String thisType = info.GetOriginalType().AssemblyQualifiedName;
            // Generic arguments of the class and of every base type are collected, because a
            // closed base such as List<Order> needs Order enhanced first.
            while (cls != null)
            {
                if (cls.IsGenericType)
                {
                    Type[] genArgs = cls.GetGenericArguments();
                    foreach(Type genParam in genArgs)
                    {
                        String genParamAqn = genParam.AssemblyQualifiedName;
                        if ( (genParamAqn==null) || (!genParamAqn.Equals(thisType))) ////we are circling-around (self!)
                        {
                            if ( !genParam.IsGenericParameter ) ////optimization: no need to process that
                            {
                                Object genClassBuilder = GetGeneratedTypeByTypeNonDerivatedOnly(genParam);
                                if (genClassBuilder is EnhancedTypeBuilder)
                                    sGenericArgs.Push(genClassBuilder);
                            }
                        }
                    }
                }
                cls = cls.BaseType;
            }

            //second: check interfaces
            foreach(Type ifcType in info.GetInterfaces())
            {
                if (ifcType.IsGenericType)
                {
                    Type[] genArgs = ifcType.GetGenericArguments();
                    foreach(Type genParam in genArgs)
                    {
                        String genParamAqn = genParam.AssemblyQualifiedName;
                        if ( (genParamAqn==null) || (!genParamAqn.Equals(thisType))) //we are circling-around (self!)
                        {
                            if ( !genParam.IsGenericParameter ) //optimization: no need to process that
                            {
                                Object genClassBuilder = GetGeneratedTypeByTypeNonDerivatedOnly(genParam);
                                if (genClassBuilder is EnhancedTypeBuilder)
                                    sGenericArgs.Push(genClassBuilder);
                            }
                        }
                    }
                }
            }
            //now: check generics (!), additional enhanced classes for _this_ should be enhanced!!            
            
            EnhanceRequiredClasses(sGenericArgs, module, dbgInfos);

            // A dependency may have enhanced this class through the recursion above, so the flag
            // is checked again.
            if ( !info.Finished )
            {
                EnhanceOneClass(info, module, dbgInfos);

                //
                // enhance on-demand!!
                //
                ResolveHelper handlerObject = new ResolveHelper();
                // The helper gets this builder, the module and the debug information so types
                // requested while the class is written out can be enhanced on demand.
                handlerObject.Configure(this, module, dbgInfos);

                ResolveEventHandler handlerDelegate = 
                    new ResolveEventHandler(handlerObject.callback);

                // The handler is registered only around WriteOut so type resolution requests
                // during that call reach this builder.
                AppDomain.CurrentDomain.TypeResolve += 
                    handlerDelegate;

                //
                // we make an on-demand call!
                //
                this.exceptionInResolveHandler = null;

                // Exceptions raised inside the resolve callback are not propagated by the runtime,
                // so they are stored and rethrown here.
                info.WriteOut();

                if( this.exceptionInResolveHandler != null )
                    throw this.exceptionInResolveHandler;

                
                AppDomain.CurrentDomain.TypeResolve -= 
                    handlerDelegate;
            }

            // The class is removed from the in-progress set so later calls see it through its
            // Finished flag instead.
            classesInProgress.Remove(info);
            return true;
        }

        /// <summary>
        /// Pops every builder from the stack and enhances those not finished yet; a builder may
        /// have been finished by an earlier pop through recursion, which the check skips.
        /// </summary>
        void EnhanceRequiredClasses(Stack st, ModuleBuilder module, SymbolInfo dbgInfos)
        {
            while (st.Count>0)
            {
                EnhancedTypeBuilder req = (EnhancedTypeBuilder)st.Pop();
                if ( !req.Finished )
                    EnhanceClass( req, module, dbgInfos );
            }
        }

        /// <summary>
        /// Persistent classes are made persistence capable first; every class, persistent or not,
        /// then goes through MakePersistentAware with the shared symbol writers.
        /// </summary>
        private void EnhanceOneClass(EnhancedTypeBuilder info, ModuleBuilder module, SymbolInfo dbgInfos) 
        {
            PersistentAwareness persistentChecker = new PersistentAwareness ( this, 
                                                                              dbgInfos,
                                                                              assemblyLoader,
                                                                              errors,
                                                                              symbolwriters );

            //------------------------
            //enhance one class:
            //------------------------
            OpenAccess.Sdk.Enhancer.PersistentBuilder persistenceBuilder = 
                new OpenAccess.Sdk.Enhancer.PersistentBuilder( this, persistentChecker, errors );

            if ( info.IsPersistent == true ) 
            {

                persistenceBuilder.MakePersistenceCapable(info, module);
                // The per-class info message is only recorded at full verbosity.
                if (verboseMode>=2)
					errors.AddCompilationInfo("","Enhanced class " + info.SystemType.FullName);
            }

            persistentChecker.MakePersistentAware(info, module);

          
        }
        
        //info class can be used obtain secret
        private static void AddInfoClass(ModuleBuilder module)
        {
            // Defines a top-level marker type with one private static method that only returns,
            // and completes it at once with CreateType.
            TypeBuilder tb = module.DefineType("OpenAccessEnhancedModuleInfo");
            Method mb = tb.DefineMethod("OpenAccessEnhancedDummy", 
                MethodAttributes.Private | MethodAttributes.Static, null, null);
            ILGenerator methIL = mb.GetILGenerator();
            methIL.Emit(OpCodes.Ret);
            tb.CreateType();
        }

	/// <summary>
	/// Looks the name up among the generated types; a name not generated in this run returns false
	/// even if the original type is persistent.
	/// </summary>
	internal bool IsPersistent(string fullClassName) {
            EnhancedTypeBuilder info = (EnhancedTypeBuilder)classInfoByName[fullClassName];
            return (info!=null && Util.IsPersistentType( info.GetOriginalType() ));
    }

    /// <summary>
    /// Throws and records an error when a persistent base from another assembly does not implement
    /// the persistence interface, meaning that assembly was not enhanced first.
    /// </summary>
    private void AssertIsEnhanced( Type pcBaseType, EnhancedTypeBuilder derivedClass ) 
    {
        //empty interfaces are allowed...
        if ( !GeneratedType.ImplementsPC( pcBaseType ) ) 
        {
            string s = "The persistent class '" + pcBaseType.FullName 
                                 + "' from the assembly '" + pcBaseType.Assembly 
                                 + "' located in '" + pcBaseType.Assembly.Location.ToString() 
                                 + "' used as base class for '" 
                                 + derivedClass.FullName
                                 + "' is not enhanced. Please enhance the assembly " + pcBaseType.Assembly;

            EnhancerError ee = new EnhancerError(null, s, -1, derivedClass.FullName, null, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
            errors.AddLocation(ee);
            throw new EnhancerException(ee);
        }
    } 

    /// <summary>
    /// Walks the whole base chain of the original type and keeps the last persistent type found,
    /// which is the topmost one; every persistent base not generated here must already be enhanced.
    /// Example: C : B : A with B and A persistent returns the builder of A, or an ExternalType for
    /// A when A lives in another assembly.
    /// </summary>
    internal IType GetTopPersistentBaseClass(EnhancedTypeBuilder info) 
    {
        Type toppb = null;
        for (Type t=info.GetOriginalType();t!=null;t=t.BaseType){
            if (Util.IsPersistentType( t ) ) {
                toppb=t;
                if ( GetGeneratedTypeByType( toppb ) == null ) {
                    AssertIsEnhanced( toppb, info );
                }
            }
        }
        if ( toppb != null ) {
            IType p = GetGeneratedTypeByType( toppb );
            if ( p != null )
                return p;
            return new ExternalType( true, toppb );
        }
        return null;
    }

    internal IType GetPersistentBaseClass(EnhancedTypeBuilder info) 
    {
        Type persistentBase = info.GetOriginalType().BaseType;
        while( (persistentBase != null)
            && !Util.IsPersistentType( persistentBase ) )
        {
            persistentBase = persistentBase.BaseType;
        }

        // When the loop ran off the top of the chain, persistentBase is null here and the check is
        // expected to report it as not persistent.
        if ( Util.IsPersistentType( persistentBase ) ) 
        {

            IType p = GetGeneratedTypeByType( persistentBase );
            if ( p != null )
                return p;
            AssertIsEnhanced( persistentBase, info );
            return new ExternalType( true, persistentBase );
        }
        return null;
    }

    /// <summary>
    /// Collects the class itself and its base chain for as long as each type is persistent, so
    /// index 0 is always the class; the walk stops at the first non-persistent base even if further
    /// bases are persistent.
    /// </summary>
    internal IType[] GetPersistentBases(EnhancedTypeBuilder info) 
    {
        ArrayList bases = new ArrayList();
        Type persistentBase = info.GetOriginalType();
        while( Util.IsPersistentType( persistentBase ) ) 
        {
            bases.Add( persistentBase );
            persistentBase = persistentBase.BaseType;
        }
        IType[] res = new IType[ bases.Count ];
        for (int i=0;i < res.Length;i++)
        {
            Type b = (Type)bases[i];
            res[i] = GetGeneratedTypeByType( b );
            if ( res[i] == null ) 
            {
                AssertIsEnhanced( b, info );
                res[i] = new ExternalType( true, b );
            }
        }
        return res;
    }

	#region base overrides

	/// <summary>
	/// Exposes the output path given to the constructor.
	/// </summary>
	internal string AssemblyFileName {
		get {
			return assemblyFileName;
		} 		
	}

    /// <summary>
    /// Looks up an existing builder first; if none exists and create is set, builds one from the
    /// element type by re-applying the generic arguments, array ranks and by-ref marker, then
    /// registers it so the next lookup finds it directly.
    /// </summary>
    public override System.Type GetBuilderByType( System.Type t, bool assert, bool create )
    {
        // 1. call base, return if not null.
        System.Type tb = base.GetBuilderByType( t, false, false );
        if ( tb != null)
            return tb;

        // 2. try to create a proper type builder
        if ( create ) 
        {
            Type elementType = Util.GetElementType( t );
            int[] dimensions = Util.GetArrayDimensions( t );
            bool byref = t.IsByRef;
        
            tb = base.GetBuilderByType( elementType, false, false );

            // A closed generic such as List<Order> is rebuilt from its definition, taken from the
            // builders when the definition is defined in this module and from the runtime type
            // otherwise, with arguments mapped to their builders.
            if ( ( tb == null ) && elementType.IsGenericType && !Util.IsOpenGenericType( elementType ) ) {
                Type td = base.GetBuilderByType(elementType.GetGenericTypeDefinition(), false, false);
                if (td == null)
                    td = elementType.GetGenericTypeDefinition();

                tb = td.MakeGenericType( GetGenericArguments( elementType ) );
            }
            if ( tb != null ) {
                // A dimension of 1 makes a vector such as Order[], any other value a
                // multi-dimensional array of that rank such as Order[,].
                for ( int i = 0; i < dimensions.Length; i++ ) {
                    if ( dimensions[i] == 1 ) {
                        tb = tb.MakeArrayType();
                    } else {
                        tb = tb.MakeArrayType( dimensions[i] );
                    }
                }
                if ( byref ) {
                    tb = tb.MakeByRefType();
                }
                AddTypeBuilder( tb );
            }
        }

        // With assert set, a missing builder means PrepareBuilders did not cover the type, which
        // is treated as an internal error.
        if ( assert && ( tb == null ) )
        {
            throw new EnhancerException( "Internal error: type builder not prepared: " + t.ToString());
        }

        return tb;
    }

    /// <summary>
    /// Returns the original constructor unchanged when its declaring type has no generated
    /// counterpart; otherwise finds the generated constructor with the same attributes and mapped
    /// parameter types.
    /// </summary>
    internal System.Reflection.ConstructorInfo GetGeneratedConstructor(System.Reflection.ConstructorInfo origConstr) {
        ConstructorInfo newConstr = origConstr;
        IType oci = GetGeneratedTypeByType(newConstr.DeclaringType);
        ParameterInfo[] declconstrParams = newConstr.GetParameters();
        Type[] typeParams = GetParamTypes(declconstrParams,Util.CanonicalFullName(newConstr.DeclaringType));
        if (oci != null) 
            newConstr = oci.GetConstructor(newConstr.Attributes,typeParams);
        return newConstr;
    }

    /// <summary>
    /// Maps a method of the input to the matching method in the output; returns null when no match
    /// can be made for an array type without a builder or for a declaring type that is neither
    /// generated nor external.
    /// </summary>
    internal System.Reflection.MethodInfo GetGeneratedMethod(System.Reflection.MethodInfo origMethod) 
    {
        MethodInfo newMethod = null;;

        Type declaredType = origMethod.DeclaringType;

        if (declaredType == null)
        {
            newMethod = origMethod;
        } else if (declaredType.FullName!=null && 
            declaredType.FullName.EndsWith("]") && 
            declaredType.FullName.IndexOf('`')==-1) {
            Type ta = GetBuilderByType(declaredType);
            if (ta!=null)  {
                ParameterInfo[] declMethodParams = origMethod.GetParameters();
                Type[] typeParams = GetParamTypes(declMethodParams,Util.CanonicalFullName(declaredType));
                        Type returnType = GetBuilderByType(origMethod.ReturnType, false, true);
                        if (returnType == null)
                            returnType = origMethod.ReturnType;
                        // Array methods are supplied by the runtime rather than declared on a
                        // type, so they are referenced through GetArrayMethod with the mapped
                        // array type, return type and parameters.
                        newMethod = moduleBuilder.Builder.GetArrayMethod(ta, 
                            origMethod.Name, CallingConventions.Standard|CallingConventions.HasThis, returnType, 
                            typeParams);
            }
        } 
        else
        {
            IType tp = GetGeneratedTypeByType(declaredType);
            ParameterInfo[] declMethodParams = origMethod.GetParameters();
            if ( tp is EnhancedTypeBuilder )
            {
                Type[] typeParams = GetParamTypes(declMethodParams,Util.CanonicalFullName(declaredType));
                newMethod = tp.GetMethod( origMethod.Name, typeParams );
            } else if ( tp is ExternalType ) {
                    Type[] typeParams = new Type[declMethodParams.Length];
                    for (int i=0;i<declMethodParams.Length;i++) 
                    {
                        typeParams[i] = declMethodParams[i].ParameterType;
                    }
                newMethod = tp.GetMethod( origMethod.Name, typeParams );
            }
        }

        return newMethod;
    }

    /// <summary>
    /// Throws for fields without a declaring type; returns the original field when its declaring
    /// type has no generated counterpart, otherwise the generated field of the same name.
    /// </summary>
    internal FieldInfo GetGeneratedFieldInfo(FieldInfo fieldInfo) 
    {
        FieldInfo newFld = null;
        IType oci = null;

        Type declaredType = fieldInfo.DeclaringType;
        if (declaredType != null) 
        {
            oci = (EnhancedTypeBuilder)GetGeneratedTypeByType(declaredType);
        }
        else
        {
            throw new EnhancerException("Global fields are not supported: "+fieldInfo.Name);
        }

        if (oci != null) 
        {
            newFld = oci.GetField(fieldInfo.Name);
        } 
        else 
        {
            newFld = fieldInfo;
        }
        
        return newFld;
    }
	#endregion base overrides

    /// <summary>
    /// Reuses an existing EnhancedTypeBuilder for the type; only a newly created one is checked for
    /// errors and registered.
    /// </summary>
    private EnhancedTypeBuilder CreateEnhancedTypeBuilder( Type pcClass, ModuleBuilder module,
                                                           ModuleReader reader )
    {
        EnhancedTypeBuilder info = (EnhancedTypeBuilder)GetGeneratedTypeByTypeNonDerivatedOnly(pcClass);
        if ( info == null ) 
        {
            info = new EnhancedTypeBuilder( this, pcClass, module, reader);

            info.CheckType(errors);
            AddGeneratedType( info );
        }

        return info;
    }

    /// <summary>
    /// Enhances each class in array order, writing a progress counter when debug output is enabled
    /// and the total time at the end.
    /// </summary>
    private void EnhanceClasses( ModuleBuilder module, EnhancedTypeBuilder[] classes, 
                                 SymbolInfo dbgInfos)
    {
        DateTime dtm0 = DateTime.Now;
        bool dbgEnabled = DBG.Enabled;
        
        for (int i = 0; i < classes.Length; i++) 
        {
            EnhanceClass( classes[i], module, dbgInfos );

            if (dbgEnabled)
                DBG.Write("\r "+i+"       ");
        }

        DateTime dtm1 = DateTime.Now;
        DBG.WriteLine("\rEnhancing "+(dtm1-dtm0));
    }
  
    /// <summary>
    /// Finds the generated method matching the original entry point by name and mapped parameter
    /// types and marks it as entry point with the given PE file kind.
    /// </summary>
    private void SetEntryPointMethod(AssemblyBuilder assembly, ModuleBuilder modBuilder, MethodInfo origEntryPoint, PEFileKinds peFileKinds) {
        EnhancedTypeBuilder eti = (EnhancedTypeBuilder)GetGeneratedTypeByType(origEntryPoint.DeclaringType);
        ParameterInfo[] mparams = origEntryPoint.GetParameters();
        Type[] tparams = GetParamTypes(mparams,Util.CanonicalFullName(origEntryPoint.DeclaringType));
        Method mb = (Method)eti.GetMethod(origEntryPoint.Name, tparams);
        assembly.SetEntryPoint(mb, peFileKinds);
        
        System.Diagnostics.SymbolStore.ISymbolWriter sw = modBuilder.GetSymWriter();
        // When a symbol writer exists, the same method token is recorded as user entry point so
        // debuggers start at the right method.
        if (sw!=null) {
            System.Reflection.Emit.MethodToken mtk = mb.GetToken();
            System.Diagnostics.SymbolStore.SymbolToken stk = new System.Diagnostics.SymbolStore.SymbolToken(mtk.Token);
            sw.SetUserEntryPoint(stk);
        }
    }

    /// <summary>
    /// Copies each assembly-level attribute; when the attribute type is defined in this module, its
    /// constructor is replaced by the matching constructor on the type builder so the output does
    /// not reference the input assembly.
    /// </summary>
    private void CopyCustomAttrForAssembly(ModuleReader moduleReader, Assembly inAssembly, 
                                           AssemblyBuilder assembly) 
    {
        CustomAttributeInfo[] cil = moduleReader.GetCustomAttributesForAssembly();
        foreach(CustomAttributeInfo ci in cil) 
        {
            ConstructorInfo builderCtor = ci.ConstructorInfo;
            TypeBuilder t = GetTypeBuilderByType(builderCtor.DeclaringType);
            if ( t != null ) // NOT: IsEnhanced in this case!
            {    
                builderCtor = GetCtorForTypeBuilder(t, builderCtor.GetParameters(), 
                                                    builderCtor.Attributes, builderCtor.CallingConvention);
            }
            assembly.SetCustomAttribute(builderCtor, ci.Values);
        }
    }
    
    /// <summary>
    /// Re-creates every manifest resource of the input: resources kept in a separate file are
    /// defined on the assembly with that file name, embedded ones on the module, and each entry of
    /// the parsed resource set is added again.
    /// </summary>
    private static void CopyAssemblyResources(Assembly inAssembly, AssemblyBuilder outAssembly, 
                                              ModuleBuilder outModule) {
        String[] names = inAssembly.GetManifestResourceNames();
        for (int i = 0; i < names.Length; i++) {
            ManifestResourceInfo mri = inAssembly.GetManifestResourceInfo(names[i]);
            Stream manifestStream = inAssembly.GetManifestResourceStream(names[i]);
            try
            {
                RaldeVexResourceSet ro = new RaldeVexResourceSet( manifestStream );
                IResourceWriter rw = null;
                if ( mri.FileName != null ) 
                {
                    rw = outAssembly.DefineResource( names[i], "Description", 
                                                     mri.FileName );
                    foreach(object key in ro.Table.Keys)
                    {
                        rw.AddResource( key.ToString(), ro.Table[key] );
                    }
                    // Only the linked-file writer is closed here.
                    rw.Close();
                }
                else 
                {
                    rw = outModule.DefineResource( names[i], "Description" );
                    foreach(object key in ro.Table.Keys)
                    {
                        rw.AddResource( key.ToString(), ro.Table[key] );
                    }
                }
            }
            catch( System.ArgumentException argEx )
            {
                //we extract the memorystream to write whatsoever, 
                //(the assembly was not written in .net-format since the Stream did not
                // begin with:  public const int ResSetSignature = unchecked((int)0xBEEFCACE);)

                IResourceWriter resWriter = outModule.DefineResource( names[i], "Description" );

                //workaround, we need the memorystream to stuff bytes in:
                FieldInfo fieldOut = resWriter.GetType().GetField( "_output", 
                                                    BindingFlags.Instance | BindingFlags.NonPublic );
                MemoryStream oldMemoryStream = fieldOut.GetValue( resWriter ) as MemoryStream;
                DisableableMemoryStream newMemoryStream = new DisableableMemoryStream( oldMemoryStream );
                fieldOut.SetValue( resWriter, newMemoryStream );

                //now: write whatsoever, when memorystream def. disabled:
                Stream mresstr = inAssembly.GetManifestResourceStream( names[i] );

                byte[] bytes = new byte[mresstr.Length];
                Int64 cnt = mresstr.Read( bytes, 0, (int)mresstr.Length );
                // A short read would store a truncated resource, so it stops the run with the
                // resource name.
                if (cnt != bytes.Length)
                    throw new EnhancerException("Incorrect number of bytes read from embedded binary resource '"+names[i]+"': "+argEx.Message);

                //Raw write:
                newMemoryStream.Write( bytes, 0, bytes.Length );
                newMemoryStream.Disabled = true;
            }
        }
    }

    /// <summary>
    /// Prepares a builder for every input type; PrepareBuilder reuses builders already made, so
    /// types reached earlier as declaring types are not defined twice.
    /// </summary>
    void PrepareBuilders(Type[] types, ModuleBuilder module)
    {
        foreach (Type t in types)
        {
            PrepareBuilder(t, module);
        }
    }

    /// <summary>
    /// makes all type-builders available for later access
    /// </summary>
    /// <param name="t"></param>
    /// <param name="module"></param>
    /// <returns></returns>
    Type PrepareBuilder(Type t, ModuleBuilder module)
    {
        // Returns an existing builder at once, which also ends the recursion through declaring
        // types.
        Type builder = GetTypeBuilderByType(t, false, false);
        if (builder!=null)
            return builder;

        Type declaringType = t.DeclaringType;
        TypeAttributes ta = this.GetTypeAttributes(t);
        if (declaringType != null)
        {
            // The declaring type's builder is prepared first because a nested type can only be
            // defined on its container's builder.
            TypeBuilder declaringBuilder = (TypeBuilder)PrepareBuilder(declaringType, module);
            if (t.IsEnum)
            {
                // Enums keep their name and attributes and get System.Enum as base.
                builder = declaringBuilder.DefineNestedType(t.Name, ta, typeof(Enum));
            }
            else if (IsSpecialStruct(t)) 
			{								
                // Special structs are defined with their base type and the unmanaged size returned
                // by Marshal.SizeOf.
                builder = declaringBuilder.DefineNestedType(t.Name, ta, t.BaseType, 
														GetTypeSize(t));
            }
            else
            {
                builder = declaringBuilder.DefineNestedType(t.Name, ta);
                // Value types get System.ValueType as parent because the builder was defined
                // without a base type.
                if (t.IsValueType)
                {
                    ((TypeBuilder)builder).SetParent(typeof(ValueType));
                }

                //because TypeBuilders are reused, we don't have to care about problems
                //calling this twice for nested definitions (nested n level deep I mean..)
                if (t.IsGenericType)
                {
                    MakeGeneric((TypeBuilder)builder, t);
                }
            }            
        }
        else
        {
            // Top-level types are defined under their canonical full name, which also serves as
            // the key when builders are compared by name.
            string name = Util.CanonicalFullName(t);

            if (t.IsEnum)
            {
                builder = module.DefineType(name, ta, typeof(Enum));
            }
            else if (IsSpecialStruct(t))
			{
                // Top-level special structs keep their original attributes together with a packing
                // size and the unmanaged size.
                builder = module.DefineType(name, t.Attributes, t.BaseType, GetPackingSize(t), 
                                            GetTypeSize(t));            
			}            
			else
            {
                builder = module.DefineType(name, ta);
                if (t.IsValueType)
                {
                    ((TypeBuilder)builder).SetParent(typeof(ValueType));
                }

                //because TypeBuilders are reused, we don't have to care about problems
                //calling this twice for nested definitions (nested n level deep I mean..)
                if (t.IsGenericType)
                {
                    MakeGeneric((TypeBuilder)builder, t);
                }

            }
        }
        // Both the builder and its by-ref form are registered so lookups of either resolve without
        // creating a new type.
        AddTypeBuilder(builder);

        //add the ref type, since most of the VM-Calls use the ref-type:
        AddTypeBuilder(builder.MakeByRefType());

        return builder;
    }

    /// <summary>
    /// Copies the generic parameters of an open generic method to the method builder, including
    /// names, attributes and constraints, and registers them under the declaring type and method
    /// name; methods with bound or no generic parameters and global methods throw.
    /// </summary>
    internal void MakeGeneric(Method builder, MethodInfo mi)
    {
        if (!mi.ContainsGenericParameters)
        {
            throw new System.Exception("not implemented yet (generic methods with ContainsGenericParameters==false)");
        }

        Type[] types = mi.GetGenericArguments();
        string[] names = new string[types.Length];

        for( int i=0; i<types.Length; ++i )
        {
            if ( types[i].IsGenericParameter == false )
            {
                throw new System.Exception("not implemented yet (genericTypes with bound parameters)");
            }

            // The parameter's ToString gives its declared name, for example "T", which is reused
            // as the builder parameter name.
            names[i] = types[i].ToString();
        }
        GenericTypeParameterBuilder[] genParams = builder.DefineGenericParameters(names);

        if (mi.DeclaringType==null) {
            throw new System.Exception("global methods not supported yet");
        }
        RegisterGenericParameter(Util.CanonicalFullName(mi.DeclaringType), mi.Name, genParams, names);

        for (int i=0; i<genParams.Length; ++i)
        {
            genParams[i].SetGenericParameterAttributes(types[i].GenericParameterAttributes);

            ArrayList intfConstraints = new ArrayList();
            // A class constraint becomes the base type constraint, while all interface constraints
            // are gathered and set in one call, as a later call would replace earlier ones.
            foreach (Type constraintType in types[i].GetGenericParameterConstraints())
            {                
                if (constraintType.IsInterface)
                {
                    intfConstraints.Add(constraintType);                    
                }
                else
                {
                    genParams[i].SetBaseTypeConstraint(constraintType);
                }
            }

            if (intfConstraints.Count>0)
            {
                genParams[i].SetInterfaceConstraints((Type[])intfConstraints.ToArray(typeof(Type)));                
            }
        }
    }

    /// <summary>
    /// Copies the generic parameters of an open generic type to its builder in the same way as for
    /// methods, registering them under the type's canonical name.
    /// </summary>
    private void MakeGeneric(TypeBuilder builder, Type t)
    {
        if (!t.ContainsGenericParameters)
        {
            throw new System.Exception("not implemented yet (generic types with ContainsGenericParameters==false)");
        }

        Type[] types  = t.GetGenericArguments();
        string[] names = new string[types.Length];

        for( int i=0; i<types.Length; ++i )
        {
            if ( types[i].IsGenericParameter == false )
            {
                throw new System.Exception("not implemented yet (genericTypes with bound parameters)");
            }

            names[i] = types[i].ToString();
        }
        GenericTypeParameterBuilder[] genParams = builder.DefineGenericParameters(names);

        RegisterGenericParameter(Util.CanonicalFullName(t), genParams, names);

        for (int i=0; i<genParams.Length; ++i)
        {
            genParams[i].SetGenericParameterAttributes(types[i].GenericParameterAttributes);

            ArrayList intfConstraints = new ArrayList();
            foreach (Type constraintType in types[i].GetGenericParameterConstraints())
            {                
                if (constraintType.IsInterface)
                {
                    intfConstraints.Add(constraintType);                    
                }
                else
                {
                    genParams[i].SetBaseTypeConstraint(constraintType);
                }
            }

            if (intfConstraints.Count>0)
            {
                genParams[i].SetInterfaceConstraints((Type[])intfConstraints.ToArray(typeof(Type)));                
            }
        }
    }

    /// <summary>
    /// Clears RTSpecialName and HasSecurity from the original attributes and records a warning
    /// naming the before and after attributes when either flag was set.
    /// </summary>
    private TypeAttributes GetTypeAttributes(Type t) {
        TypeAttributes ta = t.Attributes;
        ta &= ~(TypeAttributes.RTSpecialName|TypeAttributes.HasSecurity);
        if (ta != t.Attributes) 
        {
            string s1 = "Some attributes are removed from the nested type "+t.FullName+". Attributes before enhancement: "+t.Attributes+". Attributes after enhancement: "+ta;
            EnhancerError ee1 = new EnhancerError(null, s1, -1, t.FullName, null, null, null, EnhancerError.MSGTYPE.TYPE_WARNING);
            errors.AddLocation(ee1);
            errors.Add(ee1);
        }

        return ta ;
    }

    private PackingSize GetPackingSize(Type t) {        
        return PackingSize.Size1;

    }
    /// <summary>
    /// Returns the unmanaged size of the type as computed by the marshaller.
    /// </summary>
    private int GetTypeSize(Type t) {
        return System.Runtime.InteropServices.Marshal.SizeOf(t);
    }

    /// <summary>
    /// Lets every generated type, not only those of the current module loop, set up its
    /// inheritance.
    /// </summary>
    private void AddInheritence() {
        System.Collections.IDictionaryEnumerator cls = GetGeneratedTypes();
        while (cls.MoveNext()) {
            EnhancedTypeBuilder info = (EnhancedTypeBuilder)cls.Value;
            info.AddInheritence();
        }
    }

    /// <summary>
    /// Lets every generated type add its overrides using the shared module reader.
    /// </summary>
    private void AddOverrides(ModuleReader moduleReader) 
    {
        System.Collections.IDictionaryEnumerator cls = GetGeneratedTypes();
        while (cls.MoveNext()) 
        {
            EnhancedTypeBuilder info = (EnhancedTypeBuilder)cls.Value;
            info.AddOverrides(moduleReader );
        }
    }

    /// <summary>
    /// Returns the verbosity passed to the constructor: 0 quiet, 1 info, 2 full.
    /// </summary>
    public int GetVerboseMode()
    {
        return verboseMode ;
    }

    /// <summary>
    /// Checks all persistent classes that use application identity: the class must be the only one
    /// in its persistent chain to declare it, all persistent bases must be abstract, and the
    /// identity type must meet the rules below; the first failure throws.
    /// </summary>
    private void CheckAppIdRestrictions(EnhancedTypeBuilder[] classes) 
    {
        ArrayList appIdTypes = new ArrayList();

        for( int i = 0; i < classes.Length; i++) 
        {
            EnhancedTypeBuilder info = classes[i];
            if( info.IsPersistent && info.UseAppId) 
            {
                IType[] bases = GetPersistentBases( info );
                // Index 0 is the class itself, so checking starts at 1. Example: C : B : A, all
                // persistent with identity on C, requires B and A to be abstract and not to
                // declare identity.
                for (int j = 1;j < bases.Length; j++)
                {
                    if (bases[j].UseAppId || !bases[j].SystemType.IsAbstract)
                    {
                        throw new EnhancerException( "If application identity is specified for a class, "
                            + "it must not be specified again in any derived class"
                            +" and all persistent baseclasses must be abstract: " + info.FullName );
                    }
                }
                appIdTypes.Add(info);
            }
        }

        // the following code cannot be done in the above loop,
        // because referenced classes (appIdTypes) might not be enhanced, as well
        foreach( EnhancedTypeBuilder info in appIdTypes )
        {
            // Identity is refused for value types and interfaces declaring it.
            if (info.SystemType.IsValueType || info.SystemType.IsInterface)
            {
                throw new EnhancerException("Application identity must not be declared for a System.ValueType or an interface: "+info.FullName);               
            }

            Type appIdClass = info.AppIdType;
            if (!typeof(OpenAccess.IObjectId).IsAssignableFrom(appIdClass)) 
            {             
                throw new EnhancerException("Application identity type '" + appIdClass.FullName + "' must implement OpenAccess.IObjectId");
            }            
            if (appIdClass.IsValueType || appIdClass.IsInterface) 
            { 
                throw new EnhancerException("Application identity type '" + appIdClass.FullName + "' must not be a value type or interface");
            }

            // Both a public parameterless constructor and a public constructor taking one string
            // are required.
            if ((appIdClass.GetConstructor(new Type[0]) == null) || 
                (appIdClass.GetConstructor(new Type[]{ typeof(String) }) == null))            
            {
                throw new EnhancerException("Application identity type '" + appIdClass.FullName + "' must define a public no-args constructor and a public constructor, that takes a single System.String argument");
            }

            //check overriden methods
            BindingFlags overrideCheckBindFlags = BindingFlags.DeclaredOnly|BindingFlags.Public|BindingFlags.Instance;
            // DeclaredOnly means the identity type itself must declare public ToString,
            // GetHashCode and Equals(object); inherited versions do not count.
            if ((appIdClass.GetMethod("ToString", overrideCheckBindFlags, null, new Type[0], null) == null) ||
                (appIdClass.GetMethod("GetHashCode", overrideCheckBindFlags, null, new Type[0], null) == null) ||
                (appIdClass.GetMethod("Equals", overrideCheckBindFlags, null, new Type[]{typeof(object)}, null) == null))
            {
                throw new EnhancerException("Application identity type '" + appIdClass.FullName + "' must override ToString(), GetHashCode() and Equals()");
            }

            //check key fields:
            FieldInfo[] appIdKeyFields = appIdClass.GetFields();
            
            if (appIdKeyFields.Length == 0)
                throw new EnhancerException("Application identity type '"+appIdClass.FullName+"' must declare at least one public key field");

            foreach (FieldInfo fld in appIdKeyFields)
            {                    
                FieldInfo instanceFld = info.GetPersistentFieldRecursive(fld.Name);
                if (instanceFld == null)
                {
                    throw new EnhancerException("Application identity type '"+appIdClass.FullName+"' uses field '"+fld.Name+"' that does not exist in " + info.FullName);
                }

                if (instanceFld.FieldType!=fld.FieldType)
                {
                    throw new EnhancerException("Application identity type '"+appIdClass.FullName+"' uses field '"+fld.Name+"' that has a different type in " + info.FullName);
                }

                if (!CheckAppIdFieldType(fld.FieldType))
                {
                    throw new EnhancerException("Application identity type '"+appIdClass.FullName+"' uses field '"+fld.Name+"' that has a unsupported type for key fields.");                    
                }
            }
        }
    }

    /// <summary>
    /// Accepts exactly eight key field types by exact match; for example byte, decimal or a
    /// nullable int return false.
    /// </summary>
    bool CheckAppIdFieldType(Type t)
    {
        if (  (t==typeof(System.String)) 
            || (t==typeof(System.Int16)) 
            || (t==typeof(System.Int32)) 
            || (t==typeof(System.Int64)) 
            || (t==typeof(System.Double)) 
            || (t==typeof(System.Single)) 
            || (t==typeof(System.DateTime)) 
            || (t==typeof(System.Guid)) 
            )
            return true;

        return false;
    }
}
}
